/*
 * Cuts a substring from a string and writes it into a shared string variable. ParaParser binds
 * four parameters: the source string, the start index, the length and the destination. The length
 * may be -1, meaning "to the end". No OnUpdate is defined here. Instead, both Init and Active
 * compute the substring when the controlling state variable is on. Each activation therefore reads
 * the current values of any shared source, start or length variables.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using Blueprint;
namespace Blueprint.extension.Action
{
    /// <summary>
    /// 获取子字符串
    /// </summary>
    public class Blue_Action_GET_SUBSTRING : Blueprint.framework.api.BlueActionBehaviour
    {
        /// <summary>
        /// Registers int and bool as the state variable types that may control this action.
        /// </summary>
        public Blue_Action_GET_SUBSTRING()
            : base()
        {    //需要加添响应允许加载的状态变量类型

            this.AddType(typeof(int));
            this.AddType(typeof(bool));  //可以添加多种类型 允许多种类型的状态变量控制这个响应
        }
        private BlueString _blueString = new BlueString();
        /// <summary>
        /// The start index is zero-based. For _length, -1 means take everything from the start
        /// index to the end.
        /// </summary>
        private BlueInt _startPosIndex = new BlueInt();
        private BlueInt _length = new BlueInt();
        /// <summary>
        /// The destination. ParaParser always replaces it with a shared BlueString when parsing
        /// succeeds.
        /// </summary>
        private BlueString _acceptStr = new BlueString();   //传入响应的参数要是BlueVar变量，这个是在ParaParser中转化而来的变量引用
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
            // Computes the substring once at startup if the action is already on.
            if (_switch)
            {
                // With "abcdef", start 2 and length -1, the result is "cdef".
                if (_length.Value == -1)
                {
                    try
                    {
                        _acceptStr.Value = _blueString.Value.Substring(_startPosIndex.Value);
                    }
                    catch
                    {
                        Debug.LogError("GET_SUBSTRING|截取字符串 响应传入参数格式错误： 参数2和参数3，可能是起始位置错误，可能是截取长度超出字符串长度，请检查！");
                    }
                }
                else
                {
                    try
                    {
                        // With "abcdef", start 2 and length 3, the result is "cde". Start 4 with
                        // length 3 goes past the end and throws. The catch logs the error and
                        // leaves the destination at its previous value.
                        _acceptStr.Value = _blueString.Value.Substring(_startPosIndex.Value, _length.Value);
                    }
                    catch
                    {
                        Debug.LogError("GET_SUBSTRING|截取字符串 响应传入参数格式错误： 参数2和参数3，可能是起始位置错误，可能是截取长度超出字符串长度，请检查！");
                    }
                }
            }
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
            // Recomputes on every activation, reading the current values of any shared variables.
            if (this._switch)
            {
                if(_length.Value == -1)
                {
                    try
                    {
                        _acceptStr.Value = _blueString.Value.Substring(_startPosIndex.Value);
                    }
                    catch
                    {
                        Debug.LogError("GET_SUBSTRING|截取字符串 响应传入参数格式错误： 参数2和参数3，可能是起始位置错误，可能是截取长度超出字符串长度，请检查！");
                    }
                }
                else
                {
                    try
                    {
                        _acceptStr.Value = _blueString.Value.Substring(_startPosIndex.Value, _length.Value);
                    }
                    catch
                    {
                        Debug.LogError("GET_SUBSTRING|截取字符串 响应传入参数格式错误： 参数2和参数3，可能是起始位置错误，可能是截取长度超出字符串长度，请检查！");
                    }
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
            // Expects exactly four parameters: source string, start index, length and destination
            // string variable.
            if (para_array.Length != 4)
            {
                Debug.LogError("GET_SUBSTRING|截取字符串 响应参数个数错误，应该为4个参数！");
                return false;
            }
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
                        Debug.LogError("GET_SUBSTRING|截取字符串  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是String类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_SUBSTRING|截取字符串  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                 // A literal source is stored as written, including any commas.
                 _blueString.Value = para_array[0];
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar tempVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (tempVar.GetType() == typeof(BlueInt))
                    {
                        _startPosIndex = (BlueInt)tempVar;
                    }
                    else
                    {
                        Debug.LogError("GET_SUBSTRING|截取字符串  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Int类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_SUBSTRING|截取字符串  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // A literal start index is fixed at parse time. int.Parse throws on bad text,
                    // and the catch turns that into a logged parse failure.
                    _startPosIndex.Value = int.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("GET_SUBSTRING|截取字符串  响应传入参数格式错误： " + para_array[1] + "，应为Int变量，请检查！");
                    return false;
                }
            }

            // "null" and "none" in any letter case, or exactly "-1", all mean "to the end". For
            // example, "NONE" sets -1. A shared length variable holding -1 has the same effect
            // when the substring is computed.
            if (para_array[2].ToLower() == "null" || para_array[2].ToLower() == "none" || para_array[2] == "-1")
            {
                _length.Value = -1;
            }
            else if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar tempVar = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (tempVar.GetType() == typeof(BlueInt))
                    {
                        _length = (BlueInt)tempVar;
                    }
                    else
                    {
                        Debug.LogError("GET_SUBSTRING|截取字符串  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Int类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_SUBSTRING|截取字符串  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // Other negative numbers parse without error here, but Substring then throws
                    // when the value is used. The catch logs that error.
                    _length.Value = int.Parse(para_array[2]);
                }
                catch
                {
                    Debug.LogError("GET_SUBSTRING|截取字符串  响应传入参数格式错误： " + para_array[2] + "，应为int变量，请检查！");
                    return false;
                }
            }



            // The destination must be an existing BlueString variable. A literal is rejected.
            if (para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    IBlueVar tempVar = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (tempVar.GetType() == typeof(BlueString))
                    {
                        _acceptStr = (BlueString)tempVar;
                    }
                    else
                    {
                        Debug.LogError("GET_SUBSTRING|截取字符串  响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是String类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_SUBSTRING|截取字符串  响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GET_SUBSTRING|截取字符串  响应传入参数格式错误： " + para_array[3] + "，应为BlueString变量，请检查！");
                return false;
            }

            return true;
        }
    }
}
