// Stand-in for UnityEngine.Rigidbody2D (the Unity engine can't be had here): state kept, nothing simulated.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float gravityScale { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public bool freezeRotation { get; set; }
		public bool simulated { get; set; } = true;
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
		public float rotation { get { return transform.eulerAngles.z; } set { transform.eulerAngles = new Vector3(0f, 0f, value); } }
		public void MovePosition(Vector2 p) { position = p; }
		public void MoveRotation(float angle) { rotation = angle; }
		public void AddForce(Vector2 force) { velocity += force / mass * Time.fixedDeltaTime; }
	}
}
