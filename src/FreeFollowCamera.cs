/*
 * Moves an orthographic camera after a stack of targets and keeps its view inside a galaxy box
 * collider. Follow pushes a target together with its damping and an ahead flag, and UnFollow pops
 * them, so the top entry is always the one followed. Each frame the camera eases toward the
 * target, offset along the UFO's direction of travel, and its ortho size eases toward a size taken
 * from the UFO's speed or from an override. At start-up the camera is placed for a fly-over.
 * BeginLevelFlyOver then drags the FlyOverStart transform toward the UFO while the camera snaps to
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FreeFollowCamera : SingletonMonobehaviour<FreeFollowCamera> {
	
	//---------------------------------------
	// Data
	//---------------------------------------

	//The size of the Camera's ortho size when the ufo is stationary
	public float MinSize = 1024;
	public float MaxSize = 2048;

	//The speed mapped to the width, between {0.0f-1.0f}
	public AnimationCurve ZoomSpeedCurve = AnimationCurve.Linear(0, 0, 1, 1);

	public float ZoomDamping = 4;

	//The distance that the camera keeps ahead when heading in the direction of the mouse
	public float AheadDistance = 800;

	//The speed mapped to the distance, between  {0.0f-1.0f}
	public AnimationCurve AheadSpeedCurve = AnimationCurve.Linear(0, 0, 1, 1);

	public float MovementDamping = 3;
	
	public float PlanetDamping = 0.5f;

	public BoxCollider GalaxyBoundery;
	
	private Transform _localTransform;

	/// <summary>
	/// These three stacks are always pushed and popped together, so the same depth in each
	/// describes one follow request.
	/// </summary>
	private Stack<Transform>	_targets	=	new Stack<Transform>();
	private Stack<float>  		_dampings	=	new Stack<float>();
	private Stack<bool> 		_aheads		=	new Stack<bool>();
	/// <summary>
	/// The depth read in Start is written back by every clamp, so following never changes the
	/// camera's z.
	/// </summary>
	private float z;

	private UFO 		_ufo;
	private Camera 		_camera;
	private float 		_targetSize;
	private float		AspectRatio;

	public Bounds orthoBounds = new Bounds();

	public Transform FlyOverStart;
	public float FlyOverDuration	= 2;
	public AnimationCurve FlyOverCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
	public float FlyOverOrthographicSize = 2000;
	private bool _useCustomOrthoSize;
	private float _customOrthoSize = 1024;
	private float _customOrthoDamping = 6;

	public System.Action OnFlyOverFinished;

	public bool DebugAhead;
	public float DebugDamping;
	public Transform DebugTransform;
	public float DebugAheadDistance;

	private float _flyOverTime;

	public bool isWideScreen;
	
	//---------------------------------------
	// Functions
	//---------------------------------------

	void Start() {
		AspectRatio	=	(float)Screen.width/(float)Screen.height;
		
		_camera					=	GetComponent<Camera>();
		_camera.transparencySortMode = TransparencySortMode.Orthographic;
		_targetSize				=	MinSize;
		_ufo					=	SingletonMonobehaviour<UFO>.Instance;
		
		_localTransform			=	transform;
		z						=	_localTransform.position.z;
		
		_camera.orthographicSize	=	FlyOverOrthographicSize;
		// The view is wider than the galaxy when the galaxy's half-width is smaller than the
		// view's half-width. For example, extents.x 3000 against 2000 × 16/9 ≈ 3556 counts as wide
		// screen, and the x clamp is then skipped.
		isWideScreen	=	GalaxyBoundery.bounds.extents.x < _camera.orthographicSize*AspectRatio;
		_localTransform.position = ClampToGalaxy(FlyOverStart.position);
		OverrideOrthographicSize(FlyOverOrthographicSize);
	}

	void Update () {
		DebugAhead				=	FollowAhead;
		DebugDamping			=	Damping;
		DebugTransform			=	Target;

		if (_targets.Count > 0) {
			// Without ahead the offset is the normalised velocity times 1, which is a one-unit
			// nudge or none when the UFO is still.
			float distance			=	1;
			
			if(FollowAhead){
				distance			=	AheadSpeedCurve.Evaluate(_ufo.NormalisedSpeed) * AheadDistance;
			}
			
			DebugAheadDistance		=	distance;
			
			Vector3 pos				=	Target.position + _ufo.Velocity.normalized*distance;
			// Each frame closes deltaTime × Damping of the gap. For example, 0.016 × 3 ≈ 5% per
			// frame. FollowDirect's huge damping pushes the factor past 1, and Lerp clamps it, so
			// the camera snaps.
			Vector3 new_pos			=	Vector3.Lerp(_localTransform.position, pos, Time.deltaTime * Damping);
			_localTransform.position = ClampToGalaxy(new_pos);
		}

		if (_useCustomOrthoSize) {
			_targetSize				=	_customOrthoSize;
		} else {
			_targetSize				=	Mathf.Lerp(MinSize, MaxSize, ZoomSpeedCurve.Evaluate(_ufo.NormalisedSpeed));
		}

		// An override eases with its own damping; otherwise ZoomDamping applies.
		_camera.orthographicSize =	Mathf.Lerp(_camera.orthographicSize, _targetSize, Time.deltaTime * (_useCustomOrthoSize ? _customOrthoDamping : ZoomDamping));
	}
	
	/// <summary>
	/// When the stacks are empty, these three properties return null, 0 and false. Update reads the
	/// target only when the stacks are not empty.
	/// </summary>
	Transform Target{
		get{
			if(_targets.Count > 0)
				return _targets.Peek();
			return null;
		}
	}
	
	float Damping{
		get{
			if(_dampings.Count > 0)
				return _dampings.Peek();
			return 0;
		}
	}
	
	bool FollowAhead{
		get{
			if(_aheads.Count > 0)
				return _aheads.Peek();
			return false;
		}
	}

	public void BeginLevelFlyOver() {
		// Stopping earlier coroutines keeps two fly-overs from moving FlyOverStart at once.
		StopAllCoroutines();
		StartCoroutine(DoFlyOver());
	}

	private IEnumerator DoFlyOver() {
		Vector3 startPos = FlyOverStart.position;

		// The override must come after FollowDirect, because every Follow clears the override.
		FollowDirect(FlyOverStart);
		OverrideOrthographicSize(FlyOverOrthographicSize);

		while (_flyOverTime <= FlyOverDuration) {
			_flyOverTime += Time.deltaTime;

			// The end point is worked out again each frame, so the sweep tracks the UFO if it
			// moves. The curve reshapes the normalised time.
			FlyOverStart.position = Vector3.Lerp(startPos, ClampToGalaxy(_ufo.Position), FlyOverCurve.Evaluate(_flyOverTime / FlyOverDuration));
			yield return null;
		}
		// Cleared at the end, so a later fly-over sweeps again while a skip made before it begins
		// still ends it at once.
		_flyOverTime = 0f;

		if (OnFlyOverFinished != null) {
			OnFlyOverFinished();
		}
	}

	public void SkipLevelFlyOver() {
		// The loop test uses <=, so after a skip the coroutine still runs one more step, landing
		// on the UFO, before it finishes.
		_flyOverTime = FlyOverDuration;
	}

	private Vector3 ClampToGalaxy(Vector3 pos) {

		// Extents are half sizes, so size / 2 below equals these extents.
		orthoBounds.extents = new Vector3(_camera.orthographicSize*AspectRatio, _camera.orthographicSize, 0);
		orthoBounds.center = pos;
		Vector3 clamped = pos;

		if(!isWideScreen)
			clamped.x = Mathf.Clamp(orthoBounds.center.x, 
				GalaxyBoundery.bounds.min.x + orthoBounds.size.x / 2, 
				GalaxyBoundery.bounds.max.x - orthoBounds.size.x / 2);

		// The centre is kept one half-view inside each galaxy edge. For example, galaxy y from
		// -5000 to 5000 with ortho size 2000 allows y only from -3000 to 3000.
		clamped.y = Mathf.Clamp(orthoBounds.center.y, 
			GalaxyBoundery.bounds.min.y + orthoBounds.size.y / 2, 
			GalaxyBoundery.bounds.max.y - orthoBounds.size.y / 2);
		clamped.z = z;
		return clamped;
	}

	//---------------------------------------
    // Functions
    //---------------------------------------

	public void OverrideOrthographicSize(float size) {
		// Overrides made without a damping ease at a rate of 6.
		OverrideOrthographicSize(size, 6);
	}

	public void OverrideOrthographicSize(float size, float damping) {
		_useCustomOrthoSize = true;
		_customOrthoSize = size;
		_customOrthoDamping = damping;
	}

	public void RestoreOrthographicSize() {
		_useCustomOrthoSize = false;
	}

	public void Follow(Transform target, float damping, bool ahead){
		
		// Only the first target snaps the camera into place; targets pushed on top of it are
		// reached by easing.
		if(_targets.Count == 0){
			_localTransform.position = ClampToGalaxy(target.position);
		}
		
		_targets.Push(target);
		_dampings.Push(damping);
		_aheads.Push(ahead);

		// Any follow change drops an ortho size override and goes back to the speed-driven zoom.
		RestoreOrthographicSize();
	}
	
	public void Follow(Transform target, bool ahead){
		Follow(target, MovementDamping, ahead);
	}

	public void Follow(Transform target, float damping){
		Follow(target, damping, false);
	}

	public void Follow(Transform target){
		Follow(target, MovementDamping, false);
	}

	public void FollowDirect(Transform target, bool ahead){
		// Such a large damping makes the Lerp factor in Update exceed 1 on any normal frame, so
		// the camera sits right on the target.
		Follow(target, 999999, ahead);

	}

	public void FollowDirect(Transform target){
		FollowDirect(target, false);
	}
	
	public void UnFollow(){
		
		// UnFollow must match an earlier Follow, because Stack.Pop throws
		// InvalidOperationException when the stack is empty.
		_targets.Pop();
		_dampings.Pop();
		_aheads.Pop();

		RestoreOrthographicSize();
	}

	public Transform LocalTransform {
		get { return _localTransform; }
	}

}
