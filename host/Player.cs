// The engine's player for this game: one world, the scenes, the frame loop and the typed commands of the host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
	public class Player
	{
		public const float FrameTime = 1f / 60f;
		readonly Scenes _scenes;

		/// <summary>Starts the game in Splash, its saved preferences kept in the given folder.</summary>
		public Player(string prefsFolder)
		{
			Engine.Reset();
			PlayerPrefs.Folder = prefsFolder;
			GooglePlayGames.PlayGamesPlatform.Reset();
			GooglePlayGames.PlayGamesPlatform.AchievementIds = typeof(GPGSIds).GetFields()
				.Where(f => f.Name.StartsWith("achievement_", StringComparison.Ordinal)).Select(f => (string)f.GetValue(null)).ToArray();
			_scenes = new Scenes();
			Engine.SceneBuilder = _scenes.Builder;
			Engine.LoadFirstScene("Splash");
		}

		public string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

		public void Frames(int count)
		{
			for (int i = 0; i < count; i++) Engine.Step(FrameTime);
		}

		public void Wait(float seconds) { Frames(Mathf.CeilToInt(seconds / FrameTime)); }

		/// <summary>Runs one typed command; returns what it prints.</summary>
		public string Do(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#", StringComparison.Ordinal)) return "";
			string rest = line.Trim().Substring(words[0].Length).Trim();
			switch (words[0])
			{
				case "frames": Frames(int.Parse(words[1], CultureInfo.InvariantCulture)); return "";
				case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); return "";
				case "hold": Input.Press(KeyCode.Space); Frames(1); return "";
				case "release": Input.Release(KeyCode.Space); Frames(1); return "";
				case "key":
					KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
					Input.Press(key); Frames(1); Input.Release(key); Frames(1);
					return "";
				case "click": return Click(rest);
				case "call": return Call(words[1], words[2], words.Length > 3 ? words[3] : null);
				case "dialog":
					if (!Prime31.EtceteraAndroid.PressAlertButton(rest)) return "no dialog button '" + rest + "'\n";
					Frames(1);
					return "";
				case "touch":
					List<Vector2> fingers = new List<Vector2>();
					for (int i = 1; i + 1 < words.Length; i += 2)
						fingers.Add(new Vector2(float.Parse(words[i], CultureInfo.InvariantCulture), float.Parse(words[i + 1], CultureInfo.InvariantCulture)));
					Input.SetTouches(fingers.ToArray());
					Frames(1);
					return "";
				case "mouse":
					Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0f);
					Frames(1);
					return "";
				case "mousedown": Input.Press(KeyCode.Mouse0); Frames(1); return "";
				case "mouseup": Input.Release(KeyCode.Mouse0); Frames(1); return "";
				case "background":
					// The app goes to the background and comes back; no frame runs while it is away.
					Engine.ApplicationPause(true);
					Engine.ApplicationPause(false);
					Frames(1);
					return "";
				case "load":
					// The game's rule (LevelSelectView.OnLevelEnter): levels from index 14 on need the full game.
					if (Levels.Index(words[1]) >= 14 && !IAPManager.HasBoughtFullGame) return words[1] + " needs the full game\n";
					UnityEngine.SceneManagement.SceneManager.LoadScene(words[1]); Frames(1); return "";
				case "show": return Show();
				case "prefs": return string.Concat(PlayerPrefs.All.Select(p => p.Key + " = " + string.Format(CultureInfo.InvariantCulture, "{0}", p.Value) + "\n"));
				case "quit": Quit(); return "";
				default: return "unknown command '" + words[0] + "'\n";
			}
		}

		/// <summary>Quits as the player does: every object is destroyed, then the preferences are written.</summary>
		public void Quit()
		{
			Engine.Reset();
			PlayerPrefs.Save();
		}

		// A tap reaches only an object with a collider, as NGUI's ray does.
		string Click(string name)
		{
			GameObject go = Engine.AllGameObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy && g.GetComponent<Collider>() != null && g.GetComponent<Collider>().enabled);
			if (go == null) return "nothing to click named '" + name + "'\n";
			UICamera.Click(go);
			Frames(1);
			return "";
		}

		// A button's message reaches the public methods of a view, or of TimeManager, whose
		// countdown a scene's button starts.
		static bool Message(MethodInfo m)
		{
			return typeof(GUIView).IsAssignableFrom(m.DeclaringType) || m.DeclaringType == typeof(TimeManager);
		}

		string Call(string typeName, string method, string arg)
		{
			Type type = typeof(GameManager).Assembly.GetType(typeName);
			Object target = type == null ? null : Object.FindObjectsOfType(type).FirstOrDefault();
			if (target == null) return "no " + typeName + " in the scene\n";
			MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == method && Message(x) && x.GetParameters().Length == (arg == null ? 0 : 1));
			if (m == null) return typeName + " takes no button message " + method + "\n";
			object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			Frames(1);
			return "";
		}

		// A widget a player sees: not faded out, not shrunk to nothing, on the screen (the GUI's
		// units are pixels from the screen's centre).
		static bool Visible(UIWidget widget)
		{
			Vector3 p = widget.transform.position;
			return widget.alpha > 0f && widget.transform.lossyScale.x != 0f && Mathf.Abs(p.x) <= Screen.width / 2f && Mathf.Abs(p.y) <= Screen.height / 2f;
		}

		public string Show()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("scene: " + Scene);
			foreach (FiniteStateMachine fsm in Object.FindObjectsOfType<FiniteStateMachine>())
				sb.AppendLine("state: " + (fsm.CurrentState != null ? fsm.CurrentState.GetType().Name : "none"));
			foreach (UILabel label in Object.FindObjectsOfType<UILabel>())
				if (label.enabled && label.text.Length > 0 && Visible(label)) sb.AppendLine("label " + label.name + ": " + label.text);
			foreach (UISlider slider in Object.FindObjectsOfType<UISlider>())
				sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "slider {0}: {1:0.00}", slider.name, slider.sliderValue));
			foreach (UISprite sprite in Object.FindObjectsOfType<UISprite>())
				if (sprite.enabled && sprite.spriteName.Length > 0 && Visible(sprite)) sb.AppendLine("sprite " + sprite.name + ": " + sprite.spriteName);
			UFO ufo = Object.FindObjectOfType<UFO>();
			if (ufo != null)
			{
				// The planet whose atmosphere the craft is in, as the player sees it lit up.
				Atmosphere at = (Atmosphere)typeof(UFO).GetField("_currentLocation", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ufo);
				sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "craft: ({0:F0}, {1:F0}) speed {2:F0} {3} {4}", ufo.transform.position.x, ufo.transform.position.y, ufo.Speed,
					ufo._isHoldingOnToAPlanet ? "holding" : "near", at != null ? at.transform.parent.name : "no planet"));
			}
			foreach (Component link in Object.FindObjectsOfType<IKMember>().Cast<Component>().Concat(Object.FindObjectsOfType<LIK>()))
				sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0}: ({1:F0}, {2:F0})", link.name, link.transform.position.x, link.transform.position.y));
			ScoreManager score = Object.FindObjectOfType<ScoreManager>();
			if (score != null) sb.AppendLine("score: " + score.Score + "  wallet: " + score.DiamondsInWallet + " diamonds");
			return sb.ToString();
		}
	}
}
