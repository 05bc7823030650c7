// Stand-in for UnityEngine.Input (the Unity engine can't be had here): whatever the host's commands or a test set.
// Setters: SetKeyDown (pressed this frame, released the next), HoldKey/ReleaseKey, SetMouseButton(button, down),
// ClickMouse(button) (pressed this frame, released the next), mousePosition (settable), SetAxis,
// inputString. "Down"/"Up" states last one frame; EngineLoop ends them after each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>(), s_Tapped = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		static readonly HashSet<string> s_ButtonsHeld = new HashSet<string>();
		static readonly List<Touch> s_Touches = new List<Touch>();
		static Vector3 s_MousePosition;

		public static Vector3 mousePosition { get { return s_MousePosition; } set { s_MousePosition = value; } }
		public static Vector2 mouseScrollDelta { get; set; }
		public static string inputString { get; set; } = "";

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		public static float GetAxis(string axisName)
		{
			float v;
			if (s_Axes.TryGetValue(axisName, out v)) return v;
			switch (axisName)
			{
				// Unity's GetAxis eases the value toward its target using the Input Manager's
				// sensitivity and gravity. This stub jumps straight to -1, 0 or 1 from the held
				// arrow and WASD keys, as a raw reading would.
				case "Horizontal": return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
				case "Vertical": return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
				case "Mouse ScrollWheel": return mouseScrollDelta.y;
			}
			// Unity throws an ArgumentException for an axis that is not set up in the Input
			// Manager. This stub returns 0 for any such name.
			return 0f;
		}
		/// <summary>
		/// Unity maps a button name to keys set up in the Input Manager and throws for an undefined
		/// name. This stub only checks s_ButtonsHeld and gives false for any other name.
		/// </summary>
		public static bool GetButton(string buttonName) { return s_ButtonsHeld.Contains(buttonName); }

		public static int touchCount { get { return s_Touches.Count; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }

		// ---- setters for the host and tests
		public static void SetKeyDown(KeyCode key) { s_Down.Add(key); s_Held.Add(key); s_Tapped.Add(key); }
		public static void HoldKey(KeyCode key) { if (s_Held.Add(key)) s_Down.Add(key); }
		public static void ReleaseKey(KeyCode key) { if (s_Held.Remove(key)) s_Up.Add(key); s_Tapped.Remove(key); }
		public static void SetMouseButton(int button, bool down) { if (down) HoldKey(KeyCode.Mouse0 + button); else ReleaseKey(KeyCode.Mouse0 + button); }
		public static void ClickMouse(int button) { SetKeyDown(KeyCode.Mouse0 + button); }
		public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }

		// the key a name like "a", "space", "left ctrl", "[1]" or a KeyCode name stands for
		public static KeyCode KeyFromName(string name)
		{
			if (string.IsNullOrEmpty(name)) return KeyCode.None;
			KeyCode k;
			if (Enum.TryParse(name, true, out k)) return k;
			string n = name.ToLowerInvariant();
			if (n.Length == 1)
			{
				char c = n[0];
				if (c >= 'a' && c <= 'z') return KeyCode.A + (c - 'a');
				if (c >= '0' && c <= '9') return KeyCode.Alpha0 + (c - '0');
				if (c >= ' ' && c < 127) return (KeyCode)c;
			}
			if (n.Length == 3 && n[0] == '[' && n[2] == ']' && n[1] >= '0' && n[1] <= '9') return KeyCode.Keypad0 + (n[1] - '0');
			switch (n)
			{
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "left shift": return KeyCode.LeftShift;
				case "right shift": return KeyCode.RightShift;
				case "left alt": return KeyCode.LeftAlt;
				case "right alt": return KeyCode.RightAlt;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "enter": return KeyCode.Return;
				case "esc": return KeyCode.Escape;
				case "page up": return KeyCode.PageUp;
				case "page down": return KeyCode.PageDown;
				case "mouse 0": return KeyCode.Mouse0;
				case "mouse 1": return KeyCode.Mouse1;
				case "mouse 2": return KeyCode.Mouse2;
			}
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		internal static void EndFrame()
		{
			s_Down.Clear();
			s_Up.Clear();
			foreach (KeyCode k in s_Tapped) if (s_Held.Remove(k)) s_Up.Add(k);
			s_Tapped.Clear();
			mouseScrollDelta = Vector2.zero;
			inputString = "";
		}

		internal static void Reset()
		{
			s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_Tapped.Clear();
			s_Axes.Clear(); s_ButtonsHeld.Clear(); s_Touches.Clear();
			s_MousePosition = Vector3.zero;
			mouseScrollDelta = Vector2.zero;
			inputString = "";
		}
	}
}
