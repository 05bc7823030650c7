/*
 * Divides a dividend by a divisor and stores the quotient in a shared float variable, accepting
 * float or int sources for both operands. ParaParser binds each operand as a literal or a "*"
 * reference and records in a flag whether the float or the int holder is the live one. The
 * quotient target must be a reference. Init recomputes the trigger and divides at once when it is
 * on, and Active only refreshes the trigger. OnUpdate divides using the operands' current values
 * and refuses a zero divisor.
 */
using System;
using UnityEngine;
using Blueprint.framework.api;

using Blueprint.framework.impl;


namespace Blueprint.extension.Action
{
    /// <summary>
    /// 浮点数除法
    /// </summary>
    public class Blue_Action_FLOAT_DIVIDE : BlueActionBehaviour
    {
        /// <summary>
        /// Set from the trigger state; OnUpdate divides only while it is true.
        /// </summary>
        bool _switch;


        /// <summary>
        /// Each operand has both a float and an int holder. Only the one selected by the matching
        /// _isFloat flag is read, and the other is ignored.
        /// </summary>
        BlueFloat _blueFloat1 = new BlueFloat();
        BlueInt _blueInt1 = new BlueInt();
        BlueFloat _blueFloat2 = new BlueFloat();
        BlueInt _blueInt2 = new BlueInt();
        BlueFloat _resultFloat = new BlueFloat();
        /// <summary>
        /// Both flags start true, so the float holders are the default until a BlueInt reference is
        /// parsed.
        /// </summary>
        bool _isFloat1 = true;
        bool _isFloat2 = true;

        public Blue_Action_FLOAT_DIVIDE()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        public override void Init(StateVariable state_variable)
        {

            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                // Any nonzero int state counts as on, zero as off.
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
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 3)
            {
                Debug.LogError("FLOAT_DIVIDE|浮点数除法 响应参数个数错误，应该为3个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {

                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));

                    // Exact type comparisons decide which holder takes the variable; any other
                    // BlueVar type fails the parse.
                    if (var.GetType() == typeof(BlueFloat))
                    {

                        _blueFloat1 = (BlueFloat)var;
                        _isFloat1 = true;
                    }
                    else if (var.GetType() == typeof(BlueInt))
                    {

                        _blueInt1 = (BlueInt)var;
                        _isFloat1 = false;
                    }
                    else
                    {
                        Debug.LogError("FLOAT_DIVIDE|浮点数除法  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float或者Int类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("FLOAT_DIVIDE|浮点数除法  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // A literal dividend is always stored as a float, even text such as "7", so
                    // _isFloat1 is set true.
                    _blueFloat1.Value = float.Parse(para_array[0]);
                    _isFloat1 = true;
                }
                catch
                {
                    Debug.LogError("FLOAT_DIVIDE|浮点数除法  响应传入参数格式错误： " + para_array[0] + "，应为Float或者Int变量，请检查参数填写！");
                    return false;
                }

            }
            if (para_array[1].StartsWith("*"))
            {

                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));

                    if (var.GetType() == typeof(BlueFloat) )
                    {

                       _blueFloat2 = (BlueFloat)var;
                        _isFloat2 = true;

                        // Rejecting zero here catches a divisor that is already zero at parse
                        // time. OnUpdate checks again because a shared variable may be set to zero
                        // later.
                        if (_blueFloat2.Value == 0)
                        {
                            Debug.LogError("FLOAT_DIVIDE|浮点数除法  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量的值为0，被除数不能为0，请检查！");
                            return false;
                        }
                    }
                    else if (var.GetType() == typeof(BlueInt))
                    {

                        _blueInt2 = (BlueInt)var;
                        _isFloat2 = false;

                        if (_blueInt2.Value == 0)
                        {
                            Debug.LogError("FLOAT_DIVIDE|浮点数除法  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量的值为0，被除数不能为0，请检查！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("FLOAT_DIVIDE|浮点数除法  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float或者Int类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("FLOAT_DIVIDE|浮点数除法  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _blueFloat2.Value = float.Parse(para_array[1]);
                    _isFloat2 = true;
                    // The zero check sits inside the try, so a parse failure and a zero value both
                    // return false, each with its own message.
                    if (_blueFloat2.Value == 0)
                    {
                        Debug.LogError("FLOAT_DIVIDE|浮点数除法  响应传入参数格式错误： " + para_array[1] + "，该变量的值为0，被除数不能为0，请检查！");
                        return false;
                    }
                }
                catch
                {
                    Debug.LogError("FLOAT_DIVIDE|浮点数除法  响应传入参数格式错误： " + para_array[1] + "，应为Float或者Int变量，请检查参数填写！");
                    return false;
                }

            }

            // The quotient must go to a shared BlueFloat; a literal or a BlueInt target fails the
            // parse.
            if (para_array[2].StartsWith("*"))
            {

                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[2].Substring(1));

                    if (var.GetType() == typeof(BlueFloat))
                    {

                        _resultFloat = (BlueFloat)var;

                    }
                    else
                    {
                        Debug.LogError("FLOAT_DIVIDE|浮点数除法  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("FLOAT_DIVIDE|浮点数除法  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("FLOAT_DIVIDE|浮点数除法  响应传入参数格式错误： " + para_array[2] + "，应为*开头的BlueFloat变量，请检查参数填写！");
                return false;
            }


            return true;
        }

        /// <summary>
        /// Only refreshes the switch; no division happens here.
        /// </summary>
        public override void Active()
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
                // The divisor's flag chooses the zero test. A float divisor is refused when
                // Mathf.Approximately treats it as equal to 0, which includes values negligibly
                // close to zero, while an int divisor is refused only at exactly 0. A refused
                // division logs an error and leaves the previous quotient in place.
                if (_isFloat2 == true)
                {
                    if (Mathf.Approximately(_blueFloat2.Value, 0))
                    {

                        Debug.LogError("FLOAT_DIVIDE|浮点数除法，被除数不能为0，请检查参数填写！");
                        return;
                    }
                    else
                    {
                        if (_isFloat1)
                        {

                            _resultFloat.Value = _blueFloat1.Value / _blueFloat2.Value;
                        }
                        else
                        {
                            // The int dividend is promoted to float by dividing it by a float
                            // divisor.
                            _resultFloat.Value = _blueInt1.Value / _blueFloat2.Value;
                        }
                    }
                }
                else
                {
                    if (_blueInt2.Value == 0)
                    {

                        Debug.LogError("FLOAT_DIVIDE|浮点数除法，被除数不能为0，请检查参数填写！");
                        return;
                    }
                    else
                    {
                        if (_isFloat1)
                        {

                            // The int divisor is promoted to float, so 7.5 / 2 gives 3.75.
                            _resultFloat.Value = _blueFloat1.Value / _blueInt2.Value;
                        }
                        else
                        {
                            // Casting to float first keeps the fraction: 7 / 2 gives 3.5 here,
                            // whereas int division would give 3.
                            _resultFloat.Value = (float)_blueInt1.Value / _blueInt2.Value;
                        }
                    }
                }
            }
        } 


    }
}
