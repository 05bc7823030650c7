/*
 * Computes the arc tangent of a float and stores it in a named float variable while a state switch
 * is on. ParaParser accepts a float literal or a '*'-prefixed BlueFloat name as input, with no
 * range limit, and requires a BlueFloat name for the result. Init and Active set _switch from the
 * state variable, and OnUpdate recomputes the angle each call while it is on.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
    /**
     * 详细：反正切
     * 类型：Action
     * 参数格式：[浮点数或BlueFloat或BlueFloat变量名][变量名]
     */
    public class Blue_Action_MATH_ATAN : BlueActionBehaviour
    {
        /// <summary>
        /// True for a true bool state or a nonzero int state.
        /// </summary>
        private bool _switch;


        //存储传入参数的值
        private BlueFloat _blueFloat = new BlueFloat();
        /// <summary>
        /// Rebound by ParaParser to the named result; until then it is a private placeholder.
        /// </summary>
        private BlueFloat _resultFloat = new BlueFloat();

        //构造方法
        public Blue_Action_MATH_ATAN() //不用赋值
        {
            //添加所支持的变量类型 可支持多种类型 可不添加
            AddType(typeof(int)); //动画会将统一数值类型int和bool相加 而如果要保持原有意义 则所有的操作的变量类型都应该限制为bool
            // Registers the two state types, int and bool, that the switch logic reads.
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
                // Writes the angle immediately when initialization finds the switch on.
                OnUpdate();
            }
        }

        //响应参数解析方法 必须实现
        public override bool ParaParser(string[] para_array)
        {

            // Requires exactly two parameters: the input and the result name.
            if (para_array.Length != 2)
            {
                Debug.LogError("MATH_ATAN|反正切 响应参数个数错误，应该为2个参数！");
                return false;
            }


            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // The variable must be exactly a BlueFloat; a BlueInt under that name is
                    // rejected.
                    if (blueVar.GetType() == typeof(BlueFloat))
                    {
                        _blueFloat = (BlueFloat)blueVar;
                    }
                    else
                    {
                        Debug.LogError("MATH_ATAN|反正切  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("MATH_ATAN|反正切  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // Any float text is accepted here, because arc tangent has no input range
                    // limit, unlike the arc sine and arc cosine actions.
                    _blueFloat.Value = float.Parse(para_array[0]);
                }
                catch
                {
                    Debug.LogError("MATH_ATAN|反正切  响应传入参数格式错误： " + para_array[0] + "，应为Float变量，请检查参数填写！");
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
                        Debug.LogError("MATH_ATAN|反正切  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("MATH_ATAN|反正切  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A literal target is rejected; the result needs a '*' variable name.
                Debug.LogError("MATH_ATAN|反正切  响应传入参数格式错误： " + para_array[1] + "，应为以*开头的BlueFloat变量，请检查参数填写！");
                return false;
            }

            return true;
        }

        //响应激活方法 必须实现
        public override void Active()
        {
            // Only updates the switch; the calculation happens on the next OnUpdate.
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
                // Mathf.Atan returns radians between about -1.5708 and 1.5708: 1 gives about
                // 0.7854, and 0 gives 0.
                _resultFloat.Value = Mathf.Atan(_blueFloat.Value);
            }

        }
    }
}
