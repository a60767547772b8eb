/*
 * Runs live play for a level. Entered from the intro state, it subscribes to the ScoreManager's
 * score, multiplier and orb events and to every Finish object's crossing event, then unlocks the
 * UFO after half a second. Crossing a finish unlocks the following levels, freezes the UFO and
 * switches to AdventureFinishedState; leaving toward that state records the level's score and
 * orbs. Energy changes drive warning sounds and view states through the decreasing flag, and back
 * button or app pause switches to PauseState.
 */
using System.Collections;
using UnityEngine;

public class AdventureState : State
{
  public AdventureView View;
  public AudioClip EnergyLowSound;
  public AudioClip EnergyCriticalSound;
  public AudioClip EnergyChargeSound;
  public float EnergyLowThreshold = 0.6f;
  public float EnergyCriticalThreshold = 0.25f;
  private Level _currentLevel;
  private Camera guiCamera;
  private ScoreManager _scoreManager;
  private bool decreasing;
  /// <summary>
  /// Volume passed to every energy warning sound.
  /// </summary>
  private float energyVolume = 0.35f;
  
  public override void Init()
  {
    this._currentLevel = SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel;
    this.guiCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("GUI"));
    this._scoreManager = SingletonMonobehaviour<ScoreManager>.Instance;
    this.View.Init();
    base.Init();
  }
  
  /// <summary>
  /// Removes only the ScoreManager handlers; the Finish handlers are not removed here.
  /// </summary>
  private void OnDestroy()
  {
    this._scoreManager.ScoreChanged -= this.OnScoreChanged;
    this._scoreManager.MultiplierAdded -= this.OnMultiplierAdded;
    this._scoreManager.MultiplierRemoved -= this.OnMultiplierRemoved;
    this._scoreManager.OrbAdded -= this.OnOrbAdded;
  }
  
  private void OnApplicationPause(bool state)
  {
    // Pauses only when the app is going into the background (state true) and this is the active
    // state.
    if (!state || !this._fsm.IsCurrentState<AdventureState>())
      return;
    this.PauseGame();
  }
  
  public override void Enter(State oldState)
  {
    this.View.Open(oldState);
    // Subscribing only on the way in from the intro keeps re-entry from other states from adding
    // the handlers a second time.
    if (oldState is AdventureStartState)
    {
      SingletonMonobehaviour<ScoreManager>.Instance.ScoreChanged += this.OnScoreChanged;
      SingletonMonobehaviour<ScoreManager>.Instance.MultiplierAdded += this.OnMultiplierAdded;
      SingletonMonobehaviour<ScoreManager>.Instance.MultiplierRemoved += this.OnMultiplierRemoved;
      SingletonMonobehaviour<ScoreManager>.Instance.OrbAdded += this.OnOrbAdded;
      // Every Finish in the scene reports to OnFinishCrossed, so any of them can end the level.
      Finish[] finishes = Object.FindObjectsOfType(typeof (Finish)) as Finish[];
      for (int index = 0; index < finishes.Length; ++index)
        finishes[index].FinishedCrossed += this.OnFinishCrossed;
      this._currentLevel.HasBeenPlayed = true;
      this.View.SetHighScoreText(this._currentLevel.Highscore);
      this.View.SetScoreText("0");
      // Stopping first keeps a single unlock timer running.
      this.StopCoroutine("WaitAndUnlockUFO");
      this.StartCoroutine("WaitAndUnlockUFO");
      SingletonMonobehaviour<SocialManager>.Instance.BeginRecordVideo(SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.Name);
    }
    base.Enter(oldState);
  }
  
  protected override void OnUpdate()
  {
    if (!SingletonMonobehaviour<GameManager>.Instance.IsBackButtonDown)
      return;
    this.PauseGame();
  }
  
  /// <summary>
  /// A normal finish unlocks the current level's Next. A bonus finish unlocks Next and the matching
  /// bonus level, and leads to the bonus. The level that is led to becomes LastUnlockedLevel. The
  /// null check covers a level with no following level.
  /// </summary>
  private void OnFinishCrossed(Finish finish)
  {
    Level nextLevel = null;
    switch (finish.FinishType)
    {
      case LevelType.Normal:
      default:
        nextLevel = SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.Next;
        break;
      case LevelType.LeftBonus:
        SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.Next.HasBeenUnlocked = true;
        nextLevel = SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.LeftBonus;
        break;
      case LevelType.RightBonus:
        SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.Next.HasBeenUnlocked = true;
        nextLevel = SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.RightBonus;
        break;
    }
    if (nextLevel != null)
    {
      nextLevel.HasBeenUnlocked = true;
      SingletonMonobehaviour<LevelSelectManager>.Instance.LastUnlockedLevel = nextLevel;
    }
    if (SingletonMonobehaviour<GoFasterStripes>.Instance.IsShowing)
      SingletonMonobehaviour<GoFasterStripes>.Instance.Hide();
    // Turning off the UFO collider keeps it from touching anything more while the camera moves to
    // the finish.
    SingletonMonobehaviour<UFO>.Instance.GetComponent<Collider>().enabled = false;
    SingletonMonobehaviour<FreeFollowCamera>.Instance.Follow(finish.LocalTransform);
    this.StartCoroutine(this.ShowScoreGUI());
  }
  
  /// <summary>
  /// Switches at end of frame rather than inside the crossing callback.
  /// </summary>
  private IEnumerator ShowScoreGUI()
  {

    yield return new WaitForEndOfFrame();
    
    this._fsm.SwitchState<AdventureFinishedState>();
  }
  
  private IEnumerator WaitAndUnlockUFO()
  {

    yield return new WaitForSeconds(0.5f);
    
    SingletonMonobehaviour<UFO>.Instance.IsLocked = false;
  }
  
  public override void Leave(State newState)
  {
    // Only a run that reaches the finish is recorded; levels without orbs submit an empty orb
    // list.
    if (newState is AdventureFinishedState)
      this._currentLevel.Completed(SingletonMonobehaviour<ScoreManager>.Instance.Score, SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.HasOrbs ? SingletonMonobehaviour<ScoreManager>.Instance.FoundOrbs : new OrbId[0]);
    // Energy warning sounds are stopped on any exit, including pause.
    SingletonMonobehaviour<AudioManager>.Instance.StopEnergyFX();
    this.View.Close(newState);
    base.Leave(newState);
  }
  
  private void OnScoreChanged(int newScore)
  {
    this.View.SetScoreText(newScore.ToString());
  }
  
  private void OnMultiplierAdded(int multiplier)
  {
    this.View.AddMultiplier(multiplier);
  }
  
  private void OnMultiplierRemoved(int multiplier)
  {
    this.View.RemoveMultiplier(multiplier);
  }
  
  private void OnOrbAdded(CollectablePickup orb)
  {
    // Maps the orb's world position through the main camera to screen space, then into the GUI
    // camera's world space, so the view can place the orb where it was picked up.
    this.View.AddOrb(orb.Id, (Vector2) this.guiCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(orb.LocalTransform.position)));
  }
  
  /// <summary>
  /// Drives energy warnings; the decreasing flag marks that a drop already started, so its warning
  /// plays once.
  /// </summary>
  public void OnEnergyChanged(float oldLevel, float newLevel)
  {
    // Any rise while a drop is in progress ends it: sound stops, the view shows charging, and the
    // next drop starts over.
    if (oldLevel < newLevel)
    {
      if (this.decreasing)
      {
        SingletonMonobehaviour<AudioManager>.Instance.StopEnergyFX();
        this.View.SetEnergyCharging();
        this.decreasing = false;
      }
    }
    else if (oldLevel > newLevel)
    {
      // A crossing needs strict inequalities on both sides, e.g. 0.65 to 0.55 crosses the 0.6 low
      // line, but landing exactly on 0.6 does not.
      if (oldLevel > this.EnergyLowThreshold && newLevel < this.EnergyLowThreshold)
      {
        this.View.SetEnergyLow();
        SingletonMonobehaviour<AudioManager>.Instance.PlayEnergyFX(this.EnergyLowSound, this.energyVolume);
      }
      else if (oldLevel > this.EnergyCriticalThreshold && newLevel < this.EnergyCriticalThreshold)
      {
        SingletonMonobehaviour<AudioManager>.Instance.PlayEnergyFX(this.EnergyCriticalSound, this.energyVolume);
        this.View.SetEnergyCritical();
      }
      else if (!this.decreasing)
      {
        if (newLevel < this.EnergyCriticalThreshold)
        {
          SingletonMonobehaviour<AudioManager>.Instance.PlayEnergyFX(this.EnergyCriticalSound, this.energyVolume);
          this.View.SetEnergyCritical();
        }
        else if (newLevel < this.EnergyLowThreshold)
        {
          SingletonMonobehaviour<AudioManager>.Instance.PlayEnergyFX(this.EnergyLowSound, this.energyVolume);
          this.View.SetEnergyLow();
        }
        else
        {
          SingletonMonobehaviour<AudioManager>.Instance.StopEnergyFX();
          this.View.SetEnergyNormal();
        }
        this.decreasing = true;
      }
    }
    else
    {
      this.View.SetEnergyNormal();
      if (!this.decreasing)
        SingletonMonobehaviour<AudioManager>.Instance.StopEnergyFX();
      if (newLevel < this.EnergyCriticalThreshold)
        this.View.SetEnergyCritical();
      else if (newLevel < this.EnergyLowThreshold)
        this.View.SetEnergyLow();
    }
    // The bar's level is updated on every call, whichever branch ran.
    this.View.SetEnergyLevel(newLevel);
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
