/*
 * Runs a time-attack level. On entry from AdventureStartState it hooks every Finish's crossing
 * event, marks the level played, shows the best time or NOT SET, resets the timer and counts
 * 3-2-1. Only then does it start the timer and unlock the UFO. Crossing a finish stops the timer,
 * hides the GoFasterStripes, disables the UFO's collider, points the camera at the finish and
 * switches to TimeAttackFinishedState at the end of the frame. Leaving for that state stores the
 * time, and the back key pauses.
 */
using System.Collections;
using UnityEngine;

public class TimeAttackState : State
{
  public TimeAttackView View;
  private Level _currentLevel;
  
  public override void Init()
  {
    // The level is read once here; every later Enter and Leave uses this same level.
    this._currentLevel = SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel;
    this.View.Init();
    base.Init();
  }
  
  public override void Enter(State oldState)
  {
    this.View.Open(oldState);
    // The countdown and the finish handlers start only from the intro, not on return from pause.
    if (oldState is AdventureStartState)
    {
      Finish[] finishes = Object.FindObjectsOfType(typeof (Finish)) as Finish[];
      for (int index = 0; index < finishes.Length; ++index)
        finishes[index].FinishedCrossed += this.OnFinishCrossed;
      this._currentLevel.HasBeenPlayed = true;
      this.View.SetBesttime(this._currentLevel.BestTime > 0f ? ScoreManager.TimeToText(this._currentLevel.BestTime) : "NOT SET");
      SingletonMonobehaviour<ScoreManager>.Instance.ResetTimer();
      this.StartCoroutine(this.CountDown());
    }
    base.Enter(oldState);
  }
  
  private IEnumerator CountDown()
  {
    for (int count = 3; count > 0; --count)
    {
      this.View.Set321Text(count.ToString());
      yield return new WaitForSeconds(1f);
    }
    this.View.Set321Text(string.Empty);
    SingletonMonobehaviour<ScoreManager>.Instance.StartTimer();
    this.View.StartTimeAttack();
    SingletonMonobehaviour<UFO>.Instance.IsLocked = false;
  }
  
  protected override void OnUpdate()
  {
    if (!SingletonMonobehaviour<GameManager>.Instance.IsBackButtonDown)
      return;
    this.PauseGame();
  }
  
  private void OnFinishCrossed(Finish finish)
  {
    SingletonMonobehaviour<ScoreManager>.Instance.StopTimer();
    if (SingletonMonobehaviour<GoFasterStripes>.Instance.IsShowing)
      SingletonMonobehaviour<GoFasterStripes>.Instance.Hide();
    // Disabling the collider stops the UFO from triggering or colliding with anything after the
    // finish.
    SingletonMonobehaviour<UFO>.Instance.GetComponent<Collider>().enabled = false;
    SingletonMonobehaviour<FreeFollowCamera>.Instance.Follow(finish.LocalTransform);
    this.StartCoroutine(this.ShowScoreGUI());
  }
  
  private IEnumerator ShowScoreGUI()
  {
    yield return new WaitForEndOfFrame();
    this._fsm.SwitchState<TimeAttackFinishedState>();
  }
  
  public override void Leave(State newState)
  {
    // The time is stored only when the level was finished.
    if (newState is TimeAttackFinishedState)
      this._currentLevel.Completed(SingletonMonobehaviour<ScoreManager>.Instance.CurrentTime);
    this.View.Close(newState);
    base.Leave(newState);
  }
  
  public void PauseGame()
  {
    this._fsm.SwitchState<PauseState>();
  }
  
  public void GoToMenu()
  {
    SingletonMonobehaviour<SceneManager>.Instance.LoadMenu();
  }
}
