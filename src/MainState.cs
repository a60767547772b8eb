/*
 * Runs the main menu. Enter subscribes to the full-game purchase event, matches the game center,
 * video, quit and buy buttons to what the platform and purchase state allow, sets the default
 * selected control and plays the show tweens forward; Leave unsubscribes and plays them back. Each
 * menu choice plays a slide tween plus planet and atmosphere color tweens, and switches to the
 * named state once the slide's duration has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainState : State
{
  [SerializeField]
  private GUIView View;
  [SerializeField]
  private UITweener MoveToLeft;
  [SerializeField]
  private UITweener MoveToRight;
  [SerializeField]
  private UITweener MoveDown;
  [SerializeField]
  private UITweener PlanetColorToModes;
  [SerializeField]
  private UITweener PlanetColorToOptions;
  [SerializeField]
  private UITweener PlanetColorToOtherGames1;
  [SerializeField]
  private UITweener PlanetColorToOtherGames2;
  [SerializeField]
  private UITweener AtmosphereColorToModes;
  [SerializeField]
  private UITweener AtmosphereColorToOptions;
  [SerializeField]
  private UITweener AtmosphereColorToOtherGames;
  [SerializeField]
  private AudioClip MenuMusic;
  [SerializeField]
  private AudioClip SwitchMenu;
  [SerializeField]
  private GameObject GameCenterButton;
  [SerializeField]
  private GameObject VideoButton;
  [SerializeField]
  private GameObject _quitButton;
  [SerializeField]
  private GameObject _buyButton;
  [SerializeField]
  private GameObject _defaultSelected;
  /// <summary>
  /// Played forward on Enter and in reverse on Leave.
  /// </summary>
  [SerializeField]
  private UITweener[] _showTweens;
  
  public override void Init()
  {
    this.View.Init();
    base.Init();
    SingletonMonobehaviour<AudioManager>.Instance.PlayMusic(this.MenuMusic);
  }
  
  public override void Enter(State oldState)
  {
    // Leave removes this handler with an equal delegate, so the subscription does not pile up
    // across menu visits.
    IAPManager.HasBoughtFullGameEvent += new IAPManager.HasBoughtFullGameChanged(this.HandleHasBoughtFullGameEvent);
    this.View.Open(oldState);
    base.Enter(oldState);
    this.GameCenterButton.SetActive(Multiplatform.Current.HasAchievementAndLeaderboardSupport);
    this.VideoButton.SetActive(SingletonMonobehaviour<SocialManager>.Instance.IsVideoRecordingSupported);
    this._quitButton.SetActive(Multiplatform.Current.HasQuitGameSupport);
    // Applies the current purchase state now, since the event only reports later changes.
    this.HandleHasBoughtFullGameEvent(IAPManager.HasBoughtFullGame);
    // NGUI's selected object is where key or controller navigation starts.
    UICamera.selectedObject = this._defaultSelected;
    for (int index = 0; index < this._showTweens.Length; ++index)
      this._showTweens[index].Play(true);
  }
  
  public override void Leave(State newState)
  {
    IAPManager.HasBoughtFullGameEvent -= new IAPManager.HasBoughtFullGameChanged(this.HandleHasBoughtFullGameEvent);
    for (int index = 0; index < this._showTweens.Length; ++index)
      this._showTweens[index].Play(false);
    base.Leave(newState);
  }
  
  public void ShowModes()
  {
    this.StartCoroutine(this.AnimateMenuAndSwitchTo(this.MoveToRight, true, "ModeState"));
    this.PlanetColorToModes.Play(true);
    this.AtmosphereColorToModes.Play(true);
  }
  
  public void ShowOptions()
  {
    this.StartCoroutine(this.AnimateMenuAndSwitchTo(this.MoveToLeft, true, "OptionsState"));
    this.PlanetColorToOptions.Play(true);
    this.AtmosphereColorToOptions.Play(true);
  }
  
  public void ShowOtherGames()
  {
    this.StartCoroutine(this.AnimateMenuAndSwitchTo(this.MoveDown, true, "OtherGamesState"));
    this.PlanetColorToOtherGames1.Play(true);
    this.PlanetColorToOtherGames2.Play(true);
    this.AtmosphereColorToOtherGames.Play(true);
  }
  
  public void BuyFullGame()
  {
    SingletonMonobehaviour<IAPManager>.Instance.BuyFullGameIAP();
    string msg = "Buy IAP Clicked";
    Dictionary<string, object> data = new Dictionary<string, object>();
    data.Add("Location", (object) "Main Menu");
    data.Add("Platform", (object) Multiplatform.Current.Store);
    RejectedAnalytics.CustomEvent(msg, data);
  }
  
  public void OpenGameCenter()
  {
    SingletonMonobehaviour<AchievementManager>.Instance.ShowAchievements();
  }
  
  public void ShowVideos()
  {
    SingletonMonobehaviour<SocialManager>.Instance.ShowVideosWindow();
  }
  
  public void Quit()
  {
    Application.Quit();
  }
  
  /// <summary>
  /// Plays the switch sound and the tween, waits its duration in scaled time, then switches by
  /// state name, so the name must match a state known to the state machine.
  /// </summary>
  private IEnumerator AnimateMenuAndSwitchTo(UITweener tween, bool forward, string state)
  {
    SingletonMonobehaviour<AudioManager>.Instance.PlayFX(this.SwitchMenu);
    tween.Play(forward);
    yield return new WaitForSeconds(tween.duration);
    this._fsm.SwitchState(state);
  }
  
  private void HandleHasBoughtFullGameEvent(bool hasBoughtFullGame)
  {
    // The buy button is shown only while the full game has not been bought.
    this._buyButton.SetActive(!hasBoughtFullGame);
  }
}
