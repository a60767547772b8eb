using UnityEngine;

public class GalaxyManager : MonoBehaviour {

	//---------------------------------------
	// Data
	//---------------------------------------

	public Renderer				Galaxy;

	//---------------------------------------
	// Functions
	//---------------------------------------

	// Use this for initialization
	void Start () {
		// Picks a shader by device class; Shader.Find returns null if the shader is not included
		// in the build.
		if (Multiplatform.Current.IsSlowDevice) {
			// load 'simple' version of the galaxy texture
			Galaxy.GetComponent<Renderer>().material.shader = Shader.Find ("Rejected/GalaxySimple");
		} else {
			// load 'regular' version of the galaxy texture
			Galaxy.GetComponent<Renderer>().material.shader = Shader.Find ("Rejected/Galaxy");
		}
	}
}
