// Stand-in for UnityEngine.UI.Dropdown (the Unity engine can't be had here): a list of options and the chosen
// index; the caption shows the chosen option's text and each change of value calls onValueChanged.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// Keeps the chosen index clamped to the options list (0 when it is empty) and fills the
	/// caption text and image from it; only the value setter calls onValueChanged, while
	/// AddOptions, ClearOptions and the options setter refresh the caption without it.
	/// </summary>
	public class Dropdown : Selectable
	{
		[Serializable]
		public class DropdownEvent : UnityEvent<int> { }

		[Serializable]
		public class OptionData
		{
			public string text;
			public Sprite image;

			public OptionData() { }
			public OptionData(string text) { this.text = text; }
			public OptionData(Sprite image) { this.image = image; }
			public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
		}

		List<OptionData> _options = new List<OptionData>();
		int _value;

		public Text captionText;
		public Image captionImage;
		public DropdownEvent onValueChanged = new DropdownEvent();

		public List<OptionData> options
		{
			get { return _options; }
			set { _options = value ?? new List<OptionData>(); RefreshShownValue(); }
		}

		public int value
		{
			get { return _value; }
			set
			{
				int v = Mathf.Clamp(value, 0, Mathf.Max(0, _options.Count - 1));
				if (_value == v) return;
				_value = v;
				RefreshShownValue();
				onValueChanged.Invoke(_value);
			}
		}

		public void RefreshShownValue()
		{
			OptionData shown = _value >= 0 && _value < _options.Count ? _options[_value] : null;
			if (captionText != null) captionText.text = shown != null ? shown.text ?? string.Empty : string.Empty;
			if (captionImage != null) captionImage.sprite = shown != null ? shown.image : null;
		}

		public void AddOptions(List<OptionData> options) { _options.AddRange(options); RefreshShownValue(); }

		public void AddOptions(List<string> options)
		{
			foreach (string s in options) _options.Add(new OptionData(s));
			RefreshShownValue();
		}

		public void AddOptions(List<Sprite> options)
		{
			foreach (Sprite s in options) _options.Add(new OptionData(s));
			RefreshShownValue();
		}

		public void ClearOptions()
		{
			_options.Clear();
			_value = 0;
			RefreshShownValue();
		}
	}
}
