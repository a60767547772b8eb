/*
 * Runs the other-games menu as a state. Entering opens its view and selects a default control, and
 * leaving closes it. The back key or BackToMenu reverses both planet colour tweens and the
 * atmosphere tween, plays the switch sound and runs MoveDown backward. Once that tween's duration
 * has passed, it switches to MainState.
 */
using System.Collections;
using UnityEngine;

public class OtherGamesState : State
{
  [SerializeField]
  private OtherGamesView View;
  [SerializeField]
  private UITweener MoveDown;
  [SerializeField]
  private UITweener PlanetColorToOtherGames1;
  [SerializeField]
  private UITweener PlanetColorToOtherGames2;
  [SerializeField]
  private UITweener AtmosphereColorToOtherGames;
  [SerializeField]
  private AudioClip SwitchMenu;
  [SerializeField]
  private GameObject _defaultSelected;
  
  public override void Init()
  {
    this.View.Init();
    base.Init();
  }
  
  public override void Enter(State oldState)
  {
    this.View.Open(oldState);
    UICamera.selectedObject = this._defaultSelected;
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
    this.BackToMenu();
  }
  
  public void BackToMenu()
  {
    this.PlanetColorToOtherGames1.Play(false);
    this.PlanetColorToOtherGames2.Play(false);
    this.AtmosphereColorToOtherGames.Play(false);
    this.StartCoroutine(this.AnimateMenuAndSwitchTo());
  }
  
  private IEnumerator AnimateMenuAndSwitchTo()
  {
    SingletonMonobehaviour<AudioManager>.Instance.PlayFX(this.SwitchMenu);
    this.MoveDown.Play(false);
    // WaitForSeconds counts scaled time, whereas the tween advances in real time.
    yield return new WaitForSeconds(this.MoveDown.duration);
    this._fsm.SwitchState<MainState>();
  }
}
