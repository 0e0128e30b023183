// Stand-in for Unity's engine (UnityEngine): plain physics. No solver: bodies move by their velocity and gravity, and
// each step the world boxes of the colliders are tested for overlap to send the trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
		FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.rigidbody != null) return t.rigidbody;
				return null;
			}
		}

		// The world box: the collider's own box (a BoxCollider's center and size, else the unit box) through the
		// transform, turned into an axis-aligned box.
		public Bounds bounds
		{
			get
			{
				Vector3 c = Vector3.zero, half = Vector3.one * 0.5f;
				BoxCollider box = this as BoxCollider;
				if (box != null) { c = box.center; half = box.size * 0.5f; }
				Transform t = transform;
				Vector3 s = t.lossyScale;
				half = new Vector3(Math.Abs(half.x * s.x), Math.Abs(half.y * s.y), Math.Abs(half.z * s.z));
				Quaternion r = t.rotation;
				Vector3 ex = r * new Vector3(half.x, 0f, 0f), ey = r * new Vector3(0f, half.y, 0f), ez = r * new Vector3(0f, 0f, half.z);
				Vector3 e = new Vector3(Math.Abs(ex.x) + Math.Abs(ey.x) + Math.Abs(ez.x), Math.Abs(ex.y) + Math.Abs(ey.y) + Math.Abs(ez.y),
					Math.Abs(ex.z) + Math.Abs(ey.z) + Math.Abs(ez.z));
				return new Bounds(t.TransformPoint(c), e * 2f);
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }
		/// <summary>
		/// A fixed unit default that nothing here derives, where Unity computes the tensor from the
		/// body's colliders and mass.
		/// </summary>
		public Vector3 inertiaTensor { get; set; } = Vector3.one;
		/// <summary>
		/// Does nothing: bodies here never sleep, whereas Unity's WakeUp wakes a sleeping body.
		/// </summary>
		public void WakeUp() { }

		internal void Move(float dt)
		{
			Vector3 v = velocity;
			if (useGravity) v += Physics.gravity * dt;
			RigidbodyConstraints c = constraints;
			if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			velocity = v;
			transform.position += v * dt;
			Vector3 w = angularVelocity;
			if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
			if (w.sqrMagnitude > 0f) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * 57.29578f, w.normalized) * transform.rotation;
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};
		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int mask) { return new LayerMask { m_Mask = mask }; }

		// Unity keeps the names in the project settings, which are not written: a new name gets the next free layer
		// from 8 on, and keeps it for the whole run.
		public static int NameToLayer(string layerName)
		{
			int layer;
			if (!s_Layers.TryGetValue(layerName, out layer))
			{
				layer = Math.Max(7, MaxLayer()) + 1;
				if (layer > 31) return -1;
				s_Layers[layerName] = layer;
			}
			return layer;
		}
		static int MaxLayer() { int m = 0; foreach (int l in s_Layers.Values) m = Math.Max(m, l); return m; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		static readonly HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();
		static GameObject s_MouseTarget;

		internal static void Clear()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			s_Touching.Clear();
			s_MouseTarget = null;
		}

		static List<T> Live<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in Engine.s_Components)
				if (c is T && !c.e_Destroyed && c.gameObject.activeInHierarchy && (!(c is Collider) || ((Collider)c).enabled)) list.Add((T)c);
			return list;
		}

		internal static void Simulate(float dt)
		{
			foreach (Rigidbody rb in Live<Rigidbody>())
				if (!rb.isKinematic) rb.Move(dt);
			List<Collider> cols = Live<Collider>();
			Bounds[] boxes = cols.ConvertAll(c => c.bounds).ToArray();
			Rigidbody[] bodies = cols.ConvertAll(c => c.attachedRigidbody).ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					// As in Unity: a pair needs a body; a solid pair needs one that is not kinematic.
					if (ra == null && rb == null || ra == rb) continue;
					if (!a.isTrigger && !b.isTrigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
					if (!Overlap(boxes[i], boxes[j])) continue;
					now.Add((a, b));
					bool first = !s_Touching.Contains((a, b));
					Contact(a, b, first ? "Enter" : "Stay");
				}
			foreach ((Collider, Collider) pair in s_Touching)
				if (!now.Contains(pair) && pair.Item1 != null && pair.Item2 != null) Contact(pair.Item1, pair.Item2, "Exit");
			s_Touching.Clear();
			s_Touching.UnionWith(now);
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 d = a.center - b.center, e = a.extents + b.extents;
			return Math.Abs(d.x) < e.x && Math.Abs(d.y) < e.y && Math.Abs(d.z) < e.z;
		}

		static void Contact(Collider a, Collider b, string phase)
		{
			if (a.isTrigger || b.isTrigger)
			{
				Notify(a, "OnTrigger" + phase, b);
				Notify(b, "OnTrigger" + phase, a);
				return;
			}
			Notify(a, "OnCollision" + phase, new Collision { collider = b });
			Notify(b, "OnCollision" + phase, new Collision { collider = a });
		}

		// To the collider's object, and to its body's object when the body is on a parent.
		static void Notify(Collider c, string message, object arg)
		{
			Send(c.gameObject, message, arg);
			Rigidbody rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != c.gameObject) Send(rb.gameObject, message, arg);
		}

		static void Send(GameObject go, string message, object arg)
		{
			foreach (Component m in go.e_Components.ToArray())
				if (m is MonoBehaviour && !m.e_Destroyed && m.e_Awoken) Engine.Send((MonoBehaviour)m, message, arg, true);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			// A miss leaves the hit with a null collider and an infinite distance, where Unity
			// leaves a default hit whose distance is 0.
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Collider c in Live<Collider>())
			{
				float d;
				// A collider whose box holds the ray's origin is hit at distance 0 here, while
				// Unity's raycast does not detect colliders that the ray starts inside.
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && Hit(c.bounds, ray, out d) && d <= distance && d < hitInfo.distance)
					hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
			}
			return hitInfo.collider != null;
		}

		// Slab test of a ray against a box; the distance of entry (0 when the origin is inside).
		static bool Hit(Bounds b, Ray r, out float dist)
		{
			float tmax = float.PositiveInfinity;
			Vector3 lo = b.min, hi = b.max;
			dist = 0f;
			for (int i = 0; i < 3; i++)
			{
				float o = r.origin[i], d = r.direction[i];
				if (Math.Abs(d) < 1e-8f)
				{
					if (o < lo[i] || o > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
				dist = Math.Max(dist, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
				if (dist > tmax) return false;
			}
			return true;
		}

		// OnMouseDown to the collider under the mouse, seen from the main camera; OnMouseUp to it on release.
		internal static void MouseMessages()
		{
			if (Input.e_MouseDown && Camera.main != null)
			{
				RaycastHit hit;
				if (Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
				{
					s_MouseTarget = hit.collider.gameObject;
					// Only OnMouseDown and OnMouseUp are sent here, while Unity also sends
					// OnMouseEnter, OnMouseOver, OnMouseExit, OnMouseDrag and OnMouseUpAsButton.
					Send(s_MouseTarget, "OnMouseDown", null);
				}
			}
			if (Input.e_MouseUp && s_MouseTarget != null)
			{
				Send(s_MouseTarget, "OnMouseUp", null);
				s_MouseTarget = null;
			}
		}
	}
}
