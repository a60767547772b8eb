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

		public Play() { StartAgain(); }

		/// <summary>Starts the game on the saved preferences, as the player does after quitting.</summary>
		public void StartAgain()
		{
			Player = new Player(Prefs);
			Player.Wait(1f);
		}

		/// <summary>Runs the commands, one a line; returns what the last of them printed.</summary>
		public string Do(params string[] lines)
		{
			string printed = "";
			foreach (string line in lines) printed = Player.Do(line);
			return printed;
		}

		public string Show() { return Player.Show(); }

		/// <summary>Runs the commands; returns what the game and the services printed meanwhile.</summary>
		public string Printed(params string[] lines)
		{
			TextWriter console = Console.Out;
			StringWriter printed = new StringWriter();
			Console.SetOut(printed);
			try { Do(lines); }
			finally { Console.SetOut(console); }
			return printed.ToString();
		}

		/// <summary>An active component of the running scenes.</summary>
		public static T Find<T>() where T : UnityEngine.Object
		{
			return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault();
		}

		public static GameObject Active(string name) { return GameObject.Find(name); }

		/// <summary>The store's approval of the full game, which only a test gives.</summary>
		public static void ApprovePurchase()
		{
			UnityEngine.Purchasing.Product product = new UnityEngine.Purchasing.Product(new UnityEngine.Purchasing.ProductDefinition(IAPManager.kProductIDUnlockGame, "full", UnityEngine.Purchasing.ProductType.NonConsumable), true);
			IAPManager.Instance.ProcessPurchase(new UnityEngine.Purchasing.PurchaseEventArgs(product));
		}

		/// <summary>From the main menu to the level select in the given mode.</summary>
		public void ToLevelSelect(string mode = "AdventureClicked")
		{
			Do("call MainView OnPlayClicked", "wait 1", "call ModeView " + mode, "wait 2");
		}

		/// <summary>Selects a level's button on the map, enters it and waits out the intro.</summary>
		public void Enter(string scene)
		{
			Do("click Button " + scene, "wait 0.5", "click Button " + scene, "wait 5");
		}

		/// <summary>Level 1 as a player flies it: grab the first planet, fly off over the pickups, grab
		/// the second planet in its atmosphere and fly on to the finish.</summary>
		public void FlyLevel1()
		{
			Do("hold", "release", "wait 8", "hold", "wait 0.25", "release", "wait 4");
		}

		/// <summary>Quits and starts the game again on the same saved preferences.</summary>
		public void Restart()
		{
			Player.Quit();
			StartAgain();
		}

		/// <summary>Level 1 from the map to its results and back to the map: 440 points, a diamond.</summary>
		public void PlayLevel1()
		{
			Enter("Level1");
			FlyLevel1();
			Do("wait 6", "call AdventureFinishedView OnResumeClicked", "wait 2");
		}

		public void Dispose()
		{
			Engine.Reset();
			try { Directory.Delete(Prefs, true); } catch (IOException) { }
		}
	}
}
