// Stand-in for UnityEngine.GUIText (the Unity engine can't be had here): a screen text that draws
// nothing; GetScreenRect measures its text (Font.Measure).
namespace UnityEngine
{
	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public Color color = Color.white;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Vector2 pixelOffset;
		public float lineSpacing = 1f;
		public bool richText = true;
		public Material material;

		public Rect GetScreenRect()
		{
			Vector2 size = Font.Measure(text, fontSize > 0 ? fontSize : (font != null ? font.fontSize : 0), lineSpacing);
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelOffset.x, p.y * Screen.height + pixelOffset.y, size.x, size.y);
		}
	}
}
