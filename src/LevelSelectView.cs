/*
 * Level-select screen showing overall progress, total highscore and diamonds, plus a popup and
 * ring text for the chosen level and a stats window. Open subscribes to ScoreManager.WalletChanged
 * and Close unsubscribes, so diamond changes animate only while the view is open. Entering a level
 * loads it through LevelSelectState when its index is below 14 or the full game is bought;
 * otherwise it starts the full-game purchase and logs an analytics event. OnResetClicked wipes
 * saved prefs but keeps the sound, music and video-recording settings, then reloads adventure
 * mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelSelectView : GUIView
{
    public LevelSelectState State;
    public LevelPopup Popup;
    public Transform TextAroundLevelButton;
    public UITweener TextAroundLevelTween;
    public UISlider GalaxyProgressSlider;
    public UILabel GalaxyProgressLabel;
    public UILabel TotalDiamondCountLabel;
    public AudioClip DiamondCountSound;
    public GameObject GameCenterButton;
    public StatsWindow StatsWin;
    public UILabel TotalHighscore;
    private bool _isStatsWindowOpen;
    private UILevelButton[] levelButtons;

    private FocusOnLastLevel focus;

    public float AnimateProgressDuration = 1.2f;
    public AnimationCurve ProgressCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    public float DiamondCounterDuration = 0.8f;

    public override void Init()
    {
        // Sets _localGO directly instead of calling base.Init; focus is looked up once here and
        // used by OnLevelSelect.
        this._localGO = gameObject;
        this.focus = FindObjectOfType(typeof(FocusOnLastLevel)) as FocusOnLastLevel;
    }

    public override void Open()
    {
        base.Open();

        ScoreManager.Instance.WalletChanged += this.OnDiamondsInWalletChanged;
        this.Popup.Hide();
        this.HideTextAroundButton();

        int levelsCompleted, levelsTotal, orbsCollected, orbsTotal, bonusLevelsUnlocked, bonusLevelsTotal, combinedHighscores, allTimeScore;
        float combinedBestTimes;

        ScoreManager.Instance.GetGameProgress(
           out levelsCompleted,
           out levelsTotal,
           out orbsCollected,
           out orbsTotal,
           out bonusLevelsUnlocked,
           out bonusLevelsTotal,
           out combinedHighscores,
           out combinedBestTimes,
           out allTimeScore);

        // Progress is the average of orbs found and the completed levels ratio. If orbsTotal or
        // levelsTotal is zero, the float division gives NaN or infinity.
        float orbsProgress = (float)orbsCollected / orbsTotal;
        float levelsProgress = (float)levelsCompleted / levelsTotal;
        float totalProgress = (orbsProgress + levelsProgress) / 2f;

        GalaxyProgressSlider.sliderValue = totalProgress;
        // The int cast truncates: a progress of 0.756 shows "75%".
        GalaxyProgressLabel.text = (int)(totalProgress * 100) + "%";
        TotalHighscore.text = allTimeScore + string.Empty;
        TotalDiamondCountLabel.text = "x " + ScoreManager.Instance.DiamondsInWallet;
    }

    public override void Close()
    {
        ScoreManager.Instance.WalletChanged -= this.OnDiamondsInWalletChanged;
        base.Close();
    }

    void Update()
    {
        // Polls GameManager each frame and reuses the click handler for the stats button.
        if (GameManager.Instance.IsStatsButtonDown)
        {
            this.OnStatsClicked();
        }
    }

    public void OnLevelSelect(UILevelButton levelButton)
    {
        // The camera focus moves to the button, and the popup is hidden before ShowFor so it is
        // rebuilt for the new button.
        this.focus.MoveTo(levelButton.transform.position);
        this.Popup.Hide();
        this.Popup.ShowFor(levelButton);
        ShowTextAround(levelButton);
    }

    public void OnLevelEnter(UILevelButton levelButton)
    {
        // Levels with index 0 to 13 are playable without the purchase.
        if (levelButton.Level.Index < 14 || IAPManager.HasBoughtFullGame)
        {
            this.State.LoadLevel(levelButton.Level);
        }

        else
        {
            IAPManager.Instance.BuyFullGameIAP();
            Popup.Hide();
            HideTextAroundButton();
            levelButton.Set(false);
            string eventName = "Buy IAP Clicked";

            Dictionary<string, object> args = new Dictionary<string, object>();
            args.Add("Location", "Level Select");
            args.Add("Platform", Multiplatform.Current.Store);

            RejectedAnalytics.CustomEvent(eventName, args);
        }
    }

    public void OnDeselectAllLevels(UILevelButton levelButton)
    {
        this.Popup.Hide();
        HideTextAroundButton();
    }

    

    public void OnBackClicked()
    {
        this.State.OnBackClicked();
    }
    
    public void OnGCClicked()
    {
        this.State.ShowLeaderboards();
    }
    
    public void OnStatsClicked()
    {
        // The flag starts false, so the first call opens the window and the next one closes it.
        this._isStatsWindowOpen = !this._isStatsWindowOpen;

        if (this._isStatsWindowOpen)
        {
            this.StatsWin.Open();
        }

        else
        {
            this.StatsWin.Close();
        }
    }

    void ShowTextAround(UILevelButton button)
    {
        this.TextAroundLevelButton.position = button.transform.position;
        this.TextAroundLevelTween.Play(true);
    }

    void HideTextAroundButton()
    {
        this.TextAroundLevelTween.Play(false);
    }

    void OnDiamondsInWalletChanged(int oldDiamondCount, int newDiamondCount)
    {
        // Animates the label from the old count to the new one over DiamondCounterDuration.
        StartCoroutine(this.DoChangeDiamondCount(oldDiamondCount, newDiamondCount, this.DiamondCounterDuration));
    }

    IEnumerator DoChangeDiamondCount(int from, int to, float duration)
    {
        float time = 0f;
        // The loop ends once time reaches duration, and Lerp clamps t to 1, so the label ends at
        // "x " plus the new count. Example: 10 to 30 over 0.8 s shows "x 20" at 0.4 s.
        while (time < duration)
        {
            time += Time.deltaTime;
            TotalDiamondCountLabel.text = "x " + Mathf.CeilToInt(Mathf.Lerp(from, to, time / duration));
            yield return null;
        }
    }
    
    public void OnResetClicked()
    {
        // These settings are read before DeleteAll and written back after it, so a reset keeps the
        // audio and video-recording choices.
        bool isSoundMuted = SettingsManager.Instance.IsSoundMuted;
        bool isMusicMuted = SettingsManager.Instance.IsMusicMuted;
        
        bool videoRecording = SocialManager.Instance.IsVideoRecordingEnabled;

        RejectedPrefs.DeleteAll();

        SettingsManager.Instance.IsSoundMuted = isSoundMuted;
        SettingsManager.Instance.IsMusicMuted = isMusicMuted;
        
        SocialManager.Instance.IsVideoRecordingEnabled = videoRecording;

        // Destroying the ScoreManager object drops its in-memory state along with the wiped prefs.
        Destroy((ScoreManager.Instance as MonoBehaviour).gameObject);
        
        AchievementManager.Instance.ResetAchievements();
        
        AudioManager.Instance.StopMusic();
        SceneManager.Instance.LoadAdventureMode();
    }
}
