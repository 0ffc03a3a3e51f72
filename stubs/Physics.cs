// Stand-in for the Unity engine's physics (UnityEngine): axis-aligned box colliders, a character
// controller and rigidbodies that land on solid tops, raycasts, trigger and collision messages, and
// the mouse picking that sends OnMouseOver/Exit/Down/Up. No solver: nothing is pushed sideways.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = Vector3.one;
		public Vector3 center;

		// The box in world space: centre and size under the object's world scale, never rotated.
		internal Vector3 min { get { return Centre - Half; } }
		internal Vector3 max { get { return Centre + Half; } }
		Vector3 Half { get { Vector3 s = Vector3.Scale(size, transform.lossyScale) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
		Vector3 Centre { get { return transform.position + Vector3.Scale(center, transform.lossyScale); } }
		internal bool live { get { return enabled && gameObject.live; } }
	}

	/// <summary>
	/// Unity's CollisionFlags also has Sides (1) and Above (2); Move here can only report
	/// CollidedBelow or None.
	/// </summary>
	[Flags]
	public enum CollisionFlags { None = 0, CollidedBelow = 4 }

	public class CharacterController : Collider
	{
		public bool detectCollisions = true;

		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			float y = 0;
			bool below = motion.y < 0 && Physics.Land(this, p, out y);
			if (below) p.y = y;
			transform.position = p;
			return below ? CollisionFlags.CollidedBelow : CollisionFlags.None;
		}
	}

	/// <summary>
	/// Unity also has Acceleration and Impulse modes. Only these two exist here, and Force is
	/// applied in Step, divided by mass.
	/// </summary>
	public enum ForceMode { Force, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		public bool freezeRotation;
		internal Vector3 force;

		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode)
		{
			if (mode == ForceMode.VelocityChange) velocity = velocity + f;
			else force = force + f;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics
	{
		static HashSet<Tuple<Collider, Collider>> ignored = new HashSet<Tuple<Collider, Collider>>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		static Collider hover, pressed;
		const float eps = 0.01f;

		internal static void Reset() { ignored.Clear(); touching.Clear(); hover = pressed = null; }

		static IEnumerable<Collider> Colliders() { return Engine.Components<Collider>().Where(c => c.enabled).ToList(); }

		/// <summary>
		/// Unity's IgnoreCollision takes a flag that can turn collisions back on; here a pair stays
		/// ignored until Reset.
		/// </summary>
		public static void IgnoreCollision(Collider a, Collider b) { ignored.Add(Tuple.Create(a, b)); ignored.Add(Tuple.Create(b, a)); }

		// Lands a box moved to p on the highest solid top it crossed on the way down.
		internal static bool Land(Collider mover, Vector3 p, out float y)
		{
			float bottom = mover.min.y, drop = mover.transform.position.y - p.y;
			Vector3 shift = p - mover.transform.position;
			Vector3 lo = mover.min + shift, hi = mover.max + shift;
			y = float.MinValue;
			foreach (Collider c in Colliders())
				if (c != mover && !c.isTrigger && !ignored.Contains(Tuple.Create(mover, c))
					&& c.max.y <= bottom + eps && c.max.y >= bottom - drop - eps
					&& lo.x < c.max.x && hi.x > c.min.x && lo.z < c.max.z && hi.z > c.min.z)
					y = Math.Max(y, mover.transform.position.y + c.max.y - bottom);
			return y > float.MinValue;
		}

		static bool Hit(Collider c, Vector3 origin, Vector3 dir, float distance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float near = 0, far = distance;
			Vector3 lo = c.min, hi = c.max;
			for (int i = 0; i < 3; i++)
			{
				float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z, d = i == 0 ? dir.x : i == 1 ? dir.y : dir.z;
				float a = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, b = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
				if (Math.Abs(d) < 1e-8f) { if (o < a || o > b) return false; continue; }
				float t1 = (a - o) / d, t2 = (b - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) return false;
			}
			if (near <= 0) return false;
			hit = new RaycastHit { point = origin + dir * near, distance = near, collider = c };
			return true;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
		{
			var hits = new List<RaycastHit>();
			RaycastHit hit;
			foreach (Collider c in Colliders())
				if (Hit(c, origin, direction.normalized, distance, out hit)) hits.Add(hit);
			return hits.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			RaycastHit[] hits = RaycastAll(ray.origin, ray.direction, distance);
			hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
			return hits.Length > 0;
		}

		static bool Touch(Vector3[] a, Vector3[] b)
		{
			return a[0].x <= b[1].x + eps && b[0].x <= a[1].x + eps && a[0].y <= b[1].y + eps && b[0].y <= a[1].y + eps
				&& a[0].z <= b[1].z + eps && b[0].z <= a[1].z + eps;
		}

		static bool Body(Collider c) { return c.rigidbody != null || c is CharacterController; }

		// One physics step: rigidbodies move and land, then the messages of boxes that overlap or touch.
		internal static void Step()
		{
			foreach (Rigidbody r in Engine.Components<Rigidbody>())
			{
				// Gravity is fixed at Unity's default of -9.81, with no Physics.gravity to change
				// it. The step uses Time.deltaTime rather than a fixed physics timestep, there is
				// no drag, and freezeRotation is never read because bodies are never rotated.
				r.velocity = r.velocity + (r.force / r.mass + (r.useGravity ? new Vector3(0, -9.81f, 0) : Vector3.zero)) * Time.deltaTime;
				r.force = Vector3.zero;
				Vector3 p = r.transform.position + r.velocity * Time.deltaTime;
				float y;
				if (r.velocity.y < 0 && r.collider != null && Land(r.collider, p, out y)) { p.y = y; r.velocity.y = 0; }
				r.transform.position = p;
			}
			List<Collider> all = Colliders().Where(c => !(c is CharacterController) || ((CharacterController)c).detectCollisions).ToList();
			Vector3[][] box = all.Select(c => new[] { c.min, c.max }).ToArray();
			var now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					var pair = Tuple.Create(a, b);
					if (!Touch(box[i], box[j]) || ignored.Contains(pair)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (trigger ? !(Body(a) || Body(b)) : a.rigidbody == null && b.rigidbody == null) continue;
					now.Add(pair);
					bool enter = !touching.Contains(pair);
					if (trigger && enter) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
					if (!trigger && enter) { Send(a, "OnCollisionEnter", new Collision { collider = b }); Send(b, "OnCollisionEnter", new Collision { collider = a }); }
					if (!trigger) { Send(a, "OnCollisionStay", new Collision { collider = b }); Send(b, "OnCollisionStay", new Collision { collider = a }); }
				}
			// Only trigger pairs get an exit message; Unity also sends OnCollisionExit and
			// OnTriggerStay, which this stub never sends.
			foreach (var pair in touching.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
			{
				if (pair.Item2.live) Send(pair.Item1, "OnTriggerExit", pair.Item2);
				if (pair.Item1.live) Send(pair.Item2, "OnTriggerExit", pair.Item1);
			}
			touching = now;
		}

		static void Send(Collider to, string message, object arg)
		{
			if (to.live) to.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		// Mouse picking: the nearest collider under the mouse through the cameras, highest depth first.
		internal static void Pick()
		{
			Collider over = null;
			foreach (Camera cam in Engine.Components<Camera>().Where(c => c.enabled).OrderByDescending(c => c.depth).ToList())
			{
				RaycastHit hit;
				if (cam.pixelRect.Contains(Input.mousePosition) && Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, 1000)) { over = hit.collider; break; }
			}
			// Unity also sends OnMouseEnter, OnMouseDrag and OnMouseUpAsButton; this stub sends
			// none of them.
			if (hover != null && hover != over) Send(hover, "OnMouseExit", null);
			hover = over;
			if (over != null) Send(over, "OnMouseOver", null);
			if (over != null && Input.GetMouseButtonDown(0)) { pressed = over; Send(over, "OnMouseDown", null); }
			if (pressed != null && Input.GetMouseButtonUp(0)) { Send(pressed, "OnMouseUp", null); pressed = null; }
		}
	}
}
