// Stand-in for UnityEngine.SphereCollider (the Unity engine can't be had here): the box around the sphere.
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		internal override Bounds ComputeBounds()
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			return new Bounds(transform.TransformPoint(center), new Vector3(2f * r, 2f * r, 2f * r));
		}
	}
}
