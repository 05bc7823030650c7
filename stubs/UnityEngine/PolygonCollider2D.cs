// Stand-in for UnityEngine.PolygonCollider2D (the Unity engine can't be had here): the box around its points.
namespace UnityEngine
{
	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points { get; set; } = new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
		internal override Vector2 LocalSize { get { return SizeOf(points); } }

		internal static Vector2 SizeOf(Vector2[] pts)
		{
			if (pts == null || pts.Length == 0) return Vector2.zero;
			Vector2 min = pts[0], max = pts[0];
			foreach (Vector2 p in pts) { min = Vector2.Min(min, p); max = Vector2.Max(max, p); }
			return max - min;
		}
	}
}
