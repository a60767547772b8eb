/// <summary>
/// Delegate type for a callback that receives the achievement just unlocked.
/// </summary>
public delegate void AchievementUnlocked(AchievementType achievement);
