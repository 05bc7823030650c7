// Stand-in for UnityEngine.Rigidbody (the Unity engine can't be had here): its state is kept; nothing is simulated.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; } = true;
		public bool freezeRotation { get; set; }
		public RigidbodyConstraints constraints { get; set; }
	}
}
