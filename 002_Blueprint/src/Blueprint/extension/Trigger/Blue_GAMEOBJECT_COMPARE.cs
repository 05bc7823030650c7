/*
 * Fires the trigger's event on every frame in which two GameObject variables hold the same object,
 * or in the other mode different objects, and writes the outcome to an optional bool variable each
 * frame. ParaParser binds both object variables, the optional result variable and the mode from
 * four parameters in that order. OnUpdate then compares the objects the variables currently hold.
 * The comparison is by object identity through Unity's == operator, not by name or contents.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
    public class Blue_GAMEOBJECT_COMPARE : BlueViewBehaviour
    {
        /// <summary>
        /// Being a bool, it is false, the not-equal mode, until ParaParser sets it from the fourth
        /// parameter.
        /// </summary>
        bool _activeMode;   //true为“=”，false为“≠”操作
        /// <summary>
        /// Stays a private default when the third parameter is none or null, so the outcome is
        /// still computed but not shared.
        /// </summary>
        private BlueBool _resultBool = new BlueBool();
        private BlueGameObject _inGameObject = new BlueGameObject();
        private BlueGameObject _compareGameObject = new BlueGameObject();
        public override void OnUpdate()
        {
            // In both modes the event repeats on every frame the condition holds. Two empty
            // variables count as equal, so they fire in equal mode and stay silent in not-equal
            // mode.
            if (_activeMode)
            {
                if (_inGameObject.Value == this._compareGameObject.Value)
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
                // In either mode the result bool is true exactly on the frames where the event is
                // sent.
                if (_inGameObject.Value != this._compareGameObject.Value)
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
        /// <summary>
        /// 触发公用的传入参数解析器，请在这里规范传入参数的个数和类型
        /// </summary>
        /// <param name="para_array">字符串传入参数数组，请参照数组规范</param>
        /// <returns>自动传入参数规范的返回值，成功为真</returns>
        public override bool ParaParser(string[] para_array)
        {
            //只需要4个参数
            if (para_array.Length != 4)
            {
                // The order is fixed: object, object to compare, result variable or none, mode.
                Debug.LogError("GAMEOBJECT_COMPARE|物体比较 触发传入参数需要为4个，请检查传入参数！");
                return false;
            }
            // The first object can only come from a *name variable.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (var.GetType() == typeof(BlueGameObject))
                    {
                        this._inGameObject = (BlueGameObject)var;
                    }
                    else
                    {
                        Debug.LogError("GAMEOBJECT_COMPARE|物体比较 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueGameObject变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GAMEOBJECT_COMPARE|物体比较 触发传入参数格式错误： + " + para_array[0] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GAMEOBJECT_COMPARE|物体比较 触发传入参数格式错误： + " + para_array[0] + "，应为BlueGameObject类型，请检查公式表填写！");
                return false;
            }

            //另一个物体
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (var.GetType() == typeof(BlueGameObject))
                    {
                        this._compareGameObject = (BlueGameObject)var;
                    }
                    else
                    {
                        Debug.LogError("GAMEOBJECT_COMPARE|物体比较 触发传入参数格式错误： + " + para_array[1] + "，应为以*开头的BlueGameObject变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GAMEOBJECT_COMPARE|物体比较 触发传入参数格式错误： + " + para_array[1] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GAMEOBJECT_COMPARE|物体比较 触发传入参数格式错误： + " + para_array[1] + "，应为BlueGameObject类型，请检查公式表填写！");
                return false;
            }

            //判断结果的bool量，这里可以是 none 空 或者填写一个变量
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (var.GetType() == typeof(BlueBool))
                    {
                        this._resultBool = (BlueBool)var;
                    }
                    else
                    {
                        Debug.LogError("GAMEOBJECT_COMPARE|物体比较 触发传入参数格式错误： + " + para_array[2] + "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GAMEOBJECT_COMPARE|物体比较 触发传入参数格式错误： + " + para_array[2] + "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else //如果没有bool返回值也可以是空值，在这种情况下是用默认的throw
            {
                // "none" or "null" in any letter case skips the result variable, and any other
                // literal is refused.
                if (para_array[2].ToLower() != "none" && para_array[2].ToLower() != "null")
                {
                    Debug.LogError("GAMEOBJECT_COMPARE|物体比较 触发传入参数格式错误： + " + para_array[2] + "，应为以*开头的BlueBool变量或者None，请检查！");
                    return false;
                }
            }

            //最后判断操作类型
            try
            {
                // bool.Parse accepts true or false in any letter case. Anything else, such as 1 or
                // yes, is refused and leaves the mode unchanged.
                this._activeMode = bool.Parse(para_array[3]);
            }
            catch
            {
                Debug.LogError("GAMEOBJECT_COMPARE|物体比较 触发传入参数格式错误： + " + para_array[3] + "，应为bool类型，请检查！");
                return false;
            }
            
            return true;
        }

    }
}
