/*
 * Multiplies two integers into a named integer variable while a state switch is on. ParaParser
 * takes three parameters: the first two are each either an int literal, stored in this action's
 * own BlueInt, or a '*'-prefixed name looked up in BlueVarManager; the third must be a '*' name
 * and becomes the result target. Init and Active derive _switch from the state variable, and
 * OnUpdate writes the product only while it is true.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
    /**
     * 详细：整数乘法
     * 类型：Action
     * 参数格式：[整数或BlueInt或BlueInt变量名][整数或BlueInt或BlueInt变量名][变量名]
     */
    public class Blue_Action_INT_MULTIPLY : BlueActionBehaviour
    {
        /// <summary>
        /// True when the state variable is a true bool or a nonzero int; if ExpType is neither type
        /// it keeps its last value, which starts as false.
        /// </summary>
        private bool _switch;


        //存储传入参数的值
        private BlueInt _blueInt = new BlueInt();
        private BlueInt _blueInt2 = new BlueInt();
        /// <summary>
        /// Starts as a private instance, so OnUpdate always has an object to write to; only a
        /// successful ParaParser points it at the named result variable.
        /// </summary>
        private BlueInt _resultInt = new BlueInt();

        //构造方法
        public Blue_Action_INT_MULTIPLY() //不用赋值
        {
            //添加所支持的变量类型 可支持多种类型 可不添加
            AddType(typeof(int)); //动画会将统一数值类型int和bool相加 而如果要保持原有意义 则所有的操作的变量类型都应该限制为bool
            // Registers the two state-variable types that Init and Active know how to read as a
            // switch.
            AddType(typeof(bool));
        }

        //响应初始化方法 可选实现
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof (bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof (int))
            {
                int stateValue = (int)StateVar.GetValue();
                // Any nonzero int counts as on: 2 or -1 give true, and only 0 gives false.
                if (stateValue == 0)
                {
                    _switch = false;
                }
                else _switch = true;
            }

            if (_switch)
            {
                // Computes once during initialization, so the result is written without waiting
                // for the first per-frame update.
                OnUpdate();
            }
        }

        //响应参数解析方法 必须实现
        public override bool ParaParser(string[] para_array)
        {

            // Checked first so the index reads below stay in range; both too few and too many
            // parameters fail.
            if (para_array.Length != 3)
            {
                Debug.LogError("INT_MULTIPLY|整数乘法 响应参数个数错误，应该为3个参数！");
                return false;
            }


            // A leading '*' marks a variable name, and the rest of the string is the key: '*score'
            // looks up 'score'.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // This is an exact type comparison, so a variable of any other type, including
                    // a type derived from BlueInt, is rejected.
                    if (blueVar.GetType() == typeof (BlueInt))
                    {
                        _blueInt = (BlueInt) blueVar;
                    }
                    else
                    {
                        Debug.LogError("INT_MULTIPLY|整数乘法  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Int类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("INT_MULTIPLY|整数乘法  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // int.Parse throws on text like '2.5' or '99999999999', and the catch turns
                    // each case into a logged false.
                    _blueInt.Value = int.Parse(para_array[0]);
                }
                catch
                {
                    Debug.LogError("INT_MULTIPLY|整数乘法  响应传入参数格式错误： " + para_array[0] + "，应为Int变量，请检查参数填写！");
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
                        Debug.LogError("INT_MULTIPLY|整数乘法  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Int类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("INT_MULTIPLY|整数乘法  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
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
                    Debug.LogError("INT_MULTIPLY|整数乘法  响应传入参数格式错误： " + para_array[1] + "，应为Int变量，请检查参数填写！");
                    return false;
                }
            }

            // The target has no literal form: it must be a '*' name, otherwise parsing fails.
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (blueVar.GetType() == typeof(BlueInt))
                    {
                        _resultInt = (BlueInt) blueVar;
                    }
                    else
                    {
                        Debug.LogError("INT_MULTIPLY|整数乘法  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Int类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("INT_MULTIPLY|整数乘法  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("INT_MULTIPLY|整数乘法  响应传入参数格式错误： " + para_array[2] + "，应为*开头的BlueInt变量，请检查参数填写！");
                return false;
            }

            return true;
        }

        //响应激活方法 必须实现
        public override void Active()
        {
            // Only refreshes the switch; the product is computed by the next OnUpdate, not here.
            if (StateVar.ExpType == typeof (bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof (int))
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
                // Unless the build enables checked arithmetic, overflow wraps: 65536 * 65536 gives
                // 0.
                _resultInt.Value = _blueInt.Value*_blueInt2.Value;
            }
        }
    }
}
