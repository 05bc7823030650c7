/*
 * Writes the smallest of a list of values into a result variable each frame while the node's
 * switch is on. ParaParser must run first. Its first parameter is a comma-separated list of items,
 * each a '*'-prefixed BlueFloat name or a float literal, and its second parameter names the result
 * variable. Init and Active set the switch from StateVar, and OnUpdate scans the collected list.
 */
using System.Collections.Generic;
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_FLOAT_MIN :BlueActionBehaviour
    {
        bool _switch;                        //激活开关

        /// <summary>
        /// Filled by ParaParser in parameter order. Each literal gets its own new BlueFloat, and
        /// each variable is added as BlueVarManager returns it.
        /// </summary>
        List<BlueFloat> _blueFloatList = new List<BlueFloat>();
        BlueFloat _resultFloat = new BlueFloat();
        public Blue_Action_FLOAT_MIN()              //定义构造函数
        {
            // Declares int and bool as the types StateVar may have, which are the two that Init
            // and Active test.
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        /// <summary>
        /// Sets the switch and, if it is on, writes the minimum at once through OnUpdate. A
        /// StateVar of any other type leaves _switch as it was.
        /// </summary>
        override public void Init(StateVariable state_variable)        //初始化函数
        {
            //类型转化
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
            if (_switch)
            {
                OnUpdate();
            }
        }


        //参数解析函数

        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("FLOAT_MIN|浮点数最小值 响应参数个数错误，应该为2个参数！");
                return false;
            }
            // Both the ASCII comma and the full-width comma separate items. Split always returns
            // at least one string, so a successful parse leaves the list non-empty, which OnUpdate
            // relies on when it reads element 0. An empty item, as in "1,,2" or after a trailing
            // comma, fails float.Parse and rejects the parameter.
            string[] _strings = para_array[0].Split(new char[2] { ',', '，' });

            for (int i = 0; i < _strings.Length; i++)
            {
                if (_strings[i].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(_strings[i].Substring(1)) == true)
                    {
                        IBlueVar blueVar = BlueVarManager.GetBlueVar(_strings[i].Substring(1));
                        if (blueVar.GetType() == typeof(BlueFloat))
                        {
                            _blueFloatList.Add((BlueFloat)blueVar);
                        }
                        else
                        {
                            Debug.LogError("FLOAT_MIN|浮点数最小值  响应传入参数格式错误： " + _strings[i] + "，该BlueVar变量不是Float类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("FLOAT_MIN|浮点数最小值  响应传入参数格式错误： " + _strings[i] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        BlueFloat a = new BlueFloat();
                        a.Value = float.Parse(_strings[i]);
                        _blueFloatList.Add(a);
                    }
                    catch
                    {
                        Debug.LogError("FLOAT_MIN|浮点数最小值  响应传入参数格式错误： " + _strings[i] + "，应为Float变量，请检查参数填写！");
                        return false;
                    }
                }
            }
            // The result must be a '*' variable, because it receives the output.
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)) == true)
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (blueVar.GetType() == typeof(BlueFloat))
                    {
                        _resultFloat = (BlueFloat)blueVar;
                    }
                    else
                    {
                        Debug.LogError("FLOAT_MIN|浮点数最小值  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("FLOAT_MIN|浮点数最小值  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("FLOAT_MIN|浮点数最小值  响应传入参数格式错误： " + para_array[1] + "，应为*开头的BlueFloat变量，请检查参数填写！");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only refreshes the switch. The next OnUpdate does the writing.
        /// </summary>
        public override void Active()                               //判断是否激活函数
        {
            //开关
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
        }


        public override void OnUpdate()
        {
            if (_switch)
            {
                // Starts from the first item and keeps only strictly smaller ones. Example: items
                // 3, *a with a = 7, and -1 give -1.
                float min = _blueFloatList[0].Value;
                for (int i = 1; i < _blueFloatList.Count; i++)
                {
                    if (_blueFloatList[i].Value <min )
                    {
                        min = _blueFloatList[i].Value;
                    }
                }
                _resultFloat.Value = min;
            }
        }

    }
}
