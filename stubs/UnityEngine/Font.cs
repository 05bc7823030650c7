// Stand-in for UnityEngine.Font (the Unity engine can't be had here): a font asset that renders nothing.
// Text is measured plainly: a full-width character is one font size wide, any other half of it.
namespace UnityEngine
{
	public class Font : Object
	{
		public Material material;

		public Font() { }
		public Font(string name) { this.name = name; }

		public int fontSize { get; internal set; }

		internal static Vector2 Measure(string text, int size, float lineSpacing)
		{
			if (size <= 0) size = 14;
			float width = 0f, lineWidth = 0f;
			int lines = 1;
			foreach (char c in text ?? string.Empty)
			{
				if (c == '\n') { lines++; lineWidth = 0f; continue; }
				lineWidth += c >= 0x2E80 ? size : size * 0.5f;
				if (lineWidth > width) width = lineWidth;
			}
			return new Vector2(width, lines * size * lineSpacing);
		}
	}
}
