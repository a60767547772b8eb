/*
 * Lets the mouse drag the IKMember on this object: a left press whose ray hits this object's
 * collider starts a drag, and each frame until release the cursor is projected onto the z = 0
 * plane and its x and y go to IKMember.Move.
 */
using UnityEngine;

[RequireComponent(typeof(IKMember), typeof(BoxCollider))]
public class DraggableIKMember : MonoBehaviour
{
	private IKMember _localIK;
	private Collider _localCollider;
	private bool _isDragging = false;
	
	/// <summary>
	/// Plane through the origin facing -z, so cursor rays meet it where z is 0.
	/// </summary>
	private Plane _xyPlane = new Plane(Vector3.back, Vector3.zero);
	
	// Use this for initialization
	void Start ()
	{
		_localIK = GetComponent<IKMember>();
		_localCollider = GetComponent<Collider>();
	}
	
	// Update is called once per frame
	void Update ()
	{		
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if ( _localCollider.Raycast(ray, out hit, Mathf.Infinity) )
			{
				_isDragging = true;
			}
		}
		
		if (_isDragging)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			float distance;
			_xyPlane.Raycast(ray, out distance);
			
			Vector3 mousePoint = ray.GetPoint(distance);
			
			_localIK.Move( (Vector2)mousePoint );
		}
		
		// The release check runs after the move, so the release frame still moves once.
		if ( Input.GetMouseButtonUp(0) )
		{
			_isDragging = false;
		}
	}
}
