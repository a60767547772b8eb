// What the tests share: a fresh game on the host, its own preferences folder, and the typed commands.
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public sealed class Play : IDisposable
	{
		public readonly string Prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		public Player Player;

		public Play() { Player = new Player(Prefs); Player.Wait(1f); }

		/// <summary>Runs the commands, one a line; returns what the last of them printed.</summary>
		public string Do(params string[] lines)
		{
			string printed = "";
			foreach (string line in lines) printed = Player.Do(line);
			return printed;
		}

		public string Show() { return Player.Show(); }

		/// <summary>Quits and starts the game again on the same saved preferences.</summary>
		public void Restart()
		{
			Player.Quit();
			Player = new Player(Prefs);
			Player.Wait(1f);
		}

		public void Dispose()
		{
			Engine.Reset();
			try { Directory.Delete(Prefs, true); } catch (IOException) { }
		}
	}
}
