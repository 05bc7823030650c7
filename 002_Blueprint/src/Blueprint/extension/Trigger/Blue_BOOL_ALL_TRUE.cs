/*
 * Fires the event on every frame in which all boolean inputs are true, and writes the outcome to a
 * result flag. ParaParser reads a comma-separated input list from the first parameter, taking each
 * token as either a *-prefixed shared variable or a literal, and binds the result flag from the
 * second parameter. OnUpdate scans the list each frame in parameter order and writes true or false
 * to the flag every time, so the flag never holds a stale value from an earlier frame.
 */
using System.Collections.Generic;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Trigger
{
    public class Blue_BOOL_ALL_TRUE : BlueViewBehaviour
    {
        private bool _result;
        private BlueBool _blueBool = new BlueBool();
        /// <summary>
        /// Holds shared variable objects by reference and fresh wrapper objects for literals, in
        /// the order given in the first parameter.
        /// </summary>
        private List<BlueBool> _blueBoolList = new List<BlueBool>();

        public override void OnUpdate()
        {
            // Assumes true and stops at the first false input, so an empty list counts as met and
            // fires every frame. Example: the inputs true,false,true stop at the second entry and
            // set the flag to false.
            _result = true;

            foreach (var blueBool in _blueBoolList)
            {
                if (blueBool.Value)
                    continue;

                _result = false;
                break;
            }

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
                Debug.LogError("BOOL_ALL_TRUE|布尔值全为真 触发传入参数需要为2个，请检查传入参数！");
                return false;
            }

            // A repeated parse starts from an empty list instead of appending to the inputs from
            // an earlier call.
            _blueBoolList.Clear();
            _blueBoolList = new List<BlueBool>();

            // Both the ASCII and the full-width comma separate tokens. Whitespace is kept, so "
            // *x" is not taken as a variable reference.
            var input_tokens = para_array[0].Split(',', '，');

            for (int i = 0; i < input_tokens.Length; i++)
            {
                if (input_tokens[i].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(input_tokens[i].Substring(1)))
                    {
                        var temp_var = BlueVarManager.GetBlueVar(input_tokens[i].Substring(1));

                        // Only an exact BlueBool passes. Variables of other types fail the parse
                        // with an error.
                        if (temp_var.GetType() == typeof(BlueBool))
                        {
                            _blueBoolList.Add((BlueBool) temp_var);
                        }
                        else
                        {
                            Debug.LogError("BOOL_ALL_TRUE|布尔值全为真 触发传入参数格式错误： + " + input_tokens[i] +
                                           "，应为以*开头的BlueBool变量，请检查！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("BOOL_ALL_TRUE|布尔值全为真 触发传入参数格式错误： + " + input_tokens[i] +
                                       "，该BlueBool变量未创建，请检查公式表填写！");
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        BlueBool blueBool = new BlueBool();

                        // The literal is fixed at parse time. Its wrapper is private to this list,
                        // so nothing can change it afterwards.
                        blueBool.Value = bool.Parse(input_tokens[i]);

                        _blueBoolList.Add(blueBool);
                    }
                    catch
                    {
                        Debug.LogError("BOOL_ALL_TRUE|布尔值全为真 触发传入参数格式错误： + " + input_tokens[i] +
                                       "，应为Bool类型的普通变量或常量，请检查公式表填写！");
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
                        // The result flag becomes the shared variable itself, so anything else
                        // holding that variable sees each write.
                        _blueBool = (BlueBool) temp_var;
                    }
                    else
                    {
                        Debug.LogError("BOOL_ALL_TRUE|布尔值全为真 触发传入参数格式错误： + " + para_array[1] +
                                       "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("BOOL_ALL_TRUE|布尔值全为真 触发传入参数格式错误： + " + para_array[1] +
                                   "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                // Accepting None or Null, in any case, leaves the default private flag in place.
                if (para_array[1].ToLower() != "none" && para_array[1].ToLower() != "null")
                {
                    Debug.LogError("BOOL_ALL_TRUE|布尔值全为真 触发传入参数格式错误： + " + para_array[1] +
                                   "，应为以*开头的BlueBool变量或者None，请检查！");
                    return false;
                }
            }

            return true;
        }
    }
}
