/*
 * Fires an event on each update in which a shared string variable's value differs from the value
 * last seen. ParaParser binds the watched BlueString, which must be a "*name" variable, and
 * records its current value as the baseline, so no event fires for the value present at parse
 * time. OnUpdate compares the current value with the baseline. On a change it moves the baseline
 * forward, sets the result true and sends the event once; on unchanged updates it sets the result
 * false.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
    public class Blue_STRING_CHANGED : BlueViewBehaviour
    {
        /// <summary>
        /// The baseline is set only in ParaParser and after a detected change. OnUpdate calls
        /// Equals on it, so ParaParser must have succeeded before the first update.
        /// </summary>
        string _lastString;

        BlueBool _resultBool = new BlueBool();
        BlueString _inString = new BlueString();

        public override void OnUpdate()
        {
            // For example, with a baseline of "A" and the value changed to "B", the event fires
            // and the baseline becomes "B". On the next update "B" equals "B", so the result is
            // false.
            if (_lastString.Equals(_inString.Value))
            {
                _resultBool.Value = false;
            }
            else
            {
                _lastString = _inString.Value;
                _resultBool.Value = true;
                SendEvent();
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("STRING_CHANGED|字符串改变 触发传入参数需要为2个，请检查传入参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar iv = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (iv.GetType() == typeof(BlueString))
                    {
                        _inString = (BlueString)iv;
                        // The baseline is taken at bind time, so the value the variable already
                        // holds never counts as a change.
                        _lastString = _inString.Value;
                    }
                    else
                    {
                        Debug.LogError("STRING_CHANGED|字符串改变 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueString变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("STRING_CHANGED|字符串改变 触发传入参数格式错误： + " + para_array[0] + "，该BlueString变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                // Literal text is rejected here, because only a shared variable can be watched for
                // changes.
                Debug.LogError("STRING_CHANGED|字符串改变 触发传入参数格式错误： + " + para_array[0] + "，应为BlueString类型，请检查公式表填写！");
                return false;
            }


            // The second parameter follows the same rule as the other triggers: a "*name"
            // BlueBool, or "none"/"null" in any case.
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar iv = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (iv.GetType() == typeof(BlueBool))
                    {
                        _resultBool = (BlueBool)iv;
                    }
                    else
                    {
                        Debug.LogError("STRING_CHANGED|字符串改变 触发传入参数格式错误： + " + para_array[1] + "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("STRING_CHANGED|字符串改变 触发传入参数格式错误： + " + para_array[1] + "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else if (para_array[1].ToLower() != "none" && para_array[1].ToLower() != "null")
            {
                Debug.LogError("STRING_CHANGED|字符串改变 触发传入参数格式错误： + " + para_array[1] + "，应为以*开头的BlueBool变量或者None，请检查！");
                return false;
            }
 
            return true;
        }
    }
}
