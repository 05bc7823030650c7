// Stand-in for UnityEngine.EdgeCollider2D (the Unity engine can't be had here): the box around its points.
namespace UnityEngine
{
	public class EdgeCollider2D : Collider2D
	{
		public Vector2[] points { get; set; } = new[] { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
		internal override Vector2 LocalSize { get { return PolygonCollider2D.SizeOf(points); } }
	}
}
