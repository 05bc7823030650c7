// Stand-in for UnityEngine.HorizontalWrapMode (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum HorizontalWrapMode { Wrap, Overflow }
}
