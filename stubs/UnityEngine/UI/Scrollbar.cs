// Stand-in for UnityEngine.UI.Scrollbar (the Unity engine can't be had here): a position from 0 to 1; each
// change of value calls onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Scrollbar : Selectable
	{
		[Serializable]
		public class ScrollEvent : UnityEvent<float> { }

		float _value;

		public ScrollEvent onValueChanged = new ScrollEvent();

		public float value
		{
			get { return _value; }
			set { Set(value); }
		}

		void Set(float input)
		{
			float old = value;
			_value = Mathf.Clamp01(input);
			if (value != old) onValueChanged.Invoke(value);
		}
	}
}
