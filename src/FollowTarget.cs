/*
 * Copies a target's world position onto this object every frame, optionally keeping this object's
 * own z.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour {

	//---------------------------------------
	// Data
	//---------------------------------------

	public Transform Target;
	public bool IgnoreZ;

	private Transform _localTransform;

	
	//---------------------------------------
	// Functions
	//---------------------------------------

	void Start () {
		_localTransform = transform;
	}

	void LateUpdate () {
		// Unity runs LateUpdate after every Update, so a target moved in Update is followed within
		// the same frame.
		if (IgnoreZ) {
			_localTransform.position = new Vector3(Target.position.x, Target.position.y, _localTransform.position.z);
		} else {
			_localTransform.position = Target.position;
		}
	}

}
