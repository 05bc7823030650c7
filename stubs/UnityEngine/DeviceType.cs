// Stand-in for UnityEngine.DeviceType (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum DeviceType { Unknown, Handheld, Console, Desktop }
}
