/*
 * Fires the node's event on each frame where a scripted integer variable differs from the value
 * seen at the previous check, and writes true or false for that frame into a boolean variable.
 * ParaParser binds the variables and seeds the remembered value, and OnUpdate compares against it
 * and updates it.
 */
namespace Blueprint.extension.Trigger
{
    using Blueprint.framework.api;
    using Blueprint.framework.impl;
    using UnityEngine;
    public class Blue_INT_CHANGED : BlueViewBehaviour
    {

        /// <summary>
        /// Last observed value, seeded in ParaParser so the starting value does not count as a
        /// change.
        /// </summary>
        private int _lastInt = 0;
        private BlueBool _resultBool = new BlueBool();
        private BlueInt _inInt = new BlueInt();

        public override void OnUpdate()
        {
            // Only the value at each check matters. A change from 3 to 5 and back to 3 within one
            // frame reads as no change. A value of 3 followed by 5 on the next frame fires once
            // and stores 5, so the following frame stays quiet unless the value moves again.
            if (_lastInt == _inInt.Value)
            {
                _resultBool.Value = false;
            }
            else
            {
                _lastInt = _inInt.Value;
                _resultBool.Value = true;
                SendEvent();
            }
        }

        /// <summary>
        /// Takes two parameters: the integer variable, then a BlueBool variable or "None"/"null".
        /// Any failure logs and returns false.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("INT_CHANGED|整数改变 触发传入参数需要为2个，请检查传入参数！");
                return false;
            }
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blueVar.GetType() == typeof(BlueInt))
                    {
                        _inInt = (BlueInt)blueVar;
                        // Without this seed, a variable starting at 7 would fire on the first
                        // frame, because the field starts at 0.
                        _lastInt = _inInt.Value;
                    }
                    else
                    {
                        Debug.LogError("INT_CHANGED|整数改变 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueInt变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("INT_CHANGED|整数改变 触发传入参数格式错误： + " + para_array[0] + "，该BlueInt变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("INT_CHANGED|整数改变 触发传入参数格式错误： + " + para_array[0] + "，应为BlueInt类型，请检查公式表填写！");
                return false;
            }
            //第二个参数可为*开头的BlueBool变量，或者为None
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (blueVar.GetType() == typeof(BlueBool))
                    {
                        _resultBool = (BlueBool)blueVar;
                    }
                    else
                    {
                        Debug.LogError("INT_CHANGED|整数改变 触发传入参数格式错误： + " + para_array[1] + "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("INT_CHANGED|整数改变 触发传入参数格式错误： + " + para_array[1] + "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else if (para_array[1].ToLower() != "none" && para_array[1].ToLower() != "null")
            {
                Debug.LogError("INT_CHANGED|整数改变 触发传入参数格式错误： + " + para_array[1] + "，应为以*开头的BlueBool变量或者None，请检查！");
                return false;
            }
            // Reached with a bound result variable or "None"/"null" in any letter case.
            return true;
        }

    }
}
