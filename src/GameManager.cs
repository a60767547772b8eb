/*
 * Holds global game state: pause through Time.timeScale, and real frame time that keeps counting
 * while paused. It also provides a "one button" input layer that treats any key or left mouse
 * press as the action, except for the listed navigation and back buttons. Mouse presses count only
 * when NGUI routes them here as fall-through events, which IsMouseNOTOverGUI tracks. Update builds
 * a one-frame key-up signal for IsOneButtonUp.
 */
using UnityEngine;

public class GameManager : SingletonMonobehaviour<GameManager>
{
	float oldTime;

	public bool IsGamePaused 
	{
		get
		{
			return Time.timeScale == 0;
		}
		set
		{
			// Setting false restores a scale of 1, not any earlier custom scale.
			Time.timeScale = value ? 0 : 1;
		}
	}
	public float PausedDeltaTime
	{
		get;
		private set;
	}


	bool anyKeyUp = false;
	bool anyKeyDown = false;

	/// <summary>
	/// The back button index depends on whether the game runs as the macOS player.
	/// </summary>
	KeyCode joystickBackbutton = Application.platform == RuntimePlatform.OSXPlayer ? KeyCode.JoystickButton10 : KeyCode.JoystickButton6;
	KeyCode[] excludedButtons = new KeyCode[] {KeyCode.Escape, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow, 
											   KeyCode.JoystickButton3, KeyCode.JoystickButton6, KeyCode.JoystickButton7, KeyCode.JoystickButton9, KeyCode.JoystickButton10, KeyCode.JoystickButton19};

	bool AreExcludedButtonsUp()
	{
		bool excludedButtonDown = false;

		for (int i = 0; i < excludedButtons.Length; i++) 
		{
			if(Input.GetKeyUp(excludedButtons[i]))
			{
				// Returns true if any excluded key was released this frame.
				excludedButtonDown = true; break;
			}
		}

		return excludedButtonDown;
	}

	bool IsAnExcludedButtonDown()
	{
		bool excludedButtonDown = false;
		
		for (int i = 0; i < excludedButtons.Length; i++) 
		{
			if(Input.GetKeyDown(excludedButtons[i]))
			{
				excludedButtonDown = true;
				break;
			}
		}
		
		return excludedButtonDown;
	}

	bool AreExcludedButtons()
	{
		bool excludedButtonDown = false;

		for (int i = 0; i < excludedButtons.Length; i++) 
		{
			if(Input.GetKey(excludedButtons[i]))
			{
				excludedButtonDown = true;
				break;
			}
		}

		return excludedButtonDown;
	}

	public bool IsOneButtonDown
	{
		get
		{
			// A keyboard or joystick press counts only if no excluded key went down this frame. A
			// mouse click counts only when it is outside the GUI.
			return (Input.GetMouseButtonDown(0) && IsMouseNOTOverGUI) || (!IsAnExcludedButtonDown() && Input.anyKeyDown);
		}
	}

	public bool IsOneButton
	{
		get
		{
			return (Input.GetMouseButton(0) && IsMouseNOTOverGUI) || (!AreExcludedButtons() && Input.anyKey);
		}
	}

	public bool IsOneButtonUp
	{
		get
		{
			// A mouse release counts even over the GUI. Keyboard release uses the anyKeyUp flag
			// built in Update.
			return Input.GetMouseButtonUp(0) || (!AreExcludedButtonsUp() && anyKeyUp);
		}
	}
	
	public bool IsBackButtonDown
	{
		get
		{
			return Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(joystickBackbutton);
		}
	}

	public bool IsStatsButtonDown
	{
		get
		{
			bool leftDpadDown = Input.GetKeyDown(Application.platform == RuntimePlatform.OSXPlayer ? KeyCode.JoystickButton9 : KeyCode.JoystickButton7);
			bool pageDownDown = Input.GetKeyDown(Application.platform == RuntimePlatform.OSXPlayer ? KeyCode.JoystickButton19 : KeyCode.JoystickButton3);
			return leftDpadDown || pageDownDown;
		}
	}

	public GameMode Mode
	{
		get
		{
			// Always Adventure; no other GameMode value is returned here.
			return GameMode.Adventure;
		}
	}

	private void Start()
	{
		this.IsGamePaused = false;
		this.oldTime = Time.realtimeSinceStartup;
		this.IsMouseNOTOverGUI = false;
		// NGUI sends presses that hit no widget to this object's OnPress.
		UICamera.fallThrough = this.gameObject;
	}

	private void Update()
	{
		// Real time elapsed between frames, for example about 0.016 s at 60 fps, even when
		// timeScale is 0.
		this.PausedDeltaTime = Time.realtimeSinceStartup - this.oldTime;
		this.oldTime = Time.realtimeSinceStartup;
		
		if(Input.anyKeyDown)
		{
			anyKeyDown = true;
		}

		// The flag is cleared before it can be set below, so anyKeyUp stays true for exactly one
		// frame after all keys are released.
		if(anyKeyUp)
		{
			anyKeyUp = false;
		}

		// any Key up that is a mouse button...
		if(!Input.anyKey && ((anyKeyDown )))
		{
			anyKeyDown = false;
			anyKeyUp = true;
		}
	}

	public bool IsMouseNOTOverGUI
	{
		get;
		private set;
	}

	private bool changeBack = false;
	
	private void LateUpdate()
	{
		// The reset happens after that frame's Update readers have run, so the flag still reads
		// true during the release frame.
		if(changeBack)
		{
			IsMouseNOTOverGUI = false;
			changeBack = false;
		}
	}

	private void OnPress(bool selected)
	{
		if(selected)
		{
			IsMouseNOTOverGUI = true;
		}
		else 
		{
			changeBack = true;
		}
	}

}

public enum GameMode{
	Adventure,
	Hub,
	TimeAttack,
	Campaign
}
