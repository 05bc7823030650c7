// Stand-in for UnityEngine.Collision2D (the Unity engine can't be had here): what a 2D collision message tells.
namespace UnityEngine
{
	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public Collider2D otherCollider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public ContactPoint2D[] contacts { get; internal set; } = new ContactPoint2D[0];

		internal static Collision2D Between(Collider2D self, Collider2D other)
		{
			Bounds a = self.bounds, b = other.bounds;
			// One contact only, taken from the bounding boxes, not the shapes as in Unity.
			Vector3 p = b.ClosestPoint(a.center);
			Vector2 n = (Vector2)(a.center - p);
			return new Collision2D
			{
				collider = other, otherCollider = self,
				contacts = new[] { new ContactPoint2D { point = p, normal = n.sqrMagnitude > 0f ? n.normalized : Vector2.up, collider = other, otherCollider = self } }
			};
		}
	}
}
