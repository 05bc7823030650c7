// Stand-in for UnityEngine.VerticalWrapMode (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum VerticalWrapMode { Truncate, Overflow }
}
