// Stand-in for UnityEngine.UI.Toggle (the Unity engine can't be had here): an on/off switch; a left click
// or submit flips it, and each change of isOn calls onValueChanged.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		public Graphic graphic;
		public ToggleEvent onValueChanged = new ToggleEvent();

		bool _isOn;

		public bool isOn
		{
			get { return _isOn; }
			set
			{
				if (_isOn == value) return;
				_isOn = value;
				onValueChanged.Invoke(_isOn);
			}
		}

		void Flip()
		{
			if (!IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			Flip();
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			Flip();
		}
	}
}
