// Stand-in for the engine's key codes: the keys and buttons that the game and the host name.
namespace UnityEngine
{
	public enum KeyCode
	{
		Backspace, Escape, Space, D, S,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		JoystickButton3, JoystickButton6, JoystickButton7, JoystickButton9, JoystickButton10, JoystickButton19,
		// The mouse's buttons follow Mouse0, as GetMouseButton counts them.
		Mouse0
	}
}
