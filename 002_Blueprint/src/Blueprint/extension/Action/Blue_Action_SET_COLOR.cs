/*
 * Copies one colour into a colour script variable. ParaParser binds the source, which is a colour
 * variable or a literal converted once at parse time, and requires the destination to be an
 * existing colour variable. Init and Active set the on/off switch from the state value, and
 * OnUpdate does the copy while the switch is on. With a variable source, each update picks up the
 * variable's current value.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using Motion.MotionPlatform;

namespace Blueprint.extension.Action
{
    public class Blue_Action_SET_COLOR : BlueActionBehaviour
    {
        private bool _switch;
        /// <summary>
        /// Destination; after a successful parse it is the bound colour variable.
        /// </summary>
        private BlueColor _changedColor = new BlueColor();
        /// <summary>
        /// Source; either the bound variable or a holder for the parsed literal.
        /// </summary>
        private BlueColor _inputColor = new BlueColor();
        public Blue_Action_SET_COLOR()
        {
            base.AddType(typeof(int));
            base.AddType(typeof(bool));
        }


        /// <summary>
        /// Reads the switch from base.StateVar and, if it is on, performs one copy straight away.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (base.StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)(base.StateVar.GetValue());
            }
            if (base.StateVar.ExpType == typeof(int))
            {
                // Zero means off, and every other int, negatives included, means on.
                int stateValue = (int)(base.StateVar.GetValue());
                if (stateValue == 0)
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

        /// <summary>
        /// Needs exactly two entries, source then destination, and returns false at the first one
        /// that fails.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {

            if (para_array.Length != 2)
            {
                Debug.LogError("SET_COLOR|设置颜色 响应参数个数错误，应该为2个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)) == true)
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (temp.GetType() == typeof(BlueColor))
                    {
                        _inputColor = (BlueColor)temp;
                    }
                    else
                    {
                        Debug.LogError("SET_COLOR|设置颜色 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Color类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_COLOR|设置颜色 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // ret starts true, and only ColorConversion can set it false to reject the text.
                bool ret = true;
                _inputColor.Value = Motion_Compute.ColorConversion(para_array[0], ref ret);
                if (ret == false)
                {
                    Debug.LogError("SET_COLOR|设置颜色 响应传入Color参数格式错误： " + para_array[0] + "，请检查相关变量！");
                    return false;
                }
            }


            // The destination has no literal form; text without '*' is rejected.
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)) == true)
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (temp.GetType() == typeof(BlueColor))
                    {
                        _changedColor = (BlueColor)temp;
                    }
                    else
                    {
                        Debug.LogError("SET_COLOR|设置颜色 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Color类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_COLOR|设置颜色 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("SET_COLOR|设置颜色 响应传入参数格式错误： " + para_array[1] + "，应为BlueColor类型参数，当前参数不符合，请检查！");
                return false;
            }


            return true;
        }

        /// <summary>
        /// Changes the switch only; no copy happens here.
        /// </summary>
        public override void Active()
        {
            if (base.StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)(base.StateVar.GetValue());
            }
            if (base.StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)(base.StateVar.GetValue());
                if (stateValue == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
        }

        /// <summary>
        /// Assigns the source Value to the destination on each call while the switch is on. When it
        /// is off, the destination keeps its last colour.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                _changedColor.Value = _inputColor.Value;
            }
        }
    }
}
