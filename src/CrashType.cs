/// <summary>
/// Kinds of crash: Collision, OutOfEnergy and Darkhole.
/// </summary>
public enum CrashType
{
	Collision,
	OutOfEnergy,
	Darkhole
}
