// Stand-in for UnityEngine.SendMessageOptions (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
