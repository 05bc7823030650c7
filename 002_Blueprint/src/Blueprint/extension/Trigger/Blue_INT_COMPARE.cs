/*
 * Compares two integers on every frame and fires the node's event while the chosen relation holds.
 * Each operand is either a "*name" BlueInt variable, read fresh every frame, or an integer literal
 * fixed when parsed, and the third parameter picks the operator. Unlike the other triggers, it
 * stores no boolean result. ParaParser must succeed before OnUpdate, which only reads the operands
 * and operator it set.
 */
namespace Blueprint.extension.Trigger
{
    using Blueprint.framework.api;
    using Blueprint.framework.impl;
    using UnityEngine;

    public class Blue_INT_COMPARE : BlueViewBehaviour
    {

        /// <summary>
        /// The operator comes from the third parameter: EQ is "=" or "==", GT is "&gt;", GE is
        /// "&gt;=", LT is "&lt;" and LE is "&lt;=".
        /// </summary>
        private enum OperatorType
        {
            EQ,
            GT,
            GE,
            LT,
            LE
        };

        /// <summary>
        /// Defaults to EQ, the first enum member, until ParaParser sets it.
        /// </summary>
        private OperatorType _operator;
        private BlueInt _blueInt1 = new BlueInt();
        private BlueInt _blueInt2 = new BlueInt();


        public override void OnUpdate()
        {
            // Fires on every frame the comparison is true, not only when it first becomes true.
            // With operands 3 and 5 and "<", the event repeats each frame.
            switch (_operator)
            {
                case OperatorType.EQ:
                    if (_blueInt1.Value == _blueInt2.Value)
                    {
                        SendEvent();
                    }
                    break;
                case OperatorType.GT:
                    if (_blueInt1.Value > _blueInt2.Value)
                    {
                        SendEvent();
                    }
                    break;
                case OperatorType.GE:
                    if (_blueInt1.Value >= _blueInt2.Value)
                    {
                        SendEvent();
                    }
                    break;
                case OperatorType.LT:
                    if (_blueInt1.Value < _blueInt2.Value)
                    {
                        SendEvent();
                    }
                    break;
                case OperatorType.LE:
                    if (_blueInt1.Value <= _blueInt2.Value)
                    {
                        SendEvent();
                    }
                    break;
            }
        }


        /// <summary>
        /// Parameter order is left operand, right operand, operator. Each step returns false after
        /// logging at the first error, and fields set by earlier steps stay changed.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 3)
            {
                Debug.LogError("INT_COMPARE|整数比较 触发传入参数需要为3个，请检查传入参数！");
                return false;
            }
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blueVar.GetType() == typeof(BlueInt))
                    {
                        _blueInt1 = (BlueInt)blueVar;
                    }
                    else
                    {
                        Debug.LogError("INT_COMPARE|整数比较 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueInt变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("INT_COMPARE|整数比较 触发传入参数格式错误： + " + para_array[0] + "，该BlueInt变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // A literal lands in this instance's own BlueInt, so it never changes after
                    // parsing. int.Parse accepts surrounding spaces and a sign, such as " -4 ". It
                    // throws on "abc" or on "3000000000", which is beyond int range, and both are
                    // caught and reported as a bad parameter.
                    _blueInt1.Value = int.Parse(para_array[0]);
                }
                catch
                {
                    Debug.LogError("INT_COMPARE|整数比较 触发传入参数格式错误： + " + para_array[0] + "，应为以Int变量，请检查！");
                    return false;   
                }
                
            }
            // The right operand follows the same variable-or-literal rule as the left one.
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
                        Debug.LogError("INT_COMPARE|整数比较 触发传入参数格式错误： + " + para_array[1] + "，应为以*开头的BlueInt变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("INT_COMPARE|整数比较 触发传入参数格式错误： + " + para_array[1] + "，该BlueInt变量未创建，请检查公式表填写！");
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
                    Debug.LogError("INT_COMPARE|整数比较 触发传入参数格式错误： + " + para_array[1] + "，应为以Int变量，请检查！");
                    return false;
                }   
            }
            // Exact, case-sensitive string comparison with no trimming, so " >" or "=>" is
            // rejected, and "!=" has no matching operator.
            if (para_array[2].Equals("=") || para_array[2].Equals("=="))
            {
                _operator = OperatorType.EQ;
            }
            else if (para_array[2].Equals(">"))
            {
                _operator = OperatorType.GT;
            }
            else if (para_array[2].Equals(">="))
            {
                _operator = OperatorType.GE;
            }
            else if (para_array[2].Equals("<"))
            {
                _operator = OperatorType.LT;
            }
            else if (para_array[2].Equals("<="))
            {
                _operator = OperatorType.LE;
            }
            else
            {
                Debug.LogError("INT_COMPARE|整数比较 触发传入参数格式错误： + " + para_array[2] + "，应为“=”、“>”、“>=”、“<”或者“<=”运算符号，请检查！");
                return false;
            }
            return true;
        }

    }
}
