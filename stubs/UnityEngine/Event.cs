// Stand-in for UnityEngine.Event (the Unity engine can't be had here): the IMGUI event of the current
// OnGUI pass. GUIInput.BeginPass builds it from this frame's Input (mouse press/release, keys, wheel,
// drag); a pass with no input is a Repaint. A mouse press soon after one of the same button at the same
// place counts one more click (clickCount 2 for a double click).
using System;

namespace UnityEngine
{
	public class Event
	{
		public EventType type = EventType.Repaint;
		public EventType rawType = EventType.Repaint;
		public int button;
		public Vector2 mousePosition;
		public Vector2 delta;
		public KeyCode keyCode = KeyCode.None;
		public char character;
		public int clickCount;
		public bool shift;
		public bool control;
		public bool alt;
		public bool command;
		public string commandName = string.Empty;

		static Event _current = new Event();
		static Vector2 _lastMouse;
		static KeyCode[] _keys;
		// the last mouse press: a press of the same button within 0.3 s and 4 pixels of it counts one more click
		static int _clickButton = -1;
		static float _clickTime;
		static Vector2 _clickPosition;
		static int _clicks;

		static Event()
		{
			EngineLoop.OnReset += () => _clickButton = -1;
		}

		public static Event current
		{
			get { GUIInput.EnsureHooks(); return _current; }
			set { _current = value ?? new Event(); }
		}

		public Event() { }

		public Event(Event other)
		{
			if (other == null) return;
			type = other.type; rawType = other.rawType; button = other.button; mousePosition = other.mousePosition;
			delta = other.delta; keyCode = other.keyCode; character = other.character; clickCount = other.clickCount;
			shift = other.shift; control = other.control; alt = other.alt; command = other.command; commandName = other.commandName;
		}

		public bool isMouse
		{
			get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag; }
		}

		/// The event of this frame's input: GUI coordinates run from the top of the screen.
		internal static Event FromInput()
		{
			Event e = new Event();
			Vector3 mouse = Input.mousePosition;
			e.mousePosition = new Vector2(mouse.x, Screen.height - mouse.y);
			e.delta = e.mousePosition - _lastMouse;
			_lastMouse = e.mousePosition;
			e.shift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
			e.control = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
			e.alt = Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt);

			for (int b = 0; b < 3; b++)
				if (Input.GetMouseButtonDown(b)) { e.Set(EventType.MouseDown); e.button = b; e.clickCount = Clicks(b, e.mousePosition); return e; }
			for (int b = 0; b < 3; b++)
				if (Input.GetMouseButtonUp(b)) { e.Set(EventType.MouseUp); e.button = b; e.clickCount = b == _clickButton ? _clicks : 1; return e; }
			if (_keys == null) _keys = (KeyCode[])Enum.GetValues(typeof(KeyCode));
			foreach (KeyCode k in _keys)
				if (k != KeyCode.None && k < KeyCode.Mouse0 && Input.GetKeyDown(k)) { e.Set(EventType.KeyDown); e.keyCode = k; e.character = Character(k); return e; }
			foreach (KeyCode k in _keys)
				if (k != KeyCode.None && k < KeyCode.Mouse0 && Input.GetKeyUp(k)) { e.Set(EventType.KeyUp); e.keyCode = k; return e; }
			float wheel = Input.GetAxis("Mouse ScrollWheel");
			if (wheel != 0f) { e.Set(EventType.ScrollWheel); e.delta = new Vector2(0f, -wheel * 3f); return e; }
			if (e.delta != Vector2.zero)
			{
				for (int b = 0; b < 3; b++)
					if (Input.GetMouseButton(b)) { e.Set(EventType.MouseDrag); e.button = b; return e; }
				e.Set(EventType.MouseMove);
				return e;
			}
			e.Set(EventType.Repaint);
			return e;
		}

		static int Clicks(int button, Vector2 position)
		{
			float t = Time.time;
			if (button == _clickButton && t >= _clickTime && t - _clickTime <= 0.3f && (position - _clickPosition).magnitude <= 4f)
				_clicks++;
			else
				_clicks = 1;
			_clickButton = button;
			_clickTime = t;
			_clickPosition = position;
			return _clicks;
		}

		void Set(EventType t)
		{
			type = t;
			rawType = t;
		}

		static char Character(KeyCode k)
		{
			if (k >= KeyCode.A && k <= KeyCode.Z) return (char)('a' + (k - KeyCode.A));
			if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) return (char)('0' + (k - KeyCode.Alpha0));
			if (k == KeyCode.Space) return ' ';
			if (k == KeyCode.Return) return '\n';
			return '\0';
		}

		public override string ToString()
		{
			return "Event:" + type;
		}
	}
}
