/*
 * Scales and fades the attached sprite along two curves over a Duration that loops. The S key
 * starts the loop after Delay, and the D key asks it to stop. A stop takes effect only when the
 * loop wraps, and the sprite is then left at its time-zero look.
 */
using UnityEngine;
using System.Collections;

public class FingerRingHit : MonoBehaviour 
{
	//---------------------------------------
	// Data
	//---------------------------------------
		public float Delay;
		public float Duration = 1;
		public float MinScale;
		public float MaxScale = 3000;
	
	public AnimationCurve Curve = AnimationCurve.EaseInOut(0,0,1,1);
	public AnimationCurve AlphaCurve = AnimationCurve.EaseInOut(0,0,1,1);
	
	private bool hasStarted;
	private bool isStopping;
	private float time;


	private Transform 	_localTransform;
	private UISprite	_sprite;
	
	//---------------------------------------
	// Functions
	//---------------------------------------

	// Use this for initialization
	void Start () 
	{
		_localTransform = transform;
		_sprite = GetComponent<UISprite>();
		
		Evaluate(0);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.S))
		{
			StartAnim();
		}
		if(Input.GetKeyDown(KeyCode.D))
		{
			StopAnim();
		}
		
		if(hasStarted)
		{
			// Wrapping the time with modulo keeps the loop going. For example, with Duration 1,
			// time 0.98 and a frame of 0.05, scaleTime becomes 0.03.
			float scaleTime = (time+Time.deltaTime)%Duration;
			// A result smaller than the previous time means the loop just wrapped, so a requested
			// stop always lets the current cycle finish before resetting to zero.
			if(isStopping && scaleTime < time)
			{
				hasStarted = false;
				isStopping = false;
				scaleTime = 0;
			}
			Evaluate(scaleTime);
			time = scaleTime;
		}
		
	}
	
	private void Evaluate(float at)
	{
		// Dividing by Duration turns the time into a 0 to 1 input for both curves.
		_localTransform.localScale = Vector3.Lerp(Vector3.one*MinScale, Vector3.one*MaxScale, Curve.Evaluate(at/Duration));
		
		Color alpha = _sprite.color;
		alpha.a = AlphaCurve.Evaluate(at/Duration);
		_sprite.color = alpha;
		
	}
	
	public void StartAnim()
	{
		StartCoroutine(DoStartAnim());
	}
	
	IEnumerator DoStartAnim()
	{
		yield return new WaitForSeconds(Delay);
		hasStarted = true;
	}
	
	public void StopAnim()
	{
		isStopping = true;
	}
}
