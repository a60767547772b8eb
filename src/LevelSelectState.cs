/*
 * Drives the level select screen: it shows the view, asks for a review, plays looping select music
 * and reuses or creates a star background that persists across scene loads. Picking a level stores
 * it as the last played level for the current game mode, sends an analytics event, stops music and
 * loads the level's scene. Back, by button or hardware key, returns to the menu. The leaderboard
 * button opens the board that matches the current game mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSelectState : State
{
  public LevelSelectView View;
  public GameObject BackgroundPrefab;
  public AudioClip LevelSelectMusic;
  public int StartPlayAtSeconds;
  private GameObject _background;
  
  public override void Init()
  {
    base.Init();
    this.View.Init();
    // A background already kept from an earlier scene is reused, so only one copy exists.
    this._background = GameObject.Find("GUICameraParticleStars");
    if (this._background != null)
      return;
    this._background = Object.Instantiate(this.BackgroundPrefab);
    // Instantiate appends "(Clone)" to the name; this restores the prefab's name.
    this._background.name = this.BackgroundPrefab.name;
    Object.DontDestroyOnLoad(this._background);
  }
  
  public override void Enter(State oldState)
  {
    base.Enter(oldState);
    this.View.Open(oldState);
    SingletonMonobehaviour<SocialManager>.Instance.AskForReview();
    SingletonMonobehaviour<AudioManager>.Instance.PlayMusic(this.LevelSelectMusic, this.StartPlayAtSeconds);
  }
  
  public override void Leave(State newState)
  {
    base.Leave(newState);
    this.View.Close(newState);
  }
  
  protected override void OnUpdate()
  {
    if (!SingletonMonobehaviour<GameManager>.Instance.IsBackButtonDown)
      return;
    this.OnBackClicked();
  }
  
  public void LoadLevel(Level l)
  {
    // Any mode other than TimeAttack, including Adventure, is stored as the last adventure level.
    switch (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode)
    {
      case GameMode.Adventure:
      default:
        SingletonMonobehaviour<LevelSelectManager>.Instance.LastPlayedAdventureLevel = l;
        break;
      case GameMode.TimeAttack:
        SingletonMonobehaviour<LevelSelectManager>.Instance.LastPlayedTimeAttackLevel = l;
        break;
    }
    string msg = "Play level";
    Dictionary<string, object> data = new Dictionary<string, object>();
    data.Add("Level", l.FullIndex);
    data.Add("Mode", SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode);
    data.Add("Platform", Multiplatform.Current.Store);
    RejectedAnalytics.CustomEvent(msg, data);
    // The view closes before music stops and the scene load starts.
    this.View.Close(this._fsm.CurrentState);
    SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
    SingletonMonobehaviour<SceneManager>.Instance.LoadLevel(l.SceneName);
  }
  
  public void OnBackClicked()
  {
    this.View.Close(this._fsm.CurrentState);
    SingletonMonobehaviour<SceneManager>.Instance.LoadMenu();
    SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
  }
  
  public void ShowLeaderboards()
  {
    if (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode == GameMode.TimeAttack)
      SingletonMonobehaviour<AchievementManager>.Instance.ShowLeaderboard(LeaderboardId.time_attack_first_adventure__);
    else
      SingletonMonobehaviour<AchievementManager>.Instance.ShowLeaderboard(LeaderboardId.high_score_first_adventure);
  }
  
  public void OpenStatsWindow()
  {
  }
  
  public void CloseStatsWindow()
  {
  }
}
