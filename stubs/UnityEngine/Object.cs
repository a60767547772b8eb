// Stand-in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int _nextId = 1;
		[NonSerialized] internal int _id = _nextId++;
		[NonSerialized] internal bool _destroyed;
		[NonSerialized] string _name;

		public virtual string name { get { return _name; } set { _name = value; } }

		// A destroyed object, and a missing reference, both compare equal to null.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
		public override int GetHashCode() { return _id; }
		/// <summary>
		/// Prints the short type name, such as "Player (Camera)", where Unity prints the
		/// namespace-qualified name, such as "Player (UnityEngine.Camera)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t > 0f) Engine.DestroyLater(obj, Time.time + t);
			else Engine.DestroyAtEndOfFrame(obj);
		}

		/// <summary>
		/// Keeps the root of whatever object it is given, where Unity only accepts a root object,
		/// or a component on one, and logs a warning otherwise.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			if (go != null) go.transform.root.gameObject._kept = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type == typeof(GameObject)) { found.Add(go); continue; }
				foreach (Component c in go._components)
					if (type.IsInstanceOfType(c) && !c._destroyed) found.Add(c);
			}
			Array typed = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
			return (Object[])typed;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, null, position, rotation); }
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only runs the constructor, where Unity's CreateInstance also calls the object's Awake
		/// and OnEnable and needs no new() constraint.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> _components = new List<Component>();
		[NonSerialized] internal bool _active = true;
		[NonSerialized] internal bool _kept;
		// A prefab: an asset outside the scene, never active in the hierarchy.
		[NonSerialized] internal bool _asset;
		[NonSerialized] Transform _transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			if (Engine.BuildingPrefab) _asset = true;
			Engine.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(bool forClone)
		{
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			_asset = true;
			Engine.Register(this);
		}

		public Transform transform { get { return _transform; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy
		{
			get
			{
				if (_destroyed || !_active) return false;
				Transform p = _transform.parent;
				return !_asset && (p == null || p.gameObject.activeInHierarchy);
			}
		}
		

		public void SetActive(bool value)
		{
			if (_active == value) return;
			_active = value;
			Engine.Sync(this);
		}


		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c._gameObject = this;
			_components.Add(c);
			Engine.RegisterComponent(c);
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in req.Needs)
					if (GetComponent(t) == null) AddComponent(t == typeof(Collider) ? typeof(BoxCollider) : t);
			Engine.Sync(this);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return _transform.GetComponent(type); }
		public T GetComponent<T>() { return _transform.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return _transform.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _transform.GetComponentsInChildren<T>(includeInactive); }
		public T[] GetComponents<T>() { return _transform.GetComponents<T>(); }
		public T GetComponentInParent<T>() { return _transform.GetComponentInParent<T>(); }

		public void SendMessage(string method, object value = null) { Engine.Send(this, method, value); }

		/// <summary>
		/// Matches the whole name only, so a path such as "Parent/Child" finds nothing here, while
		/// Unity's GameObject.Find also accepts such hierarchy paths.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.AllGameObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives null here, while Unity throws an exception for it.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Engine.AllGameObjects())
				if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

		public Component GetComponent(Type type)
		{
			foreach (Component c in _gameObject._components)
				if (type.IsInstanceOfType(c) && !c._destroyed) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>()
		{
			return _gameObject._components.Where(c => c is T && !c._destroyed).Cast<T>().ToArray();
		}
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}
		static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObject._active) return;
			foreach (Component c in t.gameObject._components)
				if (c is T && !c._destroyed) found.Add((T)(object)c);
			foreach (Transform child in t._children.ToArray()) Collect(child, includeInactive, found);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
		public void SendMessage(string method, object value = null) { Engine.Send(_gameObject, method, value); }
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool _awoken;
		[NonSerialized] internal bool _live;
		[NonSerialized] internal bool _started;
		[NonSerialized] bool _enabled = true;
		internal bool enabledRaw { set { _enabled = value; } }

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (_gameObject != null) Engine.Sync(_gameObject);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError(GetType().Name + " has no coroutine named " + methodName); return null; }
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return Engine.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.Name == methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour Owner;
		internal string Name;
		internal IEnumerator Routine;
		internal object Waiting;
		internal float WaitUntil;
		internal bool Done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float Seconds;
		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}
