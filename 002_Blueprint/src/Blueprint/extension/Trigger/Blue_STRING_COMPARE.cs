/*
 * Fires an event on each update while two strings are exactly equal. ParaParser takes three
 * parameters: the input string, the string to compare with, and an optional result variable. Each
 * string is either a shared "*name" BlueString that is read live on every update, or literal text
 * stored in this component's own BlueString. OnUpdate writes whether the strings match into
 * _resultBool and sends the event on every update in which they do.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
    public class Blue_STRING_COMPARE : BlueViewBehaviour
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
            // string.Equals with a single argument compares ordinally and is case-sensitive, so
            // "Yes" against "yes" does not fire. While the strings match, the event is sent on
            // every update.
            if (_inString.Value.Equals(_compareString.Value))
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
                Debug.LogError("STRING_COMPARE|字符串比较 触发传入参数需要为3个，请检查传入参数！");
                return false;
            }

            // A "*" prefix binds a shared variable whose exact runtime type must be BlueString.
            // Changes made to that variable are seen on the next update.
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
                        Debug.LogError("STRING_COMPARE|字符串比较 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueString变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("STRING_COMPARE|字符串比较 触发传入参数格式错误： + " + para_array[0] + "，该BlueString变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                // A literal is stored in this component's own BlueString, so it stays fixed. A
                // literal that itself begins with "*" cannot be given, because the prefix is
                // always read as a variable name.
                _inString.Value = para_array[0];
            }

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
                        Debug.LogError("STRING_COMPARE|字符串比较 触发传入参数格式错误： + " + para_array[1] + "，应为以*开头的BlueString变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("STRING_COMPARE|字符串比较 触发传入参数格式错误： + " + para_array[1] + "，该BlueString变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                _compareString.Value = para_array[1];
            }

            // The third parameter must be a "*name" BlueBool, or "none"/"null" in any case. Any
            // other text fails parsing.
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
                        Debug.LogError("STRING_COMPARE|字符串比较 触发传入参数格式错误： + " + para_array[2] + "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("STRING_COMPARE|字符串比较 触发传入参数格式错误： + " + para_array[2] + "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else if (para_array[2].ToLower() != "none" && para_array[2].ToLower() != "null")
            {
                Debug.LogError("STRING_COMPARE|字符串比较 触发传入参数格式错误： + " + para_array[2] + "，应为以*开头的BlueBool变量或者None，请检查！");
                return false;
            }

            return true;
        }
    }
}
