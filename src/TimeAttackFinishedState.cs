/*
 * Shows the result of a time-attack run. Only when entered from TimeAttackState does it badge a
 * new best, stop the music and start the finish tune after a delay, mark the UFO finished and
 * submit the time to the level's leaderboard; in every case it then opens the view. The continue,
 * restart and menu buttons stop the music and, on the last level and only the first time, load the
 * credits instead of their own destination. The other buttons open the leaderboard or the last
 * recording.
 */
using System.Collections;
using UnityEngine;

public class TimeAttackFinishedState : State
{
  public TimeAttackFinishedView View;
  public AudioClip FinishMusic;
  
  public override void Init()
  {
    this.View.Init();
    base.Init();
  }
  
  public override void Enter(State oldState)
  {
    if (oldState is TimeAttackState)
    {
      float time = SingletonMonobehaviour<ScoreManager>.Instance.CurrentTime;
      // TimeAttackState has recorded the run on leaving, so a new best equals this run's time.
      this.View.ShowHighscoreBadge(Mathf.Approximately(SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.BestTime, time));
      SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
      // The finish tune starts 1.7 s after the music stops, through PlayerMusicIn.
      this.StartCoroutine(this.PlayerMusicIn(1.7f));
      SingletonMonobehaviour<UFO>.Instance.HasFinished = true;
      SingletonMonobehaviour<AchievementManager>.Instance.SubmitTime(SingletonMonobehaviour<LevelSettings>.Instance.TimeAttackLeaderboard, time);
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
    // Ends the video recording with the current game mode, -1 and the run's time.
    SingletonMonobehaviour<SocialManager>.Instance.EndRecordVideo(SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode, -1, SingletonMonobehaviour<ScoreManager>.Instance.CurrentTime);
  }
  
  public void ResumeGame()
  {
    SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
    // Continuing reloads time-attack mode; it does not return to the finished run.
    if (this.ShowCreditsWhenNeeded())
      return;
    SingletonMonobehaviour<SceneManager>.Instance.LoadTimeAttackMode();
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
  
  private bool ShowCreditsWhenNeeded()
  {
    // As after an adventure: leaving the last level shows the credits, the first time only.
    if (!SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.IsLastLevel || PlayerPrefs.GetInt("SawCredits", 0) == 1)
      return false;
    // The flag is saved before loading, so the next exit from the last level goes to its usual
    // destination.
    PlayerPrefs.SetInt("SawCredits", 1);
    SingletonMonobehaviour<SceneManager>.Instance.LoadCredits();
    return true;
  }
  
  public void OpenGameCenter()
  {
    SingletonMonobehaviour<AchievementManager>.Instance.ShowLeaderboard(SingletonMonobehaviour<LevelSettings>.Instance.TimeAttackLeaderboard);
  }
  
  public void OpenShareVideo()
  {
    SingletonMonobehaviour<SocialManager>.Instance.ShowLastRecording();
  }
}
