/*
 * Takes the absolute value of an int or a float and stores it in a named variable of the same type
 * while a state switch is on. ParaParser decides the mode once from the first parameter: a '*'
 * name uses the variable's type, and a literal containing '.' counts as a float, while any other
 * literal counts as an int. That decision sets _isFloat, which fixes the result type required by
 * the second parameter and chooses which field pair OnUpdate reads and writes.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
    /**
     * 详细：取绝对值
     * 类型：Action
     * 参数格式：[整数或浮点数或BlueInt或BlueFloat或BlueInt变量名或BlueFloat变量名][变量名]
     */
    public class Blue_Action_MATH_ABS : BlueActionBehaviour
    {
        /// <summary>
        /// Derived from the state variable in Init and Active: a true bool or a nonzero int
        /// switches it on.
        /// </summary>
        private bool _switch;


        //存储传入参数的值
        private BlueInt _blueInt = new BlueInt();
        private BlueInt _resultInt = new BlueInt();
        private BlueFloat _blueFloat = new BlueFloat();
        /// <summary>
        /// Only one of the int and float pairs is used per parse; _isFloat picks which one.
        /// </summary>
        private BlueFloat _resultFloat = new BlueFloat();
        /// <summary>
        /// Every successful path for the first parameter overwrites this, so its initial true has
        /// no effect after parsing.
        /// </summary>
        private bool _isFloat = true;

        //构造方法
        public Blue_Action_MATH_ABS() //不用赋值
        {
            //添加所支持的变量类型 可支持多种类型 可不添加
            AddType(typeof(int)); //动画会将统一数值类型int和bool相加 而如果要保持原有意义 则所有的操作的变量类型都应该限制为bool
            // The state variable may be int or bool, the two cases the switch logic below handles.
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
                // An int state of 0 means off; 1 or -3 mean on.
                if (stateValue == 0)
                {
                    _switch = false;
                }
                else _switch = true;
            }

            if (_switch)
            {
                // Fills the result immediately when the action starts switched on.
                OnUpdate();
            }
        }

        //响应参数解析方法 必须实现
        public override bool ParaParser(string[] para_array)
        {

            // Needs exactly two parameters: the input and the result name.
            if (para_array.Length != 2)
            {
                Debug.LogError("FLOAT_ABS|取绝对值 响应参数个数错误，应该为2个参数！");
                return false;
            }


            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // A BlueInt variable selects int mode and a BlueFloat variable selects float
                    // mode; any other type is rejected.
                    if (blueVar.GetType() == typeof(BlueInt))
                    {
                        _blueInt = (BlueInt)blueVar;
                        _isFloat = false;
                    }
                    else if (blueVar.GetType() == typeof(BlueFloat))
                    {
                        _blueFloat = (BlueFloat) blueVar;
                        _isFloat = true;
                    }
                    else
                    {
                        Debug.LogError("MATH_ABS|取绝对值  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Int或者Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("MATH_ABS|取绝对值  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else if (para_array[0].Contains("."))
            {
                _isFloat = true;
                try
                {
                    _blueFloat.Value = float.Parse(para_array[0]);
                }
                catch
                {
                    Debug.LogError("MATH_ABS|取绝对值  响应传入参数格式错误： " + para_array[0] + "，该值不是float类型！");
                    return false;
                }
            }
            else
            {
                _isFloat = false;
                try
                {
                    _blueInt.Value = int.Parse(para_array[0]);
                }
                catch
                {
                    Debug.LogError("MATH_ABS|取绝对值  响应传入参数格式错误： " + para_array[0] + "，该值不是int类型！");
                    return false;
                }
            }


            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    // The result variable must match the mode chosen above: a float input needs a
                    // BlueFloat target, and an int input needs a BlueInt target.
                    if (_isFloat)
                    {
                        if (blueVar.GetType() == typeof(BlueFloat))
                        {
                            _resultFloat = (BlueFloat)blueVar;
                        }
                        else
                        {
                            Debug.LogError("MATH_ABS|取绝对值  响应传入参数格式错误： " + para_array[1] + "，第一个参数为float类型，第二个参数应该为BlueFloat类型！");
                            return false;
                        }
                    }
                    else
                    {
                        if (blueVar.GetType() == typeof (BlueInt))
                        {
                            _resultInt = (BlueInt) blueVar;
                        }
                        else
                        {
                            Debug.LogError("MATH_ABS|取绝对值  响应传入参数格式错误： " + para_array[1] + "，第一个参数为int类型，第二个参数应该为BlueInt类型！");
                            return false;
                        }
                    }
                }
                else
                {
                    Debug.LogError("MATH_ABS|取绝对值  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A literal is not accepted as the result; it has to be a '*' variable name.
                Debug.LogError("MATH_ABS|取绝对值  响应传入参数格式错误： " + para_array[1] + "，应为*开头的BlueInt或者BlueFloat变量，请检查参数填写！");
                return false;
            }

            return true;
        }

        //响应激活方法 必须实现
        public override void Active()
        {
            // Only updates the switch; the absolute value is written by the next OnUpdate.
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
                // Uses the mode fixed at parse time: -2.5 gives 2.5 in float mode, and -7 gives 7
                // in int mode through Mathf.Abs's int overload.
                if (_isFloat)
                {
                    _resultFloat.Value = Mathf.Abs(_blueFloat.Value);
                }
                else
                    _resultInt.Value = Mathf.Abs(_blueInt.Value);
            }
        }
    }
}
