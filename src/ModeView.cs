/*
 * Drives the mode-picker screen: Init disables every child tweener and starts the video button
 * tween forward, each parameterless Open replays the tweeners and fills the progress slider and
 * label from ScoreManager, Close resets them, and the click handlers forward to ModeState. The
 * Open and Close that take a state touch the video button only when that state is a MainState.
 */
using UnityEngine;

/// <summary>
/// Main-menu mode picker; shows overall progress as the mean of level completion and orb
/// collection.
/// </summary>
public class ModeView : GUIView
{
	public ModeState State;
	
	public AnimationCurve ProgressCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
	public float AnimateProgressDuration = 1.2f;

	public UISlider GalaxyProgressSlider;
	public UILabel GalaxyProgressLabel;

	public UITweener VideoButtonTween;
	public Collider VideoButtonCollider;

	UITweener[] tweeners;

	void Start()
	{
		
	}
	
	#region View Stuff
	public override void Init()
	{
		// Passing true also collects tweeners on inactive children.
		tweeners = GetComponentsInChildren<UITweener>(true);
		for (int i = 0; i < tweeners.Length; i++)
		{
			tweeners[i].enabled = false;	
		}
	
		VideoButtonTween.Reset();
		VideoButtonTween.Play(true);
		
		base.Init();
	}
	
	public override void Open(State oldState)
	{	
		// Coming from MainState, the video button tween plays backward and its collider is
		// disabled so it can't be clicked; Close back to MainState undoes both.
		if (oldState is MainState)
		{
			VideoButtonTween.Play(false);
			VideoButtonCollider.enabled = false;
		}
		
		base.Open(oldState);
	}

	public override void Close(State newState)
	{	
		if (newState is MainState)
		{
			VideoButtonTween.Play(true);
			VideoButtonCollider.enabled = true;
		}
		
		base.Close(newState);	
	}
	
	public override void Open ()
	{
	
		base.Open ();
		
		for (int i = 0; i < tweeners.Length; i++)
		{
			tweeners[i].Play(true);	
		}
		
		int levelsCompleted, levelsTotal, orbsCollected, orbsTotal, bonusLevelsUnlocked, bonusLevelsTotal, combinedHighscores, allTimeScore;
		float combinedBestTimes;

		SingletonMonobehaviour<ScoreManager>.Instance.GetGameProgress(out levelsCompleted, out levelsTotal, out orbsCollected, out orbsTotal, out bonusLevelsUnlocked, out bonusLevelsTotal, out combinedHighscores, out combinedBestTimes, out allTimeScore);	
		
		// Example: 10 of 40 levels and 30 of 60 orbs give 0.25 and 0.5, so 0.375, shown as
		// "37%".
		float orbCompletePercent = ((float)orbsCollected/orbsTotal);
		float levelCompletePercent = ((float)levelsCompleted/levelsTotal);
		float percentage = (orbCompletePercent+levelCompletePercent)/2f;
		
		GalaxyProgressSlider.sliderValue = percentage;
		// The int cast truncates, so 0.375 shows "37%" and 0.999 shows "99%".
		GalaxyProgressLabel.text = ((int)(percentage*100f))+"%";
	}
	
	public override void Close ()
	{
		for (int i = 0; i < tweeners.Length; i++)
		{
			tweeners[i].Reset();	
		}
	
		base.Close ();
	}
	
	#endregion
	
	#region OnClick Handlers

	public void AdventureClicked()
	{	
		State.LoadAdventureMode();
	}

	public void TimeAttackClicked()
	{
		State.LoadTimeAttackMode();
	}

	public void BackClicked()
	{
		State.BackToMenu();
	}
	
	#endregion
}
