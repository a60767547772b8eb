/*
 * Shows a finger hint for holding the single button while the UFO is inside an atmosphere during
 * the adventure state, and slows game time so the player can react. Start finds the state machine,
 * atmospheres and UFO; Update then compares each frame with the one before to decide when to fade
 * the hint in or out and when to switch time between 0.05 and 1. ShowTutorial and HideTutorial
 * share the isTutorialVisible flag and cancel each other's fade coroutines. Fades count unscaled
 * time so they keep their length while the game is slowed.
 */
using System.Collections;
using UnityEngine;

public class FingerTutorial : MonoBehaviour
{
	public Animation FingerAnim;

	public WidgetAlpha[] AllSprites;

	public float RequiredHoldingDownTime = 0.7f;

	/// <summary>
	/// Starts true so that being inside an atmosphere on the first frame does not count as entering
	/// one.
	/// </summary>
	private bool wasInAtmosphereLastFrame = true;

	private SphereCollider _ufoCollider;

	private State previousState;

	private float timeHoldingDownButton;

	private bool holdingDownButton;

	/// <summary>
	/// Holds each sprite's alpha when a fade-out begins, so the fade starts from wherever a partly
	/// finished fade-in stopped.
	/// </summary>
	private float[] alphas;

	private UFO _ufo;

	private FiniteStateMachine _fsm;

	private AnimatedAtmosphere[] _atmospheres;

	private const float SlowTimeScale = 0.05f;

	private bool isTutorialVisible;

	private void Start()
	{
		if (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode == GameMode.TimeAttack)
		{
			// In time attack the whole root is switched off and the fields stay null, so Update
			// never runs.
			transform.root.gameObject.SetActive(false);
			return;
		}
		_fsm = Object.FindObjectOfType<FiniteStateMachine>();
		_atmospheres = Object.FindObjectsOfType<AnimatedAtmosphere>();
		_ufoCollider = SingletonMonobehaviour<UFO>.Instance.GetComponent<SphereCollider>();
		_ufo = SingletonMonobehaviour<UFO>.Instance;
		_ufo.BeginCrashEvent += OnUfoCrashed;
		alphas = new float[AllSprites.Length];
		for (int i = 0; i < AllSprites.Length; i++)
		{
			AllSprites[i].alpha = 0f;
		}
	}

	private void Update()
	{
		bool isInAtmosphere = false;
		if (_fsm.IsCurrentState<AdventureState>())
		{
			for (int i = 0; i < _atmospheres.Length; i++)
			{
				if (MathUtilities.DoCirclesIntersect(SingletonMonobehaviour<UFO>.Instance.Position, _ufoCollider.radius, _atmospheres[i].Center, _atmospheres[i].Radius))
				{
					isInAtmosphere = true;
					break;
				}
			}
			if (isInAtmosphere && SingletonMonobehaviour<GameManager>.Instance.IsOneButton)
			{
				// Dividing by timeScale turns scaled frame time back into real seconds: at scale
				// 0.05, a 0.0008 s scaled frame counts as 0.016 s, so the hold needs about 0.7
				// real seconds.
				timeHoldingDownButton += Time.deltaTime / Time.timeScale;
			}
			if (SingletonMonobehaviour<GameManager>.Instance.IsOneButtonUp)
			{
				timeHoldingDownButton = 0f;
				holdingDownButton = false;
			}
			if (isInAtmosphere && timeHoldingDownButton > RequiredHoldingDownTime && !holdingDownButton)
			{
				holdingDownButton = true;
				HideTutorial();
			}
			// previousState is set at the end of every Update, so this is true only on the first
			// frame after the state machine enters this state.
			if (_fsm.CurrentState != previousState)
			{
				ShowTutorial();
			}
			if (!wasInAtmosphereLastFrame && isInAtmosphere)
			{
				ChangeSpeed(SlowTimeScale);
				ShowTutorial();
			}
			// Pressing the button inside an atmosphere restores normal speed, unless the UFO is
			// locked.
			if (!SingletonMonobehaviour<UFO>.Instance.IsLocked && isInAtmosphere && SingletonMonobehaviour<GameManager>.Instance.IsOneButton)
			{
				ChangeSpeed(1f);
			}
			// Leaving an atmosphere hides the hint unless the hold has already been counted.
			if (wasInAtmosphereLastFrame && !isInAtmosphere && !holdingDownButton)
			{
				HideTutorial();
			}
			if (isInAtmosphere && SingletonMonobehaviour<GameManager>.Instance.IsOneButtonUp)
			{
				ChangeSpeed(1f);
			}
			wasInAtmosphereLastFrame = isInAtmosphere;
		}
		else if (_fsm.IsCurrentState<AdventureFinishedState>() && previousState != _fsm.CurrentState)
		{
			HideTutorial();
		}
		// Updated in every state, so the change checks above compare against the last frame only.
		previousState = _fsm.CurrentState;
	}

