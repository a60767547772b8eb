/*
 * Pauses play. Entering remembers the state it paused, sets the game's paused flag and fills the
 * view with the score and the upper-case level name. Resuming, by button or back key, counts
 * 3-2-1, then clears the flag and switches back to the remembered state. The menu, restart and
 * level-select exits also clear the flag before loading another scene.
 */
using System.Collections;
using UnityEngine;

public class PauseState : State
{
  public PauseView View;
  private State _previousState;
  private bool _isResuming;
  
  public override void Init()
  {
    this.View.Init();
    base.Init();
  }
  
  public override void Enter(State oldState)
  {
    // Kept so the countdown can return to whichever play state was paused; TimeAttackState
    // re-entered from here skips its own countdown.
    this._previousState = oldState;
    this._isResuming = false;
    SingletonMonobehaviour<GameManager>.Instance.IsGamePaused = true;
    this.View.Open(oldState);
    this.View.SetScoreText(SingletonMonobehaviour<ScoreManager>.Instance.Score.ToString());
    this.View.SetLevelText(SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.Name.ToUpperInvariant());
    base.Enter(oldState);
  }
  
  public override void Leave(State newState)
  {
    this.View.Close(newState);
    base.Leave(newState);
  }
  
  protected override void OnUpdate()
  {
    if (!SingletonMonobehaviour<GameManager>.Instance.IsBackButtonDown)
      return;
    this.ResumeGame();
  }
  
  public void ResumeGame()
  {
    // A second press during the countdown would otherwise start another countdown.
    if (this._isResuming)
      return;
    this._isResuming = true;
    this.StartCoroutine(this.CountDownAndResume());
  }
  
  /// <summary>
  /// Counts 3-2-1 in unpaused time, since scaled time stands still while paused.
  /// </summary>
  private IEnumerator CountDownAndResume()
  {
    this.View.PreClose();
    for (int count = 3; count > 0; --count)
    {
      this.View.Set321Text(count.ToString());
      float time = 0.0f;
      while (time < 1f)
      {
        // Each digit stays until at least 1 s of paused delta has built up; at 0.02 s per frame
        // that takes 50 frames.
        time += SingletonMonobehaviour<GameManager>.Instance.PausedDeltaTime;
        yield return null;
      }
    }
    this.View.Set321Text(string.Empty);
    SingletonMonobehaviour<GameManager>.Instance.IsGamePaused = false;
    this._fsm.SwitchState(this._previousState);
  }
  
  public void GoToMenu()
  {
    SingletonMonobehaviour<GameManager>.Instance.IsGamePaused = false;
    SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
    SingletonMonobehaviour<SceneManager>.Instance.LoadMenu();
  }
  
  public void RestartGame()
  {
    SingletonMonobehaviour<GameManager>.Instance.IsGamePaused = false;
    SingletonMonobehaviour<SceneManager>.Instance.RestartLevel();
  }
  
  public void GoToLevelSelect()
  {
    SingletonMonobehaviour<GameManager>.Instance.IsGamePaused = false;
    SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
    SingletonMonobehaviour<SceneManager>.Instance.LoadAdventureMode();
  }
}
