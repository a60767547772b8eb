using UnityEngine;

/// <summary>
/// Turns this transform toward a target, easing between the old and new target and keeping the
/// angle within a range measured from Parent.
/// </summary>
public class LookAtTarget : MonoBehaviour {

	public float ChangeTargetDamping = 3.0f;
	public float AngleLimitBegin = 135;
	public float AngleLimitEnd = 225.0f;

	public float ChangeTargetTime = 1.0f;
	public AnimationCurve ChangeTargetCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);

	public Transform _target = null;
	public Transform Target {
		get {
			return _target;
		} set {
			// Restarting time makes the curve blend from the previous target's position to the new
			// one over ChangeTargetTime seconds; a cleared target is no previous one, so the blend
			// starts from the last real target.
			time = 0.0f;
			if (_target != null) {
				_previousTarget = _target;
			}
			_target = value;
		}
	}

	public Transform Parent;

	private Vector3 smoothTargetPosition;
	private Transform _previousTarget = null;
	private float time = 0;
	
	void Start () {
		_previousTarget = _target = Parent;
	}

	// Update is called once per frame
	void Update () {
		if (Target != null && _previousTarget != null) {

			// Past ChangeTargetTime the curve input exceeds 1, so the result depends on how the
			// curve extrapolates.
			smoothTargetPosition = Vector3.Lerp(_previousTarget.position, Target.position, ChangeTargetCurve.Evaluate(time / ChangeTargetTime));

			Vector3 vecToTarget = (smoothTargetPosition - transform.position).normalized;
			Vector3 vecToParent = (Parent.position - transform.position).normalized;

			float angleToParent = Mathf.Atan2(vecToParent.y, vecToParent.x);

			float angleToTarget = Mathf.Atan2(vecToTarget.y, vecToTarget.x);

			float angle = angleToParent - angleToTarget;

			angle += 2.0f * Mathf.PI; // + 2pi because we know its ABOVE 0 (in all situations)
			angle = angle % (2.0f * Mathf.PI);

			// Angle clamped to 135 to 225 degrees by default, i.e. roughly facing away from
			// Parent.
			float angleDegree = Mathf.Clamp((angle*Mathf.Rad2Deg), AngleLimitBegin, AngleLimitEnd)*Mathf.Deg2Rad;

			Vector3 directionToLookAt = new Vector3();
			directionToLookAt.x = Mathf.Cos(angleToParent - angleDegree);
			directionToLookAt.y = Mathf.Sin(angleToParent - angleDegree);

			// up is set opposite to the computed direction.
			transform.up = directionToLookAt.normalized*-1.0f;
			
			time += Time.deltaTime;
		}
	}
}
