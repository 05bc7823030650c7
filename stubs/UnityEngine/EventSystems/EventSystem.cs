// Stand-in for UnityEngine.EventSystems.EventSystem (the Unity engine can't be had here): the UI's current
// selection, and the host's entry points:
//   EventSystem.Click(GameObject)        for `ui <object path>`: pointer enter, down, up and click go to
//                                        the handlers of the object (or its nearest parent that has one),
//                                        so a Button runs onClick and a Toggle flips.
//   EventSystem.Type(GameObject, string) for `type <object path> <text>`: sets an InputField's text (then
//                                        onEndEdit), a Dropdown's option, a Slider's/Scrollbar's value or
//                                        a Toggle's isOn.
// Both return false when the object can't take it.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		GameObject _selected;
		bool _selecting;
		static readonly List<GameObject> _hovered = new List<GameObject>();

		public bool alreadySelecting { get { return _selecting; } }

		protected override void OnEnable()
		{
			base.OnEnable();
			if (current == null) current = this;
		}

		protected override void OnDisable()
		{
			if (current == this) current = null;
			base.OnDisable();
		}

		public void SetSelectedGameObject(GameObject selected)
		{
			SetSelectedGameObject(selected, new BaseEventData(this));
		}

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (_selecting || selected == _selected) return;
			_selecting = true;
			GameObject old = _selected;
			_selected = selected;
			Send<IDeselectHandler>(old, h => h.OnDeselect(pointer));
			Send<ISelectHandler>(selected, h => h.OnSelect(pointer));
			_selecting = false;
		}

		/// The host's `ui <object path>`: one left click on the object.
		public static bool Click(GameObject target)
		{
			if (target == null || !target.activeInHierarchy) return false;
			EventSystem es = current;
			PointerEventData data = new PointerEventData(es);
			data.position = new Vector2(target.transform.position.x, target.transform.position.y);
			data.pressPosition = data.position;
			data.button = PointerEventData.InputButton.Left;
			data.clickCount = 1;
			data.clickTime = Time.realtimeSinceStartup;
			data.eligibleForClick = true;
			Camera cam = EventCamera(target);
			data.enterEventCamera = cam;
			data.pressEventCamera = cam;

			// The pointer moves onto the object: exits and enters along both parent chains.
			List<GameObject> chain = new List<GameObject>();
			for (Transform t = target.transform; t != null; t = t.parent) chain.Add(t.gameObject);
			foreach (GameObject old in _hovered.ToArray())
				if (old != null && !chain.Contains(old)) Send<IPointerExitHandler>(old, h => h.OnPointerExit(data));
			foreach (GameObject go in chain)
				if (!_hovered.Contains(go)) Send<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
			_hovered.Clear();
			_hovered.AddRange(chain);
			data.pointerEnter = target;
			data.hovered.AddRange(chain);

			// Press: a press elsewhere drops the selection; the pressed handler may select itself.
			if (es != null && HandlerObject<ISelectHandler>(target) != es._selected) es.SetSelectedGameObject(null, data);
			GameObject press = HandlerObject<IPointerDownHandler>(target);
			if (press != null) Send<IPointerDownHandler>(press, h => h.OnPointerDown(data));
			else press = HandlerObject<IPointerClickHandler>(target);
			data.pointerPress = press;
			data.rawPointerPress = target;
			GameObject drag = HandlerObject<IDragHandler>(target);
			if (drag != null) Send<IInitializePotentialDragHandler>(drag, h => h.OnInitializePotentialDrag(data));

			// Release on the same object: up, then click.
			if (press != null) Send<IPointerUpHandler>(press, h => h.OnPointerUp(data));
			GameObject click = HandlerObject<IPointerClickHandler>(target);
			if (click != null && click == press && data.eligibleForClick) Send<IPointerClickHandler>(click, h => h.OnPointerClick(data));
			data.eligibleForClick = false;
			data.lastPress = press;
			data.pointerPress = null;
			data.rawPointerPress = null;
			return true;
		}

		/// The host's `type <object path> <text>`.
		public static bool Type(GameObject target, string text)
		{
			if (target == null || !target.activeInHierarchy) return false;
			text = text ?? string.Empty;
			InputField field = target.GetComponent<InputField>();
			if (field != null)
			{
				if (!field.IsActive() || !field.IsInteractable() || field.readOnly) return false;
				if (current != null) current.SetSelectedGameObject(target);
				field.ActivateInputField();
				field.text = text;
				field.DeactivateInputField();
				return true;
			}
			Dropdown dropdown = target.GetComponent<Dropdown>();
			if (dropdown != null)
			{
				int index = dropdown.options.FindIndex(o => o.text == text);
				if (index < 0 && !int.TryParse(text, out index)) return false;
				dropdown.value = index;
				return true;
			}
			float number;
			bool isNumber = float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
			Slider slider = target.GetComponent<Slider>();
			if (slider != null && isNumber) { slider.value = number; return true; }
			Scrollbar scrollbar = target.GetComponent<Scrollbar>();
			if (scrollbar != null && isNumber) { scrollbar.value = number; return true; }
			Toggle toggle = target.GetComponent<Toggle>();
			bool on;
			if (toggle != null && bool.TryParse(text, out on)) { toggle.isOn = on; return true; }
			return false;
		}

		/// The camera a canvas above the object renders with (none for an overlay canvas).
		static Camera EventCamera(GameObject target)
		{
			for (Transform t = target.transform; t != null; t = t.parent)
			{
				Canvas canvas = t.GetComponent<Canvas>();
				if (canvas != null) return canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
			}
			return null;
		}

		/// The object itself or its nearest parent with an active handler of this kind.
		static GameObject HandlerObject<T>(GameObject target) where T : class, IEventSystemHandler
		{
			if (target == null) return null;
			for (Transform t = target.transform; t != null; t = t.parent)
				if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
			return null;
		}

		static List<T> Handlers<T>(GameObject go) where T : class, IEventSystemHandler
		{
			List<T> result = new List<T>();
			if (go == null || !go.activeInHierarchy) return result;
			foreach (Component c in go.GetComponents<Component>())
			{
				T handler = c as T;
				if (handler == null) continue;
				Behaviour b = c as Behaviour;
				if (b != null && !b.enabled) continue;
				result.Add(handler);
			}
			return result;
		}

		static void Send<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
		{
			foreach (T handler in Handlers<T>(go)) call(handler);
		}
	}
}
