/// <summary>
/// A level's kind: Normal, LeftBonus or RightBonus; Finish defaults to Normal.
/// </summary>
public enum LevelType
{
	Normal,
	LeftBonus,
	RightBonus
}
