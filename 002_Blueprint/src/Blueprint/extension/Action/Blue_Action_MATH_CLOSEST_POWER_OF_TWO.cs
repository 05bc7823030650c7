/*
 * Replaces an int input with its nearest power of two and stores that in a shared BlueInt while
 * the state variable switches the action on. Both sides are ints: ParaParser binds the input to a
 * "*"-named BlueInt or parses a literal with int.Parse, and it requires a "*"-named BlueInt for
 * the output. Init and Active turn the state variable into _switch, and OnUpdate does the work
 * only when _switch is true.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
    public class Blue_Action_MATH_CLOSEST_POWER_OF_TWO:BlueActionBehaviour
    {
        /// <summary>
        /// Stays false until Init or Active reads a bool or int state variable.
        /// </summary>
        private bool _switch;
        /// <summary>
        /// Input; a literal lives in this private instance, while a "*" parameter swaps in the
        /// shared one.
        /// </summary>
        private BlueInt _blueInt = new BlueInt();
        private BlueInt _resultInt = new BlueInt();
        public Blue_Action_MATH_CLOSEST_POWER_OF_TWO() 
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
                // An int state variable turns the action on for any value except 0.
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
                // Computes immediately so the output holds a value before the first update.
                OnUpdate();
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            // Exactly one input and one output; any other count fails with nothing bound.
            if (para_array.Length != 2)
            {
                Debug.LogError(string.Concat("MATH_CLOSEST_POWER_OF_TWO|获取最接近2指数值 响应参数个数错误，应该为2个参数！"));
                return false;
            }
            else
            {
                if (para_array[0].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        // A BlueFloat is rejected here; this action accepts only whole-number
                        // inputs.
                        if (var.GetType() == typeof(BlueInt))
                        {
                            _blueInt = (BlueInt)var;
                        }
                        else
                        {
                            Debug.LogError(string.Concat("MATH_CLOSEST_POWER_OF_TWO|获取最接近2指数值  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Int类型！"));
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(string.Concat("MATH_CLOSEST_POWER_OF_TWO|获取最接近2指数值  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！"));
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        // int.Parse rejects decimals, so "3.5" fails and is logged.
                        _blueInt.Value = int.Parse(para_array[0]);
                    }
                    catch
                    {
                        Debug.LogError(string.Concat("MATH_CLOSEST_POWER_OF_TWO|获取最接近2指数值  响应传入参数格式错误： " + para_array[0] + "，应为Int变量，请检查参数填写！"));
                        return false;
                    }
                }

                // Failing here leaves the input from the first parameter already bound.
                if (para_array[1].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                    {
                        IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        if (var.GetType() == typeof(BlueInt))
                        {
                            _resultInt = (BlueInt)var;
                        }
                        else
                        {
                            Debug.LogError(string.Concat("MATH_CLOSEST_POWER_OF_TWO|获取最接近2指数值  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Int类型！"));
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(string.Concat("MATH_CLOSEST_POWER_OF_TWO|获取最接近2指数值  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！"));
                        return false;
                    }
                }
                else
                {
                    Debug.LogError(string.Concat("MATH_CLOSEST_POWER_OF_TWO|获取最接近2指数值  响应传入参数格式错误： " + para_array[1] + "，应为*开头的BlueInt变量，请检查参数填写！"));
                    return false;
                }
                return true;
            }
        }

        public override void Active()
        {
            // Only the flag changes; the output is rewritten on the next OnUpdate.
            if (StateVar.ExpType == typeof(bool))
            {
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
                // Picks whichever power of two lies nearer: 5 gives 4, 7 gives 8, and 100 gives
                // 128 because 128 is 28 away and 64 is 36 away.
                _resultInt.Value = Mathf.ClosestPowerOfTwo(_blueInt.Value);
            }
        }
    }
}
