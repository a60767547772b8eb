/*
 * Pause screen: Init caches the countdown label's TweenScale and blanks the score, level and
 * countdown labels; Open plays the panel tweens forward and sets the default UI selection,
 * PreClose plays them back, and button clicks forward to PauseState.
 */
using UnityEngine;

public class PauseView : GUIView
{
	[SerializeField]
	private PauseState State;

	[SerializeField]
	private UILabel ScoreLabel;

	[SerializeField]
	private UILabel LevelLabel;

	[SerializeField]
	private UILabel Count321Label;

	[SerializeField]
	private UITweener[] Tweens;
	
	private TweenScale scaleTween;

	[SerializeField]
	private GameObject _defaultSelected;
	
	#region View Stuff
	public override void Init()
	{
		// Cached before the Set*Text calls below, because Set321Text uses this tween.
		scaleTween = Count321Label.GetComponent<TweenScale>();
		
		SetScoreText(string.Empty);
		SetLevelText(string.Empty);
		Set321Text(string.Empty);

		base.Init();
	}
	
	public override void Open()
	{
		base.Open();
		
		for (int i = 0; i < Tweens.Length; i++)
		{
			Tweens[i].Play(true);
		}
		
		UICamera.selectedObject = _defaultSelected;
	}
	
	public void PreClose() 
	{
		for (int i = 0; i < Tweens.Length; i++)
		{
			Tweens[i].Play(false);
		}
	}
	
	public void SetScoreText(string score)
	{
		ScoreLabel.text = score;
	}
	
	public void SetLevelText(string level)
	{
		LevelLabel.text = level;
	}
	
	public void Set321Text(string text)
	{
		// Only a changed text restarts the scale pop, so setting the same countdown digit every
		// frame doesn't retrigger it.
		if (text != Count321Label.text)
		{
			Count321Label.text = text;
			scaleTween.Reset();
			scaleTween.Play(true);
		}
	}
	#endregion
	
	#region OnClick Handlers

	public void OnResumeClicked()
	{
		State.ResumeGame();
	}

	public void OnMenuClicked()
	{
		State.GoToMenu();
	}

	public void OnRestartClicked()
	{
		State.RestartGame();
	}
	
	public void OnLevelSelectClicked()
	{
		State.GoToLevelSelect();
	}

	#endregion
}
