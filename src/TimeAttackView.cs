/*
 * In-game time-attack HUD: Init caches the countdown label's TweenScale, Open plays the move-in
 * tweens and shows zero time, and Update rewrites the timer label every frame from
 * ScoreManager.CurrentTime. StartTimeAttack plays the timer tweens, and the click handlers forward
 * to TimeAttackState.
 */
using UnityEngine;

public class TimeAttackView : GUIView
{
	public TimeAttackState State;
	
	public UILabel ScoreLabel;
	public Animation ScoreChangeAnimation;

	public UILabel BestScoreLabel;

	public UITweener MoveInAnimation;
	public UITweener PauseMoveInAnimation;
	public GameObject AllScoresParent;

	public UILabel Count321Label;
	
	public UITweener TimerMinutesTween;
	public UITweener TimerSecondsTween;
	
	private TweenScale countDownTween;

	public override void Init()
	{
		countDownTween = Count321Label.GetComponent<TweenScale>();
		
		base.Init();
	}
	
	public override void Open()
	{
		base.Open();
		
		MoveInAnimation.Play(true);
		PauseMoveInAnimation.Play(true);

		SetTimeText(ScoreManager.TimeToText(0f));
	}
	
	private void Update()
	{
		SetTimeText(ScoreManager.TimeToText( SingletonMonobehaviour<ScoreManager>.Instance.CurrentTime ) );
	}

	public void StartTimeAttack()
	{
		TimerMinutesTween.Play(true);
		TimerSecondsTween.Play(true);
	}

	public void SetTimeText(string time)
	{
		ScoreLabel.text = time;
	}
		
	public void SetBesttime(string bestTime)
	{
		BestScoreLabel.text = bestTime;
	}
	
	public void Set321Text(string text)
	{
		// Restarts the scale pop only when the text changes, so repeated calls with the same digit
		// don't restart it.
		if (text != Count321Label.text)
		{
			Count321Label.text = text;
			countDownTween.Reset();
			countDownTween.Play(true);
		}
	}

	#region OnClick Handlers

	public void OnPauseClicked()
	{
		State.PauseGame();
	}

	public void OnMenuClicked()
	{
		State.GoToMenu();
	}

	#endregion
}
