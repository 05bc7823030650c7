// Stand-in for UnityEngine.UI.Slider (the Unity engine can't be had here): a value kept between its minimum and
// maximum (0 and 1); each change calls onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		float _value;

		public SliderEvent onValueChanged = new SliderEvent();

		public virtual float value
		{
			get { return _value; }
			set { Set(value); }
		}

		void Set(float input)
		{
			float v = Mathf.Clamp01(input);
			if (_value == v) return;
			_value = v;
			onValueChanged.Invoke(v);
		}
	}
}
