// Stand-in for UnityEngine.Collision (the Unity engine can't be had here): what a collision message tells the
// receiver about the other collider.
namespace UnityEngine
{
	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
	}
}
