/*
 * Raises e to a float input and writes the result into a shared BlueFloat while the state variable
 * switches the action on. ParaParser binds the exponent to a "*"-named BlueFloat or to a parsed
 * literal, and it requires a "*"-named BlueFloat for the result. Init and Active set _switch from
 * a bool or int state variable. Init and OnUpdate compute the value only while _switch is true.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
    public class Blue_Action_MATH_EXP : BlueActionBehaviour
    {
        /// <summary>
        /// Left false, or at its last value, when the state variable is neither bool nor int.
        /// </summary>
        private bool _switch;
        /// <summary>
        /// Exponent; a literal is kept in this instance, while a "*" parameter swaps in the shared
        /// one.
        /// </summary>
        private BlueFloat _blueFloat = new BlueFloat();
        private BlueFloat _resultFloat = new BlueFloat();
        public Blue_Action_MATH_EXP() 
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
                // 0 is off; all other values are on.
                int activeValue = (int)StateVar.GetValue();
                if (activeValue == 0)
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
                // Computes once at start so the result holds a value before the first update.
                OnUpdate();
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            // The exponent, then the result variable.
            if (para_array.Length != 2)
            {
                Debug.LogError(string.Concat("MATH_EXP|自然数指数计算 响应参数个数错误，应该为2个参数！"));
                return false;
            }
            else
            {
                if (para_array[0].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        // The type must match BlueFloat exactly.
                        if (var.GetType() == typeof(BlueFloat))
                        {
                            _blueFloat = (BlueFloat)var;
                        }
                        else
                        {
                            Debug.LogError(string.Concat("MATH_EXP|自然数指数计算  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！"));
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(string.Concat("MATH_EXP|自然数指数计算  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！"));
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        // Parsed once, so a literal exponent never changes afterwards.
                        _blueFloat.Value = float.Parse(para_array[0]);
                    }
                    catch
                    {
                        Debug.LogError(string.Concat("MATH_EXP|自然数指数计算  响应传入参数格式错误： " + para_array[0] + "，应为Float变量，请检查参数填写！"));
                        return false;
                    }
                }

                // If this parameter fails, the exponent binding made above remains.
                if (para_array[1].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                    {
                        IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        if (var.GetType() == typeof(BlueFloat))
                        {
                            _resultFloat = (BlueFloat)var;
                        }
                        else
                        {
                            Debug.LogError(string.Concat("MATH_EXP|自然数指数计算  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！"));
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(string.Concat("MATH_EXP|自然数指数计算  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！"));
                        return false;
                    }
                }
                else
                {
                    Debug.LogError(string.Concat("MATH_EXP|自然数指数计算  响应传入参数格式错误： " + para_array[1] + "，应为以*开头的BlueFloat变量，请检查参数填写！"));
                    return false;
                }
                return true;
            }
        }

        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                // Only re-reads the flag; the computation waits for the next OnUpdate.
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int activeValue = (int)StateVar.GetValue();
                if (activeValue == 0)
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
                // Mathf.Exp gives e raised to the input: 0 gives 1, 1 gives about 2.718, and -1
                // gives about 0.368; inputs above about 88.7 exceed the float range and give
                // positive infinity.
                _resultFloat.Value = Mathf.Exp(_blueFloat.Value);
            }
        }
    }
}
