// Stand-in for UnityEngine.ContactPoint2D (the Unity engine can't be had here).
namespace UnityEngine
{
	public struct ContactPoint2D
	{
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public Collider2D collider { get; internal set; }
		public Collider2D otherCollider { get; internal set; }
	}
}
