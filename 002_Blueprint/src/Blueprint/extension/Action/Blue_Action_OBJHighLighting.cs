/*
 * Turns highlighting of one scene object on or off, as seen through a chosen camera. ParaParser
 * must run first: it fetches the shared highlighting control, then resolves the camera, the
 * target, two colors and a recursion flag. It attaches a HighlightingEffect to the camera if it
 * lacks one. Each parameter comes from literal text or from a shared variable named after a
 * leading asterisk, and parsing stops with a logged error and false at the first bad one. Init and
 * Active read the boolean state into _switch, and Active then calls add or delete on the control.
 */
using System;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using Motion.MotionPlatform;

/// <summary>
/// 物体高亮 响应，为指定相机添加高亮组件，指定参数为高亮相机、高亮目标、高亮颜色、再次颜色、是否递归高亮等参数
/// </summary>
namespace Blueprint.extension.Action
{
    public class Blue_Action_OBJHighLighting : BlueActionBehaviour
    {
        /// <summary>
        /// Last boolean state that was read: true adds the highlight, false removes it; it starts
        /// false.
        /// </summary>
        private bool _switch = false;
        /// <summary>
        /// The initializers give each parameter a default holder, so literal text can set its Value
        /// in place; an asterisk parameter instead replaces the holder with the object
        /// BlueVarManager returns.
        /// </summary>
        private BlueGameObject _cameraObj = new BlueGameObject();
        private BlueGameObject _targetObj = new BlueGameObject();
        private BlueColor _startColor = new BlueColor();
        private BlueColor _endColor = new BlueColor();
        private BlueBool _isRecursion = new BlueBool();

        /// <summary>
        /// Assigned at the start of ParaParser and not otherwise, so Active dereferences it only
        /// after a ParaParser call.
        /// </summary>
        private Blueprint_HighlightingControl _instance;

