// Stand-in for the engine's physics, plain: rigidbodies integrate gravity and velocity each fixed
// step; axis-aligned box and sphere colliders find contacts, send the collision and trigger messages
// and bounce a body off the contact normal; BoxCast, CheckBox and Raycast test the same shapes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the engine's physics in simple form: Simulate moves the dynamic bodies, then each
	/// pair of enabled colliders with a rigidbody is tested as axis-aligned shapes, given enter,
	/// stay or exit messages by comparison with the previous step's pairs, and pushed apart; the
	/// queries reuse the same box tests.
	/// </summary>
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1f;
		public float drag;
		public RigidbodyConstraints constraints;
		public Vector3 centerOfMass;
		bool sleeping;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			sleeping = false;
			switch (mode)
			{
				// Velocity changes at once here, scaled by Time.deltaTime; Unity applies the force
				// during the next physics step over the fixed time step.
				case ForceMode.Force: velocity += force / mass * Time.deltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.deltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			var t = transform.rotation * torque;
			// Torque is divided by mass here; Unity uses the body's inertia tensor.
			angularVelocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? t / mass : t / mass * Time.deltaTime;
		}
		public void AddRelativeTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddRelativeTorque(new Vector3(x, y, z), mode); }
		/// <summary>
		/// Moves the transform at once; Unity moves the body during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void Sleep() { sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		public bool IsSleeping() { return sleeping; }
		internal void WakeUp() { sleeping = false; }
	}

	public class PhysicMaterial : Object
	{
		public float bounciness;
	}

	public abstract class Collider : Component
	{
		public bool isTrigger;
		/// <summary>How much of the speed into a surface comes back out; the two surfaces' values are averaged.</summary>
		public PhysicMaterial sharedMaterial;
		internal float Bounciness { get { return sharedMaterial != null ? sharedMaterial.bounciness : 0f; } }
		public bool enabled = true;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public abstract Bounds bounds { get; }
		/// <summary>The point of this shape nearest to p, and whether p is inside.</summary>
		internal abstract Vector3 Closest(Vector3 p, out bool inside);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				var s = transform.lossyScale;
				// The transform's rotation is ignored, so a rotated box keeps its unrotated size;
				// Unity's bounds enclose the rotated box.
				var world = Vector3.Scale(size, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), world);
			}
		}
		internal override Vector3 Closest(Vector3 p, out bool inside)
		{
			var b = bounds;
			inside = b.Contains(p);
			return Vector3.Min(Vector3.Max(p, b.min), b.max);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal float WorldRadius
		{
			get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		}
		public override Bounds bounds { get { return new Bounds(WorldCenter, Vector3.one * WorldRadius * 2f); } }
		internal override Vector3 Closest(Vector3 p, out bool inside)
		{
			var d = p - WorldCenter;
			inside = d.magnitude <= WorldRadius;
			return inside ? p : WorldCenter + d.normalized * WorldRadius;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public ContactPoint[] contacts { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

		struct Contact
		{
			public Vector3 point, normal;
			public float depth;
		}

		internal static void Reset() { touching.Clear(); ignoredLayers.Clear(); gravity = new Vector3(0f, -9.81f, 0f); }

		/// <summary>The project's layer collision matrix: bodies of these two layers pass through each other.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) { ignoredLayers.Add((layer1, layer2)); ignoredLayers.Add((layer2, layer1)); }
			else { ignoredLayers.Remove((layer1, layer2)); ignoredLayers.Remove((layer2, layer1)); }
		}

		static List<Collider> Colliders()
		{
			return Engine.SceneObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
		}

		static bool Dynamic(Rigidbody rb) { return rb != null && !rb.isKinematic && !rb.IsSleeping(); }

		internal static void Simulate(float dt)
		{
			var bodies = Engine.SceneObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(Dynamic).ToList();
			foreach (var rb in bodies)
			{
				if (rb.useGravity) rb.velocity += gravity * dt;
				if (rb.drag > 0f) rb.velocity *= Mathf.Max(0f, 1f - rb.drag * dt);
				var c = rb.constraints;
				if ((c & RigidbodyConstraints.FreezePositionX) != 0) rb.velocity.x = 0f;
				if ((c & RigidbodyConstraints.FreezePositionY) != 0) rb.velocity.y = 0f;
				if ((c & RigidbodyConstraints.FreezePositionZ) != 0) rb.velocity.z = 0f;
				rb.transform.position += rb.velocity * dt;
				if ((c & RigidbodyConstraints.FreezeRotation) == 0 && rb.angularVelocity.sqrMagnitude > 0f)
				{
					var w = rb.angularVelocity;
					rb.transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * rb.transform.rotation;
				}
			}
			DetectContacts();
		}

		static void DetectContacts()
		{
			var cols = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
			{
				for (int j = i + 1; j < cols.Count; j++)
				{
					var a = cols[i];
					var b = cols[j];
					var ra = a.attachedRigidbody;
					var rb = b.attachedRigidbody;
					if (ra == null && rb == null) continue;
					if (ra != null && ra == rb) continue;
					if (ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
					if (!Overlap(a, b, out var contact)) continue;
					var pair = (a, b);
					now.Add(pair);
					bool entered = !touching.Contains(pair);
					if (a.isTrigger || b.isTrigger)
					{
						string msg = entered ? "OnTriggerEnter" : "OnTriggerStay";
						Send(a, msg, b);
						Send(b, msg, a);
						continue;
					}
					Resolve(ra, rb, contact, (a.Bounciness + b.Bounciness) / 2f);
					string cmsg = entered ? "OnCollisionEnter" : "OnCollisionStay";
					var va = ra != null ? ra.velocity : Vector3.zero;
					var vb = rb != null ? rb.velocity : Vector3.zero;
					Send(a, cmsg, new Collision { collider = b, relativeVelocity = vb - va, contacts = new[] { new ContactPoint { point = contact.point, normal = contact.normal } } });
					Send(b, cmsg, new Collision { collider = a, relativeVelocity = va - vb, contacts = new[] { new ContactPoint { point = contact.point, normal = -contact.normal } } });
				}
			}
			foreach (var gone in touching.Where(p => !now.Contains(p)).ToList())
			{
				var (a, b) = gone;
				if (!a || !b) continue;
				if (a.isTrigger || b.isTrigger) { Send(a, "OnTriggerExit", b); Send(b, "OnTriggerExit", a); }
				else { Send(a, "OnCollisionExit", new Collision { collider = b, contacts = new ContactPoint[0] }); Send(b, "OnCollisionExit", new Collision { collider = a, contacts = new ContactPoint[0] }); }
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Send(Collider c, string message, object arg)
		{
			if (!c) return;
			c.gameObject.SendMessage(message, arg);
			var rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != c.gameObject) rb.gameObject.SendMessage(message, arg);
		}

		// Pushes the moving bodies apart along the normal (from b to a) and bounces them off it.
		static void Resolve(Rigidbody ra, Rigidbody rb, Contact c, float bounce)
		{
			bool da = Dynamic(ra), db = Dynamic(rb);
			if (!da && !db) return;
			float share = da && db ? 0.5f : 1f;
			if (da) ra.transform.position += c.normal * c.depth * share;
			if (db) rb.transform.position -= c.normal * c.depth * share;
			if (da && db)
			{
				// Two moving bodies trade momentum along the normal.
				float vn = Vector3.Dot(ra.velocity - rb.velocity, c.normal);
				if (vn >= 0f) return;
				float j = -(1f + bounce) * vn / (1f / ra.mass + 1f / rb.mass);
				ra.velocity += c.normal * (j / ra.mass);
				rb.velocity -= c.normal * (j / rb.mass);
				return;
			}
			if (da) Reflect(ra, c.normal, bounce);
			if (db) Reflect(rb, -c.normal, bounce);
		}

		static void Reflect(Rigidbody body, Vector3 normal, float bounce)
		{
			float vn = Vector3.Dot(body.velocity, normal);
			if (vn < 0f) body.velocity -= (1f + bounce) * vn * normal;
		}

		static bool Overlap(Collider a, Collider b, out Contact contact)
		{
			contact = default(Contact);
			if (a is SphereCollider sa)
			{
				if (b is SphereCollider sb)
				{
					var d = sa.WorldCenter - sb.WorldCenter;
					float r = sa.WorldRadius + sb.WorldRadius;
					if (d.magnitude > r) return false;
					contact.normal = d.magnitude > 1e-6f ? d.normalized : Vector3.up;
					contact.depth = r - d.magnitude;
					contact.point = sb.WorldCenter + contact.normal * sb.WorldRadius;
					return true;
				}
				if (!SphereBox(sa, (BoxCollider)b, out contact)) return false;
				return true;
			}
			if (b is SphereCollider)
			{
				if (!Overlap(b, a, out contact)) return false;
				contact.normal = -contact.normal;
				return true;
			}
			return BoxBox((BoxCollider)a, (BoxCollider)b, out contact);
		}

		static bool SphereBox(SphereCollider s, BoxCollider box, out Contact contact)
		{
			contact = default(Contact);
			var c = s.WorldCenter;
			float r = s.WorldRadius;
			var closest = box.Closest(c, out bool inside);
			if (!inside)
			{
				var d = c - closest;
				if (d.magnitude > r) return false;
				contact.normal = d.normalized;
				contact.depth = r - d.magnitude;
				contact.point = closest;
				return true;
			}
			var bb = box.bounds;
			contact.normal = SmallestPush(c - bb.center, bb.extents, out float pen);
			contact.depth = pen + r;
			contact.point = c - contact.normal * r;
			return true;
		}

		static bool BoxBox(BoxCollider a, BoxCollider b, out Contact contact)
		{
			contact = default(Contact);
			var ba = a.bounds;
			var bb = b.bounds;
			if (!ba.Intersects(bb)) return false;
			var d = ba.center - bb.center;
			contact.normal = SmallestPush(d, ba.extents + bb.extents, out contact.depth);
			contact.depth = Mathf.Max(0f, contact.depth);
			contact.point = Vector3.Max(ba.min, bb.min) * 0.5f + Vector3.Min(ba.max, bb.max) * 0.5f;
			return true;
		}

		// The axis along which the offset d leaves a box of the given extents soonest.
		static Vector3 SmallestPush(Vector3 d, Vector3 extents, out float depth)
		{
			int axis = 0;
			depth = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float pen = extents[i] - Mathf.Abs(d[i]);
				if (pen < depth) { depth = pen; axis = i; }
			}
			var n = Vector3.zero;
			n[axis] = d[axis] >= 0f ? 1f : -1f;
			return n;
		}

		static bool InMask(Collider c, int mask) { return (mask & (1 << c.gameObject.layer)) != 0; }

		static bool BoxTouches(Collider c, Bounds box)
		{
			if (c is SphereCollider s)
			{
				var p = Vector3.Min(Vector3.Max(s.WorldCenter, box.min), box.max);
				return (p - s.WorldCenter).magnitude <= s.WorldRadius;
			}
			return c.bounds.Intersects(box);
		}

		public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation = default(Quaternion), int layerMask = -1)
		{
			// The orientation is ignored here; Unity rotates the tested box.
			var box = new Bounds(center, halfExtents * 2f);
			return Colliders().Any(c => InMask(c, layerMask) && BoxTouches(c, box));
		}

		/// <summary>Sweeps the box along the direction and reports the nearest collider it meets.</summary>
		public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			hitInfo = default(RaycastHit);
			direction = direction.normalized;
			float best = float.PositiveInfinity;
			foreach (var c in Colliders())
			{
				if (!InMask(c, layerMask)) continue;
				// The box meets the collider where the ray from its centre meets the collider grown by the box.
				var b = c.bounds;
				b.extents += halfExtents;
				// A collider the cast starts inside is hit at distance 0 here, while Unity's casts
				// ignore colliders overlapping the start. Spheres are tested as their bounding
				// cube, so their hit distance can be shorter than Unity's.
				if (!RayBox(center, direction, b, out float d) || d > maxDistance || d >= best) continue;
				best = d;
				var at = center + direction * d;
				// The normal here is the reverse of the cast direction; Unity gives the surface
				// normal at the hit.
				hitInfo = new RaycastHit { collider = c, distance = d, point = c.Closest(at, out _), normal = -direction };
			}
			return hitInfo.collider != null;
		}

		// Slab test: the distance along the ray at which it enters the box (0 when it starts inside).
		static bool RayBox(Vector3 o, Vector3 dir, Bounds b, out float dist)
		{
			float tmin = 0f, tmax = float.PositiveInfinity;
			dist = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(dir[i]) < 1e-8f)
				{
					if (o[i] < b.min[i] || o[i] > b.max[i]) return false;
					continue;
				}
				float t1 = (b.min[i] - o[i]) / dir[i], t2 = (b.max[i] - o[i]) / dir[i];
				tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
				tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
				if (tmin > tmax) return false;
			}
			dist = tmin;
			return true;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			return BoxCast(origin, Vector3.zero, direction, out hitInfo, Quaternion.identity, maxDistance, layerMask);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}
	}
}
