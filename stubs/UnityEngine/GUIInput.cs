// Stand-in (the Unity engine can't be had here): the host's IMGUI input, read by GUI's controls.
// The host: `gui <text>` sets GUIInput.PendingClick = text (a control without text answers to its
// style's name or its background picture's name); typing into an IMGUI text field calls
// GUIInput.Type(key, text), where key is the field's current text or "#n" (its 0-based order among the
// text fields of the frame's OnGUI calls). Whatever is pending when a frame's OnGUI calls begin is taken
// by the first matching control of that frame; what no control took is dropped when they end.
// Several controls answering to one name (textless buttons sharing a picture): `gui <name>#k` clicks the
// k-th of them (1-based) in the order the frame's OnGUI calls draw them.
// It uses EngineLoop's IMGUI hooks (BeforeGUI, BeforeGUIPass, AfterGUI), set when this class is first
// touched (EngineLoop.Reset, the host's PendingClick/Type, or the first read of Event.current).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUIInput
	{
		/// Text of the control the host clicked (`gui <text>`), or null.
		public static string PendingClick;

		/// Texts the host typed, by field key (current text or "#n").
		public static readonly Dictionary<string, string> PendingText = new Dictionary<string, string>();

		static bool _inGUI;
		static string _click;
		static readonly Dictionary<string, string> _typed = new Dictionary<string, string>();
		static int _fieldIndex;
		static int _nameIndex;
		static Event _frameEvent = new Event();

		static GUIInput()
		{
			EngineLoop.BeforeGUI += BeginGUI;
			EngineLoop.BeforeGUIPass += BeginPass;
			EngineLoop.AfterGUI += EndGUI;
		}

		/// Touching the class sets the hooks (Event.current does so on its first read).
		internal static void EnsureHooks() { }

		public static void Type(string key, string text)
		{
			PendingText[key ?? string.Empty] = text ?? string.Empty;
		}

		/// Forgets all pending input (EngineLoop.Reset).
		public static void Reset()
		{
			PendingClick = null;
			PendingText.Clear();
			EndGUI();
			GUI.ResetState();
			Event.current = new Event();
		}

		/// Arms the pending input for this frame's OnGUI calls and reads the frame's event from Input.
		static void BeginGUI()
		{
			_inGUI = true;
			_click = PendingClick;
			PendingClick = null;
			_typed.Clear();
			foreach (KeyValuePair<string, string> kv in PendingText) _typed[kv.Key] = kv.Value;
			PendingText.Clear();
			_frameEvent = Event.FromInput();
		}

		static void BeginPass(int pass)
		{
			_fieldIndex = 0;
			_nameIndex = 0;
			GUI.changed = false;
			Event.current = new Event(_frameEvent);
		}

		static void EndGUI()
		{
			_inGUI = false;
			_click = null;
			_typed.Clear();
		}

		/// True (once) when the armed click names this text.
		internal static bool TakeClick(string text)
		{
			if (!_inGUI || _click == null || !GUI.enabled || text == null) return false;
			if (!string.Equals(_click.Trim(), text.Trim(), StringComparison.Ordinal) && !TakeNth(text)) return false;
			_click = null;
			return true;
		}

		/// "name#k": true at the k-th control answering to name in this pass.
		static bool TakeNth(string text)
		{
			int hash = _click.LastIndexOf('#');
			int k;
			if (hash <= 0 || !int.TryParse(_click.Substring(hash + 1), out k)) return false;
			if (text.Length == 0 || !string.Equals(_click.Substring(0, hash).Trim(), text.Trim(), StringComparison.Ordinal)) return false;
			return ++_nameIndex == k;
		}

		/// A control without text is named by its style: the style's name or its background picture's name.
		internal static bool TakeClick(string text, GUIStyle style)
		{
			if (TakeClick(text)) return true;
			if (!string.IsNullOrEmpty(text) || style == null) return false;
			if (!string.IsNullOrEmpty(style.name) && TakeClick(style.name)) return true;
			return style.normal.background != null && !string.IsNullOrEmpty(style.normal.background.name) && TakeClick(style.normal.background.name);
		}

		internal static bool TakeClick(GUIContent content, GUIStyle style)
		{
			if (TakeClick(content)) return true;
			return content != null && string.IsNullOrEmpty(content.text) && content.image == null && TakeClick(string.Empty, style);
		}

		internal static bool TakeClick(GUIContent content)
		{
			if (content == null) return false;
			if (TakeClick(content.text)) return true;
			if (!string.IsNullOrEmpty(content.tooltip) && TakeClick(content.tooltip)) return true;
			return content.image != null && TakeClick(content.image.name);
		}

		/// Index of the first of these texts the armed click names, or -1.
		internal static int TakeClick(string[] texts)
		{
			if (texts == null) return -1;
			for (int i = 0; i < texts.Length; i++)
				if (TakeClick(texts[i])) return i;
			return -1;
		}

		/// What the host typed into this text field, or its own value.
		internal static string TakeText(string value)
		{
			string key = "#" + (_fieldIndex++);
			string own = value ?? string.Empty;
			string typed;
			if (!_inGUI || !GUI.enabled) return value;
			if (!_typed.TryGetValue(key, out typed) && !_typed.TryGetValue(own, out typed)) return value;
			_typed.Remove(key);
			_typed.Remove(own);
			GUI.changed = true;
			return typed;
		}
	}
}
