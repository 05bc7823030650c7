// Stand-in for UnityEngine.Rigidbody2D (the Unity engine can't be had here): state kept, nothing simulated.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
	}
}
