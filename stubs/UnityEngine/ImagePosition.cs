// Stand-in for UnityEngine.ImagePosition (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }
}
