// Stand-in for the Unity 4 engine (UnityEngine), so the game's scripts run outside Unity: 2D physics
// without forces or gravity. Each fixed step, overlapping collider bounds (one side with a
// Rigidbody2D that is not kinematic) give the trigger and collision messages; raycasts test the
// same bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		internal virtual Vector2 LocalCenter { get { return Vector2.zero; } }
		/// <summary>Shape size and center times the lossy scale; rotation is not taken into account.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 size = Vector3.Scale(LocalSize, s);
				size = new Vector3(Math.Abs(size.x), Math.Abs(size.y), 0);
				Vector2 c = LocalCenter;
				return new Bounds(transform.position + new Vector3(c.x * s.x, c.y * s.y, 0), size);
			}
		}
		public bool OverlapPoint(Vector2 point)
		{
			Bounds b = bounds;
			return Math.Abs(point.x - b.center.x) <= b.extents.x && Math.Abs(point.y - b.center.y) <= b.extents.y;
		}
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 center;
		internal override Vector3 LocalSize { get { return size; } }
		internal override Vector2 LocalCenter { get { return center; } }
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		public Vector2 center;
		/// <summary>
		/// A circle collides here as the square box around it, 2 × radius on each side, so corners
		/// touch where Unity's round shape would not.
		/// </summary>
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2, radius * 2, 0); } }
		internal override Vector2 LocalCenter { get { return center; } }
	}
	/// <summary>
	/// This class has no points here, so it collides as the base class's unit box at the transform,
	/// scaled by the lossy scale, rather than as the polygon Unity builds.
	/// </summary>
	public class PolygonCollider2D : Collider2D { }

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public float gravityScale = 1f;
		public float mass = 1f;
		public bool fixedAngle;
		/// <summary>
		/// This field is only stored here. Nothing reads it to move the body, whereas Unity
		/// integrates the velocity into the position each step.
		/// </summary>
		public Vector2 velocity;
	}

	public struct JointMotor2D
	{
		public float motorSpeed, maxMotorTorque;
	}
	public class WheelJoint2D : Behaviour
	{
		public bool useMotor;
		public JointMotor2D motor;
	}

	public struct ContactPoint2D
	{
		internal Vector2 m_Point, m_Normal;
		internal Collider2D m_Collider, m_OtherCollider;
		public Vector2 point { get { return m_Point; } }
		public Vector2 normal { get { return m_Normal; } }
		public Collider2D collider { get { return m_Collider; } }
		public Collider2D otherCollider { get { return m_OtherCollider; } }
	}
	public class Collision2D
	{
		internal Collider2D m_Collider;
		internal ContactPoint2D[] m_Contacts;
		public Collider2D collider { get { return m_Collider; } }
		public GameObject gameObject { get { return m_Collider.gameObject; } }
		public ContactPoint2D[] contacts { get { return m_Contacts; } }
	}

	public struct RaycastHit2D
	{
		internal Collider2D m_Collider;
		internal Vector2 m_Point, m_Normal, m_Centroid;
		internal float m_Distance, m_Fraction;
		public Collider2D collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public Vector2 point { get { return m_Point; } }
		public Vector2 normal { get { return m_Normal; } }
		public Vector2 centroid { get { return m_Centroid; } }
		public float distance { get { return m_Distance; } }
		public float fraction { get { return m_Fraction; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.m_Collider != null; }
	}

	public static class Physics2D
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		internal static readonly HashSet<KeyValuePair<Collider2D, Collider2D>> pairs = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

		static List<Collider2D> Colliders()
		{
			var list = new List<Collider2D>();
			foreach (GameObject go in World.scene)
				if (go.live)
					foreach (Component c in go.components)
						if (c is Collider2D && ((Collider2D)c).enabled && !c.m_Destroyed) list.Add((Collider2D)c);
			return list;
		}
		static bool Overlap(Bounds a, Bounds b)
		{
			return Math.Abs(a.center.x - b.center.x) < a.extents.x + b.extents.x && Math.Abs(a.center.y - b.center.y) < a.extents.y + b.extents.y;
		}
		static bool Alive(Collider2D c) { return c != null && c.enabled && c.gameObject.live; }
		/// <summary>As Box2D in Unity: two bodies, one of them not kinematic (none against static).</summary>
		static bool CanTouch(Collider2D a, Collider2D b)
		{
			Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
			return ra != rb && ((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic));
		}

		/// <summary>One fixed step: Enter, Stay and Exit messages for the pairs that overlap.</summary>
		internal static void Simulate()
		{
			List<Collider2D> all = Colliders();
			var now = new List<KeyValuePair<Collider2D, Collider2D>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || !CanTouch(a, b)) continue;
					if (Overlap(a.bounds, b.bounds)) now.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
				}
			foreach (var p in pairs.ToArray())
				if (!Alive(p.Key) || !Alive(p.Value) || !CanTouch(p.Key, p.Value)) pairs.Remove(p);
				else if (!now.Contains(p))
				{
					pairs.Remove(p);
					Dispatch(p, "Exit");
				}
			foreach (var p in now)
			{
				if (!Alive(p.Key) || !Alive(p.Value)) continue;
				Dispatch(p, pairs.Add(p) ? "Enter" : "Stay");
			}
		}
		static void Dispatch(KeyValuePair<Collider2D, Collider2D> p, string kind)
		{
			Collider2D a = p.Key, b = p.Value;
			if (a.isTrigger || b.isTrigger)
			{
				SendTo(a, "OnTrigger" + kind + "2D", b);
				SendTo(b, "OnTrigger" + kind + "2D", a);
			}
			else
			{
				SendTo(a, "OnCollision" + kind + "2D", Collision(b, a));
				SendTo(b, "OnCollision" + kind + "2D", Collision(a, b));
			}
		}
		/// <summary>
		/// Unity reports Box2D's contact manifold, but here one contact is built from the two
		/// boxes. The normal runs along the axis whose centre offset is larger relative to the
		/// summed extents, pointing from other toward self. For example, d = (1, 0.2) with summed
		/// extents (2, 1) gives 0.5 &gt; 0.2, so the normal is (1, 0). The point lies on self's
		/// face toward other.
		/// </summary>
		static Collision2D Collision(Collider2D other, Collider2D self)
		{
			Bounds o = other.bounds, s = self.bounds;
			Vector2 d = s.center - o.center;
			Vector2 normal = Math.Abs(d.x) / Math.Max(s.extents.x + o.extents.x, 1e-5f) > Math.Abs(d.y) / Math.Max(s.extents.y + o.extents.y, 1e-5f)
				? new Vector2(Mathf.Sign(d.x), 0) : new Vector2(0, Mathf.Sign(d.y));
			Vector2 point = (Vector2)s.center - Vector2.Scale(normal, s.extents);
			return new Collision2D { m_Collider = other, m_Contacts = new[] { new ContactPoint2D { m_Point = point, m_Normal = normal, m_Collider = other, m_OtherCollider = self } } };
		}
		static void SendTo(Collider2D c, string message, object arg)
		{
			if (!c.gameObject.live) return;
			foreach (Component mb in c.gameObject.components.ToArray())
				if (mb is MonoBehaviour && !mb.m_Destroyed) World.Send((MonoBehaviour)mb, message, arg);
		}

		/// <summary>Slab test of the ray against a collider's bounds; a ray starting inside hits at 0.</summary>
		static bool Hit(Collider2D c, Vector2 origin, Vector2 dir, float distance, out RaycastHit2D hit)
		{
			hit = default(RaycastHit2D);
			Bounds b = c.bounds;
			float tmin = 0, tmax = distance;
			Vector2 normal = Vector2.zero;
			for (int axis = 0; axis < 2; axis++)
			{
				float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? dir.x : dir.y;
				float lo = axis == 0 ? b.min.x : b.min.y, hi = axis == 0 ? b.max.x : b.max.y;
				if (Math.Abs(d) < 1e-7f)
				{
					if (o < lo || o > hi) return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tmin)
				{
					tmin = t1;
					normal = axis == 0 ? new Vector2(-Math.Sign(d), 0) : new Vector2(0, -Math.Sign(d));
				}
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			Vector2 point = origin + dir * tmin;
			hit = new RaycastHit2D { m_Collider = c, m_Point = point, m_Centroid = point, m_Normal = normal, m_Distance = tmin, m_Fraction = distance > 0 && !float.IsInfinity(distance) ? tmin / distance : 0 };
			return true;
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit2D>();
			Vector2 dir = direction.normalized;
			foreach (Collider2D c in Colliders())
			{
				RaycastHit2D hit;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && Hit(c, origin, dir, distance, out hit)) hits.Add(hit);
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
		}

		/// <summary>The collider nearest along the 3D ray, each lying in the plane of its transform's z.</summary>
		public static RaycastHit2D GetRayIntersection(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit2D best = default(RaycastHit2D);
			float bestT = float.PositiveInfinity;
			foreach (Collider2D c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || Math.Abs(ray.direction.z) < 1e-7f) continue;
				float t = (c.transform.position.z - ray.origin.z) / ray.direction.z;
				if (t < 0 || t > distance || t >= bestT) continue;
				Vector3 p = ray.GetPoint(t);
				if (!c.OverlapPoint(p)) continue;
				bestT = t;
				best = new RaycastHit2D { m_Collider = c, m_Point = p, m_Centroid = p, m_Normal = -(Vector2)ray.direction, m_Distance = t };
			}
			return best;
		}
	}
}
