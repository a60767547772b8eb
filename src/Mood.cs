/// <summary>
/// Moods, from idle and happy flight to screaming and crying.
/// </summary>
public enum Mood
{
	Idle,
	FlyingHappy,
	MagnetActive,
	CrashingScream,
	Crying
}
