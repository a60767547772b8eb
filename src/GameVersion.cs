/*
 * Returns the application's version string, which the options view shows.
 */
using UnityEngine;

public static class GameVersion
{
	public static string Get()
	{
		return Application.version;
	}
}
