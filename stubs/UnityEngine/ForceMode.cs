// Stand-in for UnityEngine.ForceMode (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1,
		VelocityChange = 2
	}
}
