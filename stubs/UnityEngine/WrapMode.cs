// Stand-in for UnityEngine.WrapMode (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
}
