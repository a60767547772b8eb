/*
 * Plays the time-attack results sequence. Open zeroes the score label, moves and resizes the main
 * button where there is no leaderboard support, and starts DoScoreCounter, which shows the
 * finished label, slides the panel in, counts the time up to ScoreManager.CurrentTime with a
 * ticking sound, animates the highscore badge if ShowHighscoreBadge enabled it, fades in the
 * diamond count, then moves the score up, shows the menu buttons and tells TimeAttackFinishedState
 * it is done.
 */
using UnityEngine;
using System.Collections;

public class TimeAttackFinishedView : GUIView
{
	public UITweener[] ShineTweens;
	public UITweener FinishedLabelTween;
	public UITweener MoveInAnimation;
	public UISprite HighscoreSprite;
	public UITweener HighscoreSpriteAnimation;
	public UITweener MoveScoreUpAnimation;
	public UITweener MenuButtonsAnimation;
	
	public UILabel Score;
	public float ScoreCounterDuration = 2f;
	
	public UITweener[] DiamondFades;
	public UILabel DiamondsLabel;

	public GameObject ShareScoreSprite;
	public GameObject VideoButton;
	public GameObject GameCenterButton;
	public UIGrid SocialGrid;

	public AudioClip Counter;
	public AudioClip HighscorePing;
	public AudioClip[] DiamondSounds;
	public AudioClip Woeshj;

	public TimeAttackFinishedState State;
	
	public Transform MainButtonParent;
	public Transform MainButtonGraphic;

	private float time = 0;
	
	[SerializeField]
	private GameObject _defaultSelected;

	public override void Open(State oldState)
	{
		base.Open(oldState);
		
		Score.text = "0";
		
		if (!Multiplatform.Current.HasAchievementAndLeaderboardSupport)
		{
			MainButtonParent.localPosition = new Vector3(-55.5f, -670f, 0f);
			MainButtonGraphic.localPosition = Vector3.zero;
			MainButtonGraphic.localScale = new Vector3(988f, 440f, 1f);
		}
		
		StartCoroutine(DoScoreCounter(0, SingletonMonobehaviour<ScoreManager>.Instance.CurrentTime, ScoreCounterDuration));
	}
	
	void PlayCounter()
	{
		SingletonMonobehaviour<AudioManager>.Instance.PlayFX(Counter);
	}
	
	private IEnumerator DoScoreCounter(float from, float to, float duration)
	{
		// With recording unsupported or disabled, the video and share buttons are hidden and the
		// grid lays out what remains.
		if (SingletonMonobehaviour<SocialManager>.Instance.IsVideoRecordingSupported == false || SingletonMonobehaviour<SocialManager>.Instance.IsVideoRecordingEnabled == false)
		{
			VideoButton.SetActive(false);
			ShareScoreSprite.SetActive(false);
			SocialGrid.Reposition();
		}
		
		GameCenterButton.SetActive((Multiplatform.Current.HasAchievementAndLeaderboardSupport));
		
		for (int i = 0; i < ShineTweens.Length; i++)
		{
			ShineTweens[i].Play(true);	
		}
		
		FinishedLabelTween.Play(true);
		
		// The finished label plays in, holds 0.3 s, then plays back out before the panel moves in.
		yield return new WaitForSeconds(FinishedLabelTween.duration);
		
		yield return new WaitForSeconds(0.3f);
		FinishedLabelTween.Play(false);
		yield return new WaitForSeconds(FinishedLabelTween.duration);
		
		MoveInAnimation.Play(true);
		SingletonMonobehaviour<AudioManager>.Instance.PlayFX(Woeshj);
		yield return new WaitForSeconds(MoveInAnimation.duration);
		
		// Ticks the counter sound every 0.1 s until CancelInvoke after the count ends.
		InvokeRepeating("PlayCounter", 0, 0.1f);
		time = 0;
		
		// With to = 65.4 and duration 2, time 1 shows the text for 32.7; the last frame may push
		// time/duration past 1, and Lerp clamps t, so the count ends on 65.4.
		while (time <= duration)
		{
			time += Time.deltaTime;
			Score.text = ScoreManager.TimeToText( Mathf.Lerp(from, to, time/duration) );
			
			yield return null;
		}
		
		CancelInvoke("PlayCounter");
		
		// ShowHighscoreBadge must be called before this point for the badge to animate.
		if (HighscoreSprite.enabled)
		{
			HighscoreSpriteAnimation.Play(true);
			SingletonMonobehaviour<AudioManager>.Instance.PlayFX(HighscorePing);
			yield return new WaitForSeconds(0.5f);
		}
		
		DiamondsLabel.text = SingletonMonobehaviour<ScoreManager>.Instance.DiamondsFoundInLevel+string.Empty;
		
		for (int i = 0; i < DiamondFades.Length; i++)
		{
			DiamondFades[i].Play(true);	
		}
		
		// One sound per DiamondSounds entry, 0.1 s apart, whatever the diamond count.
		for (int i = 0; i < DiamondSounds.Length; i++)
		{
			SingletonMonobehaviour<AudioManager>.Instance.PlayFX(DiamondSounds[i]);
			yield return new WaitForSeconds(0.1f);
		}
		
		// Shine objects are reparented under the score-move tween's object so they travel up with
		// the score.
		for (int i = 0; i < ShineTweens.Length; i++)
		{
			ShineTweens[i].transform.parent = MoveScoreUpAnimation.transform;
		}
		
		yield return new WaitForSeconds(0.5f);
		
		SingletonMonobehaviour<AudioManager>.Instance.PlayFX(Woeshj);
		MoveScoreUpAnimation.Play(true);
		MenuButtonsAnimation.Play(true);
		
		UICamera.selectedObject = _defaultSelected;
		
		// Tells the state the sequence has finished.
		State.OnViewAnimationDone();
		yield break;
	}
	
	public override void Close (State newState)
	{
		base.Close (newState);
	}
	
	public void ShowHighscoreBadge(bool state)
	{
		HighscoreSprite.enabled = state;
	}
	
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
	
	public void OnGameCenterClicked()
	{
		State.OpenGameCenter();
	}
	
	public void OnVideoClicked()
	{
		State.OpenShareVideo();
	}
	#endregion
}
