// Stand-in for UnityEngine.GUIContent (the Unity engine can't be had here): text, image and tooltip of a control.
using System;

namespace UnityEngine
{
	[Serializable]
	public class GUIContent
	{
		public string text = string.Empty;
		public Texture image;
		public string tooltip = string.Empty;

		public static GUIContent none = new GUIContent(string.Empty);

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
		public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
		public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }
		/// <summary>
		/// A null source leaves the content empty in this stub, while Unity reads the source's
		/// fields and throws on null.
		/// </summary>
		public GUIContent(GUIContent src) { if (src != null) { text = src.text; image = src.image; tooltip = src.tooltip; } }
	}
}
