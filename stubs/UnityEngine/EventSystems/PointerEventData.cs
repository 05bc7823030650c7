// Stand-in for UnityEngine.EventSystems.PointerEventData (the Unity engine can't be had here): a pointer event;
// EventSystem.Click fills it for the object the host clicks.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public Vector2 position { get; set; }
		public Vector2 pressPosition { get; set; }
		public InputButton button { get; set; }
		public int clickCount { get; set; }
		public float clickTime { get; set; }
		public bool eligibleForClick { get; set; }
		public GameObject pointerEnter { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject rawPointerPress { get; set; }
		public GameObject lastPress { get; set; }
		public List<GameObject> hovered = new List<GameObject>();
		public Camera enterEventCamera { get; set; }
		public Camera pressEventCamera { get; set; }

		public override string ToString()
		{
			return "<b>Position</b>: " + position + "\n<b>button</b>: " + button + "\n<b>pointerPress</b>: " + pointerPress;
		}
	}
}
