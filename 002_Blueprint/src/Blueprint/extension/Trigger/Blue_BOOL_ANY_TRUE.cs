/*
 * Fires the event on every frame in which at least one boolean input is true, and writes the
 * outcome to a result flag. ParaParser builds the input list from a comma-separated first
 * parameter of *-prefixed shared variables or literals, then binds the result flag from the second
 * parameter. Shared variables are held by reference, so OnUpdate sees their current values each
 * frame, while literals stay as parsed.
 */
using System.Collections.Generic;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Trigger
{
    public class Blue_BOOL_ANY_TRUE : BlueViewBehaviour
    {
        private bool _result;
        private BlueBool _blueBool = new BlueBool();
        /// <summary>
        /// Initialised here so OnUpdate finds an empty list rather than none even before a parse.
        /// </summary>
        private List<BlueBool> _blueBoolList = new List<BlueBool>();

        public override void OnUpdate()
        {
            // Starts false and stops at the first true input, so an empty list never fires.
            // Example: the inputs false,true stop at the second entry, fire the event and set the
            // flag to true.
            _result = false;

            foreach (var blueBool in _blueBoolList)
            {
                if (!blueBool.Value)
                    continue;

                _result = true;
                break;
            }

            // The event repeats on every frame while any input stays true. On other frames the
            // flag is set to false.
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
                Debug.LogError("BOOL_ANY_TRUE|布尔值任意为真 触发传入参数需要为2个，请检查传入参数！");
                return false;
            }

            // Each parse replaces the list, so inputs from an earlier call do not carry over.
            _blueBoolList.Clear();
            _blueBoolList = new List<BlueBool>();

            // Splits on the ASCII and the full-width comma. A token such as "a,,b" gives an empty
            // middle entry, which fails as a literal.
            var input_tokens = para_array[0].Split(',', '，');

            for (int i = 0; i < input_tokens.Length; i++)
            {
                if (input_tokens[i].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(input_tokens[i].Substring(1)))
                    {
                        var temp_var = BlueVarManager.GetBlueVar(input_tokens[i].Substring(1));

                        // The type must match BlueBool exactly. Any other variable type is logged
                        // and the parse returns false.
                        if (temp_var.GetType() == typeof(BlueBool))
                        {
                            _blueBoolList.Add((BlueBool) temp_var);
                        }
                        else
                        {
                            Debug.LogError("BOOL_ANY_TRUE|布尔值任意为真 触发传入参数格式错误： + " + input_tokens[i] +
                                           "，应为以*开头的BlueBool变量，请检查！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("BOOL_ANY_TRUE|布尔值任意为真 触发传入参数格式错误： + " + input_tokens[i] +
                                       "，该BlueBool变量未创建，请检查公式表填写！");
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        BlueBool blueBool = new BlueBool();

                        // A literal true or false is parsed once, case-insensitively, and wrapped
                        // so the scan can treat it like a variable.
                        blueBool.Value = bool.Parse(input_tokens[i]);

                        _blueBoolList.Add(blueBool);
                    }
                    catch
                    {
                        Debug.LogError("BOOL_ANY_TRUE|布尔值任意为真 触发传入参数格式错误： + " + input_tokens[i] +
                                       "，应为bool类型的常量或普通变量，请检查触发表参数和公式表填写！");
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
                        // Binding the shared variable lets other code read the outcome through its
                        // name.
                        _blueBool = (BlueBool) temp_var;
                    }
                    else
                    {
                        Debug.LogError("BOOL_ANY_TRUE|布尔值任意为真 触发传入参数格式错误： + " + para_array[1] +
                                       "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("BOOL_ANY_TRUE|布尔值任意为真 触发传入参数格式错误： + " + para_array[1] +
                                   "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                // None or Null, in any case, keeps the private flag, so the outcome is only
                // visible through the event.
                if (para_array[1].ToLower() != "none" && para_array[1].ToLower() != "null")
                {
                    Debug.LogError("BOOL_ANY_TRUE|布尔值任意为真 触发传入参数格式错误： + " + para_array[1] +
                                   "，应为以*开头的BlueBool变量或者None与Null，请检查！");
                    return false;
                }
            }

            return true;
        }
    }
}
