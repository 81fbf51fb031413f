// Stand-ins for Unity's colliders (Unity 4 API): Collider, BoxCollider, SphereCollider, WheelCollider and
// CharacterController. There is no collision detection; each collider reports its world bounds and answers Collider.Raycast
// (a sphere exactly, a box by its bounds), which Physics.Raycast uses.
namespace UnityEngine
{
	[System.Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Bounds b = bounds;
			float d;
			if (!b.IntersectRay(ray, out d) || d < 0f || d > distance) return false;
			Vector3 point = ray.GetPoint(d);
			Vector3 local = point - b.center, ext = b.extents;
			Vector3 normal = Vector3.zero;
			float best = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float gap = Mathf.Abs(ext[i] - Mathf.Abs(local[i]));
				if (gap < best)
				{
					best = gap;
					normal = Vector3.zero;
					normal[i] = local[i] >= 0f ? 1f : -1f;
				}
			}
			hitInfo = new RaycastHit { point = point, distance = d, normal = normal, m_Collider = this };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return BoundsUtil.ToWorld(transform, new Bounds(center, size)); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		}

		public override Bounds bounds { get { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f); } }

		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 c = transform.TransformPoint(center);
			float r = WorldRadius;
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction), cc = Vector3.Dot(oc, oc) - r * r;
			float disc = b * b - cc;
			if (cc <= 0f || disc < 0f) return false;
			float d = -b - Mathf.Sqrt(disc);
			if (d < 0f || d > distance) return false;
			Vector3 point = ray.GetPoint(d);
			hitInfo = new RaycastHit { point = point, distance = d, normal = (point - c).normalized, m_Collider = this };
			return true;
		}
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
	}

	public struct WheelHit
	{
		public Vector3 point;
		public float force;
	}

	// No wheel physics: a wheel is never on the ground (GetGroundHit is false) and stores what is set.
	public class WheelCollider : Collider
	{
		public float radius = 0.5f;
		public float suspensionDistance = 0.1f;
		public JointSpring suspensionSpring = new JointSpring { spring = 5500f, damper = 1000f };

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			return false;
		}
	}

	// Move carries the transform by the motion (no collision) and reports the velocity; with no ground to fall through,
	// the controller counts as grounded when its last move did not rise.
	public class CharacterController : Collider
	{
		Vector3 m_velocity;
		bool m_grounded = true;

		public Vector3 velocity { get { return m_velocity; } }
		public bool isGrounded { get { return m_grounded; } }

		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			m_velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
			m_grounded = motion.y <= 0f;
			return m_grounded ? CollisionFlags.Below : CollisionFlags.None;
		}
	}
}
