/*
 * Shared base for trigger zones. Start tags the object "NonCollidable", caches its transform, game
 * object and collider, makes the collider a trigger and adjusts it for 2D. Subclasses override
 * Start calling base first, and override OnTriggerEnter.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TriggerBase : MonoBehaviour
{
    public Vector3 Center { get { return _localTransform.position; } }

    protected Transform _localTransform;
    protected Collider _localCollider;
    protected GameObject _localGameObject;

    protected virtual void Start()
    {
        tag = "NonCollidable";

        _localTransform = transform;
        _localGameObject = gameObject;
        _localCollider = GetComponent<Collider>();

        if (_localCollider == null)
        {
            Debug.LogError("No collider found! Please add one.", this);
            // Without a collider, setup stops here and the trigger and 2D steps are skipped.
            return;
        }

        _localCollider.isTrigger = true;
        RejectedUtilities.PositionColliderFor2D(_localCollider);
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
    }
}
