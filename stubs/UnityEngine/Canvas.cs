// Stand-in for UnityEngine.Canvas (the Unity engine can't be had here): root of a UI tree, keeping its settings.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
		public Camera worldCamera;
	}
}
