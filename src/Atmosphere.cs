/*
 * Provides the trigger sphere around a planet. Start tags the object, snapshots its current
 * children and makes the collider a trigger. Show and Hide toggle those children together with the
 * collider. Subclasses override the empty trigger and grab hooks.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class Atmosphere : MonoBehaviour
{
    [HideInInspector]
	public Color Color;
    protected SphereCollider _localCollider;
    protected Transform _localTransform;
    protected GameObject[] childs;

	protected bool _canBeLookedAt = true;
	
	protected virtual void Start()
	{
		tag = "Atmosphere";
		_localTransform = transform;
		
		// Only children present at Start are stored, so Show and Hide rely on Start having run and
		// don't affect children added later.
		childs = new GameObject[_localTransform.childCount];
		for(int i = 0; i < _localTransform.childCount; ++i)
		{
			childs[i] = _localTransform.GetChild(i).gameObject;
		}
		
		_localCollider = GetComponent<SphereCollider>();
		_localCollider.isTrigger = true;
		RejectedUtilities.PositionColliderFor2D(_localCollider);   
	}
	
	protected virtual void OnTriggerEnter(Collider other)
    {
    }

    protected virtual void OnTriggerExit(Collider other)
    {
    }

    public virtual void OnGrabbed(UFO byUfo)
    {
		
    }

    public virtual void WhileGrabbed(UFO byUfo)
    {
		
    }

    public virtual void OnReleased(UFO byUfo)
    {
        
    }

    public void Show()
    {
        for(int i = 0; i < childs.Length; ++i)
        {
            childs[i].SetActive(true);
        }
        _localCollider.enabled = true;
    }

    public void Hide()
    {
        for(int i = 0; i < childs.Length; ++i)
        {
            childs[i].SetActive(false);
        }
        _localCollider.enabled = false;
    }

	public bool CanBeLookedAt
	{
		get { return _canBeLookedAt; }
		set { _canBeLookedAt = value; }
	}
	
	/// <summary>
	/// This is the collider's radius value without the transform's scale applied.
	/// </summary>
	public float Radius
	{
		get{ return _localCollider.radius; }
	}

    public Vector3 Center
    {
        get { return _localTransform.position; }
    }
}
