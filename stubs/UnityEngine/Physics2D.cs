// Stand-in for the Unity engine's 2D physics: bodies moved by velocity and gravity, colliders as
// axis-aligned boxes, push-out from solid colliders, trigger and collision messages, raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }
	public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }
	public enum CollisionDetectionMode2D { Discrete, Continuous }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f, mass = 1f;
		public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
		/// <summary>
		/// Interpolation and collisionDetectionMode are stored but never read by Simulate, unlike
		/// Unity, which uses them to smooth drawn motion and to sweep fast bodies against
		/// tunnelling.
		/// </summary>
		public RigidbodyInterpolation2D interpolation;
		public CollisionDetectionMode2D collisionDetectionMode;
		public bool isKinematic
		{
			get { return bodyType == RigidbodyType2D.Kinematic; }
			set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
		public void AddForce(Vector2 force) { velocity += force / mass * Time.fixedDeltaTime; }
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal abstract Vector2 LocalSize { get; }
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		/// <summary>The box around the scaled, rotated shape.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 x = transform.rotation * new Vector3(LocalSize.x * s.x, 0f, 0f), y = transform.rotation * new Vector3(0f, LocalSize.y * s.y, 0f);
				var size = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x), Mathf.Abs(x.y) + Mathf.Abs(y.y), 0f);
				return new Bounds(transform.TransformPoint(offset), size);
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 LocalSize { get { return size; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		/// <summary>
		/// A circle collides, is pushed out and is raycast as its bounding square here, unlike
		/// Unity, which uses the true circle, so corners of the square count as contact.
		/// </summary>
		internal override Vector2 LocalSize { get { return new Vector2(radius * 2f, radius * 2f); } }
	}

	/// <summary>Its box is the bounds of its points (a unit square when it has none).</summary>
	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];
		internal override Vector2 LocalSize
		{
			get
			{
				if (points.Length == 0) return Vector2.one;
				// Only the box around the points is used, so concave or slanted outlines act as
				// that box, unlike Unity, which collides against the polygon's own shape.
				return new Vector2(points.Max(p => p.x) - points.Min(p => p.x), points.Max(p => p.y) - points.Min(p => p.y));
			}
		}
	}

	/// <summary>
	/// Joints here are empty and constrain nothing, unlike Unity, where hinge and spring joints
	/// link bodies during the physics step.
	/// </summary>
	public class Joint2D : Behaviour { }
	public class HingeJoint2D : Joint2D { }
	public class SpringJoint2D : Joint2D { }

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public float distance { get; internal set; }
		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		public static bool queriesStartInColliders = true, queriesHitTriggers = true;
		/// <summary>Shapes this close count as touching (the engine's default contact offset).</summary>
		const float contactOffset = 0.01f;
		static readonly bool[,] ignored = new bool[32, 32];
		static HashSet<(Collider2D, Collider2D)> triggerContacts = new HashSet<(Collider2D, Collider2D)>();
		static HashSet<(Collider2D, Collider2D)> solidContacts = new HashSet<(Collider2D, Collider2D)>();

		internal static void ResetSettings()
		{
			gravity = new Vector2(0f, -9.81f);
			queriesStartInColliders = true;
			queriesHitTriggers = true;
			Array.Clear(ignored, 0, ignored.Length);
			triggerContacts.Clear();
			solidContacts.Clear();
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { ignored[layer1, layer2] = ignored[layer2, layer1] = ignore; }

		static Collider2D[] ActiveColliders()
		{
			var list = new List<Collider2D>();
			foreach (var go in EngineHost.LiveObjects())
				if (go.activeInHierarchy)
					foreach (var c in go.components)
						if (c is Collider2D col && col.enabled && !col.destroyed) list.Add(col);
			return list.ToArray();
		}

		static bool Collide(Collider2D a, Collider2D b)
		{
			if (a.gameObject == b.gameObject || ignored[a.gameObject.layer, b.gameObject.layer]) return false;
			var ra = a.attachedRigidbody;
			return ra == null || ra != b.attachedRigidbody;
		}

		static bool Overlap(Bounds a, Bounds b, float margin)
		{
			return a.min.x < b.max.x + margin && a.max.x > b.min.x - margin && a.min.y < b.max.y + margin && a.max.y > b.min.y - margin;
		}

		/// <summary>One fixed step: moves the bodies, pushes dynamic ones out of solid colliders, sends the messages.</summary>
		internal static void Simulate(float dt)
		{
			var colliders = ActiveColliders();
			var bodies = colliders.Select(c => c.attachedRigidbody).Where(b => b != null).Distinct().ToArray();
			var touching = new HashSet<(Collider2D, Collider2D)>();
			foreach (var body in bodies)
			{
				if (body.destroyed || body.bodyType == RigidbodyType2D.Static) continue;
				bool dynamic = body.bodyType == RigidbodyType2D.Dynamic;
				if (dynamic) body.velocity += gravity * body.gravityScale * dt;
				body.transform.position += (Vector3)(body.velocity * dt);
				if (!dynamic) continue;
				var own = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body).ToArray();
				foreach (var mine in own)
					foreach (var other in colliders)
					{
						if (other.isTrigger || !Collide(mine, other)) continue;
						Bounds a = mine.bounds, b = other.bounds;
						if (!Overlap(a, b, 0.001f)) continue;
						touching.Add((mine, other));
						if (!Overlap(a, b, -0.0001f)) continue;
						float left = b.min.x - a.max.x, right = b.max.x - a.min.x, down = b.min.y - a.max.y, up = b.max.y - a.min.y;
						float dx = -left < right ? left : right, dy = -down < up ? down : up;
						if (Mathf.Abs(dx) < Mathf.Abs(dy))
						{
							body.transform.position += new Vector3(dx, 0f, 0f);
							if (body.velocity.x * dx < 0f) body.velocity.x = 0f;
						}
						else
						{
							body.transform.position += new Vector3(0f, dy, 0f);
							if (body.velocity.y * dy < 0f) body.velocity.y = 0f;
						}
					}
			}
			foreach (var pair in touching)
				if (!solidContacts.Contains(pair) && !solidContacts.Contains((pair.Item2, pair.Item1)))
				{
					SendCollision(pair.Item1, pair.Item2);
					SendCollision(pair.Item2, pair.Item1);
				}
			solidContacts = touching;

			var triggers = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && (a.attachedRigidbody != null || b.attachedRigidbody != null) && Collide(a, b) && Overlap(a.bounds, b.bounds, contactOffset))
						triggers.Add((a, b));
				}
			foreach (var pair in triggers)
			{
				string message = triggerContacts.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				SendTrigger(pair.Item1, pair.Item2, message);
				SendTrigger(pair.Item2, pair.Item1, message);
			}
			foreach (var pair in triggerContacts)
				if (!triggers.Contains(pair))
				{
					SendTrigger(pair.Item1, pair.Item2, "OnTriggerExit2D");
					SendTrigger(pair.Item2, pair.Item1, "OnTriggerExit2D");
				}
			triggerContacts = triggers;
		}

		static IEnumerable<GameObject> Receivers(Collider2D c)
		{
			if (c == null) yield break;
			yield return c.gameObject;
			var body = c.attachedRigidbody;
			if (body != null && body.gameObject != c.gameObject) yield return body.gameObject;
		}

		static void SendTrigger(Collider2D to, Collider2D other, string message)
		{
			if (other == null) return;
			foreach (var go in Receivers(to).ToArray())
				if (go != null) go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}

		static void SendCollision(Collider2D to, Collider2D other)
		{
			if (to == null || other == null) return;
			var collision = new Collision2D { collider = other };
			foreach (var go in Receivers(to).ToArray())
				if (go != null) go.SendMessage("OnCollisionEnter2D", collision, SendMessageOptions.DontRequireReceiver);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = RaycastAll(origin, direction, distance, layerMask);
			return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
		}

		public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = RaycastAll(origin, direction, distance, layerMask);
			int n = Math.Min(hits.Length, results.Length);
			Array.Copy(hits, results, n);
			return n;
		}

		/// <summary>Hits sorted by distance; triggers and colliders the ray starts in count, as Unity's defaults say.</summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit2D>();
			Vector2 d = direction.normalized;
			foreach (var c in ActiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !queriesHitTriggers)) continue;
				Bounds b = c.bounds;
				float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
				Vector2 normal = -d;
				bool miss = false;
				for (int axis = 0; axis < 2 && !miss; axis++)
				{
					float o = axis == 0 ? origin.x : origin.y, v = axis == 0 ? d.x : d.y;
					float lo = axis == 0 ? b.min.x : b.min.y, hi = axis == 0 ? b.max.x : b.max.y;
					if (Math.Abs(v) < 1e-9f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > tMin) { tMin = t1; normal = axis == 0 ? new Vector2(-Math.Sign(v), 0) : new Vector2(0, -Math.Sign(v)); }
					tMax = Math.Min(tMax, t2);
				}
				if (miss || tMin > tMax || tMax < 0f) continue;
				if (tMin <= 0f)
				{
					if (!queriesStartInColliders) continue;
					hits.Add(new RaycastHit2D { collider = c, point = origin, normal = -d, distance = 0f });
				}
				else if (tMin <= distance)
					hits.Add(new RaycastHit2D { collider = c, point = origin + d * tMin, normal = normal, distance = tMin });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}
}
