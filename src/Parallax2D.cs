/*
 * Makes this camera follow a target camera at a fraction of the target's movement and zoom.
 */
using UnityEngine;
public class Parallax2D : MonoBehaviour
{
    public Vector2 ParallaxScale = new Vector2(0.6f, 0.6f);

    public Camera Target;
    public float ZoomScale = 1;
    public float OrthographicOffset = -300;

    private Camera _camera;
    private Vector3 _startPos;
    private float _startSize;
    private float z;

    private Transform _localTransform;
    private Transform _targetTransform;

    private void Start()
    {
        _camera = GetComponent<Camera>();
        _localTransform = transform;
        _targetTransform = Target.transform;

        // The target's position and size at Start are the reference that all later movement is
        // measured from.
        _startPos = _targetTransform.position;
        _startSize = Target.orthographicSize;
        z = _localTransform.position.z;

        //position camera at target
        _localTransform.position = _startPos;

        //grootte camera is gelijk aan grootte camera target
        _camera.orthographicSize = Target.orthographicSize;
    }

    private void Update()
    {
        Vector3 deltaPos = _targetTransform.position - _startPos;

        deltaPos.x *= ParallaxScale.x;
        deltaPos.y *= ParallaxScale.y;
        // z ends up as the target's start z plus this object's start z, because deltaPos is added
        // to _startPos.
        deltaPos.z = z;

        _localTransform.position = _startPos + deltaPos;

        float sizeDif = Target.orthographicSize - _startSize;
        sizeDif *= ZoomScale;

        // For example, with a start size of 5, a current target size of 7 and ZoomScale 0.5, the
        // size is 6 plus OrthographicOffset, an offset that the size set in Start does not
        // include.
        _camera.orthographicSize = _startSize + sizeDif + OrthographicOffset;
    }

}
