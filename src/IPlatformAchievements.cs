/// <summary>
/// Achievement and leaderboard calls: set normalised achievement progress, submit scores and times,
/// open the native screens, reset, and hear pause changes.
/// </summary>
public interface IPlatformAchievements
{
	event AchievementUnlocked AchievementUnlockedEvent;

	void Reset();

	void SetAchievementProgress(AchievementType achievement, float normalisedProgress);

	void ShowAchievements();

	void ShowLeaderboard(LeaderboardId leaderboard);

	void ShowLeaderboards();

	void SubmitScore(LeaderboardId leaderboard, int score);

	void SubmitTime(LeaderboardId leaderboard, float seconds);

	void OnApplicationPause(bool isPaused);
}
