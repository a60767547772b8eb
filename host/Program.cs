// The start: runs the game on the host and reads typed commands from standard input.
using System;
using System.IO;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string prefs = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_PREFS_DIR");
			if (string.IsNullOrEmpty(prefs)) prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "magnet-game");
			Player player = new Player(prefs);
			player.Wait(1f);
			Console.Write(player.Show());
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.Trim() == "quit") break;
				Console.Write(player.Do(line));
				if (UnityEngine.Application.HasQuit) break;
			}
			player.Quit();
			return 0;
		}
	}
}
