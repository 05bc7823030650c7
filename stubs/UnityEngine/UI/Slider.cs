// Stand-in for UnityEngine.UI.Slider (the Unity engine can't be had here): a value kept between minValue and
// maxValue (whole numbers when asked); each change calls onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		float _minValue;
		float _maxValue = 1f;
		bool _wholeNumbers;
		float _value;

		public SliderEvent onValueChanged = new SliderEvent();

		public float minValue { get { return _minValue; } set { _minValue = value; Set(_value); } }
		public float maxValue { get { return _maxValue; } set { _maxValue = value; Set(_value); } }
		public bool wholeNumbers { get { return _wholeNumbers; } set { _wholeNumbers = value; Set(_value); } }

		public virtual float value
		{
			get { return _wholeNumbers ? Mathf.Round(_value) : _value; }
			set { Set(value); }
		}

		public float normalizedValue
		{
			get { return Mathf.Approximately(_minValue, _maxValue) ? 0f : Mathf.InverseLerp(_minValue, _maxValue, value); }
			set { this.value = Mathf.Lerp(_minValue, _maxValue, value); }
		}

		void Set(float input)
		{
			float v = _minValue <= _maxValue ? Mathf.Clamp(input, _minValue, _maxValue) : Mathf.Clamp(input, _maxValue, _minValue);
			if (_wholeNumbers) v = Mathf.Round(v);
			if (_value == v) return;
			_value = v;
			onValueChanged.Invoke(v);
		}
	}
}
