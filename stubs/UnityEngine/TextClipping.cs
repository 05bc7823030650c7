// Stand-in for UnityEngine.TextClipping (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum TextClipping { Overflow, Clip }
}
