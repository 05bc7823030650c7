// Stand-in for UnityEngine.CircleCollider2D (the Unity engine can't be had here): the box around the circle.
namespace UnityEngine
{
	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		internal override Vector2 LocalSize { get { return new Vector2(2f * radius, 2f * radius); } }
	}
}
