/*
 * Keeps this object at the offset from Target it had in Start, moving it to Target and re-adding
 * that offset each frame.
 */
using UnityEngine;

public class MagnetFeedbackPositioner : MonoBehaviour {

	public Transform Target;

	private Transform _localTransform;
	private Vector3 _defaultDistance;

	void Start () {
		_localTransform = transform;

		_defaultDistance = _localTransform.position - Target.position;
	}

	// Update is called once per frame
	void Update () {
		_localTransform.position = Target.position;
		_localTransform.localPosition += _defaultDistance;
	}
}
