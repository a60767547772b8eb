/*
 * Plays the level intro: the view shows the level name, the camera flies over the level, then the
 * UFO flies in, after which the state machine switches to the play state for the current game
 * mode. Start resets the score and hides the UFO a few frames later. Any button press skips the
 * whole intro by jumping each stage to its end. Init subscribes to the camera's fly-over event and
 * Leave unsubscribes it, so that pair must stay balanced.
 */
using System.Collections;
using UnityEngine;

public class AdventureStartState : State
{
  public AdventureStartView View;
  public AudioClip UfoFlyInSound;
  private FreeFollowCamera _camera;
  private float ufoFlyingInTime;
  private Animation UfoFlyingInAnimation;
  
  private void Start()
  {
    Screen.sleepTimeout = SleepTimeout.NeverSleep;
    SingletonMonobehaviour<ScoreManager>.Instance.Reset();
    this.UfoFlyingInAnimation = SingletonMonobehaviour<UFO>.Instance.GetComponentInChildren<Animation>();
    // Started by name so Update can stop it with StopCoroutine(string), which only matches
    // coroutines started by name.
    this.StartCoroutine("WaitAndActiveUfo");
  }

  /// <summary>
  /// Waits three end-of-frames before deactivating the UFO.
  /// </summary>
  private IEnumerator WaitAndActiveUfo()
  {

    yield return new WaitForEndOfFrame();
    
    yield return new WaitForEndOfFrame();
    
    yield return new WaitForEndOfFrame();
    
    SingletonMonobehaviour<UFO>.Instance.gameObject.SetActive(false);
  }
  
  public override void Init()
  {
    this.View.Init();
    base.Init();
    
    this._camera = SingletonMonobehaviour<FreeFollowCamera>.Instance;
    this._camera.OnFlyOverFinished += this.OnCameraFlyOverDone;
    this.ufoFlyingInTime = 0.0f;
    // Music already running is left alone; otherwise the level's clip starts at its configured
    // offset.
    if (SingletonMonobehaviour<AudioManager>.Instance.IsPlayingMusic)
      return;
    SingletonMonobehaviour<AudioManager>.Instance.PlayMusic(SingletonMonobehaviour<LevelSettings>.Instance.MusicClip, SingletonMonobehaviour<LevelSettings>.Instance.MusicStartPositionInSeconds);
  }
  
  private void Update()
  {
    // Skipping stops the pending UFO hide and the fly-in sound. Setting ufoFlyingInTime to the
    // clip length makes the loop in DoUfoFlyingIn end at once.
    if (!SingletonMonobehaviour<GameManager>.Instance.IsOneButtonDown)
      return;
    this.StopCoroutine("WaitAndActiveUfo");
    SingletonMonobehaviour<AudioManager>.Instance.StopFX(this.UfoFlyInSound);
    this.View.SkipIntro();
    this.ufoFlyingInTime = this.UfoFlyingInAnimation.clip.length;
    this._camera.SkipLevelFlyOver();
  }
  
  public override void Enter(State oldState)
  {
    this.View.Open(oldState);
    base.Enter(oldState);
    SingletonMonobehaviour<UFO>.Instance.IsLocked = true;
  }
  
  /// <summary>
  /// Starts the camera fly-over; its OnFlyOverFinished event then leads to OnCameraFlyOverDone.
  /// </summary>
  public void OnLevelNameDone()
  {
    this._camera.BeginLevelFlyOver();
  }
  
  public void OnCameraFlyOverDone()
  {
    this.StartCoroutine(this.DoUfoFlyingIn());
  }
  
  /// <summary>
  /// Activates the UFO, plays its fly-in animation with the camera following at its minimum size,
  /// and counts deltaTime until the clip length is reached. A skip that raised ufoFlyingInTime ends
  /// the loop early.
  /// </summary>
  private IEnumerator DoUfoFlyingIn()
  {

    SingletonMonobehaviour<UFO>.Instance.gameObject.SetActive(true);
    
    this.UfoFlyingInAnimation.Play();
    this._camera.UnFollow();
    this._camera.Follow(SingletonMonobehaviour<UFO>.Instance.transform, true);
    this._camera.OverrideOrthographicSize(this._camera.MinSize, 0.4f);
    SingletonMonobehaviour<AudioManager>.Instance.PlayFX(this.UfoFlyInSound);
    float length = this.UfoFlyingInAnimation.clip.length;
    while (this.ufoFlyingInTime < length)
    {
      this.ufoFlyingInTime += Time.deltaTime;
      yield return null;
    }

    this._camera.RestoreOrthographicSize();
    SingletonMonobehaviour<Character>.Instance.Change(Mood.Idle);
    // Forces the animation to its last frame and samples it, so the UFO rests in its end pose
    // whether the clip played out or was skipped.
    this.UfoFlyingInAnimation[this.UfoFlyingInAnimation.clip.name].enabled = true;
    this.UfoFlyingInAnimation[this.UfoFlyingInAnimation.clip.name].time = this.UfoFlyingInAnimation.clip.length;
    this.UfoFlyingInAnimation.Sample();
    this.UfoFlyingInAnimation.Stop();
    switch (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode)
    {
      case GameMode.Adventure:
      // Any mode other than TimeAttack, including Adventure, goes to AdventureState.
      default:
        this._fsm.SwitchState<AdventureState>();
        break;
      case GameMode.TimeAttack:
        this._fsm.SwitchState<TimeAttackState>();
        break;
    }
  }
  
  public override void Leave(State newState)
  {
    this._camera.OnFlyOverFinished -= this.OnCameraFlyOverDone;
    this.View.Close(newState);
    base.Leave(newState);
  }
}
