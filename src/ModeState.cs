/*
 * Runs the mode selection screen reached from the main menu. Init reuses or creates the persistent
 * star background. The two load methods set the game mode before loading the scene and stopping
 * music, so code after the load reads the chosen mode. Back, by button or hardware key, plays the
 * menu tweens in reverse and returns to MainState after the slide's duration.
 */
using System.Collections;
using UnityEngine;

public class ModeState : State
{
  [SerializeField]
  private GUIView View;
  [SerializeField]
  private GameObject BackgroundPrefab;
  [SerializeField]
  private UITweener MoveToRight;
  [SerializeField]
  private UITweener PlanetColorToModes;
  [SerializeField]
  private UITweener AtmosphereColorToModes;
  private GameObject _background;
  [SerializeField]
  private AudioClip SwitchMenu;
  [SerializeField]
  private GameObject _defaultSelected;
  
  public override void Init()
  {
    this.View.Init();
    base.Init();
    this._background = GameObject.Find("GUICameraParticleStars");
    if (this._background != null)
      return;
    this._background = Object.Instantiate(this.BackgroundPrefab);
    this._background.name = this.BackgroundPrefab.name;
    Object.DontDestroyOnLoad(this._background);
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
  
  public void LoadAdventureMode()
  {
    // Set before the load so later states, such as the intro's switch on CurrentGameMode, see the
    // new mode.
    SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode = GameMode.Adventure;
    SingletonMonobehaviour<SceneManager>.Instance.LoadAdventureMode();
    SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
  }
  
  public void LoadTimeAttackMode()
  {
    SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode = GameMode.TimeAttack;
    SingletonMonobehaviour<SceneManager>.Instance.LoadTimeAttackMode();
    SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
  }
  
  public void BackToMenu()
  {
    this.PlanetColorToModes.Play(false);
    this.AtmosphereColorToModes.Play(false);
    this.StartCoroutine(this.AnimateMenuAndSwitchTo());
  }
  
  /// <summary>
  /// Same pattern as the main menu's switch coroutine, with the slide played in reverse and a fixed
  /// target of MainState.
  /// </summary>
  private IEnumerator AnimateMenuAndSwitchTo()
  {
    SingletonMonobehaviour<AudioManager>.Instance.PlayFX(this.SwitchMenu);
    this.MoveToRight.Play(false);
    yield return new WaitForSeconds(this.MoveToRight.duration);
    this._fsm.SwitchState<MainState>();
  }
  
  private void DestroyBackground()
  {
    if (this._background == null)
      return;
    Object.Destroy(this._background);
  }
}
