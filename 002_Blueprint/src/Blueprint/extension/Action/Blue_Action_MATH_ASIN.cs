/*
 * Computes the arc sine of a float and writes it to a named float variable while a state switch is
 * on. ParaParser takes the input as a float literal or a '*'-prefixed BlueFloat name, rejects
 * values outside -1 to 1 at parse time, and requires a BlueFloat name for the result. Init and
 * Active derive _switch from the state variable, and OnUpdate writes the angle each time it runs
 * while the switch is true.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
    /**
     * 详细：反正弦
     * 类型：Action
     * 参数格式：[浮点数或BlueFloat或BlueFloat变量名][变量名]
     */
    public class Blue_Action_MATH_ASIN : BlueActionBehaviour
    {
        /// <summary>
        /// Follows the state variable: a bool directly, or an int where only 0 means off.
        /// </summary>
        private bool _switch;


        //存储传入参数的值
        private BlueFloat _blueFloat = new BlueFloat();
        /// <summary>
        /// Replaced by the named target on a successful parse; until then writes go to this private
        /// instance.
        /// </summary>
        private BlueFloat _resultFloat = new BlueFloat();

        //构造方法
        public Blue_Action_MATH_ASIN() //不用赋值
        {
            //添加所支持的变量类型 可支持多种类型 可不添加
            AddType(typeof(int)); //动画会将统一数值类型int和bool相加 而如果要保持原有意义 则所有的操作的变量类型都应该限制为bool
            // Int and bool are the only state types the switch code interprets.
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
                // Writes the result once at initialization if the switch is already on.
                OnUpdate();
            }
        }

        //响应参数解析方法 必须实现
        public override bool ParaParser(string[] para_array)
        {

            // Exactly two parameters: the input and the result variable name.
            if (para_array.Length != 2)
            {
                Debug.LogError("MATH_ASIN|反正弦 响应参数个数错误，应该为2个参数！");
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
                        // The input variable must hold a value within -1 to 1 at parse time; it is
                        // not checked again on later updates.
                        if (_blueFloat.Value > 1.0f || _blueFloat.Value < -1.0f)
                        {
                            Debug.LogError("MATH_ASIN|反正弦  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量的值不在-1~1之间！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("MATH_ASIN|反正弦  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("MATH_ASIN|反正弦  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _blueFloat.Value = float.Parse(para_array[0]);
                    // Parsed literals face the same range test: '0.3' passes and '2' fails.
                    if (_blueFloat.Value > 1.0f || _blueFloat.Value < -1.0f)
                    {
                        Debug.LogError("MATH_ASIN|反正弦  响应传入参数格式错误： " + para_array[0] + "，该变量的值不在-1~1之间！");
                        return false;
                    }
                }
                catch
                {
                    Debug.LogError("MATH_ASIN|反正弦  响应传入参数格式错误： " + para_array[0] + "，应为Float变量，请检查参数填写！");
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
                        Debug.LogError("MATH_ASIN|反正弦  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("MATH_ASIN|反正弦  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // The result has to be a '*' name; a literal target is rejected.
                Debug.LogError("MATH_ASIN|反正弦  响应传入参数格式错误： " + para_array[1] + "，应为以*开头的BlueFloat变量，请检查参数填写！");
                return false;
            }

            return true;
        }

        //响应激活方法 必须实现
        public override void Active()
        {
            // Updates the switch only; the next OnUpdate does the calculation.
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
                // Mathf.Asin returns radians: 0 gives 0, 0.5 gives about 0.5236, and 1 gives about
                // 1.5708.
                _resultFloat.Value = Mathf.Asin(_blueFloat.Value);
            }

        }
    }
}
