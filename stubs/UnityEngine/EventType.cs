// Stand-in for UnityEngine.EventType (the Unity engine can't be had here): kinds of IMGUI events,
// with the lower-case spellings the code also uses.
namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		MouseMove = 2,
		MouseDrag = 3,
		KeyDown = 4,
		KeyUp = 5,
		ScrollWheel = 6,
		Repaint = 7,
		Layout = 8,
		Ignore = 11,
		Used = 12,

		mouseDown = MouseDown,
		mouseUp = MouseUp,
		mouseMove = MouseMove,
		mouseDrag = MouseDrag,
		keyDown = KeyDown,
		keyUp = KeyUp,
		scrollWheel = ScrollWheel,
		repaint = Repaint,
		layout = Layout,
		ignore = Ignore,
		used = Used
	}
}
