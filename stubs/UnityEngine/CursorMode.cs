// Stand-in for UnityEngine.CursorMode (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum CursorMode
	{
		Auto = 0,
		ForceSoftware = 1
	}
}
