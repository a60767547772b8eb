using UnityEngine;

public class FPS : MonoBehaviour {

	//---------------------------------------
	// Data
	//---------------------------------------

	public float updateInterval = 0.5f;
	private float accum; // FPS accumulated over the interval
	private int frames; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	public UILabel _localGuiText;

	//---------------------------------------
	// Functions
	//---------------------------------------

	// Use this for initialization
	void Start()
	{
		// Without a label there is nothing to write to, so the component disables itself instead
		// of throwing every frame.
		if (!_localGuiText)
		{
			Debug.Log("UtilityFramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;  	
	}
	
	// Update is called once per frame
	void Update()
	{
		timeleft -= Time.deltaTime;
		// Sums the instantaneous rate scaled by timeScale, so at timeScale 0.5 and 60 frames per
		// second each frame adds 30.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
            // Averages per-frame rates rather than dividing frames by elapsed time; 30 frames
            // adding 1800 in total shows 60FPS.
            int fps = Mathf.FloorToInt(accum / frames);
            _localGuiText.text = fps.ToString() + "FPS";
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
