// Stand-in for UnityEngine.GUI (the Unity engine can't be had here): the immediate-mode controls
// draw nothing. A button, toggle or toolbar reports a click when the host clicked a control with its
// text (GUIInput.PendingClick), a text field returns what the host typed into it (GUIInput), else the
// value passed in; Window runs its function; the rest keep the state the code reads back.
namespace UnityEngine
{
	public class GUI
	{
		public delegate void WindowFunction(int id);

		static GUISkin _skin;
		static GUISkin _defaultSkin;

		public static GUISkin skin
		{
			get { if (_skin == null) { if (_defaultSkin == null) _defaultSkin = GUISkin.CreateDefault(); _skin = _defaultSkin; } return _skin; }
			set { _skin = value; }
		}

		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static Color contentColor = Color.white;
		public static int depth;
		/// <summary>
		/// Only stored: a click from the host still counts when this is false, whereas Unity's
		/// disabled controls ignore input.
		/// </summary>
		public static bool enabled = true;
		public static bool changed;
		/// <summary>
		/// No control here ever sets this, so it holds only what code assigns; Unity fills it with
		/// the tooltip of the control under the mouse.
		/// </summary>
		public static string tooltip = string.Empty;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// Back to the defaults (EngineLoop.Reset).
		internal static void ResetState()
		{
			_skin = null;
			color = backgroundColor = contentColor = Color.white;
			depth = 0;
			enabled = true;
			changed = false;
			tooltip = string.Empty;
			matrix = Matrix4x4.identity;
		}

