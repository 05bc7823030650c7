// Stand-in for UnityEngine.WheelCollider (the Unity engine can't be had here): the box around the wheel.
namespace UnityEngine
{
	public class WheelCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		internal override Bounds ComputeBounds() { return WorldBox(center, new Vector3(2f * radius, 2f * radius, 2f * radius)); }
	}
}
