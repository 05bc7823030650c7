/*
 * Fires an event on each update while one string contains another. The input string must be a
 * shared "*name" BlueString variable. The substring may be either a shared variable or a literal
 * stored in this component's own BlueString. ParaParser binds both of these and an optional result
 * BlueBool. OnUpdate writes whether the substring is found into the result and sends the event on
 * every update in which it is.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
    public class Blue_STRING_CONTAINS : BlueViewBehaviour
    {
        /// <summary>
        /// True：表示两个物体是相等的
        /// False：两个物体是不相等的
        /// </summary>
        bool _activeMode = false;

        /// <summary>
        /// If the third parameter is None or null, this private instance keeps receiving the
        /// result.
        /// </summary>
        BlueBool _resultBool = new BlueBool();
        BlueString _inString = new BlueString();
        BlueString _compareString = new BlueString();

        public override void OnUpdate()
        {
            // string.Contains is ordinal and case-sensitive. For example, "ABCD" contains "BC" but
            // not "bc". An empty substring always counts as contained, so an empty search text
            // fires on every update.
            if (_inString.Value.Contains( _compareString.Value))
            {
                _resultBool.Value = true;
                SendEvent();
            }
            else
            {
                _resultBool.Value = false;
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 3)
            {
                Debug.LogError("STRING_CONTAINS|字符串包含 触发传入参数需要为3个，请检查传入参数！");
                return false;
            }

            // Only a shared variable is accepted for the input string. Literal text in this
            // position is rejected with an error.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar iv = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (iv.GetType() == typeof(BlueString))
                    {
                        _inString = (BlueString)iv;
                    }
                    else
                    {
                        Debug.LogError("STRING_CONTAINS|字符串包含 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueString变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("STRING_CONTAINS|字符串包含 触发传入参数格式错误： + " + para_array[0] + "，该BlueString变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("STRING_CONTAINS|字符串包含 触发传入参数格式错误： + " + para_array[0] + "，应为BlueString变量，请检查公式表填写！");
                return false;
            }

            // The substring may be a "*name" variable of exact type BlueString, in which case it
            // is read live on each update.
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar iv = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (iv.GetType() == typeof(BlueString))
                    {
                        _compareString = (BlueString)iv;
                    }
                    else
                    {
                        Debug.LogError("STRING_CONTAINS|字符串包含 触发传入参数格式错误： + " + para_array[1] + "，应为以*开头的BlueString变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("STRING_CONTAINS|字符串包含 触发传入参数格式错误： + " + para_array[1] + "，该BlueString变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                // A literal substring is written into this component's own instance and never
                // changes afterwards.
                _compareString.Value = para_array[1];
            }


            // The third parameter must be a "*name" BlueBool, or "none"/"null" in any case. Any
            // other text is rejected.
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
                        Debug.LogError("STRING_CONTAINS|字符串包含 触发传入参数格式错误： + " + para_array[2] + "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("STRING_CONTAINS|字符串包含 触发传入参数格式错误： + " + para_array[2] + "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else if (para_array[2].ToLower() != "none" && para_array[2].ToLower() != "null")
            {
                Debug.LogError("STRING_CONTAINS|字符串包含 触发传入参数格式错误： + " + para_array[2] + "，应为以*开头的BlueBool变量或者None，请检查！");
                return false;
            }

            return true;
        }
    }
}
