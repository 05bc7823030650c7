/*
 * Forwards float changes from a slider, a scrollbar or both into one BlueFloat, so the two
 * controls share a single value. Add only stores each control. Clear removes every onValueChanged
 * listener from whichever controls were stored and nulls them, so a repeated call skips them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Blueprint.framework.impl
{
    public class Blue_UGUI_Slider_Update
    {
        private BlueFloat _blueVar;
        private Slider _slider;
        private Scrollbar _scrollbar;

        public Blue_UGUI_Slider_Update(BlueFloat blue_var)
        {
            _blueVar = blue_var;
        }

        public void Add(Slider slider)
        {
            _slider = slider;
        }

        public void Add(Scrollbar scrollbar)
        {
            _scrollbar = scrollbar;
        }

        public void OnValueChange(float value)
        {
            _blueVar.SetValue(value);
        }

        public void Clear()
        {
            if (_slider != null)
            {
                _slider.onValueChanged.RemoveAllListeners();
                _slider = null;
            }

            if (_scrollbar != null)
            {
                _scrollbar.onValueChanged.RemoveAllListeners();
                _scrollbar = null;
            }
        }
    }
}
