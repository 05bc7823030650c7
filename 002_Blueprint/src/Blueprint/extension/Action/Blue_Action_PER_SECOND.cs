/*
 * Turns a per-second rate into the amount for the current frame. OnUpdate multiplies the rate by
 * Time.deltaTime and stores the product in a shared float variable. ParaParser takes the required
 * "*" output variable and the rate, which is either a literal float or a "*" float variable read
 * again on each update. Init and Active set an on/off switch from a bool or int state value, and
 * Init also computes once immediately when the switch is on.
 */
using System;
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 每秒
    /// </summary>
    public class Blue_Action_PER_SECOND : BlueActionBehaviour
    {

        private bool _switch;
        /// <summary>
        /// ParaParser always replaces this with the shared output variable; the private instance
        /// only fills the field until then.
        /// </summary>
        private BlueFloat _resultFloat = new BlueFloat();
        /// <summary>
        /// Holds a literal rate in its own instance, or is replaced by a shared variable so that
        /// changes to the rate made elsewhere apply on the next update.
        /// </summary>
        private BlueFloat _timeFloat = new BlueFloat();

        public Blue_Action_PER_SECOND()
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
                OnUpdate();
            }
        }

        public override bool ParaParser(string[] para_array)
        {

            if (para_array.Length != 2)
            {
                Debug.LogError("PER_SECOND|每秒时间 响应参数个数错误，应该为2个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    var blue_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blue_var.GetType() == typeof(BlueFloat))
                    {
                        _resultFloat = (BlueFloat)blue_var;
                    }
                    else
                    {
                        Debug.LogError("PER_SECOND|每秒时间 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("PER_SECOND|每秒时间 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("PER_SECOND|每秒时间 响应传入参数格式错误： " + para_array[0] + "，请重新填写参数！");
                return false;
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    var blue_var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (blue_var.GetType() == typeof(BlueFloat))
                    {
                        _timeFloat = (BlueFloat)blue_var;
                    }
                    else
                    {
                        Debug.LogError("PER_SECOND|每秒时间 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("PER_SECOND|每秒时间 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // float.Parse rejects empty or non-numeric text such as "fast", and the catch
                    // reports it as a parse failure.
                    _timeFloat.Value = float.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("PER_SECOND|每秒时间 响应传入参数格式错误： " + para_array[1] + "，，应为float类型，请重新填写参数！");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only flips the switch; OnUpdate writes the next product.
        /// </summary>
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
        }

        public override void OnUpdate()
        {
            if (_switch)
            {
                // For example, a rate of 90 with a 0.02 s frame gives 1.8. Adding the result every
                // frame builds up about 90 per second whatever the frame rate. Because deltaTime
                // is scaled, a time scale of 0 gives 0.
                _resultFloat.Value = _timeFloat.Value * Time.deltaTime;
            }
        }

    }
}
