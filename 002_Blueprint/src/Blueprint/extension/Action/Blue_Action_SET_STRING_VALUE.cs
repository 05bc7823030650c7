/*
 * Copies a string, either a literal or a shared string variable, into a shared destination string
 * variable. ParaParser binds the source and destination. Init and Active both read the controlling
 * state variable and then call SetString, which copies only while the action is on. No OnUpdate is
 * defined here, so a change to a source variable reaches the destination only on the next
 * activation.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using Blueprint;
namespace Blueprint.extension.Action
{
    /// <summary>
    /// 字符串赋值
    /// </summary>
    public class Blue_Action_SET_STRING_VALUE : Blueprint.framework.api.BlueActionBehaviour
    {
        /// <summary>
        /// Registers int and bool as the state variable types that may control this action.
        /// </summary>
        public Blue_Action_SET_STRING_VALUE()
            : base()
        {    //需要加添响应允许加载的状态变量类型

            this.AddType(typeof(int));
            this.AddType(typeof(bool));  //可以添加多种类型 允许多种类型的状态变量控制这个响应
        }
        private BlueString _blueString = new BlueString();      //传入响应的参数要是BlueVar变量，这个是在ParaParser中转化而来的变量引用
        private BlueString _acceptStr = new BlueString();
        bool _switch = false;
        /// <summary>
        /// 当响应初始化的时候会被调用
        /// </summary>
        /// <param name="state_variable">这个是状态数组</param>
        public override void Init(StateVariable state_variable)
        {
            // A bool state variable is used as is, and an int is on when nonzero.
            if (StateVar.ExpType == typeof(bool))
            {
                this._switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
                {
                    this._switch = false;
                }
                else
                {
                    this._switch = true;
                }
            }
            // Copies at startup. SetString itself checks the switch.
            this.SetString();
        }

        /// <summary>
        /// 当状态变量激活的时候会被调用
        /// </summary>
        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                this._switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
                {
                    this._switch = false;
                }
                else
                {
                    this._switch = true;
                }
            }
            // Each activation copies the current source value again.
            this.SetString();
        }

        /// <summary>
        /// The copy step shared by Init and Active. It writes only while the switch is on, so an
        /// inactive action leaves the destination unchanged.
        /// </summary>
        private void SetString()
        {
            if (this._switch)
            {
                // Strings are immutable, so sharing the reference behaves like copying the value.
                // A later reassignment of the source does not affect the destination until the
                // next copy.
                _acceptStr.Value = _blueString.Value;
            }
        }

        /// <summary>
        /// 解析参数字符
        /// </summary>
        /// <param name="para_array"></param>
        /// <returns></returns>
        public override bool ParaParser(string[] para_array)
        {
            // Expects exactly two parameters: the source string and the destination string
            // variable.
            if (para_array.Length != 2)
            {
                Debug.LogError("SET_STRING_VALUE|字符串赋值 响应参数个数错误，应该为2个参数！");
                return false;
            }
            // Any text that starts with "*" is taken as a variable name, so a literal string
            // cannot begin with a star.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar tempVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (tempVar.GetType() == typeof(BlueString))
                    {
                        _blueString = (BlueString)tempVar;
                    }
                    else
                    {
                        Debug.LogError("SET_STRING_VALUE|字符串赋值  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是String类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_STRING_VALUE|字符串赋值  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // The literal is stored exactly as written, including commas and spaces.
                _blueString.Value = para_array[0];
            }

            // The destination must be an existing BlueString variable. A literal is rejected.
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar tempVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (tempVar.GetType() == typeof(BlueString))
                    {
                        _acceptStr = (BlueString)tempVar;
                    }
                    else
                    {
                        Debug.LogError("SET_STRING_VALUE|字符串赋值  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是String类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_STRING_VALUE|字符串赋值  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("SET_STRING_VALUE|字符串赋值  响应传入参数格式错误： " + para_array[1] + "，应为BlueString变量，请检查！");
                return false;
            }
            return true;
        }
    }
}
