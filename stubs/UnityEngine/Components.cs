// Stand-in for the engine's rendering, audio, animation and particle components: they keep the values they are given; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TransparencySortMode { Default, Perspective, Orthographic }

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public int cullingMask = ~0;
		public Rect rect = new Rect(0, 0, 1, 1);
		public TransparencySortMode transparencySortMode;
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go != null ? go.GetComponent<Camera>() : null;
			}
		}
		public static Camera[] allCameras { get { return (Camera[])FindObjectsOfType(typeof(Camera)); } }
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float aspect { get { Rect r = pixelRect; return r.height > 0 ? r.width / r.height : 1f; } }

		// An orthographic camera looking down +z from its position, orthographicSize half the height.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Rect r = pixelRect;
			float h = orthographicSize, w = h * aspect;
			// This maps as an orthographic view even when orthographic is false; the engine
			// projects a perspective camera through its field of view.
			Vector3 local = new Vector3(((p.x - r.x) / r.width * 2f - 1f) * w, ((p.y - r.y) / r.height * 2f - 1f) * h, p.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Rect r = pixelRect;
			float h = orthographicSize, w = h * aspect;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(r.x + (local.x / w + 1f) / 2f * r.width, r.y + (local.y / h + 1f) / 2f * r.height, local.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(p.x, p.y, 0f));
			return new Ray(origin, transform.forward);
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here; the engine gives null for a shader it can't find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public enum TextureFormat { Alpha8, RGB24, RGBA32, ARGB32 }

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		// Nothing is drawn here: the pixels are not kept.
		public void SetPixel(int x, int y, Color c) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		readonly Dictionary<string, object> _values = new Dictionary<string, object>();
		public Shader shader;
		public Texture mainTexture;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; _colors = new Dictionary<string, Color>(source._colors); _values = new Dictionary<string, object>(source._values); name = source.name; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string property, Color value) { _colors[property] = value; }
		public Color GetColor(string property) { Color c; return _colors.TryGetValue(property, out c) ? c : Color.white; }
		public void SetPass(int pass) { }
		/// <summary>
		/// True only for properties set on this material; the engine also reports those its shader
		/// declares.
		/// </summary>
		public bool HasProperty(string property) { return _colors.ContainsKey(property) || _values.ContainsKey(property); }
		public void SetFloat(string property, float value) { _values[property] = value; }
		public float GetFloat(string property) { object v; return _values.TryGetValue(property, out v) && v is float ? (float)v : 0f; }
		public void SetVector(string property, Vector4 value) { _values[property] = value; }
		public void SetTextureOffset(string property, Vector2 value) { _values[property + "_ST_offset"] = value; }
		public void SetTextureScale(string property, Vector2 value) { _values[property + "_ST_scale"] = value; }
		public Vector2 GetTextureScale(string property) { object v; return _values.TryGetValue(property + "_ST_scale", out v) ? (Vector2)v : Vector2.one; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Bounds bounds;
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}
	}

	public class Renderer : Component
	{
		[NonSerialized] bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public Material sharedMaterial;
		public Material material
		{
			get
			{
				if (sharedMaterial != null && !_ownMaterial) { sharedMaterial = new Material(sharedMaterial); _ownMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; _ownMaterial = true; }
		}
		[NonSerialized] bool _ownMaterial;
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				Bounds local = f != null && f.sharedMesh != null ? f.sharedMesh.bounds : new Bounds();
				// Size is scaled but not rotated, and an object without a mesh gets a zero-size
				// box at its position; the engine boxes the rotated mesh in world space.
				return new Bounds(transform.TransformPoint(local.center), Vector3.Scale(local.size, transform.lossyScale));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public bool enabled;
		public float time;
		public float speed = 1f;
		public float weight = 1f;
		public WrapMode wrapMode;
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
	}

	/// <summary>Plays clips by advancing their time; the clips hold no curves, so nothing moves.</summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public AnimationClip[] clips = new AnimationClip[0];
		public WrapMode wrapMode;
		[NonSerialized] Dictionary<string, AnimationState> _states;

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (_states != null) return _states;
				_states = new Dictionary<string, AnimationState>();
				foreach (AnimationClip c in clips.Concat(new[] { clip }).Where(c => c != null))
					_states[c.name] = new AnimationState { clip = c, name = c.name, wrapMode = c.wrapMode };
				return _states;
			}
		}

		public AnimationState this[string name] { get { AnimationState s; return States.TryGetValue(name, out s) ? s : null; } }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in States.Values) o.enabled = false;
			s.enabled = true;
			s.time = s.speed < 0 ? s.length : 0f;
			return true;
		}
		public void Stop() { foreach (AnimationState s in States.Values) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
		public void Rewind() { foreach (AnimationState s in States.Values) s.time = 0f; }
		public void Sample() { }

		void Update()
		{
			foreach (AnimationState s in States.Values.ToArray())
			{
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever && (s.time >= s.length || s.time < 0f))
					s.enabled = false;
			}
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public int frequency = 44100;
	}

	/// <summary>Keeps what it is told to play; prints nothing, since nothing is heard.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake;
		public float time;
		public int timeSamples { get { return clip != null ? (int)(time * clip.frequency) : 0; } set { time = clip != null ? (float)value / clip.frequency : 0f; } }
		[NonSerialized] bool _playing;
		public void Play() { _playing = clip != null; time = 0f; }
		public void Stop() { _playing = false; }
		public void Pause() { _playing = false; }
		void Update()
		{
			if (!_playing || clip == null) return;
			time += Time.deltaTime;
			if (time >= clip.length && clip.length > 0f)
			{
				if (loop) time -= clip.length; else { _playing = false; time = 0f; }
			}
		}
	}

	public class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public float constant;
			public MinMaxCurve(float constant) { this.constant = constant; }
			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		public struct Particle
		{
			public Vector3 position;
		}

		public struct EmissionModule
		{
			internal ParticleSystem _system;
			public bool enabled { get { return _system._emissionEnabled; } set { _system._emissionEnabled = value; } }
			public MinMaxCurve rateOverTime { get { return _system._rate; } set { _system._rate = value; } }
		}

		public struct ShapeModule
		{
			internal ParticleSystem _system;
			public Vector3 scale { get { return _system._shapeScale; } set { _system._shapeScale = value; } }
		}

		internal bool _emissionEnabled = true;
		internal MinMaxCurve _rate = new MinMaxCurve(10f);
		internal Vector3 _shapeScale = Vector3.one;
		[NonSerialized] Particle[] _particles = new Particle[0];

		public EmissionModule emission { get { return new EmissionModule { _system = this }; } }
		public ShapeModule shape { get { return new ShapeModule { _system = this }; } }
		// Nothing is emitted or drawn here: playing and stopping change nothing the game reads.
		public void Play() { }
		public void Play(bool withChildren) { }
		public void Stop() { }
		public void Stop(bool withChildren) { }
		public void Clear() { _particles = new Particle[0]; }
		public int particleCount { get { return _particles.Length; } }
		public int GetParticles(Particle[] into)
		{
			int n = Math.Min(into.Length, _particles.Length);
			Array.Copy(_particles, into, n);
			return n;
		}
		public void SetParticles(Particle[] from, int size) { _particles = from.Take(size).ToArray(); }
	}

	public static class GL
	{
		public const int LINES = 1;
		/// <summary>
		/// GL and GUI draw nothing here; of their state only GUI.color and GUI.matrix keep what
		/// they are given.
		/// </summary>
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void Vertex(Vector3 v) { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
	}

	public static class GUI
	{
		public static Color color = UnityEngine.Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.identity, Vector3.one) * Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 0, angle), Vector3.one)
				* Matrix4x4.TRS(-(Vector3)pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot)
		{
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.identity, new Vector3(scale.x, scale.y, 1)) * Matrix4x4.TRS(-(Vector3)pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}


	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	/// <summary>Hermite curve through its keys, clamped before the first and after the last, as the engine evaluates it.</summary>
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float t = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, t), new Keyframe(timeEnd, valueEnd, t, 0));
		}
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}
		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			if (time >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
			int i = 0;
			while (time > keys[i + 1].time) i++;
			Keyframe a = keys[i], b = keys[i + 1];
			float dt = b.time - a.time, t = (time - a.time) / dt;
			float t2 = t * t, t3 = t2 * t;
			return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * a.outTangent * dt + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * b.inTangent * dt;
		}
	}

	/// <summary>The device's Java bridge: a phone, not a TV, unless the host says otherwise.</summary>
	public class AndroidJavaObject
	{
		public static bool IsTelevision;
		protected readonly string _name;
		public AndroidJavaObject(string name) { _name = name; }
		public T GetStatic<T>(string field) { return Answer<T>(field); }
		public T Call<T>(string method, params object[] args) { return Answer<T>(method); }
		// No Java side here: nothing to release.
		public void Dispose() { }
		/// <summary>
		/// Answers without Java: ints only for the two ui-mode names and 0 for any other, an object
		/// type gets a new bridge named after the member, and any other type gets its default, so
		/// strings are null; Call ignores its arguments.
		/// </summary>
		T Answer<T>(string member)
		{
			if (typeof(T) == typeof(int))
			{
				// Configuration.UI_MODE_TYPE_NORMAL is 1, UI_MODE_TYPE_TELEVISION is 4.
				int v = member == "UI_MODE_TYPE_TELEVISION" ? 4 : member == "getCurrentModeType" ? (IsTelevision ? 4 : 1) : 0;
				return (T)(object)v;
			}
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(_name + "." + member);
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
