/// <summary>
/// Bit flags, so kinds combine: Touch | Gamepad is 5.
/// </summary>
[System.Flags]
public enum InputType
{
	Touch = 1,
	Keyboard = 2,
	Gamepad = 4
}
