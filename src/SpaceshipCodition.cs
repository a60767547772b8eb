/// <summary>
/// A spaceship's condition: Idle, Flying, OutOfEnergy or Crashed.
/// </summary>
public enum SpaceshipCodition
{
	Idle,
	Flying,
	OutOfEnergy,
	Crashed
}
