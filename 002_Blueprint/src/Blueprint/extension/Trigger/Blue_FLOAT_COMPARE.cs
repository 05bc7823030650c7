/*
 * Fires the trigger's event on every frame in which a comparison between two float values holds,
 * so the event repeats for as long as the condition stays true rather than only when it first
 * becomes true. ParaParser must run first: it reads four table strings and fills in the two
 * operands, a tolerance and the operator. Each operand is either a literal number written into the
 * component's own BlueFloat or a "*name" reference that replaces the field with the variable
 * registered under that name. OnUpdate then reads the current Value of those fields each frame.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System.Globalization;

namespace Blueprint.extension.Trigger
{
    public class Blue_FLOAT_COMPARE : BlueViewBehaviour
    {
        /// <summary>
        /// The comparison is chosen once in ParaParser from the fourth parameter, and EQ is the
        /// only one that uses the tolerance.
        /// </summary>
        enum OperatorType { 
            EQ, //等于
            GT, //大于
            GE, //大于等于
            LT, //小于
            LE  //小于等于

        }
        /// <summary>
        /// Holds EQ, the first enum member, until ParaParser assigns it.
        /// </summary>
        private OperatorType _operator;
        /// <summary>
        /// Created up front so a literal operand has an object to write into; a "*name" parameter
        /// replaces it with the variable returned by the manager.
        /// </summary>
        private BlueFloat _blueFloat1 = new BlueFloat();
        private BlueFloat _blueFloat2 = new BlueFloat();
        /// <summary>
        /// Used only by EQ, which fires when the absolute difference is strictly below this value,
        /// so 0 or a negative tolerance means EQ can never fire. Example: 2.0 and 2.03 with
        /// tolerance 0.05 gives 0.03 &lt; 0.05, so the event is sent.
        /// </summary>
        private BlueFloat _accuracy = new BlueFloat(); //浮点数精度
        
        public override void OnUpdate()
        {
            switch (_operator)
            { 
                case OperatorType.EQ:
                    // Instead of == on floats, values within the tolerance count as equal, and the
                    // decision is made fresh every frame.
                    if(Mathf.Abs(_blueFloat1.Value - _blueFloat2.Value) < _accuracy.Value)
                    {
                        SendEvent();
                    }
                    break;
                // The ordered comparisons use the raw values with no tolerance, so GE and LE
                // differ from GT and LT only when the two values are exactly equal.
                case OperatorType.GT:
                    if (_blueFloat1.Value > _blueFloat2.Value)
                    {
                        SendEvent();
                    }
                    break;
                case OperatorType.GE:
                    if (_blueFloat1.Value >= _blueFloat2.Value)
                    {
                        SendEvent();
                    }
                    break;
                case OperatorType.LT:
                    if (_blueFloat1.Value < _blueFloat2.Value)
                    {
                        SendEvent();
                    }
                    break;
                case OperatorType.LE:
                    if (_blueFloat1.Value <= _blueFloat2.Value)
                    {
                        SendEvent();
                    }
                    break;
            }
        }
        /// <summary>
        /// 触发公用的传入参数解析器，请在这里规范传入参数的个数和类型
        /// </summary>
        /// <param name="para_array">字符串传入参数数组，请参照数组规范</param>
        /// <returns>自动传入参数规范的返回值，成功为真</returns>
        public override bool ParaParser(string[] para_array)
        {
            //只需要4个参数
            if (para_array.Length != 4)
            {
                // Exactly four parameters are needed, in order: first operand, second operand,
                // tolerance, operator. Any other count is refused before any field changes.
                Debug.LogError("FLOAT_COMPARE|浮点数比较 触发传入参数需要为4个，请检查传入参数！");
                return false;
            }
            // A leading * marks a shared variable, and the text after the * is the lookup key.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // This is an exact type match, so a variable whose runtime type is anything
                    // other than BlueFloat itself, even a derived type, is refused.
                    if (var.GetType() == typeof(BlueFloat))
                    {
                        this._blueFloat1 = (BlueFloat)var;
                    }
                    else
                    {
                        Debug.LogError("FLOAT_COMPARE|浮点数比较 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueFloat变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("FLOAT_COMPARE|浮点数比较 触发传入参数格式错误： + " + para_array[0] + "，该BlueFloat变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                //是否可强制转换为float被检测
                try
                {
                    // float.Parse reads the text with the invariant culture's number format. Any
                    // failure is caught and turned into a false return, while fields set from
                    // earlier parameters keep their new values.
                    _blueFloat1.Value = float.Parse(para_array[0], CultureInfo.InvariantCulture);
                }
                catch
                {
                    Debug.LogError("FLOAT_COMPARE|浮点数比较 触发传入参数格式错误： + " + para_array[0] + "，应为float常量或者普通变量，请检查！");
                    return false;
                }
            }

            // The second operand follows the same rules as the first.
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (var.GetType() == typeof(BlueFloat))
                    {
                        this._blueFloat2 = (BlueFloat)var;
                    }
                    else
                    {
                        Debug.LogError("FLOAT_COMPARE|浮点数比较 触发传入参数格式错误： + " + para_array[1] + "，应为以*开头的BlueFloat变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("FLOAT_COMPARE|浮点数比较 触发传入参数格式错误： + " + para_array[1] + "，该BlueFloat变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                //是否可强制转换为float被检测
                try
                {
                    this._blueFloat2.Value = float.Parse(para_array[1], CultureInfo.InvariantCulture);
                }
                catch
                {
                    Debug.LogError("FLOAT_COMPARE|浮点数比较 触发传入参数格式错误： + " + para_array[1] + "，应为float常量或者普通变量，请检查！");
                    return false;
                }
            }


            // The tolerance accepts the same two forms and is required even when the operator is
            // not EQ.
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (var.GetType() == typeof(BlueFloat))
                    {
                        this._accuracy = (BlueFloat)var;
                    }
                    else
                    {
                        Debug.LogError("FLOAT_COMPARE|浮点数比较 触发传入参数格式错误： + " + para_array[2] + "，应为以*开头的BlueFloat变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("FLOAT_COMPARE|浮点数比较 触发传入参数格式错误： + " + para_array[2] + "，该BlueFloat变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                //是否可强制转换为float被检测
                try
                {
                    this._accuracy.Value = float.Parse(para_array[2], CultureInfo.InvariantCulture);
                }
                catch
                {
                    Debug.LogError("FLOAT_COMPARE|浮点数比较 触发传入参数格式错误： + " + para_array[2] + "，应为float常量或者普通变量，请检查！");
                    return false;
                }
            }

            // Operator text is matched exactly and is not trimmed, so " >" with a leading space is
            // refused. Both "=" and "==" select EQ.
            if (para_array[3].Equals("=") || para_array[3].Equals("=="))
            {
                this._operator = OperatorType.EQ;
            }
            else if (para_array[3].Equals(">"))
            {
                this._operator = OperatorType.GT;
            }
            else if (para_array[3].Equals(">="))
            {
                this._operator = OperatorType.GE;
            }
            else if (para_array[3].Equals("<"))
            {
                this._operator = OperatorType.LT;
            }
            else if (para_array[3].Equals("<="))
            {
                this._operator = OperatorType.LE;
            }
            else
            {
                Debug.LogError("FLOAT_COMPARE|浮点数比较 触发传入参数格式错误： + " + para_array[3] + "，应为 “=”、“>”、“>=”、“<”或者“<=”运算符，请检查！");
                return false;
            }

            // Reached only when all four parameters were accepted.
            return true;
        }
        


    }
}
