// Unity engine stand-in: CharacterController (its capsule taken as a box, moved in steps and pushed out of the colliders it enters).
using System.Collections.Generic;
namespace UnityEngine
{
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class ControllerColliderHit
	{
		public Collider collider;
		public Vector3 point, normal, moveDirection;

		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		List<Collider> inTriggers = new List<Collider>();

		// The capsule is round about y, so its box does not turn with the body.
		internal override Bounds WorldBounds() { return new Bounds(transform.TransformPoint(center), new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f)); }

		// Moves in steps of at most the radius; after each step every solid collider it overlaps pushes it out
		// the shortest way. Pushed up is Below (grounded), down is Above, anything else Sides. A trigger it
		// overlaps on the way, and was not in before, gets OnTriggerEnter(this) and this object OnTriggerEnter(trigger).
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			CollisionFlags flags = CollisionFlags.None;
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			List<Collider> met = new List<Collider>(), inside = new List<Collider>();
			int steps = Mathf.Max(1, Mathf.CeilToInt(motion.magnitude / radius));
			for (int s = 0; s < steps; s++)
			{
				transform.position += motion / steps;
				foreach (Collider c in Physics.Colliders(~0))
				{
					if (c.gameObject == gameObject) continue;
					Vector3 push = Push(WorldBounds(), c);
					if (push == Vector3.zero) continue;
					if (c.isTrigger)
					{
						if (!met.Contains(c)) met.Add(c);
						if (s == steps - 1) inside.Add(c);
						continue;
					}
					transform.position += push;
					Vector3 normal = push.normalized;
					flags |= normal.y > 0.7f ? CollisionFlags.Below : normal.y < -0.7f ? CollisionFlags.Above : CollisionFlags.Sides;
					if (!hits.Exists(h => h.collider == c))
						hits.Add(new ControllerColliderHit { collider = c, point = c.ClosestPoint(WorldBounds().center), normal = normal, moveDirection = motion.normalized });
				}
			}
			isGrounded = (flags & CollisionFlags.Below) != 0;
			velocity = Time.deltaTime > 0f ? (transform.position - start) / Time.deltaTime : Vector3.zero;
			foreach (ControllerColliderHit h in hits)
				SendMessage("OnControllerColliderHit", h, SendMessageOptions.DontRequireReceiver);
			foreach (Collider t in met.FindAll(t => !inTriggers.Contains(t)))
			{
				t.SendMessage("OnTriggerEnter", this, SendMessageOptions.DontRequireReceiver);
				SendMessage("OnTriggerEnter", t, SendMessageOptions.DontRequireReceiver);
			}
			inTriggers = inside;
			return flags;
		}

		// The shortest move that takes box me out of collider c (zero when they do not overlap).
		static Vector3 Push(Bounds me, Collider c)
		{
			if (c is SphereCollider)
			{
				Bounds sb = c.WorldBounds();
				Vector3 p = new Vector3(Mathf.Clamp(sb.center.x, me.min.x, me.max.x), Mathf.Clamp(sb.center.y, me.min.y, me.max.y), Mathf.Clamp(sb.center.z, me.min.z, me.max.z));
				Vector3 d = sb.center - p;
				float r = sb.extents.x;
				if (d.magnitude >= r) return Vector3.zero;
				return d.magnitude > 1e-5f ? -d.normalized * (r - d.magnitude) : Vector3.up * (sb.center.y + r - me.min.y);
			}
			Bounds b = c.WorldBounds();
			float x = Mathf.Min(me.max.x - b.min.x, b.max.x - me.min.x), y = Mathf.Min(me.max.y - b.min.y, b.max.y - me.min.y), z = Mathf.Min(me.max.z - b.min.z, b.max.z - me.min.z);
			if (x <= 0f || y <= 0f || z <= 0f) return Vector3.zero;
			if (y <= x && y <= z) return new Vector3(0f, me.center.y < b.center.y ? -y : y, 0f);
			if (x <= z) return new Vector3(me.center.x < b.center.x ? -x : x, 0f, 0f);
			return new Vector3(0f, 0f, me.center.z < b.center.z ? -z : z);
		}
	}
}
