/*
 * Base class for planets: a trigger sphere tagged "Collidable". Subclasses retag it after calling
 * base.Start, and it exposes the radius, centre and atmosphere found on it or its children.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class PlanetBase : MonoBehaviour
{
    protected SphereCollider _localCollider;
    protected Transform _localTransform;
	protected AnimatedAtmosphere _atmosphere;

    protected virtual void Start()
    {
        tag = "Collidable";
		// This may be null when no AnimatedAtmosphere is present, and subclasses that use it rely
		// on one being there.
		_atmosphere = GetComponentInChildren<AnimatedAtmosphere>();
        _localTransform = transform;
        _localCollider = GetComponent<SphereCollider>();
        _localCollider.isTrigger = true;
        RejectedUtilities.PositionColliderFor2D(_localCollider);        
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
    }

    public float Radius
    {
        // This is the collider radius without scale applied.
        get { return _localCollider.radius; }
    }
	
    public Vector3 Center
    {
        get { return _localTransform.position; }  
		set{ _localTransform.position = value; }
    }
	
	public Atmosphere Atmosphere
	{
		get{ return _atmosphere; }
	}
}
