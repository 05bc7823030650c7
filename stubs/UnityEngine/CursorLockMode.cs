// Stand-in for UnityEngine.CursorLockMode (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum CursorLockMode
	{
		None = 0,
		Locked = 1,
		Confined = 2
	}
}
