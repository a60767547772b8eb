/*
 * Stands in for an achievement service in the editor, keeping each achievement's progress in
 * PlayerPrefs under "Achievement_" plus the enum name. The unlock event is raised when a report
 * carries an achievement past completion, and the leaderboard and UI calls only write to the log.
 * The constructor loads an entry for every enum name, so SetAchievementProgress can find any value
 * from then on.
 */
using UnityEngine;

public class EditorAchievements : IPlatformAchievements
{
    private EditorAchievement[] _achievements;

    public EditorAchievements()
    {
        Login();
    }
    public event AchievementUnlocked AchievementUnlockedEvent;

    void Login(System.Action<bool> callback = null)
    {
        //check what achievements have been unlocked
        string[] achievementNames = System.Enum.GetNames(typeof(AchievementType));
        _achievements = new EditorAchievement[achievementNames.Length];

        for (int i = 0; i < achievementNames.Length; i++)
        {
            // Each name is parsed back to its value, so the array holds one entry per enum name,
            // and each entry reads its saved progress.
            _achievements[i] = new EditorAchievement((AchievementType)System.Enum.Parse(typeof(AchievementType), achievementNames[i]));
        }

        Debug.Log("Logging in and loaded " + _achievements.Length + " achievements.");

        if (callback != null)
            callback(true);
    }

    public string GetAchievementId(AchievementType id)
    {
        // In the editor, both achievement and leaderboard ids are simply the enum member names,
        // such as Die_100_Times.
        return id.ToString();
    }

    public string GetLeaderboardId(LeaderboardId id)
    {
        return id.ToString();
    }

    public void Reset()
    {
        string[] achievementNames = System.Enum.GetNames(typeof(AchievementType));

        for (int i = 0; i < achievementNames.Length; i++)
        {
            SetAchievementProgress((AchievementType)System.Enum.Parse(typeof(AchievementType), achievementNames[i]), 0);
        }

        Debug.Log("All achievements reset!");
    }

    public void SetAchievementProgress(AchievementType achievement, float normalisedProgress)
    {
        for (int i = 0; i < _achievements.Length; i++)
        {
            if (_achievements[i].Id == achievement)
            {
                // The event fires only on the step from not completed to completed. Reporting 1
                // again on a finished entry stays silent, and reporting a lower value makes the
                // entry incomplete again.
                bool wasUnlocked = _achievements[i].Completed;

                _achievements[i].ReportProgress(normalisedProgress);

                bool justUnlocked = !wasUnlocked && _achievements[i].Completed;
                if(justUnlocked)
                {
                    Debug.Log("Just unlocked achievement: " + achievement);
                    if (AchievementUnlockedEvent != null)
                        AchievementUnlockedEvent(achievement);
                }

                break;
            }
        }
    }

    public void ShowAchievements()
    {
        Debug.Log("Showing achievements UI");
    }

    public void ShowLeaderboard(LeaderboardId leaderboard)
    {
        Debug.Log("Showing leaderboard: " + leaderboard);
    }

    public void ShowLeaderboards()
    {
        Debug.Log("Showing leaderboards UI");
    }

    public void SubmitScore(LeaderboardId leaderboard, int score)
    {
        Debug.Log("Submit SCORE of " + score + " to leaderboard " + leaderboard);
    }

    public void SubmitTime(LeaderboardId leaderboard, float seconds)
    {
        Debug.Log("Submit TIME of " + seconds + " to leaderboard " + leaderboard);
    }

    public void OnApplicationPause(bool isPaused)
    {

    }
}

public class EditorAchievement
{
    public EditorAchievement(AchievementType id)
    {
        Id = id;
        // Progress defaults to 0 when nothing has been saved under this key.
        NormalisedProgress = PlayerPrefs.GetFloat("Achievement_" + id, 0);
    }

    public AchievementType Id
    {
        get;
        private set;
    }

    public float NormalisedProgress
    {
        get;
        private set;
    }

    public bool Completed
    {
        // Any value from about 1 upward counts as done; Approximately lets a float that lands just
        // below 1 still count.
        get { return Mathf.Approximately(NormalisedProgress, 1) || NormalisedProgress > 1; }
    }

    public void ReportProgress(float normalisedProgress)
    {
        NormalisedProgress = normalisedProgress;
        // Every report is written straight to PlayerPrefs, so the zeroes written by Reset persist
        // as well.
        PlayerPrefs.SetFloat("Achievement_" + Id, NormalisedProgress);
    }
}
