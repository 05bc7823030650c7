// Stand-in for UnityEngine.Space (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}
}
