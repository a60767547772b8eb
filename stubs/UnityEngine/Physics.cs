// Stand-in for the engine's physics: sphere and box colliders, trigger enter and exit between overlapping shapes, raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
		static readonly Dictionary<string, int> _layers = new Dictionary<string, int> { { "GUI", 8 } };
		/// <summary>
		/// Only "GUI" is known, so even "Default" gives -1 here, where Unity gives 0 for it and
		/// also knows its other built-in layers.
		/// </summary>
		public static int NameToLayer(string name) { int l; return _layers.TryGetValue(name, out l) ? l : -1; }
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		// No solver moves bodies here, so there is nothing to put to sleep or wake.
		public void Sleep() { }
		public void WakeUp() { }
	}

	public class Collider : Component
	{
		[NonSerialized] bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool isTrigger;
		internal bool enabledRaw { set { _enabled = value; } }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal virtual bool Overlaps(Collider other) { return false; }
		internal virtual bool RaycastShape(Ray ray, out float distance) { distance = 0; return false; }

		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			float d;
			hit = new RaycastHit();
			if (!RaycastShape(ray, out d) || d > maxDistance) return false;
			hit = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d) };
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;
		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		}
		public override Bounds bounds { get { float r = WorldRadius; return new Bounds(WorldCenter, new Vector3(r, r, r) * 2f); } }
		internal override bool Overlaps(Collider other)
		{
			SphereCollider s = other as SphereCollider;
			if (s != null) { float r = WorldRadius + s.WorldRadius; return (WorldCenter - s.WorldCenter).sqrMagnitude <= r * r; }
			return other.Overlaps(this);
		}
		internal override bool RaycastShape(Ray ray, out float distance)
		{
			Vector3 oc = ray.origin - WorldCenter;
			float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - WorldRadius * WorldRadius;
			float disc = b * b - c;
			distance = 0;
			if (disc < 0) return false;
			float t = -b - Mathf.Sqrt(disc);
			// A ray that starts inside the sphere hits the sphere's far side here, whereas Unity
			// reports no hit for a ray whose origin lies inside a collider.
			if (t < 0) t = -b + Mathf.Sqrt(disc);
			distance = Mathf.Max(t, 0f);
			return t >= 0;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
		/// <summary>
		/// Built from all eight corners, this is the world axis-aligned box around a rotated box,
		/// and both the box-box overlap and the raycast below use it, so they can hit where Unity's
		/// oriented box would not.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return b;
			}
		}
		internal override bool Overlaps(Collider other)
		{
			SphereCollider s = other as SphereCollider;
			if (s != null)
			{
				// The sphere's centre in the box's space, clamped onto the box.
				Vector3 local = transform.InverseTransformPoint(s.WorldCenter) - center;
				Vector3 h = size * 0.5f;
				Vector3 closest = new Vector3(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y), Mathf.Clamp(local.z, -h.z, h.z));
				Vector3 world = transform.TransformPoint(closest + center);
				return (world - s.WorldCenter).sqrMagnitude <= s.WorldRadius * s.WorldRadius;
			}
			return other is BoxCollider && bounds.Intersects(other.bounds);
		}
		internal override bool RaycastShape(Ray ray, out float distance) { return bounds.IntersectRay(ray, out distance); }
	}

	public static class Physics
	{
		static readonly HashSet<int> _ignored = new HashSet<int>();

		/// <summary>The project's layer collision matrix: pairs of layers whose colliders never touch.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			int key = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
			if (ignore) _ignored.Add(key); else _ignored.Remove(key);
		}
		static bool Ignored(int layer1, int layer2) { return _ignored.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2)); }

		static readonly HashSet<KeyValuePair<Collider, Collider>> _touching = new HashSet<KeyValuePair<Collider, Collider>>();

		static bool Live(Collider c) { return !c._destroyed && c.enabled && c.gameObject.activeInHierarchy; }

		static List<Collider> LiveColliders()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in Engine.AllGameObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go._components) if (c is Collider && Live((Collider)c)) all.Add((Collider)c);
			return all;
		}

		/// <summary>Pairs that start or stop overlapping this frame get OnTriggerEnter or OnTriggerExit; one of them must move with a rigidbody.</summary>
		internal static void Step()
		{
			List<Collider> all = LiveColliders();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
					// Pairs where neither collider is a trigger get no message at all, while Unity
					// can send OnCollisionEnter and OnCollisionExit for such pairs.
					if (!a.isTrigger && !b.isTrigger) continue;
					if (Ignored(a.gameObject.layer, b.gameObject.layer)) continue;
					if (!a.bounds.Intersects(b.bounds) || !a.Overlaps(b)) continue;
					now.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			foreach (var p in _touching.ToArray())
				if (!now.Contains(p))
				{
					_touching.Remove(p);
					Notify(p.Key, p.Value, "OnTriggerExit");
				}
			foreach (var p in now)
				if (_touching.Add(p)) Notify(p.Key, p.Value, "OnTriggerEnter");
		}

		static void Notify(Collider a, Collider b, string message)
		{
			if (!a._destroyed && a.gameObject.activeInHierarchy) Engine.SendTo(a, message, b);
			if (!b._destroyed && b.gameObject.activeInHierarchy && !a._destroyed) Engine.SendTo(b, message, a);
		}

		internal static void Clear() { _touching.Clear(); _ignored.Clear(); }

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			bool found = false;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				RaycastHit h;
				if (c.Raycast(ray, out h, maxDistance) && (!found || h.distance < hit.distance)) { hit = h; found = true; }
			}
			return found;
		}
		public static bool Raycast(Ray ray, float maxDistance, int layerMask) { RaycastHit hit; return Raycast(ray, out hit, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			// Tests every layer, where Unity's overload without a mask uses its default raycast
			// layers, which leave out the Ignore Raycast layer.
			return Raycast(new Ray(origin, direction), out hit, maxDistance, ~0);
		}
	}
}
