// Stand-in for UnityEngine.ThreadPriority (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum ThreadPriority
	{
		Low = 0,
		BelowNormal = 1,
		Normal = 2,
		High = 4
	}
}
