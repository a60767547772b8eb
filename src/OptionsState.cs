/*
 * Runs the options menu as a state of the menu state machine. Entering opens the view, shows the
 * game version and selects a default control; leaving closes the view. The back key or BackToMenu
 * reverses the planet and atmosphere colour tweens, slides the menu back and switches to MainState
 * once the slide's duration has passed. The other buttons restore purchases, open the credits or,
 * after a confirmation popup, wipe saved progress and reload the menu.
 */
using System.Collections;
using UnityEngine;

public class OptionsState : State
{
  [SerializeField]
  private OptionsView View;
  [SerializeField]
  private UITweener MoveToLeft;
  [SerializeField]
  private UITweener PlanetColorToOptions;
  [SerializeField]
  private UITweener AtmosphereColorToOptions;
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
    this.View.SetVersion(GameVersion.Get());
    // Setting selectedObject sends OnSelect(false) to the old selection and OnSelect(true) to this
    // one.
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
  
  public void RestorePurchases()
  {
    // The result arrives later through OnRestorePurchasesDone, which only logs it.
    SingletonMonobehaviour<IAPManager>.Instance.RestorePurchases(this.OnRestorePurchasesDone);
  }
  
  private void OnRestorePurchasesDone(bool success)
  {
    Debug.Log("Restore purchases " + (success ? "succeeded" : "failed"));
  }
  
  public void OpenCredits()
  {
    SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
    SingletonMonobehaviour<SceneManager>.Instance.LoadCredits();
  }
  
  public void DeleteAllProgress()
  {
    // Asks first; only OK wipes the progress.
    Multiplatform.Current.ShowNativePopup("Delete all progress", "Are you sure you want to delete all your progress?", "OK", "Cancel", this.WipeProgress, null);
  }
  
  private void WipeProgress()
  {
    // Sound, music and video-recording settings survive the wipe, as on the level select.
    bool isSoundMuted = SingletonMonobehaviour<SettingsManager>.Instance.IsSoundMuted;
    bool isMusicMuted = SingletonMonobehaviour<SettingsManager>.Instance.IsMusicMuted;
    bool videoRecording = SingletonMonobehaviour<SocialManager>.Instance.IsVideoRecordingEnabled;
    RejectedPrefs.DeleteAll();
    // Written back only after DeleteAll, so the wipe cannot erase them; reading them after
    // DeleteAll would return the defaults instead.
    SingletonMonobehaviour<SettingsManager>.Instance.IsSoundMuted = isSoundMuted;
    SingletonMonobehaviour<SettingsManager>.Instance.IsMusicMuted = isMusicMuted;
    SingletonMonobehaviour<SocialManager>.Instance.IsVideoRecordingEnabled = videoRecording;
    // The score manager's whole object is destroyed rather than reset.
    Object.Destroy(SingletonMonobehaviour<ScoreManager>.Instance.gameObject);
    SingletonMonobehaviour<AchievementManager>.Instance.ResetAchievements();
    SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
    SingletonMonobehaviour<SceneManager>.Instance.LoadMenu();
  }
  
  public void BackToMenu()
  {
    // Play(false) runs each tween from where it stands back to its start pose.
    this.PlanetColorToOptions.Play(false);
    this.AtmosphereColorToOptions.Play(false);
    this.StartCoroutine(this.AnimateMenuAndSwitchTo());
  }
  
  private IEnumerator AnimateMenuAndSwitchTo()
  {
    SingletonMonobehaviour<AudioManager>.Instance.PlayFX(this.SwitchMenu);
    this.MoveToLeft.Play(false);
    // The state switches only after the slide has had time to finish; WaitForSeconds counts scaled
    // time, whereas the tween advances in real time.
    yield return new WaitForSeconds(this.MoveToLeft.duration);
    this._fsm.SwitchState<MainState>();
  }
}
