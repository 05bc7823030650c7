// Stand-in for UnityEngine.CapsuleCollider (the Unity engine can't be had here): the box around the capsule.
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		// 0 = X, 1 = Y, 2 = Z
		public int direction { get; set; } = 1;
		internal override Bounds ComputeBounds()
		{
			Vector3 size = new Vector3(2f * radius, 2f * radius, 2f * radius);
			size[direction] = Mathf.Max(height, 2f * radius);
			return WorldBox(center, size);
		}
	}
}
