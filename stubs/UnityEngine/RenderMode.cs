// Stand-in for UnityEngine.RenderMode (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
}
