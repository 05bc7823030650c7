/*
 * Computes the arc cosine of a float and stores it in a named float variable while a state switch
 * is on. ParaParser accepts either a float literal or a '*'-prefixed BlueFloat name as input,
 * requires its value to be within -1 to 1 at parse time, and binds the result to a named BlueFloat.
 * Init and Active set _switch from the state variable, and OnUpdate recomputes the angle on every
 * call while it is on.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
    /**
     * 详细：反余弦
     * 类型：Action
     * 参数格式：[浮点数或BlueFloat或BlueFloat变量名][变量名]
     */
    public class Blue_Action_MATH_ACOS : BlueActionBehaviour
    {
        /// <summary>
        /// On for a true bool or a nonzero int state, and off for false or 0.
        /// </summary>
        private bool _switch;


        //存储传入参数的值
        private BlueFloat _blueFloat = new BlueFloat();
        /// <summary>
        /// Placeholder until ParaParser binds the named result variable.
        /// </summary>
        private BlueFloat _resultFloat = new BlueFloat();

        //构造方法
        public Blue_Action_MATH_ACOS() //不用赋值
        {
            //添加所支持的变量类型 可支持多种类型 可不添加
            AddType(typeof(int)); //动画会将统一数值类型int和bool相加 而如果要保持原有意义 则所有的操作的变量类型都应该限制为bool
            // Registers int and bool as the state types this action reads as its switch.
            AddType(typeof(bool));
        }

        //响应初始化方法 可选实现
        public override void Init(StateVariable state_variable)
        {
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
                else _switch = true;
            }

            if (_switch)
            {
                // Produces the angle right away when the action is already switched on at
                // initialization.
                OnUpdate();
            }
        }

        //响应参数解析方法 必须实现
        public override bool ParaParser(string[] para_array)
        {

            // Two parameters are required: the input value and the result name.
            if (para_array.Length != 2)
            {
                Debug.LogError("MATH_ACOS|反余弦 响应参数个数错误，应该为2个参数！");
                return false;
            }


            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blueVar.GetType() == typeof(BlueFloat))
                    {
                        _blueFloat = (BlueFloat)blueVar;
                        // The range test uses the value the variable holds during parsing; values
                        // it takes later are not checked again.
                        if (_blueFloat.Value > 1.0f || _blueFloat.Value < -1.0f)
                        {
                            Debug.LogError("MATH_ACOS|反余弦  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量的值不在-1~1之间！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("MATH_ACOS|反余弦  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("MATH_ACOS|反余弦  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _blueFloat.Value = float.Parse(para_array[0]);
                    // A literal outside -1 to 1, e.g. '1.5' or '-1.2', is rejected even though it
                    // parses as a float.
                    if (_blueFloat.Value > 1.0f || _blueFloat.Value < -1.0f)
                    {
                        Debug.LogError("MATH_ACOS|反余弦  响应传入参数格式错误： " + para_array[0] + "，该变量的值不在-1~1之间！");
                        return false;
                    }
                }
                catch
                {
                    Debug.LogError("MATH_ACOS|反余弦  响应传入参数格式错误： " + para_array[0] + "，应为Float变量，请检查参数填写！");
                    return false;
                }
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (blueVar.GetType() == typeof(BlueFloat))
                    {
                        _resultFloat = (BlueFloat)blueVar;
                    }
                    else
                    {
                        Debug.LogError("MATH_ACOS|反余弦  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("MATH_ACOS|反余弦  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Only a '*' name can receive the result.
                Debug.LogError("MATH_ACOS|反余弦  响应传入参数格式错误： " + para_array[1] + "，应为以*开头的BlueFloat变量，请检查参数填写！");
                return false;
            }

            return true;
        }

        //响应激活方法 必须实现
        public override void Active()
        {
            // Refreshes the switch only; the angle is recomputed on the next OnUpdate.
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
                else _switch = true;
            }
        }

        //响应处理方法 必须实现 但可以为空白函数体 用于每帧需要反复执行一些功能的情形下
        public override void OnUpdate()
        {
            if (_switch)
            {
                // Mathf.Acos returns radians: 1 gives 0, 0.5 gives about 1.0472, and 0 gives about
                // 1.5708.
                _resultFloat.Value = Mathf.Acos(_blueFloat.Value);
            }

        }
    }
}
