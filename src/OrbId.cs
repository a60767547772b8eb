/// <summary>
/// Names the First, Second and Third orb.
/// </summary>
public enum OrbId
{
	First,
	Second,
	Third
}