	private void OnDestroy()
	{
		if (SingletonMonobehaviour<SettingsManager>.Instance == null)
		{
			return;
		}
		bool isTimeAttack = SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode == GameMode.TimeAttack;
		// Start subscribed only outside time attack, so the handler is removed only in that case.
		if (!isTimeAttack && _ufo != null)
		{
			_ufo.BeginCrashEvent -= OnUfoCrashed;
		}
	}

	private void ChangeSpeed(float to)
	{
		Time.timeScale = to;
		AnimationState animationState = FingerAnim["TouchMe"];
		if (animationState == null)
		{
			animationState = FingerAnim["PressMe"];
		}
		// Scales the finger animation by the inverse of timeScale so it plays at normal real
		// speed: at 0.05 the clip runs 20 times faster.
		animationState.speed = 1f / to;
	}

	private void ShowTutorial()
	{
		if (!isTutorialVisible)
		{
			isTutorialVisible = true;
			FingerAnim.Play();
			// Stops a fade-out that may be running so the two fades cannot fight over the sprite
			// alphas.
			StopAllCoroutines();
			StartCoroutine(ChangeAlpha(0f, 1f, 0.7f));
		}
	}

	private void HideTutorial()
	{
		if (isTutorialVisible)
		{
			isTutorialVisible = false;
			StopAllCoroutines();
			StartCoroutine(FadeOutAndStop(0f, 0.4f));
		}
	}

	private void OnUfoCrashed()
	{
		HideTutorial();
		Time.timeScale = 1f;
	}

	private IEnumerator ChangeAlpha(float from, float to, float duration)
	{
		float time = 0f;
		while (time < duration)
		{
			for (int i = 0; i < AllSprites.Length; i++)
			{
				AllSprites[i].alpha = Mathf.Lerp(from, to, time / duration);
			}
			// Counts unscaled time, so the 0.7 s fade-in still takes 0.7 real seconds at a time
			// scale of 0.05.
			time += Time.deltaTime * (1f / Time.timeScale);
			yield return null;
		}
		for (int j = 0; j < AllSprites.Length; j++)
		{
			AllSprites[j].alpha = Mathf.Lerp(from, to, 1f);
		}
	}

	private IEnumerator FadeOutAndStop(float to, float duration)
	{
		for (int i = 0; i < AllSprites.Length; i++)
		{
			alphas[i] = AllSprites[i].alpha;
			// Fades through the override alpha while the flag is set, then copies the final value
			// back to alpha and clears the flag.
			AllSprites[i].overrride = true;
		}
		float time = 0f;
		while (time < duration)
		{
			for (int j = 0; j < AllSprites.Length; j++)
			{
				AllSprites[j].overrideAlpha = Mathf.Lerp(alphas[j], to, time / duration);
			}
			time += Time.deltaTime * (1f / Time.timeScale);
			yield return null;
		}
		for (int k = 0; k < AllSprites.Length; k++)
		{
			AllSprites[k].overrideAlpha = Mathf.Lerp(alphas[k], to, 1f);
			AllSprites[k].alpha = AllSprites[k].overrideAlpha;
			AllSprites[k].overrride = false;
		}
		FingerAnim.Stop();
	}
}
