/*
 * Fires the event on every frame in which every boolean input equals a target value, and writes
 * that outcome to a result flag. ParaParser reads the target as a literal from the first
 * parameter, builds the input list from the second parameter out of *-prefixed shared variables or
 * literals, and binds the result flag from the third. OnUpdate compares each input's live value
 * with the target. The result flag is set to true or false every frame.
 */
using System.Collections.Generic;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
    public class Blue_BOOL_TEST : BlueViewBehaviour
    {
        private bool _result;
        /// <summary>
        /// The target every input must equal. It is parsed once from the first parameter and never
        /// changes after that.
        /// </summary>
        private bool _checkValue;
        private BlueBool _resultBool = new BlueBool();
        private List<BlueBool> _blueBoolList = new List<BlueBool>();

        public override void OnUpdate()
        {
            // Starts true and stops at the first input that differs from the target, so an empty
            // list fires every frame. Example: a target of false with inputs false,false fires,
            // but false,true does not.
            _result = true;

            foreach (var blueBool in _blueBoolList)
            {
                if (blueBool.Value != _checkValue)
                {
                    _result = false;
                    break;
                }
            }

            if (_result)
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
            // The three parameters are read in order: the target value, the input list and the
            // result flag.
            if (para_array.Length != 3)
            {
                UnityEngine.Debug.LogError("BOOL_TEST|布尔值测试 触发传入参数需要为3个，请检查传入参数！");
                return false;
            }

            try
            {
                // The target is always a literal. A *-prefixed name here fails bool.Parse, and the
                // parse is rejected.
                _checkValue = bool.Parse(para_array[0]);
            }
            catch
            {
                UnityEngine.Debug.LogError("BOOL_TEST|布尔值测试 触发传入参数格式错误： + " + para_array[0] +
                               "，应为Bool常量或者普通变量，请检查公式表填写！");
                return false;
            }

            _blueBoolList.Clear();
            _blueBoolList = new List<BlueBool>();

            // Input tokens are split on the ASCII or the full-width comma and are not trimmed
            // before the * check.
            var input_tokens = para_array[1].Split(',', '，');

            for (int i = 0; i < input_tokens.Length; i++)
            {
                if (input_tokens[i].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(input_tokens[i].Substring(1)))
                    {
                        var temp_var = BlueVarManager.GetBlueVar(input_tokens[i].Substring(1));

                        // Only an exact BlueBool is accepted into the list. Any other type ends
                        // the parse with an error.
                        if (temp_var.GetType() == typeof(BlueBool))
                        {
                            _blueBoolList.Add((BlueBool) temp_var);
                        }
                        else
                        {
                            UnityEngine.Debug.LogError("BOOL_TEST|布尔值测试 触发传入参数格式错误： + " + input_tokens[i] +
                                           "，应为以*开头的BlueBool变量，请检查！");
                            return false;
                        }
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("BOOL_TEST|布尔值测试 触发传入参数格式错误： + " + input_tokens[i] +
                                       "，该BlueBool变量未创建，请检查公式表填写！");
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        BlueBool blueBool = new BlueBool();

                        // A literal is frozen at parse time in its own wrapper, so it always
                        // compares the same way against the target.
                        blueBool.Value = bool.Parse(input_tokens[i]);

                        _blueBoolList.Add(blueBool);
                    }
                    catch
                    {
                        UnityEngine.Debug.LogError("BOOL_TEST|布尔值测试 触发传入参数格式错误： + " + input_tokens[i] +
                                       "，应为bool类型常量或者普通变量，请检查触发表参数和公式表填写！");
                        return false;
                    }
                }
            }

            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    var temp_var = BlueVarManager.GetBlueVar(para_array[2].Substring(1));

                    if (temp_var.GetType() == typeof(BlueBool))
                    {
                        // The result flag is the shared variable itself, so its value is visible
                        // wherever that variable is read.
                        _resultBool = (BlueBool) temp_var;
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("BOOL_TEST|布尔值测试 触发传入参数格式错误： + " + para_array[2] +
                                       "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("BOOL_TEST|布尔值测试 触发传入参数格式错误： + " + para_array[2] +
                                   "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                // None or Null, in any case, is the only non-variable value accepted here. It
                // keeps the private default flag.
                if (para_array[2].ToLower() != "none" && para_array[2].ToLower() != "null")
                {
                    UnityEngine.Debug.LogError("BOOL_TEST|布尔值测试 触发传入参数格式错误： + " + para_array[2] +
                                   "，应为以*开头的BlueBool变量或者None与Null，请检查！");
                    return false;
                }
            }

            return true;
        }
    }
}
