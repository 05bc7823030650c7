// Stand-in for UnityEngine.UI.Text (the Unity engine can't be had here): a UI text that draws nothing;
// its preferred size is measured plainly (Font.Measure).
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		string _text = string.Empty;

		public virtual string text
		{
			get { return _text; }
			set { _text = value ?? string.Empty; }
		}

		public Font font;
		public int fontSize = 14;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public float lineSpacing = 1f;

		public virtual float preferredWidth { get { return Font.Measure(_text, fontSize, lineSpacing).x; } }

		public override string ToString()
		{
			return name + " (Text: " + _text + ")";
		}
	}
}
