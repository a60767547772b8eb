/*
 * Scrolls the clouds texture offset each frame by a constant drift plus the direction the camera
 * moved, scaled by Speed.
 */
using UnityEngine;

public class MoveClouds : MonoBehaviour
{
	public Material CloudsMaterial;
	public float Speed;
	public float HorizontalMovement;
	public float VerticalMovement;

	Vector3 oldCamPos;
	Transform _camera;
	Vector2 offset;

	// Use this for initialization
	void Start () 
	{
		_camera = Camera.main.transform;
	}
	
	// Update is called once per frame
	void LateUpdate()
	{
		Vector2 auto = Vector2.zero;
		auto.x += HorizontalMovement;
		auto.y += VerticalMovement;
		// Only direction counts, not distance; a still camera gives a zero vector, leaving just
		// the drift.
		Vector2 movement = ((_camera.position - oldCamPos)).normalized;
		auto = (auto + movement) * Speed * Time.deltaTime;

		offset += auto;
		
		CloudsMaterial.SetTextureOffset("_MainTex", offset);

		oldCamPos = _camera.transform.position;
	}
}
