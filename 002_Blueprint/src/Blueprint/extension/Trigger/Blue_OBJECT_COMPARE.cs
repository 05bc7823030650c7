/*
 * Fires an event on each update while two Unity object values are equal, or while they differ,
 * depending on a mode flag. ParaParser takes four parameters: the input object, the object to
 * compare with, an optional result variable, and the mode. Each object is either a shared "*name"
 * variable holding a Unity object (a gameobject, transform, material, ...) that is tracked live,
 * or the name of a scene object, found once through GameObjectTools.FindGameObject. OnUpdate
 * compares the two objects with == and writes whether the chosen condition holds into
 * _resultBool, and sends the event whenever it holds.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
    public class Blue_OBJECT_COMPARE : BlueViewBehaviour
    {
        /// <summary>
        /// True：表示两个对象是相等的
        /// False：两个对象是不相等的
        /// </summary>
        bool _activeMode = false;

        /// <summary>
        /// If the third parameter is None or null, this instance is kept, so the result is written
        /// into a variable that only this component holds.
        /// </summary>
        BlueBool _resultBool = new BlueBool();
        IBlueVar _inObject = new BlueUnityObject();
        IBlueVar _compareObject = new BlueUnityObject();
        public override void OnUpdate()
        {
            if (_activeMode)
            {
                // In both modes _resultBool ends up true exactly when the event is sent during
                // this update. The comparison is of the objects the two variables hold.
                if ((Object)_inObject.GetValue() == (Object)_compareObject.GetValue())
                {
                    _resultBool.Value = true;
                    SendEvent();
                }
                else
                {
                    _resultBool.Value = false;
                }
            }
            else
            {
                // With the mode false the test is inverted, so the event fires while the objects
                // differ.
                if ((Object)_inObject.GetValue() != (Object)_compareObject.GetValue())
                {
                    _resultBool.Value = true;
                    SendEvent();
                }
                else
                {
                    _resultBool.Value = false;
                }
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 4)
            {
                Debug.LogError("OBJECT_COMPARE|通用对象比较 触发传入参数需要为4个，请检查传入参数！");
                return false;
            }

            // Binding to a shared variable requires its type to hold a Unity object; any other
            // type is rejected.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar iv = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (typeof(Object).IsAssignableFrom(iv.VarType))
                    {
                        _inObject = iv;
                    }
                    else
                    {
                        Debug.LogError("OBJECT_COMPARE|通用对象比较 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueUnityObject变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("OBJECT_COMPARE|通用对象比较 触发传入参数格式错误： + " + para_array[0] + "，该BlueUnityObject变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                // The literal text names a scene object, held by this component's own instance.
                _inObject.SetValue(GameObjectTools.FindGameObject(para_array[0]));
                if (_inObject.GetValue() == null)
                {
                    Debug.LogError("OBJECT_COMPARE|通用对象比较 触发传入参数格式错误： + " + para_array[0] + "，该物体不存在，请检查！");
                    return false;
                }
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar iv = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (typeof(Object).IsAssignableFrom(iv.VarType))
                    {
                        _compareObject = iv;
                    }
                    else
                    {
                        Debug.LogError("OBJECT_COMPARE|通用对象比较 触发传入参数格式错误： + " + para_array[1] + "，应为以*开头的BlueUnityObject变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("OBJECT_COMPARE|通用对象比较 触发传入参数格式错误： + " + para_array[1] + "，该BlueUnityObject变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                _compareObject.SetValue(GameObjectTools.FindGameObject(para_array[1]));
                if (_compareObject.GetValue() == null)
                {
                    Debug.LogError("OBJECT_COMPARE|通用对象比较 触发传入参数格式错误： + " + para_array[1] + "，该物体不存在，请检查！");
                    return false;
                }
            }

            // The third parameter is either a "*name" BlueBool that receives the result, or
            // "none"/"null" in any case to keep the private result. Anything else is rejected.
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar iv = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (iv.GetType() == typeof(BlueBool))
                    {
                        _resultBool = (BlueBool)iv;
                    }
                    else
                    {
                        Debug.LogError("OBJECT_COMPARE|通用对象比较 触发传入参数格式错误： + " + para_array[2] + "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("OBJECT_COMPARE|通用对象比较 触发传入参数格式错误： + " + para_array[2] + "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else if (para_array[2].ToLower() != "none" && para_array[2].ToLower() != "null")
            {
                Debug.LogError("OBJECT_COMPARE|通用对象比较 触发传入参数格式错误： + " + para_array[2] + "，应为以*开头的BlueBool变量或者None，请检查！");
                return false;
            }

            try
            {
                // bool.Parse accepts "true" or "false" ignoring case and surrounding whitespace.
                // For example, "True" selects equality mode and "false" selects inequality mode;
                // any other text throws and is caught here.
                _activeMode = bool.Parse(para_array[3]);
            }
            catch
            {
                Debug.LogError("OBJECT_COMPARE|通用对象比较 触发传入参数格式错误： + " + para_array[3] + "，应为bool类型，请检查！");
                return false;
            }

            return true;
        }

    }
}
