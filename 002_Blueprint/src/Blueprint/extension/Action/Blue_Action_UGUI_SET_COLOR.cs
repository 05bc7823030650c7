/*
 * Tints a UI Graphic, such as an Image or Text, with a stored colour while an on/off state is set.
 * ParaParser finds the target object and the colour, each from a "*name" BlueVar or from a
 * literal. Init reads the state and applies the colour once if it is on; Active only refreshes the
 * flag; OnUpdate writes the colour on every call while it is on. Shared variables are kept by
 * reference, so OnUpdate follows later changes to either the colour variable or the object
 * variable.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Motion.MotionPlatform;

namespace Blueprint.extension.Action
{
    public class Blue_Action_UGUI_SET_COLOR : BlueActionBehaviour
    {
        /// <summary>
        /// Set from an int or bool state; a nonzero int counts as on.
        /// </summary>
        private bool _switch = false;
        private BlueColor _blueColor = new BlueColor();

        /// <summary>
        /// Holds the target object; replaced by the caller's BlueGameObject when the first argument
        /// is "*name".
        /// </summary>
        private BlueGameObject _imageObj = new BlueGameObject();

        public Blue_Action_UGUI_SET_COLOR()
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
                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }

            // Applies right away, so the colour is correct at start-up.
            if (_switch)
                OnUpdate();
        }

        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError(" UGUI_SET_COLOR|设置UGUI颜色 响应参数个数错误，应该为2个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blueObj = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blueObj.GetType() == typeof(BlueGameObject))
                    {
                        _imageObj = (BlueGameObject)blueObj;
                        // The variable may exist but not hold an object yet; that case is rejected
                        // here.
                        if (!_imageObj.Value)
                        {
                            Debug.LogError("UGUI_SET_COLOR|设置UGUI颜色 响应传入参数格式错误： " + para_array[0] + "，该物体未设置具体赋值，其值为Null！");
                            return false;
                        }
                        // Graphic is the UI base class shared by Image and Text, so either one
                        // passes this check.
                        if(!_imageObj.Value.GetComponent<Graphic>())
                        {
                            Debug.LogError("UGUI_SET_COLOR|设置UGUI颜色 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Image或Text组件！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(" UGUI_SET_COLOR|设置UGUI颜色 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError(" UGUI_SET_COLOR|设置UGUI颜色 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else
            {
                // A plain name is looked up in the scene, and the same null and Graphic checks
                // follow.
                _imageObj = (BlueGameObject)UGUITools.Find(para_array[0]);
                if (!_imageObj.Value)
                {
                    Debug.LogError("UGUI_SET_COLOR|设置UGUI颜色 响应传入参数格式错误： " + para_array[0] + "，该物体未设置具体赋值，其值为Null！");
                    return false;
                }
                if (!_imageObj.Value.GetComponent<Graphic>())
                {
                    Debug.LogError("UGUI_SET_COLOR|设置UGUI颜色 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Image或Text组件！");
                    return false;
                }

            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar blueColor = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (blueColor.GetType() == typeof(BlueColor))
                    {
                        // Kept by reference, so OnUpdate picks up later changes to that colour
                        // variable.
                        _blueColor = (BlueColor)blueColor;
                    }
                    else
                    {
                        Debug.LogError(" UGUI_SET_COLOR|设置UGUI颜色 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Color类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError(" UGUI_SET_COLOR|设置UGUI颜色 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else
            {
                // Starts true; a false flag after the conversion means the text was not read as a
                // colour.
                bool canConversion=true;
                // Writes into this behaviour's own BlueColor instance, which is linked to no
                // outside variable.
                _blueColor.Value = Motion_Compute.ColorConversion(para_array[1],ref canConversion);

                if (!canConversion)
                {
                    Debug.LogError("UGUI_SET_COLOR|设置UGUI颜色 响应传入参数格式错误： " + para_array[1] + "，应为Color类型参数，当前参数不符合，请检查！");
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
                int stateValue = (int)StateVar.GetValue();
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

        public override void OnUpdate()
        {
            if (_switch)
            {
                // The Graphic is looked up on every call rather than stored, so a changed object
                // variable is followed. Parsing checked for the Graphic only once, not on later
                // calls.
                _imageObj.Value.GetComponent<Graphic>().color = _blueColor.Value;
            }
        }
    }
}
