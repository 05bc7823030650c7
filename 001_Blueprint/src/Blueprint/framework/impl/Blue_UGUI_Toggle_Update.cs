/*
 * Forwards a toggle's bool changes straight into a BlueBool with no conversion. Clear strips every
 * onValueChanged listener from the stored toggle and drops it, so a second Clear does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Blueprint.framework.api;

namespace Blueprint.framework.impl
{
    public class Blue_UGUI_Toggle_Update
    {
        private BlueBool _blueVar;
        private Toggle _instance;

        public Blue_UGUI_Toggle_Update(BlueBool blue_var)
        {
            _blueVar = blue_var;
        }

        public void Add(Toggle toggle)
        {
            _instance = toggle;
        }

        public void OnValueChange(bool value)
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
        }
    }
}
