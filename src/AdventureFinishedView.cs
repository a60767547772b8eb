/*
 * Plays the end-of-level results sequence and routes its button presses to an
 * AdventureFinishedState. Open resets the score text, moves the main button when the platform has
 * no achievements or leaderboards, and starts DoScoreCounter. That coroutine runs a timed chain:
 * hide orbs and video controls as needed, flash the finished label, slide the panel in, and count
 * the score up to a repeating tick. It then reveals the highscore badge, orbs and diamonds, moves
 * the score up and shows the menu buttons. State.OnViewAnimationDone is called only at the end of
 * that chain, and HighscoreSprite.enabled is read only after the count, so ShowHighscoreBadge can
 * set it any time before then.
 */
using System.Collections;
using UnityEngine;


public class AdventureFinishedView : GUIView
{
	public UITweener[] ShineTweens;	
	public UITweener FinishedLabelTween;
	public UITweener MoveInAnimation;
	public float ScoreCounterDuration = 2f;
	public UISprite HighscoreSprite;
	public UITweener HighscoreSpriteAnimation;
	public UITweener MoveScoreUpAnimation;
	public UITweener MenuButtonsAnimation;
	public UILabel Score;
	public UICheckbox Orb1;
	public GameObject Orb1BG;
	public UICheckbox Orb2;	
	public GameObject Orb2BG;	
	public UICheckbox Orb3;
	public GameObject Orb3BG;
	public UITweener[] DiamondFades;
	public UILabel DiamondsLabel;
	public AudioClip Counter;
	public AudioClip OrbSound;
	public AudioClip HighscorePing;
	public AudioClip[] DiamondSounds;
	public AudioClip Woeshj;
	public GameObject ShareScoreSprite;
	public GameObject VideoButton;
	public GameObject GameCenterButton;
	public UIGrid SocialGrid;
	public AudioClip AllOrbsCollected;
	[SerializeField] private GameObject _defaultSelected;
	public AdventureFinishedState State;

	public Transform MainButtonParent;
	public Transform MainButtonGraphic;

	private GameObject[] orbGOs;
	private float time;

	public override void Init()
	{
		base.Init();
		// DoScoreCounter reads this array to hide all three orbs, so Init must run before Open.
		this.orbGOs = new GameObject[] { Orb1.gameObject, Orb2.gameObject, Orb3.gameObject };
	}

	public override void Open (State oldState)
	{
		base.Open(oldState);
		this.Score.text = "0";
		
		if(!Multiplatform.Current.HasAchievementAndLeaderboardSupport)
		{
			// Main button layout for platforms where DoScoreCounter hides the achievements button.
			MainButtonParent.localPosition = new Vector3(-55.5f, -670f, 0f);
			MainButtonGraphic.localPosition = Vector3.zero;
			MainButtonGraphic.localScale = new Vector3(988, 440, 1f);
		}
		
		// Counts from 0 to the ScoreManager score over ScoreCounterDuration seconds.
		StartCoroutine(this.DoScoreCounter(0, ScoreManager.Instance.Score, this.ScoreCounterDuration));
	}
	
	void PlayCounter()
	{
		AudioManager.Instance.PlayFX(Counter);
	}
	
