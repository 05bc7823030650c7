/*
 * Fires the event on every frame in which none of a set of boolean inputs is true, and copies that
 * outcome into a result flag. ParaParser must run first. It builds the input list from the first
 * parameter, where each comma-separated token is either a shared variable (prefixed with *) or a
 * literal true/false, and it binds the result flag from the second parameter. OnUpdate then
 * rereads the shared variables each frame, so outside changes show up at once, while literals keep
 * the value parsed once.
 */
using System.Collections.Generic;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Trigger
{
    public class Blue_BOOL_ALL_FALSE : BlueViewBehaviour
    {
        /// <summary>
        /// Created only inside ParaParser, so OnUpdate depends on a parse having run before it.
        /// </summary>
        private List<BlueBool> _blueBoolList;
        /// <summary>
        /// This default private flag stays in use when the result parameter is None or Null, so the
        /// outcome is then written to an instance no other variable shares.
        /// </summary>
        private BlueBool _blueBool = new BlueBool();
        private bool _result;

        public override void OnUpdate()
        {
            // Starts true, so an empty list counts as all false and fires every frame. The first
            // true input clears it and ends the scan, so an input list of false,true,false stops
            // at the second entry.
            _result = true;

            foreach (var blueBool in _blueBoolList)
            {
                if (blueBool.Value)
                {
                    _result = false;
                    break;
                }
            }

            // The event is sent on every frame the condition holds, not only on the frame it first
            // becomes true.
            if (_result)
            {
                _blueBool.Value = true;
                SendEvent();
            }
            else
            {
                _blueBool.Value = false;
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("BOOL_ALL_FALSE|布尔值全为假 触发传入参数需要为2个，请检查传入参数！");
                return false;
            }

            _blueBoolList = new List<BlueBool>();

            // Splits on both the ASCII and the full-width comma. Tokens are not trimmed, so a
            // space before * makes the token read as a literal, which then fails to parse.
            var input_tokens = para_array[0].Split(',', '，');

            for (int i = 0; i < input_tokens.Length; i++)
            {
                if (input_tokens[i].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(input_tokens[i].Substring(1)))
                    {
                        var temp_var = BlueVarManager.GetBlueVar(input_tokens[i].Substring(1));

                        // This is an exact type match, so a variable of any other type, even a
                        // derived one, is rejected.
                        if (temp_var.GetType() == typeof(BlueBool))
                        {
                            _blueBoolList.Add((BlueBool) temp_var);
                        }
                        else
                        {
                            Debug.LogError("BOOL_ALL_FALSE|布尔值全为假 触发传入参数格式错误： + " + input_tokens[i] + "，应为以*开头的BlueBool变量，请检查！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("BOOL_ALL_FALSE|布尔值全为假 触发传入参数格式错误： + " + input_tokens[i] + "，该BlueBool变量未创建，请检查公式表填写！");
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        BlueBool blueBool = new BlueBool();

                        // bool.Parse accepts true or false in any letter case. An empty token,
                        // such as one left by a trailing comma, throws and is reported.
                        blueBool.Value = bool.Parse(input_tokens[i]);

                        _blueBoolList.Add(blueBool);
                    }
                    catch
                    {
                        Debug.LogError("BOOL_ALL_FALSE|布尔值全为假 触发传入参数格式错误： + " + input_tokens[i] +
                                       "，应为bool类型常量或者普通变量，请检查触发表参数和公式表填写！");
                        return false;
                    }
                }
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    var temp_var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));

                    if (temp_var.GetType() == typeof(BlueBool))
                    {
                        _blueBool = (BlueBool) temp_var;
                    }
                    else
                    {
                        Debug.LogError("BOOL_ALL_FALSE|布尔值全为假 触发传入参数格式错误： + " + para_array[1] +
                                       "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("BOOL_ALL_FALSE|布尔值全为假 触发传入参数格式错误： + " + para_array[1] +
                                   "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                // Without a * prefix, only None or Null in any letter case is accepted, and it
                // means there is no shared result flag.
                if (para_array[1].ToLower() != "none" && para_array[1].ToLower() != "null")
                {
                    Debug.LogError("BOOL_ALL_FALSE|布尔值全为假 触发传入参数格式错误： + " + para_array[1] +
                                   "，应为以*开头的BlueBool变量或者None与Null，请检查！");
                    return false;
                }
            }

            return true;
        }
    }
}
