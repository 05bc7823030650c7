/*
 * Fires the trigger's event once each time the object held by a GameObject variable differs from
 * the one seen on the previous frame, and mirrors that in an optional bool variable. ParaParser
 * binds the GameObject variable and records the object it holds at that moment as the starting
 * reference, so only changes after parsing count. OnUpdate compares the current object against
 * that stored reference and moves the reference forward on each change.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
    public class Blue_GAMEOBJECT_CHANGED : BlueViewBehaviour
    {

        /// <summary>
        /// The object seen on the previous frame. It is compared with Unity's overloaded == on
        /// UnityEngine.Object, which treats a destroyed object as equal to null.
        /// </summary>
        private GameObject _lastValue; //物体最新的值
        /// <summary>
        /// Stays a private default when the second parameter is none or null, so the result is then
        /// written only locally.
        /// </summary>
        private BlueBool _resultBool = new BlueBool();
        private BlueGameObject _inGameObject = new BlueGameObject();

        public override void OnUpdate()
        {
            // Fires only when the value changes. If the variable goes A, B, B, the frame that
            // first holds B sets the result true and sends the event, and the next frame sets it
            // back to false.
            if (_lastValue == _inGameObject.Value) { _resultBool.Value = false; }
            else
            {
                _lastValue = _inGameObject.Value;
                _resultBool.Value = true;
                SendEvent();
            }
        }
        /// <summary>
        /// 触发公用的传入参数解析器，请在这里规范传入参数的个数和类型
        /// </summary>
        /// <param name="para_array">字符串传入参数数组，请参照数组规范</param>
        /// <returns>自动传入参数规范的返回值，成功为真</returns>
        public override bool ParaParser(string[] para_array)
        {
            //只需要2个参数
            if (para_array.Length != 2)
            {
                Debug.LogError("GAMEOBJECT_CHANGED|物体改变 触发传入参数需要为2个，请检查传入参数！");
                return false;
            }
            // The object must be given as a *name variable, because no literal form is accepted.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (var.GetType() == typeof(BlueGameObject))
                    {
                        this._inGameObject = (BlueGameObject)var;
                        // Seeding the reference here stops the first OnUpdate from firing just
                        // because _lastValue started empty.
                        this._lastValue = _inGameObject.Value;
                    }
                    else
                    {
                        Debug.LogError("GAMEOBJECT_CHANGED|物体改变 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueGameObject变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GAMEOBJECT_CHANGED|物体改变 触发传入参数格式错误： + " + para_array[0] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GAMEOBJECT_CHANGED|物体改变 触发传入参数格式错误： + " + para_array[0] + "，应为BlueGameObject类型，请检查公式表填写！");
                return false;
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (var.GetType() == typeof(BlueBool))
                    {
                        this._resultBool = (BlueBool)var;
                    }
                    else
                    {
                        Debug.LogError("GAMEOBJECT_CHANGED|物体改变 触发传入参数格式错误： + " + para_array[1] + "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GAMEOBJECT_CHANGED|物体改变 触发传入参数格式错误： + " + para_array[1] + "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else //如果没有bool返回值也可以是空值，在这种情况下是用默认的throw
            {
                // "none" and "null" are matched in any letter case, and any other literal is
                // refused.
                if (para_array[1].ToLower() != "none" && para_array[1].ToLower() != "null")
                {
                    Debug.LogError("GAMEOBJECT_CHANGED|物体改变 触发传入参数格式错误： + " + para_array[1] + "，应为以*开头的BlueBool变量或者None，请检查！");
                    return false;
                }
            }
            return true;
        }

    }
}
