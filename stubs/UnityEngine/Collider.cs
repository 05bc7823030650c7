// Stand-in for UnityEngine.Collider (the Unity engine can't be had here): an axis-aligned world box that follows
// the transform. Physics.Raycast, the mouse messages and the collision/trigger messages use these boxes.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }
		public PhysicMaterial sharedMaterial { get { return material; } set { material = value; } }

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		// the world box; a collider without a shape of its own is a unit box around the transform
		public Bounds bounds { get { return ComputeBounds(); } }
		internal virtual Bounds ComputeBounds() { return WorldBox(Vector3.zero, Vector3.one); }

		// the world-axis box around a local box (center, size) through the transform
		internal Bounds WorldBox(Vector3 center, Vector3 size)
		{
			Transform t = transform;
			Vector3 e = size * 0.5f;
			Bounds b = new Bounds(t.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
			return b;
		}

		internal bool Live { get { return enabled && !m_Destroyed && gameObject != null && gameObject.activeInHierarchy; } }
	}
}
