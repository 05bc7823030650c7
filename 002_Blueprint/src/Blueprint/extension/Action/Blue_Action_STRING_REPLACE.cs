/*
 * Writes into a shared string variable the result of replacing every occurrence of one text with
 * another in a source text. ParaParser runs first: it fills the source, search and replacement
 * fields either with literal text or with registered string variables named by a leading '*', and
 * binds the output to a registered string variable. Init and Active both read the on/off state
 * and, when it is on, perform the same replacement. This node does its work in those two methods,
 * not in OnUpdate.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
namespace Blueprint.extension.Action
{
    public class Blue_Action_STRING_REPLACE : BlueActionBehaviour
    {
        /// <summary>
        /// Source text. A literal first parameter is stored into this default instance; a '*' name
        /// makes the field use the registered variable instead.
        /// </summary>
        private BlueString _blueString = new BlueString();
        /// <summary>
        /// Search text from the second parameter. It must not be empty, because string.Replace
        /// throws ArgumentException for an empty search string.
        /// </summary>
        private BlueString _Str1 = new BlueString();
        private BlueString _Str2 = new BlueString();
        /// <summary>
        /// Output target. ParaParser accepts only a registered string variable here, never a
        /// literal.
        /// </summary>
        private BlueString _acceptStr = new BlueString();
        /// <summary>
        /// On/off state taken from StateVar on each Init or Active call; it is false until one of
        /// them runs.
        /// </summary>
        private bool _switch;
        public Blue_Action_STRING_REPLACE()
        {
            // int and bool are the two state types that the switch logic in Init and Active
            // converts.
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        public override void Init(StateVariable state_variable)
        {
            // A bool state is used as is. An int state counts as on when non-zero, so 0 gives off
            // and 7 gives on. Any other state type leaves _switch at its previous value.
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int value = (int)StateVar.GetValue();
                if (value == 0) _switch = false;
                else _switch = true;
            }
            if (_switch && string.IsNullOrEmpty(_Str1.Value))
            {
                Debug.LogError("STRING_REPLACE|字符串替换  响应传入参数格式错误：查找字符串不能为空！");
            }
            else if (_switch)
            {
                // Replaces every occurrence. For example, source "a-b-c" with search "-" and
                // replacement "+" puts "a+b+c" into the output.
                _acceptStr.Value = _blueString.Value.Replace(_Str1.Value, _Str2.Value);
            }
        }
        public override bool ParaParser(string[] para_array)
        {
            // Exactly four parameters are required: source, search text, replacement and output
            // variable.
            if (para_array.Length != 4)
            {
                Debug.LogError("STRING_REPLACE|字符串替换 响应参数个数错误，应该为4个参数！");
                return false;
            }
            // A leading '*' marks a variable name. The text after the star is looked up, and the
            // variable's exact runtime type must be BlueString, so a derived type is rejected too.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blue_var.GetType() == typeof(BlueString))
                    {
                        _blueString = (BlueString)blue_var;
                    }
                    else
                    {
                        Debug.LogError("STRING_REPLACE|字符串替换  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是String类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("STRING_REPLACE|字符串替换  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _blueString.Value = para_array[0];
            }
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (blue_var.GetType() == typeof(BlueString))
                    {
                        _Str1 = (BlueString)blue_var;
                    }
                    else
                    {
                        Debug.LogError("STRING_REPLACE|字符串替换  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是String类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("STRING_REPLACE|字符串替换  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _Str1.Value = para_array[1];
            }
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (blue_var.GetType() == typeof(BlueString))
                    {
                        _Str2 = (BlueString)blue_var;
                    }
                    else
                    {
                        Debug.LogError("STRING_REPLACE|字符串替换  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是String类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("STRING_REPLACE|字符串替换  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _Str2.Value = para_array[2];
            }
            if (para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (blue_var.GetType() == typeof(BlueString))
                    {
                        _acceptStr = (BlueString)blue_var;
                    }
                    else
                    {
                        Debug.LogError("STRING_REPLACE|字符串替换  响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是String类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("STRING_REPLACE|字符串替换  响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Only the output slot refuses literals, because a plain string would give the
                // result nowhere to go.
                Debug.LogError("STRING_REPLACE|字符串替换  响应传入参数格式错误： " + para_array[3] + "，应为BlueString变量，请检查！");
                return false;
            }
            return true;
        }
        public override void Active()
        {
            // Uses the same switch conversion as Init, and here too the replacement runs
            // immediately when the switch is on.
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int value = (int)StateVar.GetValue();
                if (value == 0) _switch = false;
                else _switch = true;
            }
            if (_switch && string.IsNullOrEmpty(_Str1.Value))
            {
                Debug.LogError("STRING_REPLACE|字符串替换  响应传入参数格式错误：查找字符串不能为空！");
            }
            else if (_switch)
            {
                _acceptStr.Value = _blueString.Value.Replace(_Str1.Value, _Str2.Value);
            }
        }
    }
}
