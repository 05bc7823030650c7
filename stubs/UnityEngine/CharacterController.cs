// Stand-in for UnityEngine.CharacterController (the Unity engine can't be had here): Move shifts the transform;
// each other solid collider the moved box then overlaps gets an OnControllerColliderHit message to this object;
// isGrounded is true when the move ended on (overlapping) a collider below, and the controller is lifted out of
// that collider onto its top.
using System.Collections.Generic;

namespace UnityEngine
{
	public class CharacterController : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float slopeLimit { get; set; } = 45f;
		public float stepOffset { get; set; } = 0.3f;
		public float skinWidth { get; set; } = 0.08f;
		public bool detectCollisions { get; set; } = true;
		public Vector3 velocity { get; private set; }
		public bool isGrounded { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }

		float m_FallSpeed;

		internal override Bounds ComputeBounds()
		{
			Vector3 size = new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius);
			return WorldBox(center, size);
		}

		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
			CollisionFlags flags = CollisionFlags.None;
			Bounds me = ComputeBounds();
			float lift = 0f;
			foreach (Collider other in Physics.AllColliders())
			{
				if (other == this || other.isTrigger || other.gameObject == gameObject) continue;
				Bounds b = other.ComputeBounds();
				if (!me.Intersects(b)) continue;
				Vector3 p = b.ClosestPoint(me.center);
				Vector3 n = me.center - p;
				if (p.y <= me.min.y + skinWidth + 1E-04f && b.max.y <= me.center.y) { flags |= CollisionFlags.Below; lift = Mathf.Max(lift, b.max.y - me.min.y); }
				else if (b.min.y >= me.center.y) flags |= CollisionFlags.Above;
				else flags |= CollisionFlags.Sides;
				ControllerColliderHit hit = new ControllerColliderHit
				{
					controller = this, collider = other, point = p, normal = n.sqrMagnitude > 0f ? n.normalized : Vector3.up,
					moveDirection = motion.normalized, moveLength = motion.magnitude
				};
				gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
			}
			// a solid collider stops the move: the controller ends standing on the one below it
			if (lift > 0f) transform.position += new Vector3(0f, lift, 0f);
			collisionFlags = flags;
			isGrounded = (flags & CollisionFlags.Below) != 0;
			return flags;
		}

		// speed along X/Z per second, with gravity pulling while not grounded
		public bool SimpleMove(Vector3 speed)
		{
			m_FallSpeed = isGrounded ? 0f : m_FallSpeed + Physics.gravity.y * Time.deltaTime;
			Move(new Vector3(speed.x, m_FallSpeed, speed.z) * Time.deltaTime);
			return isGrounded;
		}
	}
}
