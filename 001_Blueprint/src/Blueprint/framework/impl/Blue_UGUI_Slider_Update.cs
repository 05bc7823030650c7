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
        private Slider _instance;
        private Scrollbar _instance2;

        public Blue_UGUI_Slider_Update(BlueFloat blue_var)
        {
            _blueVar = blue_var;
        }

        public void Add(Slider slider)
        {
            _instance = slider;
        }

        public void Add(Scrollbar slider)
        {
            _instance2 = slider;
        }

        public void OnValueChange(float value)
        {
            _blueVar.SetValue(value);
        }

        public void Clear()
        {
            if (_instance != null)
            {
                _instance.onValueChanged.RemoveAllListeners();
                _instance = null;
            }

            if (_instance2 != null)
            {
                _instance2.onValueChanged.RemoveAllListeners();
                _instance2 = null;
            }
        }
    }
}