	IEnumerator DoScoreCounter(int from, int to, float duration)
	{		
		// The first frame is skipped, so the setup below runs one frame after Open.
		yield return null;
		
		if(!LevelSettings.Instance.CurrentLevel.HasOrbs)
		{
			for (int index = 0; index < this.orbGOs.Length; index++)
			{
				this.orbGOs[index].SetActive(false);
			}			
		}
		
		if (!SocialManager.Instance.IsVideoRecordingSupported || !SocialManager.Instance.IsVideoRecordingEnabled)
		{
			VideoButton.SetActive(false);
			ShareScoreSprite.SetActive(false);
			// The grid is laid out again after two of its children are hidden, so the remaining
			// buttons close the gap.
			this.SocialGrid.Reposition();
		}
		
		GameCenterButton.SetActive(Multiplatform.Current.HasAchievementAndLeaderboardSupport);
		
		for (int i = 0; i < ShineTweens.Length; i++)
		{
			ShineTweens[i].Play(true);
		}
        
        
		FinishedLabelTween.Play(true);
		// The label plays forward, holds for its duration plus 0.3 s, then plays in reverse; a 0.5
		// s tween keeps the flow here for 0.5 + 0.3 + 0.5 = 1.3 s before the panel moves in.
		yield return new WaitForSeconds(FinishedLabelTween.duration);
		
		yield return new WaitForSeconds(0.3f);
		
		FinishedLabelTween.Play(false);
		yield return new WaitForSeconds(FinishedLabelTween.duration);
		MoveInAnimation.Play(true);
		AudioManager.Instance.PlayFX(Woeshj);
		
		
        yield return new WaitForSeconds(MoveInAnimation.duration);
		// PlayCounter fires every 0.1 s until the CancelInvoke below, so the tick count follows
		// duration: 2 s gives about 20 ticks.
		InvokeRepeating("PlayCounter", 0f, 0.1f);

		this.time = 0f;
		// time can pass duration by up to one frame, but Lerp clamps t to 1, so the last text
		// shown is exactly to. Example: from 0 to 1000 over 2 s, at time 0.5 the label shows
		// CeilToInt(250) = 250; ceiling means any nonzero progress shows at least 1.
		while (time <= duration)
		{
			this.time += Time.deltaTime;
			this.Score.text = Mathf.CeilToInt(Mathf.Lerp(from, to, this.time / duration)).ToString();
			yield return null;
		}
		
		CancelInvoke("PlayCounter");
		
		// Badge animation, ping and the 0.5 s pause happen only when ShowHighscoreBadge enabled
		// the sprite.
		if (HighscoreSprite.enabled)
		{
			HighscoreSpriteAnimation.Play(true);
			AudioManager.Instance.PlayFX(this.HighscorePing);
			yield return new WaitForSeconds(0.5f);
		}
		
		if(LevelSettings.Instance.CurrentLevel.HasOrbs)
        {
            // For each orb this level has found: if ScoreManager has no record of it, the check
            // sprite's target alpha becomes 0.5 and the background fades to clear with no sound or
            // wait; otherwise the orb sound plays and the flow waits 0.45 s.
            if(LevelSettings.Instance.CurrentLevel.HasOrbBeenFound(OrbId.First))
            {
                this.Orb1.isChecked = true;

                if(!ScoreManager.Instance.HasOrbBeenFound(OrbId.First))
                {
                TweenColor orb1TweenColor = Orb1.checkSprite.GetComponent<TweenColor>();
				orb1TweenColor.to.a = 0.5f;
				TweenColor.Begin(Orb1BG, 0.2f, Color.clear);                
                }

                else
                {
                    AudioManager.Instance.PlayFX(OrbSound);
                    yield return new WaitForSeconds(0.45f);
                }
            }

            if(LevelSettings.Instance.CurrentLevel.HasOrbBeenFound(OrbId.Second))
            {
                this.Orb2.isChecked = true;
                
                if(!ScoreManager.Instance.HasOrbBeenFound(OrbId.Second))
                {
                
                    TweenColor orb2TweenColor = Orb2.checkSprite.GetComponent<TweenColor>();
                    orb2TweenColor.to.a = 0.5f;
                    TweenColor.Begin(Orb2BG, 0.2f, Color.clear);
                
                }

                else
                {
                    AudioManager.Instance.PlayFX(OrbSound);
                    yield return new WaitForSeconds(0.45f);
                }
            }

            if(LevelSettings.Instance.CurrentLevel.HasOrbBeenFound(OrbId.Third))
            {
                this.Orb3.isChecked = true;
                
                if(!ScoreManager.Instance.HasOrbBeenFound(OrbId.Third))
                {                
                
                    TweenColor orb3TweenColor = Orb3.checkSprite.GetComponent<TweenColor>();
                    orb3TweenColor.to.a = 0.5f;
                    TweenColor.Begin(Orb3BG, 0.2f, Color.clear);

                }
                
                else
                {
                    AudioManager.Instance.PlayFX(OrbSound);
                    yield return new WaitForSeconds(0.45f);
                }
            }
            
            
            // The all-orbs sound depends only on OrbsFound holding exactly 3 entries.
            if((LevelSettings.Instance.CurrentLevel.OrbsFound).Length == 3)
            {
                 AudioManager.Instance.PlayFX(AllOrbsCollected);
            }
			yield return new WaitForSeconds(0.1f);
		}
		// Appending string.Empty turns the count into text.
		this.DiamondsLabel.text = ScoreManager.Instance.DiamondsFoundInLevel + string.Empty;
		
		for (int i = 0; i < this.DiamondFades.Length; i++)
		{
			this.DiamondFades[i].Play(true);
		}
		
		// Each diamond sound starts 0.1 s after the previous one.
		for (int i = 0; i < this.DiamondSounds.Length; i++)
		{
			AudioManager.Instance.PlayFX(this.DiamondSounds[i]);
			yield return new WaitForSeconds(0.1f);
		}
		
		for (int i = 0; i < this.ShineTweens.Length; i++)
		{
			// Reparenting the shine tweens under the score-up tween's object makes them travel
			// with the score when it plays.
			this.ShineTweens[i].transform.parent = this.MoveScoreUpAnimation.transform;
		}

		yield return new WaitForSeconds(0.5f);
		AudioManager.Instance.PlayFX(Woeshj);
		
		MoveScoreUpAnimation.Play(true);
		MenuButtonsAnimation.Play(true);

		// Gives NGUI selection to the default button once the menu buttons are shown.
		UICamera.selectedObject = this._defaultSelected;
		
		this.State.OnViewAnimationDone();
	}
	
	public override void Close(State newState)
	{
		base.Close(newState);
	}
	
	public void ShowHighscoreBadge(bool state)
	{
		HighscoreSprite.enabled = state;
	}

	public void OnResumeClicked()
	{
		this.State.ResumeGame();
	}

	public void OnMenuClicked()
	{
		this.State.GoToMenu();
	}

	public void OnRestartClicked()
	{
		this.State.RestartGame();
	}
	
	public void OnGameCenterClicked()
	{
		this.State.OpenGameCenter();
	}
	
	public void OnVideoClicked()
	{
		this.State.OpenShareVideo();
	}
}
