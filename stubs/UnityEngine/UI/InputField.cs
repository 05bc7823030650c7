// Stand-in for UnityEngine.UI.InputField (the Unity engine can't be had here): an editable text; setting text
// shows it in textComponent and calls onValueChanged; the host's typing (EventSystem.Type) then calls onEndEdit.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class InputField : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		string _text = string.Empty;
		Text _textComponent;

		public Graphic placeholder;
		public int characterLimit;
		public bool readOnly;

		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChanged = new OnChangeEvent();

		public Text textComponent
		{
			get { return _textComponent; }
			set { _textComponent = value; Show(); }
		}

		public bool isFocused { get; private set; }

		public string text
		{
			get { return _text; }
			set
			{
				string v = value ?? string.Empty;
				if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
				if (_text == v) return;
				_text = v;
				Show();
				onValueChanged.Invoke(_text);
			}
		}

		void Show()
		{
			if (_textComponent != null) _textComponent.text = _text;
		}

		public void ActivateInputField()
		{
			// Focus comes at once here and needs no text component or font. Unity's version
			// returns early without a text component that has a font, and takes focus only at the
			// next LateUpdate.
			if (IsActive() && IsInteractable()) isFocused = true;
		}

		public void DeactivateInputField()
		{
			if (!isFocused) return;
			isFocused = false;
			onEndEdit.Invoke(_text);
		}

		public override void OnSelect(BaseEventData eventData)
		{
			base.OnSelect(eventData);
			ActivateInputField();
		}

		public override void OnDeselect(BaseEventData eventData)
		{
			DeactivateInputField();
			base.OnDeselect(eventData);
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left) ActivateInputField();
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			ActivateInputField();
		}
	}
}
