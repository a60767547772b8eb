/*
 * Moves this object by a fraction of a target transform's movement since Start; with a scale of
 * 0.6, a target that moved 10 units right moves this object 6. This object's own start z is added
 * to the target's start z.
 */
using UnityEngine;

public class ParallaxElement : MonoBehaviour
{

    public Transform Target;
    public Vector2 ParallaxScale = new Vector2(0.6f, 0.6f);

    private Vector3 _startPos;
    private float z;

    private Transform _localTransform;

    private void Start()
    {
        _localTransform = transform;

        _startPos = Target.position;
        z = _localTransform.position.z;

        _localTransform.position = _startPos;
    }

    private void Update()
    {
        Vector3 deltapos = Target.position - _startPos;

        deltapos.x *= ParallaxScale.x;
        deltapos.y *= ParallaxScale.y;
        deltapos.z = z;

        _localTransform.position = _startPos + deltapos;
    }

}
