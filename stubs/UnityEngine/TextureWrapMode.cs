// Stand-in for UnityEngine.TextureWrapMode (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
}
