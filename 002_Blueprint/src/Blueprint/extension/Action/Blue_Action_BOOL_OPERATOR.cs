/*
 * Combines two boolean operands with a selected logic operator and writes the outcome into a
 * shared BlueBool. ParaParser must succeed first: each operand may be a literal or a "*"
 * reference, the operator comes from English or Chinese keywords, and the result must be a
 * reference. Init recomputes the trigger and evaluates at once when it is on, while Active only
 * refreshes the trigger. The evaluation itself lives in OnUpdate, which reads the operands'
 * current values on each call.
 */
using System;
using UnityEngine;
using Blueprint.framework.api;

using Blueprint.framework.impl;


namespace Blueprint.extension.Action
{
    /// <summary>
    /// 布尔值计算
    /// </summary>
    public class Blue_Action_BOOL_OPERATOR : BlueActionBehaviour
    {
        /// <summary>
        /// Set from the trigger state by Init and Active; OnUpdate writes nothing while it is
        /// false.
        /// </summary>
        bool _switch;
        /// <summary>
        /// Nand is the negation of And and Nor the negation of Or; Xor is true when exactly one
        /// operand is true.
        /// </summary>
        enum OperatorType {
            And,
            Or,
            Nand,
            Xor,
            Nor
        }
        OperatorType _mode;

        /// <summary>
        /// The operand fields start as private holders so literals have somewhere to live. A "*"
        /// parameter swaps in the shared variable, and OnUpdate then sees that variable's later
        /// changes.
        /// </summary>
        BlueBool _blueBool1 = new BlueBool();
        BlueBool _blueBool2 = new BlueBool();
        BlueBool _resultBool = new BlueBool();
        public Blue_Action_BOOL_OPERATOR()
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
                // Any nonzero int state, negative included, counts as on.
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

            // Evaluating here makes the result valid as soon as the node starts with its trigger
            // on, without waiting for another call to OnUpdate.
            if (_switch)
            {
                OnUpdate();
            }
            
        }
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 4)
            {
                Debug.LogError("BOOL_OPERATOR|布尔值计算 响应参数个数错误，应该为4个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {

                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));

                    // Comparing GetType() accepts only BlueBool exactly; a variable of another
                    // type is reported, not cast.
                    if (var.GetType() == typeof(BlueBool) )
                    {

                        _blueBool1 = (BlueBool)var;
                    }
                    else
                    {
                        Debug.LogError("BOOL_OPERATOR|布尔值计算  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Bool类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("BOOL_OPERATOR|布尔值计算  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // Boolean.Parse accepts "true" or "false" in any letter case and throws on
                    // anything else, which the catch reports as a format error.
                    _blueBool1.Value = Boolean.Parse(para_array[0]);
                }
                catch
                {
                    Debug.LogError("BOOL_OPERATOR|布尔值计算  响应传入参数格式错误： " + para_array[0] + "，应为Bool类型变量，请检查参数填写！");
                    return false;
                }

            }
            if (para_array[1].StartsWith("*"))
            {

                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));

                    if (var.GetType() == typeof(BlueBool))
                    {

                        _blueBool2 = (BlueBool)var;
                       
                    }
                    else
                    {
                        Debug.LogError("BOOL_OPERATOR|布尔值计算  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Bool类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("BOOL_OPERATOR|布尔值计算  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _blueBool2.Value = Boolean.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("BOOL_OPERATOR|布尔值计算  响应传入参数格式错误： " + para_array[1] + "，应为Bool类型变量，请检查参数填写！");
                    return false;
                }

            }


            // English keywords are compared after ToLower, so "AND" and "And" both match; the
            // Chinese keywords must match exactly. Any other text fails the parse.
            if (para_array[2].ToLower() == "and" || para_array[2] == "与")
            {
                _mode = OperatorType.And;
            }
            else if (para_array[2].ToLower() == "or" || para_array[2] == "或")
            {
                _mode = OperatorType.Or;
            }
            else if (para_array[2].ToLower() == "nand" || para_array[2] == "与非")
            {
                _mode = OperatorType.Nand;
            }
            else if (para_array[2].ToLower() == "xor" || para_array[2] == "异或")
            {
                _mode = OperatorType.Xor;
            }
            else if (para_array[2].ToLower() == "nor" || para_array[2] == "或非" || para_array[2] == "与或")
            {
                _mode = OperatorType.Nor;
            }
            else
            {
                Debug.LogError("BOOL_OPERATOR|布尔值计算  响应传入参数格式错误： " + para_array[2] + "，请参考填写说明！");
                return false;
            }

            // The result has to be a reference, because writing to a private holder would leave
            // the value where no other node can read it.
            if (para_array[3].StartsWith("*"))
            {

                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[3].Substring(1));

                    if (var.GetType() == typeof(BlueBool) || var.GetType() == typeof(BlueBool))
                    {

                        _resultBool = (BlueBool)var;

                    }
                    else
                    {
                        Debug.LogError("BOOL_OPERATOR|布尔值计算  响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Bool类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("BOOL_OPERATOR|布尔值计算  响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("BOOL_OPERATOR|布尔值计算  响应传入参数格式错误： " + para_array[3] + "，应为*开头的BlueBool变量，请检查参数填写！");
                return false;
            }


            return true;
        }

        /// <summary>
        /// Active only updates _switch and never evaluates; the result changes only through
        /// OnUpdate.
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

        /// <summary>
        /// Example with operands true and false: And gives false, Or true, Nand true, Xor true, Nor
        /// false. The result variable is overwritten on every call while the switch is on, and left
        /// as it was while it is off.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                //And
                if (_mode == OperatorType.And)
                {
                    _resultBool.Value = _blueBool1.Value && _blueBool2.Value;

                }
                //Or
                else if (_mode == OperatorType.Or)
                {
                    _resultBool.Value = _blueBool1.Value || _blueBool2.Value;
                }
                //Nand
                else if (_mode == OperatorType.Nand)
                {
                    _resultBool.Value = !(_blueBool1.Value && _blueBool2.Value);

                }
                //Xor
                else if (_mode == OperatorType.Xor)
                {
                    _resultBool.Value = _blueBool1.Value ^ _blueBool2.Value;
                }
                //Nor
                else if (_mode == OperatorType.Nor)
                {
                    _resultBool.Value = !(_blueBool1.Value || _blueBool2.Value);
                }
            }
        }


    }
}
