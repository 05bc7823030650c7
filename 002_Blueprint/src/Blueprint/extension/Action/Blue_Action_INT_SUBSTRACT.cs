/*
 * Subtracts the second integer from the first and stores the difference in a named integer
 * variable while a state switch is on. ParaParser accepts an int literal or a '*'-prefixed
 * BlueVarManager name for each operand, but only a '*' name for the result. Init and Active turn
 * the state variable into _switch, and each OnUpdate call recomputes the difference while it is
 * true.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
    /**
     * 详细：整数减法
     * 类型：Action
     * 参数格式：[整数或BlueInt或BlueInt变量名][整数或BlueInt或BlueInt变量名][变量名]
     */
    public class Blue_Action_INT_SUBSTRACT : BlueActionBehaviour
    {
        /// <summary>
        /// Set by Init and Active from the state variable: a bool is used as is, and an int is on
        /// when nonzero.
        /// </summary>
        private bool _switch;


        //存储传入参数的值
        private BlueInt _blueInt = new BlueInt();
        private BlueInt _blueInt2 = new BlueInt();
        /// <summary>
        /// Stays a private placeholder until ParaParser binds it to the named target, so OnUpdate
        /// writes somewhere even before a successful parse.
        /// </summary>
        private BlueInt _resultInt = new BlueInt();

        //构造方法
        public Blue_Action_INT_SUBSTRACT() //不用赋值
        {
            //添加所支持的变量类型 可支持多种类型 可不添加
            AddType(typeof(int)); //动画会将统一数值类型int和bool相加 而如果要保持原有意义 则所有的操作的变量类型都应该限制为bool
            // Only int and bool are registered, matching the two ExpType branches that set _switch
            // below.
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
                // For an int state, 0 turns the action off and every other value, e.g. 5, turns it
                // on.
                if (stateValue == 0)
                {
                    _switch = false;
                }
                else _switch = true;
            }

            if (_switch)
            {
                // Writes the difference once immediately when the action starts already switched
                // on.
                OnUpdate();
            }
        }

        //响应参数解析方法 必须实现
        public override bool ParaParser(string[] para_array)
        {

            // Exactly three parameters are required: two operands and a result name.
            if (para_array.Length != 3)
            {
                Debug.LogError("INT_SUBSTRACT|整数减法 响应参数个数错误，应该为3个参数！");
                return false;
            }


            // The prefix separates a variable name from a literal; '*hp' looks up the variable
            // 'hp'.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // Compares the exact runtime type, so a variable registered with another type
                    // under this name fails parsing.
                    if (blueVar.GetType() == typeof(BlueInt))
                    {
                        _blueInt = (BlueInt)blueVar;
                    }
                    else
                    {
                        Debug.LogError("INT_SUBSTRACT|整数减法  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Int类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("INT_SUBSTRACT|整数减法  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // A literal such as '-12' is parsed once here; later OnUpdate calls reuse the
                    // stored value.
                    _blueInt.Value = int.Parse(para_array[0]);
                }
                catch
                {
                    Debug.LogError("INT_SUBSTRACT|整数减法  响应传入参数格式错误： " + para_array[0] + "，应为Int变量，请检查参数填写！");
                    return false;
                }
            }


            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (blueVar.GetType() == typeof(BlueInt))
                    {
                        _blueInt2 = (BlueInt)blueVar;
                    }
                    else
                    {
                        Debug.LogError("INT_SUBSTRACT|整数减法  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Int类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("INT_SUBSTRACT|整数减法  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _blueInt2.Value = int.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("INT_SUBSTRACT|整数减法  响应传入参数格式错误： " + para_array[1] + "，应为Int变量，请检查参数填写！");
                    return false;
                }
            }

            // The result must be a '*' name, because a literal has nowhere to receive the value.
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (blueVar.GetType() == typeof(BlueInt))
                    {
                        _resultInt = (BlueInt)blueVar;
                    }
                    else
                    {
                        Debug.LogError("INT_SUBSTRACT|整数减法  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Int类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("INT_SUBSTRACT|整数减法  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("INT_SUBSTRACT|整数减法  响应传入参数格式错误： " + para_array[2] + "，应为*开头的BlueInt变量，请检查参数填写！");
                return false;
            }

            // On an earlier failure, fields already assigned by that call are kept, because
            // nothing is undone before returning false.
            return true;
        }

        //响应激活方法 必须实现
        public override void Active()
        {
            // Only recomputes _switch, so turning the state on takes effect at the next OnUpdate.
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
                // The operand order matters: with 3 and 10 the result is -7. Unless the build
                // enables checked arithmetic, int.MinValue - 1 wraps to int.MaxValue.
                _resultInt.Value = _blueInt.Value - _blueInt2.Value;
            }
        }
    }
}
