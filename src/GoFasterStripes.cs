/*
 * Shows scrolling stripe sprites, taken from this object's children, turned toward a given
 * direction. Show rotates the parent, grows the stripes from zero scale and starts scrolling them.
 * Hide stops the scrolling, shrinks them, and hides their renderers at the end. Scrolling moves
 * each stripe down in local space and wraps it back to the top.
 */
using UnityEngine;
using System.Collections;

public class GoFasterStripes : SingletonMonobehaviour<GoFasterStripes> {

	private Stripe[] Stripes;
	private bool 	_isShowing;

	public float		ScaleInDuration		=	0.5f;
	public float		ScaleOutDuration	=	0.25f;
	public AnimationCurve 
						ScaleCurve			=	AnimationCurve.EaseInOut(0, 0, 1, 1);
	public Vector3		_direction;
	private float		_angle;
	public float		_speed				=	8000;

	void Start () {
		SSESprite[] srs		=	GetComponentsInChildren<SSESprite>();
		Stripes				=	new Stripe[srs.Length];
		for(int i = 0, max = srs.Length; i < max; ++i){
			Stripes[i]		=	new Stripe(srs[i]);
			// Every stripe starts hidden until Show is called.
			Stripes[i].Renderer.enabled	=	false;
		}
	}

	void Update () {
		if(_isShowing){
			for(int i = 0, max = Stripes.Length; i < max; ++i){
				// Movement is along the local down axis, so the parent's rotation from Show
				// decides the on-screen direction.
				Stripes[i].Transform.localPosition	+=	Vector3.down*_speed*Time.deltaTime;
				Vector3 pos							=	Stripes[i].Transform.localPosition;
				// Wrapping adds the full 5600 span. For example, y -2810 becomes 2790, which keeps
				// every stripe within ±2800.
				if(pos.y < -2800){
					pos.y				+=	5600;
					Stripes[i].Transform.localPosition	=	pos;
				}
					
			}
		}
	}

	public void Show(Vector3 direction, float speed){
		_isShowing			=	true;
		_speed				=	speed;
		_direction			=	direction.normalized;
		// The angle is converted to degrees for AngleAxis about z.
		_angle				=	MathUtilities.GetAngle(Vector2.right, _direction) * Mathf.Rad2Deg;
		for(int i = 0, max = Stripes.Length; i < max; ++i){
			Stripes[i].Renderer.enabled	=	true;
			Stripes[i].Transform.localScale	=	Vector3.zero;
		}
		transform.localRotation	=	Quaternion.AngleAxis(_angle, Vector3.forward);
		// Show and Hide stop each other's coroutines, so a quick toggle never lets both write the
		// scale at once.
		StopAllCoroutines();
		StartCoroutine(ScaleUp());
	}

	public void Hide(){
		// Scrolling stops at once, even while the shrink is still playing.
		_isShowing			=	false;
		StopAllCoroutines();
		StartCoroutine(ScaleDown());
	}

	public bool IsShowing 	{	get { return _isShowing; }	}

	IEnumerator ScaleUp(){
		float	time	=	0f;

		while(time < ScaleInDuration){
			
			time		+=	Time.deltaTime;
			// Growth follows the curve. For example, with ScaleInDuration 0.5, after 0.25 seconds
			// the curve is read at 0.5.
			Vector3 scale	= Vector3.one * ScaleCurve.Evaluate(time/ScaleInDuration);
			for(int i = 0, max = Stripes.Length; i < max; ++i){
				Stripes[i].Transform.localScale 	= scale;
			}
			yield return null;
		}
	}

	IEnumerator ScaleDown(){
		float	time	=	0f;
		
		while(time < ScaleOutDuration){
			
			time		+=	Time.deltaTime;
			// The curve runs backwards here, from 1 down toward 0.
			Vector3 scale = Vector3.one * ScaleCurve.Evaluate(1f-time/ScaleOutDuration);
			for(int i = 0, max = Stripes.Length; i < max; ++i){
				Stripes[i].Transform.localScale 	= scale;
			}
			yield return null;
		}
		
		// Renderers are hidden only when the shrink completes. A Show during the shrink stops this
		// coroutine, so they stay visible.
		for(int i = 0, max = Stripes.Length; i < max; ++i){
			Stripes[i].Renderer.enabled	=	false;
		}
	}


	/// <summary>
	/// Keeps each sprite's transform and renderer so the per-frame loops skip component lookups.
	/// </summary>
	private class Stripe{
		private SSESprite	s;
		private Transform	t;
		private Renderer	r;

		public Stripe(SSESprite sprite){
			s	=	sprite;
			t	=	sprite.transform;
			r	=	sprite.GetComponent<Renderer>();
		}

		public Transform	Transform	{	get { return t; }	}
		public Renderer		Renderer	{	get { return r; }	}
		public SSESprite	Sprite		{	get { return s; }	}
	}
}
