// Stand-in for UnityEngine.UI.Scrollbar (the Unity engine can't be had here): a position from 0 to 1 (in steps
// when numberOfSteps > 1) and a handle size; each change of value calls onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Scrollbar : Selectable
	{
		[Serializable]
		public class ScrollEvent : UnityEvent<float> { }

		float _value;
		float _size = 0.2f;
		int _numberOfSteps;

		public ScrollEvent onValueChanged = new ScrollEvent();

		public float size { get { return _size; } set { _size = Mathf.Clamp01(value); } }
		public int numberOfSteps { get { return _numberOfSteps; } set { _numberOfSteps = value; Set(_value); } }

		public float value
		{
			get
			{
				if (_numberOfSteps > 1) return Mathf.Round(_value * (_numberOfSteps - 1)) / (_numberOfSteps - 1);
				return _value;
			}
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
