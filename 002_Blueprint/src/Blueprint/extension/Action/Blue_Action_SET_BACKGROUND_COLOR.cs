/*
 * Sets a chosen camera's background colour while the rule's trigger state is on. ParaParser runs
 * first and finds the camera by object name. It takes the colour in one of two forms: a registered
 * BlueColor variable named after a leading "*", or a literal colour that is converted into the
 * default holder. Init and Active then read StateVar to work out the on/off switch, and write the
 * colour only when the switch is on and a camera was found.
 */
using UnityEngine;
using Blueprint.framework.impl;
using Blueprint.framework.api;
using System;
using Motion.MotionPlatform;

namespace Blueprint.@extension.Action
{
    public class Blue_Action_SET_BACKGROUND_COLOR : BlueActionBehaviour
    {
        private bool _switch;
        private Camera _camera;
        /// <summary>
        /// Holder for a literal colour. ParaParser either overwrites its Value or replaces the
        /// whole field with the object returned by BlueVarManager.
        /// </summary>
        private BlueColor _bgColor = new BlueColor();

        /// <summary>
        /// Registers int and bool as the accepted state types, matching the two branches in Init
        /// and Active.
        /// </summary>
        public Blue_Action_SET_BACKGROUND_COLOR()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        /// <summary>
        /// Reads the trigger state at setup. A bool is used as is, and an int counts as on unless
        /// it is 0 (e.g. 2 gives on, 0 gives off). A state of any other type leaves _switch
        /// unchanged. When on, the colour is applied at once.
        /// </summary>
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
            // The UnityEngine.Object bool conversion is false both for null and for a camera
            // destroyed after parsing.
            if (_switch && _camera)
            {
                _camera.backgroundColor = _bgColor.Value;
            }
        }

        /// <summary>
        /// Expects exactly two parameters: the camera object's name and a colour. It logs and
        /// returns false for a wrong count, a missing object, an object without a Camera, or an
        /// unknown or wrongly typed variable.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("SET_BACKGROUND_COLOR|设置背景颜色 响应参数个数错误，应该为2个参数！");
                return false;
            }
            GameObject obj = GameObjectTools.FindGameObject(para_array[0]);
            if (obj)
            {
                _camera = obj.GetComponent<Camera>();
                if (_camera == null)
                {
                    Debug.LogError("SET_BACKGROUND_COLOR|设置背景颜色 响应中，" + para_array[0] + "，该物体不是Camera相机组件，请查看填写是否正确！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("SET_BACKGROUND_COLOR|设置背景颜色 响应中，" + para_array[0] + "，该物体在场景中无法找到，请查看填写是否正确！");
                return false;
            }
            // A leading "*" means the rest is a registered variable name, e.g. "*bg" looks up
            // "bg".
            if (para_array[1].StartsWith("*"))
            {
                //传入BlueVar
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar v = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    // Uses an exact type comparison, so only a variable whose runtime type is
                    // BlueColor itself is accepted.
                    if (v.GetType() == typeof(BlueColor))
                    {
                        _bgColor = (BlueColor)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    else
                    {
                        Debug.LogError("SET_BACKGROUND_COLOR|设置背景颜色 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Color类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_BACKGROUND_COLOR|设置背景颜色 响应传入参数格式错误： " + para_array[1] + "，系统中没有定义该BlueColor变量！");
                    return false;
                }
            }
            else
            {
                //传入直接的数值
                bool status = true;
                _bgColor.Value = Motion_Compute.ColorConversion(para_array[1], ref status);
                if (!status)
                {
                    Debug.LogError("SET_BACKGROUND_COLOR|设置背景颜色 响应中，" + para_array[1] + "，该颜色参数转化错误，请查看填写格式是否正确！");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs on each trigger with the same switch rule as Init, so repeating the trigger
        /// re-applies the current colour value.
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
            if (_switch && _camera)
            {
                _camera.backgroundColor = _bgColor.Value;
            }
        }
    }
}
