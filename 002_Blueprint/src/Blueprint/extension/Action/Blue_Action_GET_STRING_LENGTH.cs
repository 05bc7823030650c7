/*
 * Writes the length of a string into a shared int variable. ParaParser binds the source, which is
 * a literal or a string variable, and the int destination, which must be a variable. Init and
 * Active turn the action on or off from the controlling state variable. OnUpdate computes the
 * length only while the action is on, so a source variable is measured at its value at update
 * time.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using Blueprint;
namespace Blueprint.extension.Action
{
    /// <summary>
    /// 获取字符串的长度
    /// </summary>
    public class Blue_Action_GET_STRING_LENGTH : Blueprint.framework.api.BlueActionBehaviour
    {
        /// <summary>
        /// Registers int and bool as the state variable types that may control this action.
        /// </summary>
        public Blue_Action_GET_STRING_LENGTH()
            : base()
        {    //需要加添响应允许加载的状态变量类型

            this.AddType(typeof(int));
            this.AddType(typeof(bool));  //可以添加多种类型 允许多种类型的状态变量控制这个响应
        }
        /// <summary>
        /// Replaced by the shared variable when the source is given as "*name". Otherwise it holds
        /// the literal text.
        /// </summary>
        private BlueString _blueString = new BlueString();
        private BlueInt _blueInt = new BlueInt();   //传入响应的参数要是BlueVar变量，这个是在ParaParser中转化而来的变量引用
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

            // Computes the length once at startup if the action is already on.
            if (this._switch)
            {
                this.OnUpdate();
            }
        }
        /// <summary>
        /// 当某个状态变量变化的时候会被调用
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                // Length counts UTF-16 code units, so "hello" gives 5 and an empty string gives 0.
                _blueInt.Value = _blueString.Value.Length;
            }
        }
        /// <summary>
        /// 当状态变量激活的时候会被调用
        /// </summary>
        public override void Active()
        {
            // Only updates the switch. The length is written on the next OnUpdate.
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
        }
        /// <summary>
        /// 解析参数字符
        /// </summary>
        /// <param name="para_array"></param>
        /// <returns></returns>
        public override bool ParaParser(string[] para_array)
        {
            // Expects exactly two parameters: the source string and the destination int variable.
            if (para_array.Length != 2)
            {
                Debug.LogError("GET_STRING_LENGTH|获取字符串长度 响应参数个数错误，应该为2个参数！");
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
                        Debug.LogError("GET_STRING_LENGTH|获取字符串长度  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是String类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_STRING_LENGTH|获取字符串长度  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // The literal is stored exactly as written. It is not split or trimmed, so commas
                // and spaces count toward the length.
                _blueString.Value = para_array[0];
            }

            // The destination must be an existing BlueInt variable. A literal is rejected.
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar tempVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (tempVar.GetType() == typeof(BlueInt))
                    {
                        _blueInt = (BlueInt)tempVar;
                    }
                    else
                    {
                        Debug.LogError("GET_STRING_LENGTH|获取字符串长度  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是int类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_STRING_LENGTH|获取字符串长度  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GET_STRING_LENGTH|获取字符串长度  响应传入参数格式错误： " + para_array[1] + "，应为BlueInt变量，请检查！");
                return false;
            }

            return true;
        }
    }
}