		// Label, Box, DrawTexture: nothing to draw.
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, Texture image) { }
		public static void Label(Rect position, GUIContent content) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, Texture image, GUIStyle style) { }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { }

		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, Texture image) { }
		public static void Box(Rect position, GUIContent content) { }
		public static void Box(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, Texture image, GUIStyle style) { }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { }

		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }

		// Buttons: true when the host clicked a control with this text.
		public static bool Button(Rect position, string text) { return GUIInput.TakeClick(text); }
		public static bool Button(Rect position, Texture image) { return image != null && GUIInput.TakeClick(image.name); }
		public static bool Button(Rect position, GUIContent content) { return GUIInput.TakeClick(content); }
		public static bool Button(Rect position, string text, GUIStyle style) { return GUIInput.TakeClick(text, style); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return image != null && GUIInput.TakeClick(image.name); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return GUIInput.TakeClick(content, style); }

		/// <summary>
		/// Reports a click once through GUIInput.TakeClick, as Button does; Unity's RepeatButton
		/// returns true on every frame the button is held down.
		/// </summary>
		public static bool RepeatButton(Rect position, string text) { return GUIInput.TakeClick(text); }
		public static bool RepeatButton(Rect position, Texture image) { return image != null && GUIInput.TakeClick(image.name); }
		public static bool RepeatButton(Rect position, GUIContent content) { return GUIInput.TakeClick(content); }
		public static bool RepeatButton(Rect position, string text, GUIStyle style) { return GUIInput.TakeClick(text, style); }
		public static bool RepeatButton(Rect position, Texture image, GUIStyle style) { return image != null && GUIInput.TakeClick(image.name); }
		public static bool RepeatButton(Rect position, GUIContent content, GUIStyle style) { return GUIInput.TakeClick(content, style); }

		// Toggle: flips when clicked.
		public static bool Toggle(Rect position, bool value, string text) { return Flip(value, GUIInput.TakeClick(text)); }
		public static bool Toggle(Rect position, bool value, Texture image) { return Flip(value, image != null && GUIInput.TakeClick(image.name)); }
		public static bool Toggle(Rect position, bool value, GUIContent content) { return Flip(value, GUIInput.TakeClick(content)); }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Flip(value, GUIInput.TakeClick(text, style)); }
		public static bool Toggle(Rect position, bool value, Texture image, GUIStyle style) { return Flip(value, image != null && GUIInput.TakeClick(image.name)); }
		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style) { return Flip(value, GUIInput.TakeClick(content, style)); }

		static bool Flip(bool value, bool clicked)
		{
			if (!clicked) return value;
			changed = true;
			return !value;
		}

		// Toolbar: the clicked entry becomes the selection.
		public static int Toolbar(Rect position, int selected, string[] texts) { return Select(selected, GUIInput.TakeClick(texts)); }
		public static int Toolbar(Rect position, int selected, string[] texts, GUIStyle style) { return Select(selected, GUIInput.TakeClick(texts)); }
		public static int Toolbar(Rect position, int selected, Texture[] images) { return Select(selected, GUIInput.TakeClick(Names(images))); }
		public static int Toolbar(Rect position, int selected, Texture[] images, GUIStyle style) { return Select(selected, GUIInput.TakeClick(Names(images))); }
		public static int Toolbar(Rect position, int selected, GUIContent[] contents) { return Select(selected, TakeClick(contents)); }
		public static int Toolbar(Rect position, int selected, GUIContent[] contents, GUIStyle style) { return Select(selected, TakeClick(contents)); }

		static int Select(int selected, int clicked)
		{
			if (clicked < 0) return selected;
			if (clicked != selected) changed = true;
			return clicked;
		}

		static string[] Names(Texture[] images)
		{
			if (images == null) return null;
			string[] names = new string[images.Length];
			for (int i = 0; i < images.Length; i++) names[i] = images[i] != null ? images[i].name : null;
			return names;
		}

		static int TakeClick(GUIContent[] contents)
		{
			if (contents == null) return -1;
			for (int i = 0; i < contents.Length; i++)
				if (GUIInput.TakeClick(contents[i])) return i;
			return -1;
		}

		// Text fields: the host's typing, else the value passed in, cut to maxLength.
		public static string TextField(Rect position, string text) { return GUIInput.TakeText(text); }
		/// <summary>
		/// Unity sets GUI.changed when the text is edited, but these fields never set it, even when
		/// the host typed new text.
		/// </summary>
		public static string TextField(Rect position, string text, int maxLength) { return Cut(GUIInput.TakeText(text), maxLength); }
		public static string TextField(Rect position, string text, GUIStyle style) { return GUIInput.TakeText(text); }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return Cut(GUIInput.TakeText(text), maxLength); }

		public static string TextArea(Rect position, string text) { return GUIInput.TakeText(text); }
		public static string TextArea(Rect position, string text, int maxLength) { return Cut(GUIInput.TakeText(text), maxLength); }
		public static string TextArea(Rect position, string text, GUIStyle style) { return GUIInput.TakeText(text); }
		public static string TextArea(Rect position, string text, int maxLength, GUIStyle style) { return Cut(GUIInput.TakeText(text), maxLength); }

		public static string PasswordField(Rect position, string password, char maskChar) { return GUIInput.TakeText(password); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength) { return Cut(GUIInput.TakeText(password), maxLength); }
		public static string PasswordField(Rect position, string password, char maskChar, GUIStyle style) { return GUIInput.TakeText(password); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style) { return Cut(GUIInput.TakeText(password), maxLength); }

		static string Cut(string text, int maxLength)
		{
			if (text != null && maxLength > 0 && text.Length > maxLength) return text.Substring(0, maxLength);
			return text;
		}

		// Sliders: nobody drags them, so the value stays.
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb) { return value; }
		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) { return value; }
		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue, GUIStyle slider, GUIStyle thumb) { return value; }

		// Windows run their function with their id.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return RunWindow(id, clientRect, func); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image) { return RunWindow(id, clientRect, func); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { return RunWindow(id, clientRect, func); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return RunWindow(id, clientRect, func); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image, GUIStyle style) { return RunWindow(id, clientRect, func); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content, GUIStyle style) { return RunWindow(id, clientRect, func); }

		/// <summary>
		/// Calls the function at once, inside the Window call, and returns the rect unchanged;
		/// Unity runs window functions later in the GUI pass and returns the rect as moved by
		/// dragging.
		/// </summary>
		static Rect RunWindow(int id, Rect clientRect, WindowFunction func)
		{
			if (func != null) func(id);
			return clientRect;
		}

		/// <summary>
		/// Does nothing, so a window never moves; in Unity this lets the user drag the window.
		/// </summary>
		public static void DragWindow() { }
		public static void DragWindow(Rect position) { }
		public static void BringWindowToFront(int windowID) { }
		public static void BringWindowToBack(int windowID) { }

		// Scroll views and groups keep the position the code passes.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar) { return scrollPosition; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void EndScrollView(bool handleScrollWheel) { }

		/// <summary>
		/// Groups shift nothing here; in Unity, controls inside a group are placed relative to it
		/// and clipped to it.
		/// </summary>
		public static void BeginGroup(Rect position) { }
		public static void BeginGroup(Rect position, string text) { }
		public static void BeginGroup(Rect position, GUIStyle style) { }
		public static void BeginGroup(Rect position, string text, GUIStyle style) { }
		public static void EndGroup() { }
	}
}
