// Stand-in for UnityEngine.TextMesh (the Unity engine can't be had here): a 3D text that draws nothing.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public Color color = Color.white;
		public TextAnchor anchor;
		public TextAlignment alignment;
	}
}
