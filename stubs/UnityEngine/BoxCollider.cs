// Stand-in for UnityEngine.BoxCollider (the Unity engine can't be had here): a local box (center, size).
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds ComputeBounds() { return WorldBox(center, size); }
	}
}