        public Blue_Action_OBJHighLighting()
        {
            // Bool is the only state type registered here; Init and Active read the state only
            // when its expected type is bool, and otherwise keep the previous _switch.
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                // Reading the state here makes _switch match the initial state before Active is
                // ever called.
                _switch = (bool)StateVar.GetValue();
            }
        }

        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            //判断开关状态            
            if (_switch == true)
            {
                // The holders' Values are read at call time, so this passes whatever target,
                // colors and flag they hold when the action fires.
                _instance.add(_targetObj.Value, _startColor.Value, _endColor.Value, _isRecursion.Value);
            }
            else
            {
                _instance.delete(_targetObj.Value, _isRecursion.Value);
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            _instance = Blueprint_HighlightingControl.GetInstance();
            // The five parameters are, in order, camera, target, start color, end color and
            // recursion flag; any other count fails before anything is resolved.
            if (para_array.Length != 5)
            {
                Debug.LogError("OBJ_HighLighting|物体高亮 响应参数个数错误，应该为5个参数！");
                return false;
            }

            // A leading asterisk names a shared variable, e.g. "*Cam1" looks up "Cam1" in
            // BlueVarManager, while plain "Cam1" is searched for in the scene with
            // GameObjectTools.FindGameObject.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    // The cast throws when the shared variable holds another type, and the catch
                    // turns that into a logged error and false.
                    try
                    {
                        _cameraObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        if (_cameraObj.Value == null)
                        {
                            Debug.LogError("OBJ_HighLighting|物体高亮  响应中，物体" + para_array[0].Substring(1) + "不存在！");
                            return false;
                        }
                    }
                    catch
                    {
                        Debug.LogError("OBJ_HighLighting|物体高亮  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("OBJ_HighLighting|物体高亮  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _cameraObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }

            // This check covers the literal branch, where FindGameObject may return null; the
            // asterisk branch already checked its own null case.
            if (_cameraObj.Value == null)
            {
                Debug.LogError("OBJ_HighLighting|物体高亮  响应中，物体" + para_array[0] + "不存在！");
                return false;
            }
            // The first parameter must carry a Camera component, since the highlight is rendered
            // through that camera.
            if (_cameraObj.Value.GetComponent<Camera>() == null)
            {
                Debug.LogError("OBJ_HighLighting|物体高亮  响应中，物体" + para_array[0] + "不是相机！");
                return false;
            }
            // The effect is added only when missing, so parsing the same camera again does not
            // stack a second component.
            if (_cameraObj.Value.GetComponent<HighlightingEffect>() == null)
            {
                _cameraObj.Value.AddComponent<HighlightingEffect>();
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        _targetObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        if (_targetObj.Value == null)
                        {
                            Debug.LogError("OBJ_HighLighting|物体高亮  响应中，物体" + para_array[1].Substring(1) + "不存在！");
                            return false;
                        }
                    }
                    catch
                    {
                        Debug.LogError("OBJ_HighLighting|物体高亮  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("OBJ_HighLighting|物体高亮  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _targetObj.Value = GameObjectTools.FindGameObject(para_array[1]);
            }

            if (_targetObj.Value == null)
            {
                Debug.LogError("OBJ_HighLighting|物体高亮  响应中，物体" + para_array[1] + "不存在！");
                return false;
            }

            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    // Colors are checked by exact GetType comparison instead of a cast, so only an
                    // object whose runtime type is exactly BlueColor is accepted.
                    if (blueVar.GetType() == typeof(BlueColor))
                    {
                        _startColor = (BlueColor)blueVar;
                    }
                    else
                    {
                        Debug.LogError("OBJ_HighLighting|物体高亮 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Color类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("OBJ_HighLighting|物体高亮 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // parsed starts true, and the text counts as unparsable only when ColorConversion
                // leaves it false.
                bool parsed = true;
                _startColor.Value = Motion_Compute.ColorConversion(para_array[2], ref parsed);
                if (!parsed)
                {
                    Debug.LogError("OBJ_HighLighting|物体高亮 响应传入参数格式错误： " + para_array[2] + "，应为Color类型参数，当前参数不符合，请检查！");
                    return false;
                }
            }

            if (para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (blueVar.GetType() == typeof(BlueColor))
                    {
                        _endColor = (BlueColor)blueVar;
                    }
                    else
                    {
                        Debug.LogError("OBJ_HighLighting|物体高亮 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Color类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("OBJ_HighLighting|物体高亮 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                bool parsed = true;
                _endColor.Value = Motion_Compute.ColorConversion(para_array[3], ref parsed);
                if (!parsed)
                {
                    Debug.LogError("OBJ_HighLighting|物体高亮 响应传入参数格式错误： " + para_array[3] + "，应为Color类型参数，当前参数不符合，请检查！");
                    return false;
                }
            }

            // The recursion flag follows the same pattern as the colors, with an exact BlueBool
            // type check for shared variables.
            if (para_array[4].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[4].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[4].Substring(1));
                    if (blueVar.GetType() == typeof(BlueBool))
                    {
                        _isRecursion = (BlueBool)blueVar;
                    }
                    else
                    {
                        Debug.LogError("OBJ_HighLighting|物体高亮 响应传入参数格式错误： " + para_array[4] + "，该BlueVar变量不是Bool类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("OBJ_HighLighting|物体高亮 响应传入参数格式错误： " + para_array[4] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // As with the colors, a false parsed from BoolConversion is treated as a parse
                // failure.
                bool parsed = true;
                _isRecursion.Value = Motion_Compute.BoolConversion(para_array[4], ref parsed);
                if (!parsed)
                {
                    Debug.LogError("OBJ_HighLighting|物体高亮 响应传入参数格式错误： " + para_array[4] + "，应为Bool类型参数，当前参数不符合，请检查！");
                    return false;
                }
            }
            // True only when all five parameters resolved; an early false leaves the fields parsed
            // so far assigned and the rest unchanged.
            return true;
        }
    }
}
