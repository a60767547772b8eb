/*
 * Zooms a draggable panel with a two-finger pinch. Update records the finger distance and zoom
 * when the pinch starts, then scales the zoom by the ratio of current to starting distance,
 * clamped between MinZoom and MaxZoom. UpdateZoom scales three transforms together and moves the
 * panel so the world origin stays at the same place on screen.
 */
using UnityEngine;

public class PinchZoom : MonoBehaviour
{
	public Transform TransformToScale;

	public Transform OtherTransformToScale;

	public Transform OtherTransformToScale2;

	public UIDraggablePanel DragPanel;

	public UICamera Camera;

	public float MinZoom = 0.25f;

	public float MaxZoom = 1f;

	private float zoom = 1f;

	private float startZoom = 1f;

	private float startDistance;

	private bool isZooming;

	private void Start()
	{
		if (TransformToScale == null)
		{
			TransformToScale = transform;
		}
	}

	private void Update()
	{
		if (Input.touchCount < 2)
		{
			// Any frame with fewer than two touches ends the pinch, so the next two-finger frame
			// starts a new one.
			isZooming = false;
		}
		if (Input.touchCount != 2)
		{
			return;
		}
		Vector2 firstTouch = Input.GetTouch(0).position;
		Vector2 secondTouch = Input.GetTouch(1).position;
		float distance = Vector2.Distance(firstTouch, secondTouch);
		if (!isZooming)
		{
			startDistance = distance;
			startZoom = zoom;
			isZooming = true;
		}
		float distanceDelta = startDistance - distance;
		if (!Mathf.Approximately(0f, distanceDelta))
		{
			// This reduces to distance divided by startDistance: fingers going from 200 to 100
			// pixels at a starting zoom of 1 give 0.5.
			float scaleFactor = (startDistance - distanceDelta) / startDistance;
			zoom = Mathf.Clamp(startZoom * scaleFactor, MinZoom, MaxZoom);
			UpdateZoom(zoom);
		}
	}

	private void UpdateZoom(float to)
	{
		Vector3 origin = Vector3.zero;
		Vector3 before = TransformToScale.InverseTransformPoint(origin);
		Vector3 localScale = Vector3.one * to;
		TransformToScale.localScale = localScale;
		OtherTransformToScale.localScale = localScale;
		OtherTransformToScale2.localScale = localScale;
		// The world origin is measured in local space before and after scaling; the difference,
		// turned into a world vector, is the panel shift that keeps the origin fixed.
		Vector3 after = TransformToScale.InverseTransformPoint(origin);
		Vector3 offset = after - before;
		offset = TransformToScale.localToWorldMatrix.MultiplyVector(offset);
		DragPanel.MoveAbsolute(offset);
		DragPanel.RestrictWithinBounds(true);
	}

	private Vector3 panelPos(Vector3 mousePos)
	{
		Ray ray = Camera.cachedCamera.ScreenPointToRay(mousePos);
		Plane plane = new Plane(Vector3.forward, Vector3.zero);
		float enter;
		plane.Raycast(ray, out enter);
		Vector3 point = ray.GetPoint(enter);
		point.z = DragPanel.transform.position.z;
		return point;
	}
}
