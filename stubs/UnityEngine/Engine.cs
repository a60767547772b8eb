// Stand-in for the engine's player loop: object registry, lifecycle calls, coroutines, invokes, destruction, cloning and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the lists of root objects, behaviours, coroutines, timed invokes and pending
	/// destructions that Step drives each frame: Start for newly live scripts, then Update, due
	/// invokes, coroutines, LateUpdate, end-of-frame coroutines, then queued destroys and a
	/// requested scene load. Sync runs Awake, OnEnable and OnDisable as objects change state,
	/// unless Suspended holds them until Wake. Clone copies a hierarchy and points references
	/// inside it at the copies.
	/// </summary>
	public static class Engine
	{
		static readonly List<GameObject> _roots = new List<GameObject>();
		static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<Invocation> _invokes = new List<Invocation>();
		static readonly List<Object> _toDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> _destroyLater = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> _methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static string _sceneToLoad;

		class Invocation { public MonoBehaviour Owner; public string Method; public float At; public float Rate; }

		/// <summary>While set, new objects wait to wake (a scene being built); Wake starts them.</summary>
		public static bool Suspended { get; set; }
		/// <summary>While set, new GameObjects are prefabs: assets outside the scene.</summary>
		public static bool BuildingPrefab { get; set; }
		/// <summary>What makes the objects of the scene of that name; null when the game has no such scene.</summary>
		public static Func<string, Action> SceneBuilder;

		internal static void Register(GameObject go) { _roots.Add(go); }
		internal static void RegisterComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) _behaviours.Add(mb);
		}
		internal static void Unroot(GameObject go) { _roots.Remove(go); }
		internal static void Root(GameObject go) { if (!_roots.Contains(go)) _roots.Add(go); }

		public static IEnumerable<GameObject> AllGameObjects()
		{
			foreach (GameObject root in _roots.ToArray())
				foreach (GameObject go in Walk(root.transform)) yield return go;
		}
		static IEnumerable<GameObject> Walk(Transform t)
		{
			yield return t.gameObject;
			foreach (Transform c in t._children.ToArray())
				foreach (GameObject go in Walk(c)) yield return go;
		}

		public static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> cache;
			if (!_methods.TryGetValue(type, out cache)) _methods[type] = cache = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (cache.TryGetValue(name, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return cache[name] = m;
		}

		/// <summary>Calls a script's message as the engine does; an exception is logged and the frame goes on.</summary>
		public static object Call(Object target, string name, params object[] args)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return null;
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : args.Length > 0 ? args : new object[] { null });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static void Send(GameObject go, string name, object value)
		{
			foreach (Component c in go._components.ToArray())
				if (c is MonoBehaviour && !c._destroyed) Call(c, name, value);
		}

		// A collider's messages go to the scripts of its object, and of its rigidbody's object.
		internal static void SendTo(Collider c, string name, Collider other)
		{
			Send(c.gameObject, name, other);
			Rigidbody rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != c.gameObject) Send(rb.gameObject, name, other);
		}

		/// <summary>Brings each behaviour of the hierarchy in line with its object's active state: Awake, OnEnable, OnDisable.</summary>
		internal static void Sync(GameObject go)
		{
			if (Suspended) return;
			foreach (GameObject g in Walk(go.transform).ToArray())
			{
				bool active = g.activeInHierarchy;
				foreach (Component c in g._components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b == null || b._destroyed) continue;
					if (active && !b._awoken)
					{
						b._awoken = true;
						Call(b, "Awake");
					}
					bool live = active && b.enabled && !b._destroyed;
					if (live && !b._live)
					{
						b._live = true;
						Call(b, "OnEnable");
					}
					else if (!live && b._live)
					{
						b._live = false;
						Call(b, "OnDisable");
						if (!g.activeInHierarchy && b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, x => true);
					}
				}
			}
		}

		/// <summary>Wakes every object made while suspended.</summary>
		public static void Wake()
		{
			Suspended = false;
			foreach (GameObject root in _roots.ToArray()) Sync(root);
		}

		// ---- the frame ----

		public static void Step(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			Physics.Step();
			foreach (MonoBehaviour b in _behaviours.ToArray())
			{
				if (!b._live || b._started || b._destroyed) continue;
				b._started = true;
				object r = Call(b, "Start");
				if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r, null);
			}
			Each("Update");
			RunInvokes();
			RunCoroutines(false);
			Each("LateUpdate");
			RunCoroutines(true);
			EndOfFrame();
			Input.EndFrame();
		}

		/// <summary>The app goes to the background (true) or comes back (false): each live script hears it.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in _behaviours.ToArray())
				if (b._live && !b._destroyed) Call(b, "OnApplicationPause", paused);
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in _behaviours.ToArray())
				if (b._live && b._started && !b._destroyed && b.enabled) Call(b, message);
		}


		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { Owner = owner, Routine = routine, Name = name };
			if (routine == null) { c.Done = true; return c; }
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError(owner.name + " is switched off: its coroutine does not run");
				c.Done = true;
				return c;
			}
			_coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.Routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { Finish(c); return; }
			object y = c.Routine.Current;
			c.Waiting = y;
			if (y is WaitForSeconds) c.WaitUntil = Time.time + ((WaitForSeconds)y).Seconds;
			else if (y is IEnumerator) c.Waiting = StartCoroutine(c.Owner, (IEnumerator)y, null);
		}

		static void Finish(Coroutine c)
		{
			c.Done = true;
			_coroutines.Remove(c);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (c.Done || !_coroutines.Contains(c)) continue;
				object w = c.Waiting;
				bool ready;
				if (w is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame) ready = false;
				else if (w is WaitForSeconds) ready = Time.time >= c.WaitUntil;
				else if (w is Coroutine) ready = ((Coroutine)w).Done;
				else if (w is AsyncOperation) ready = ((AsyncOperation)w).isDone;
				else ready = true;
				if (ready) Advance(c);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in _coroutines.ToArray())
				if (c.Owner == (object)owner && which(c)) Finish(c);
		}

		// ---- invokes ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			_invokes.Add(new Invocation { Owner = owner, Method = method, At = Time.time + time, Rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			_invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
		}
		static void RunInvokes()
		{
			foreach (Invocation i in _invokes.ToArray())
			{
				if (!_invokes.Contains(i) || Time.time < i.At) continue;
				if (i.Owner._destroyed) { _invokes.Remove(i); continue; }
				if (i.Rate > 0f) i.At += i.Rate; else _invokes.Remove(i);
				Call(i.Owner, i.Method);
			}
		}

		// ---- destruction ----

		internal static void DestroyAtEndOfFrame(Object o) { if (!_toDestroy.Contains(o)) _toDestroy.Add(o); }
		internal static void DestroyLater(Object o, float at) { _destroyLater.Add(new KeyValuePair<Object, float>(o, at)); }

		public static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o._destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (GameObject g in Walk(go.transform).Reverse().ToArray())
					foreach (Component c in g._components.ToArray()) DestroyComponent(c);
				foreach (GameObject g in Walk(go.transform).ToArray()) g._destroyed = true;
				if (go.transform._parent != null) go.transform._parent._children.Remove(go.transform);
				_roots.Remove(go);
			}
			else if (o is Component)
			{
				DestroyComponent((Component)o);
				((Component)o).gameObject._components.Remove((Component)o);
			}
			else o._destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c._destroyed) return;
			Behaviour b = c as Behaviour;
			if (b != null && b._live) { b._live = false; Call(b, "OnDisable"); }
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb, x => true);
				CancelInvoke(mb, null);
				_behaviours.Remove(mb);
			}
			if (b != null && b._awoken) Call(b, "OnDestroy");
			c._destroyed = true;
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> p in _destroyLater.ToArray())
				if (Time.time >= p.Value) { _destroyLater.Remove(p); DestroyNow(p.Key); }
			while (_toDestroy.Count > 0)
			{
				Object o = _toDestroy[0];
				_toDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			if (_sceneToLoad != null) LoadNow();
		}

		// ---- scenes ----

		// A scene the game does not have is not loaded: the error is logged and the scene stays.
		internal static void RequestScene(string name)
		{
			if (SceneBuilder(name) == null) Debug.LogError("No scene named '" + name + "' in this game");
			else _sceneToLoad = name;
		}

		static void LoadNow()
		{
			string name = _sceneToLoad;
			_sceneToLoad = null;
			foreach (GameObject root in _roots.ToArray())
				if (!root._kept && !root._asset) DestroyNow(root);
			SceneManager.SetActive(name);
			Suspended = true;
			SceneBuilder(name)();
			Wake();
			SceneManager.RaiseLoaded();
		}

		/// <summary>Loads the scene now, as the player does for the first scene.</summary>
		public static void LoadFirstScene(string name)
		{
			_sceneToLoad = name;
			LoadNow();
		}

		/// <summary>Ends the world: every object, kept ones too, and every pending call.</summary>
		public static void Reset()
		{
			// The newest first, so the kept managers outlive the scene's objects.
			foreach (GameObject root in _roots.ToArray().Reverse()) DestroyNow(root);
			_roots.Clear(); _behaviours.Clear(); _coroutines.Clear(); _invokes.Clear(); _toDestroy.Clear(); _destroyLater.Clear();
			_sceneToLoad = null;
			Suspended = false;
			BuildingPrefab = false;
			Time.Reset();
			Application.HasQuit = false;
			Input.Clear();
			Physics.Clear();
		}

		// ---- cloning ----

		internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source.transform, map);
			foreach (KeyValuePair<Object, Object> p in map.ToArray())
				if (p.Key is Component) CopyFields((Component)p.Key, (Component)p.Value, map);
			copy.name = source.name + "(Clone)";
			if (parent != null) copy.transform.SetParent(parent, false);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (Object o in map.Values) if (o is GameObject) ((GameObject)o)._asset = false;
			Sync(copy);
			return map[original];
		}

		static GameObject CloneTree(Transform t, Dictionary<Object, Object> map)
		{
			GameObject src = t.gameObject;
			GameObject go = new GameObject(true) { name = src.name, tag = src.tag, layer = src.layer };
			go._active = src._active;
			map[src] = go;
			map[t] = go.transform;
			foreach (Component c in src._components)
			{
				if (c is Transform || c._destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				cc._gameObject = go;
				go._components.Add(cc);
				RegisterComponent(cc);
				map[c] = cc;
			}
			foreach (Transform child in t._children)
			{
				GameObject cgo = CloneTree(child, map);
				_roots.Remove(cgo);
				cgo.transform._parent = go.transform;
				go.transform._children.Add(cgo.transform);
			}
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized) continue;
					bool ownEngineField = t.Assembly == typeof(Engine).Assembly;
					if (!engineType && !ownEngineField && !f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) continue;
					// A field is copied as the same reference unless its value is an engine
					// object, an array or a generic list, so a dictionary or a plain class object
					// in a public or SerializeField field of a script is shared by original and
					// copy here. Unity's Instantiate does not share these: a dictionary keeps the
					// copy's own initial value, and a serializable class is copied by value.
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
			if (from is Behaviour) ((Behaviour)to).enabledRaw = ((Behaviour)from).enabled;
			if (from is Collider) ((Collider)to).enabledRaw = ((Collider)from).enabled;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array a = v as Array;
			if (a != null)
			{
				Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
				return na;
			}
			IList l = v as IList;
			if (l != null && v.GetType().IsGenericType)
			{
				IList nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in l) nl.Add(Remap(x, map));
				return nl;
			}
			return v;
		}
	}
}
