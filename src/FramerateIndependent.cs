/*
 * Eases a distance value toward 1 after the S key is pressed and stops once it gets there.
 */
using UnityEngine;

public class FramerateIndependent : MonoBehaviour {

	//---------------------------------------
	// Data
	//---------------------------------------

	public float time;
	public float distance;
	public bool started;
		
	//---------------------------------------
	// Functions
	//---------------------------------------

	void Start () {
	
	}
	
	void Update () {
		if (started)
		{
			time += Time.deltaTime;
			// Lerp clamps its factor to 1, so distance reaches exactly 1 once the accumulated time
			// passes one second, and that ends the run.
			distance = Mathf.Lerp(distance, 1, time);
			if (distance >= 1)
				started = false;
		}
		
		if (Input.GetKeyDown(KeyCode.S))
		{
			started = true;
		}
	}
}
