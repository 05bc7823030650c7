/*
 * Sets Unity's global Time.timeScale from a float, which is either a literal or a "*" float
 * variable. ParaParser resolves the value. Init and Active derive an on/off switch from a bool or
 * int state value and apply the scale at that moment when the switch is on. The scale is applied
 * only in Init and Active, so a later change to the variable takes effect at the next Init or
 * Active.
 */
using System;
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 设置TIMESCALE
    /// </summary>
    public class Blue_Action_SET_TIMESCALE : BlueActionBehaviour
    {

        private bool _switch;
        /// <summary>
        /// Private holder for a literal value. A "*" parameter replaces it with the shared
        /// variable, and the variable's value at activation time is applied.
        /// </summary>
        private BlueFloat _blueFloat = new BlueFloat();

        public Blue_Action_SET_TIMESCALE()
            : base()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int value = (int)StateVar.GetValue();
                if (value == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
            if (_switch)
            {
                // For example, 0.5 makes scaled time, and with it Time.deltaTime and Time.time,
                // run at half speed, while 0 halts them. The setting is global and lasts until
                // something sets it again.
                Time.timeScale = _blueFloat.Value;
            }
        }

        public override bool ParaParser(string[] para_array)
        {

            if (para_array.Length != 1)
            {
                Debug.LogError("SET_TIMESCALE|设置时间标度 响应参数个数错误，应该为1个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    var blue_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blue_var.GetType() == typeof(BlueFloat))
                    {
                        _blueFloat = (BlueFloat)blue_var;
                    }
                    else
                    {
                        Debug.LogError("SET_TIMESCALE|设置时间标度 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_TIMESCALE|设置时间标度 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // "0.5" parses to 0.5; non-numeric text throws, and the catch logs it.
                    _blueFloat.Value = float.Parse(para_array[0]);
                }
                catch
                {
                    Debug.LogError("SET_TIMESCALE|设置时间标度 响应传入参数格式错误： " + para_array[0] + "，请重新填写参数！");
                    return false;
                }
            }

            return true;
        }

        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int value = (int)StateVar.GetValue();
                if (value == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
            // Each activation with the switch on applies the value again, reading the shared
            // variable's current value.
            if (_switch)
            {
                Time.timeScale = _blueFloat.Value;
            }
        }

    }
}
