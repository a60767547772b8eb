/*
 * Runs the end-of-level screen for an adventure run. When entered from AdventureState it compares
 * the score with the level's stored highscore, swaps to finish music after a delay, adds the
 * level's diamonds to the wallet, and reports progress fractions, leaderboard scores and an
 * analytics event. The three exit actions stop the music, then either load the credits once on the
 * last level or go on to their own scene. A separate callback ends the gameplay video recording
 * after the view's animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdventureFinishedState : State
{
  public AdventureFinishedView View;
  public AudioClip FinishMusic;
  private int levelsCompleted;
  /// <summary>
  /// Stays -1 until Enter, coming from AdventureState, fills it through GetGameProgress.
  /// </summary>
  private int levelsTotal = -1;
  
  public override void Init()
  {
    this.View.Init();
    base.Init();
  }
  
  public override void Enter(State oldState)
  {
    // Progress, rewards and reporting happen only after real play; entering from any other state
    // only opens the view.
    if (oldState is AdventureState)
    {
      int highscore = SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.Highscore;
      int score = SingletonMonobehaviour<ScoreManager>.Instance.Score;
      // Same as score >= highscore, so tying the stored highscore also shows the badge.
      if (score > highscore || score == highscore)
        this.View.ShowHighscoreBadge(true);
      else
        this.View.ShowHighscoreBadge(false);
      SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
      // Finish music starts 1.7 s after the current music is stopped; WaitForSeconds counts scaled
      // time, so a zero timeScale would hold it back.
      this.StartCoroutine(this.PlayerMusicIn(1.7f));
      SingletonMonobehaviour<UFO>.Instance.HasFinished = true;
      SingletonMonobehaviour<ScoreManager>.Instance.AddDiamondsToWallet(SingletonMonobehaviour<ScoreManager>.Instance.DiamondsFoundInLevel);
      int foundOrbs;
      int totalOrbs;
      int foundBonusLevels;
      int totalBonusLevels;
      int highscoreFirstAdventure;
      int highScoreAllLevels;
      float combinedBestTimes;
      SingletonMonobehaviour<ScoreManager>.Instance.GetGameProgress(out this.levelsCompleted, out this.levelsTotal, out foundOrbs, out totalOrbs, out foundBonusLevels, out totalBonusLevels, out highscoreFirstAdventure, out combinedBestTimes, out highScoreAllLevels);
      // Each fraction is a float division, so a zero total gives NaN or infinity rather than an
      // exception.
      float orbsProgress = (float) foundOrbs / totalOrbs;
      float levelsProgress = (float) this.levelsCompleted / this.levelsTotal;
      float bonusProgress = (float) foundBonusLevels / totalBonusLevels;
      // Galaxy completion is the mean of orb and level progress, e.g. 3/6 orbs = 0.5 and 8/10
      // levels = 0.8 give 0.65.
      SingletonMonobehaviour<AchievementManager>.Instance.Galaxy_Completed((orbsProgress + levelsProgress) / 2f);
      SingletonMonobehaviour<AchievementManager>.Instance.All_Orbs_Found(orbsProgress);
      SingletonMonobehaviour<AchievementManager>.Instance.All_Levels_Completed(levelsProgress);
      SingletonMonobehaviour<AchievementManager>.Instance.Found_All_Bonus_Levels(bonusProgress);
      SingletonMonobehaviour<AchievementManager>.Instance.SubmitScore(LeaderboardId.high_score_first_adventure, highscoreFirstAdventure);
      SingletonMonobehaviour<AchievementManager>.Instance.SubmitScore(LeaderboardId.all_time_score, highScoreAllLevels);
      string msg = "Adventure Level Completed";
      Dictionary<string, object> data = new Dictionary<string, object>();
      data.Add("Level", SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.FullIndex);
      data.Add("Highscore", highscore);
      data.Add("Orbs Progress", orbsProgress);
      data.Add("Platform", Multiplatform.Current.Store);
      RejectedAnalytics.CustomEvent(msg, data);
    }
    this.View.Open(oldState);
    base.Enter(oldState);
  }
  
  private IEnumerator PlayerMusicIn(float seconds)
  {

    yield return new WaitForSeconds(seconds);
    
    SingletonMonobehaviour<AudioManager>.Instance.PlayMusic(this.FinishMusic);
  }
  
  public override void Leave(State newState)
  {
    this.View.Close(newState);
    base.Leave(newState);
  }
  
  public void OnViewAnimationDone()
  {
    SingletonMonobehaviour<SocialManager>.Instance.EndRecordVideo(SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode, SingletonMonobehaviour<ScoreManager>.Instance.Score, -1f);
  }
  
  public void ResumeGame()
  {
    SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
    // Credits take over the exit; the normal scene load below is skipped when they are shown.
    if (this.ShowCreditsWhenNeeded())
      return;
    SingletonMonobehaviour<SceneManager>.Instance.LoadAdventureMode();
  }
  
  public void RestartGame()
  {
    SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
    if (this.ShowCreditsWhenNeeded())
      return;
    SingletonMonobehaviour<SceneManager>.Instance.RestartLevel();
  }
  
  public void GoToMenu()
  {
    SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
    if (this.ShowCreditsWhenNeeded())
      return;
    SingletonMonobehaviour<SceneManager>.Instance.LoadMenu();
  }
  
  /// <summary>
  /// Returns true only on the last level when the "SawCredits" flag is not yet 1. The flag is
  /// written before loading the credits, so they appear at most once, whichever of the three exit
  /// buttons is pressed.
  /// </summary>
  private bool ShowCreditsWhenNeeded()
  {
    bool sawCredits = PlayerPrefs.GetInt("SawCredits", 0) == 1;
    if (!SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.IsLastLevel || sawCredits)
      return false;
    PlayerPrefs.SetInt("SawCredits", 1);
    SingletonMonobehaviour<SceneManager>.Instance.LoadCredits();
    return true;
  }
  
  public void OpenGameCenter()
  {
    SingletonMonobehaviour<AchievementManager>.Instance.ShowLeaderboard(LeaderboardId.high_score_first_adventure);
  }
  
  public void OpenShareVideo()
  {
    SingletonMonobehaviour<SocialManager>.Instance.ShowLastRecording();
  }
}
