// Stand-in for the engine's services: Time, Input, Debug, PlayerPrefs, Screen, Application, SystemInfo, Resources, attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
			frameCount++;
		}
		internal static void Reset() { timeScale = 1f; deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0f; frameCount = 0; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>(), _up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> _pressNext = new HashSet<KeyCode>(), _releaseNext = new HashSet<KeyCode>();
		static readonly List<Touch> _touches = new List<Touch>();
		static Vector2[] _fingers = new Vector2[0];
		public static Vector3 mousePosition { get; set; }

		/// <summary>The host presses a key (or mouse button, as Mouse0..); it shows as down from the next frame.</summary>
		public static void Press(KeyCode key) { _pressNext.Add(key); }
		public static void Release(KeyCode key) { _releaseNext.Add(key); }
		/// <summary>The host puts fingers on the screen, or lifts them all with none.</summary>
		public static void SetTouches(params Vector2[] fingers) { _fingers = fingers; }

		internal static void BeginFrame()
		{
			foreach (KeyCode k in _pressNext) if (_held.Add(k)) _down.Add(k);
			foreach (KeyCode k in _releaseNext) if (_held.Remove(k)) _up.Add(k);
			_pressNext.Clear(); _releaseNext.Clear();
			List<Touch> next = new List<Touch>();
			for (int i = 0; i < _fingers.Length; i++)
			{
				Touch old = _touches.FirstOrDefault(t => t.fingerId == i && t.phase != TouchPhase.Ended);
				bool had = _touches.Any(t => t.fingerId == i && t.phase != TouchPhase.Ended);
				Vector2 delta = had ? _fingers[i] - old.position : Vector2.zero;
				// Fingers are matched by their place in the array, so lifting one from the middle
				// moves the later ones instead of ending it; only the highest places end.
				next.Add(new Touch { fingerId = i, position = _fingers[i], phase = !had ? TouchPhase.Began : delta.sqrMagnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary });
			}
			foreach (Touch t in _touches)
				if (t.phase != TouchPhase.Ended && t.fingerId >= _fingers.Length) next.Add(new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Ended });
			_touches.Clear(); _touches.AddRange(next);
		}
		internal static void EndFrame() { _down.Clear(); _up.Clear(); }
		internal static void Clear() { _held.Clear(); _down.Clear(); _up.Clear(); _pressNext.Clear(); _releaseNext.Clear(); _touches.Clear(); _fingers = new Vector2[0]; }

		public static bool GetKey(KeyCode k) { return _held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return _down.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return _up.Contains(k); }
		public static bool anyKey { get { return _held.Count > 0; } }
		public static bool anyKeyDown { get { return _down.Count > 0; } }
		public static bool GetMouseButton(int b) { return _held.Contains(KeyCode.Mouse0 + b); }
		public static bool GetMouseButtonDown(int b) { return _down.Contains(KeyCode.Mouse0 + b); }
		public static bool GetMouseButtonUp(int b) { return _up.Contains(KeyCode.Mouse0 + b); }
		public static int touchCount { get { return _touches.Count; } }
		public static Touch GetTouch(int i) { return _touches[i]; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		static void Write(LogType type, object message)
		{
			Console.WriteLine((type == LogType.Log ? "" : type + ": ") + (message == null ? "Null" : message.ToString()));
		}
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message + (ReferenceEquals(context, null) ? "" : " (" + context.name + ")")); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
		public static void LogException(Exception e) { Write(LogType.Exception, e); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> _values;
		static string _folder;

		/// <summary>The folder that holds the saved file; the host sets it.</summary>
		public static string Folder
		{
			get { return _folder; }
			set { _folder = value; _values = null; }
		}
		static string FilePath { get { return Path.Combine(_folder ?? Path.GetTempPath(), "playerprefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (_values != null) return _values;
				_values = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return _values;
				foreach (string line in File.ReadAllLines(FilePath))
				{
					string[] p = line.Split(new[] { '\t' }, 3);
					if (p.Length < 3) continue;
					string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
					_values[key] = p[0] == "int" ? (object)int.Parse(v, CultureInfo.InvariantCulture)
						: p[0] == "float" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
				}
				return _values;
			}
		}

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllLines(FilePath, Values.Select(p => (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t"
				+ Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}

		public static IEnumerable<KeyValuePair<string, object>> All { get { return Values.OrderBy(p => p.Key, StringComparer.Ordinal); } }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Screen
	{
		/// <summary>
		/// A fixed size the host may overwrite; the engine reads width and height from the device
		/// and lets scripts only read them.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, WebGLPlayer }

	public static class Application
	{
		/// <summary>
		/// Fixed answers: always an Android phone, never the editor.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return true; } }
		public static int targetFrameRate = -1;
		public static string version = "1.0";
		public static bool HasQuit { get; internal set; }
		/// <summary>
		/// Only marks and prints; the engine also writes PlayerPrefs on quitting, so values set
		/// here since the last Save are lost.
		/// </summary>
		public static void Quit() { HasQuit = true; Console.WriteLine("[application] quit"); }
	}

	public static class SystemInfo
	{
		// A phone with four cores: not a slow device.
		public static int processorCount = 4;
	}

	public static class Resources
	{
		/// <summary>What the project's resources folder would hold, by path; the host fills it.</summary>
		public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
		public static Object Load(string path) { Object o; return Assets.TryGetValue(path, out o) ? o : null; }
		public static Object Load(string path, Type type) { Object o = Load(path); return o != null && type.IsInstanceOfType(o) ? o : null; }
		public static void UnloadAsset(Object asset) { }
		/// <summary>
		/// Done at once and frees nothing; Assets keeps every entry.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>The components that AddComponent adds first when the object lacks them.</summary>
		public readonly Type[] Needs;
		public RequireComponent(params Type[] needs) { Needs = needs; }
	}
}
