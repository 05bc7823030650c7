// Stand-in for UnityEngine.TextAlignment (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum TextAlignment { Left, Center, Right }
}
