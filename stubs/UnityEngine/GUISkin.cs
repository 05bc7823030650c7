// Stand-in for UnityEngine.GUISkin (the Unity engine can't be had here): a set of GUIStyles kept as state.
// A .guiskin file under Resources lists the skin's custom styles, one name a line. A style set to null becomes
// an empty style (the code sets GUI.skin.label = null after drawing and reads the skin's label again later).
using System;

namespace UnityEngine
{
	[Serializable]
	public class GUISkin : Object
	{
		public Font font;
		GUIStyle m_box = new GUIStyle { name = "box" };
		public GUIStyle box { get { return m_box; } set { m_box = value ?? new GUIStyle { name = "box" }; } }
		GUIStyle m_button = new GUIStyle { name = "button" };
		public GUIStyle button { get { return m_button; } set { m_button = value ?? new GUIStyle { name = "button" }; } }
		GUIStyle m_toggle = new GUIStyle { name = "toggle" };
		public GUIStyle toggle { get { return m_toggle; } set { m_toggle = value ?? new GUIStyle { name = "toggle" }; } }
		GUIStyle m_label = new GUIStyle { name = "label" };
		public GUIStyle label { get { return m_label; } set { m_label = value ?? new GUIStyle { name = "label" }; } }
		GUIStyle m_textField = new GUIStyle { name = "textfield" };
		public GUIStyle textField { get { return m_textField; } set { m_textField = value ?? new GUIStyle { name = "textfield" }; } }
		GUIStyle m_textArea = new GUIStyle { name = "textarea" };
		public GUIStyle textArea { get { return m_textArea; } set { m_textArea = value ?? new GUIStyle { name = "textarea" }; } }
		GUIStyle m_window = new GUIStyle { name = "window" };
		public GUIStyle window { get { return m_window; } set { m_window = value ?? new GUIStyle { name = "window" }; } }
		GUIStyle m_horizontalSlider = new GUIStyle { name = "horizontalslider" };
		public GUIStyle horizontalSlider { get { return m_horizontalSlider; } set { m_horizontalSlider = value ?? new GUIStyle { name = "horizontalslider" }; } }
		GUIStyle m_horizontalSliderThumb = new GUIStyle { name = "horizontalsliderthumb" };
		public GUIStyle horizontalSliderThumb { get { return m_horizontalSliderThumb; } set { m_horizontalSliderThumb = value ?? new GUIStyle { name = "horizontalsliderthumb" }; } }
		GUIStyle m_verticalSlider = new GUIStyle { name = "verticalslider" };
		public GUIStyle verticalSlider { get { return m_verticalSlider; } set { m_verticalSlider = value ?? new GUIStyle { name = "verticalslider" }; } }
		GUIStyle m_verticalSliderThumb = new GUIStyle { name = "verticalsliderthumb" };
		public GUIStyle verticalSliderThumb { get { return m_verticalSliderThumb; } set { m_verticalSliderThumb = value ?? new GUIStyle { name = "verticalsliderthumb" }; } }
		GUIStyle m_horizontalScrollbar = new GUIStyle { name = "horizontalscrollbar" };
		public GUIStyle horizontalScrollbar { get { return m_horizontalScrollbar; } set { m_horizontalScrollbar = value ?? new GUIStyle { name = "horizontalscrollbar" }; } }
		GUIStyle m_verticalScrollbar = new GUIStyle { name = "verticalscrollbar" };
		public GUIStyle verticalScrollbar { get { return m_verticalScrollbar; } set { m_verticalScrollbar = value ?? new GUIStyle { name = "verticalscrollbar" }; } }
		GUIStyle m_scrollView = new GUIStyle { name = "scrollview" };
		public GUIStyle scrollView { get { return m_scrollView; } set { m_scrollView = value ?? new GUIStyle { name = "scrollview" }; } }
		public GUIStyle[] customStyles = new GUIStyle[0];

		/// <summary>
		/// This is a fixed, minimal skin with only a few colours and alignments set, unlike Unity's
		/// built-in skin, which also brings fonts, textures and padding.
		/// </summary>
		internal static GUISkin CreateDefault()
		{
			GUISkin skin = new GUISkin();
			skin.name = "GameSkin";
			skin.label.normal.textColor = Color.white;
			skin.button.normal.textColor = Color.white;
			skin.button.alignment = TextAnchor.MiddleCenter;
			skin.box.alignment = TextAnchor.UpperCenter;
			skin.window.alignment = TextAnchor.UpperCenter;
			skin.label.wordWrap = true;
			return skin;
		}

		/// A skin read from a .guiskin file (Resources): each line of the file names one custom style, in order.
		internal static GUISkin FromText(string text)
		{
			GUISkin skin = CreateDefault();
			string[] lines = (text ?? string.Empty).Replace("\r", string.Empty).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			skin.customStyles = new GUIStyle[lines.Length];
			// Each custom style gets only its name here, while a skin asset in Unity also carries
			// every style's colours, backgrounds and metrics.
			for (int i = 0; i < lines.Length; i++) skin.customStyles[i] = new GUIStyle { name = lines[i].Trim() };
			return skin;
		}

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle style = FindStyle(styleName);
			if (style == null) Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "'");
			// An unknown name gives a fresh empty style here, while Unity logs the warning and
			// returns its shared error style.
			return style ?? new GUIStyle();
		}

		public GUIStyle FindStyle(string styleName)
		{
			// Fewer built-in styles are searched than in Unity, which also has scrollbar thumb and
			// arrow-button styles, so those names are found here only among customStyles.
			foreach (GUIStyle s in new[] { box, button, toggle, label, textField, textArea, window, horizontalSlider, horizontalSliderThumb, verticalSlider, verticalSliderThumb, horizontalScrollbar, verticalScrollbar, scrollView })
				if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			if (customStyles != null)
				foreach (GUIStyle s in customStyles)
					if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			return null;
		}
	}
}
