// Stand-in for UnityEngine.UI.MaskableGraphic (the Unity engine can't be had here).
namespace UnityEngine.UI
{
	public abstract class MaskableGraphic : Graphic
	{
	}
}
