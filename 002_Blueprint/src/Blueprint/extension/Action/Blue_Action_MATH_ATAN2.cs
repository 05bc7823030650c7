/*
 * Computes Mathf.Atan2 of two float inputs into a shared float result variable while an on/off
 * flag taken from the state variable is set. ParaParser binds each input either to a shared
 * BlueFloat, looked up by the name after a "*", or to a private BlueFloat holding a parsed
 * literal; the result must always be a shared variable. Init and Active turn the state variable
 * into _switch. Init and OnUpdate write the angle only while _switch is true, so the result keeps
 * following shared inputs that change between updates.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
    public class Blue_Action_MATH_ATAN2:BlueActionBehaviour
    {
        /// <summary>
        /// On/off flag taken from the state variable; false until Init or Active runs, and left
        /// unchanged when the state variable is neither bool nor int.
        /// </summary>
        private bool _switch;
        /// <summary>
        /// Y argument of Atan2; the default instance holds a literal, and ParaParser swaps it for
        /// the shared variable when the parameter begins with "*".
        /// </summary>
        private BlueFloat _blueFloat1 = new BlueFloat();
        private BlueFloat _blueFloat2 = new BlueFloat();
        /// <summary>
        /// Receives the angle; a successful ParaParser always replaces this placeholder with a
        /// shared variable, so the writes reach other actions.
        /// </summary>
        private BlueFloat _resultFloat = new BlueFloat();
        public Blue_Action_MATH_ATAN2() 
        { 
            // int and bool are the only two state variable types that Init and Active branch on.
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
                // Any non-zero int turns the action on: 0 gives false, while 1, -1 or 5 all give
                // true.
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
                // Writes the result at once on start-up instead of waiting for the first update
                // tick.
                OnUpdate();
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            // Expects exactly y, x and result, in that order; any other count is rejected before
            // any field changes.
            if (para_array.Length != 3)
            {
                Debug.LogError(string.Concat("MATH_ATAN2|反正切2 响应参数个数错误，应该为3个参数！"));
                return false;
            }
            else
            {
                if (para_array[0].StartsWith("*"))
                {
                    // The name after the star is looked up, and the exact type check rejects a
                    // BlueInt or any other kind of variable.
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        if (var.GetType() == typeof(BlueFloat))
                        {
                            // Binding the shared object itself means later changes to that
                            // variable show up in every OnUpdate.
                            _blueFloat1 = (BlueFloat)var;
                        }
                        else
                        {
                            Debug.LogError(string.Concat("MATH_ATAN2|反正切2  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！"));
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(string.Concat("MATH_ATAN2|反正切2  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！"));
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        // A literal is parsed once here and stays fixed: "0.5" stores 0.5, while
                        // text such as "abc" throws and lands in the catch.
                        _blueFloat1.Value = float.Parse(para_array[0]);
                    }
                    catch
                    {
                        Debug.LogError(string.Concat("MATH_ATAN2|反正切2  响应传入参数格式错误： " + para_array[0] + "，应为Float变量，请检查参数填写！"));
                        return false;
                    }
                }
                // Parsing stops at the first bad parameter, so an input bound above stays bound
                // even when this one fails.
                if (para_array[1].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                    {
                        IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        if (var.GetType() == typeof(BlueFloat))
                        {
                            _blueFloat2 = (BlueFloat)var;
                        }
                        else
                        {
                            Debug.LogError(string.Concat("MATH_ATAN2|反正切2  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！"));
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(string.Concat("MATH_ATAN2|反正切2  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！"));
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        _blueFloat2.Value = float.Parse(para_array[1]);
                    }
                    catch
                    {
                        Debug.LogError(string.Concat("MATH_ATAN2|反正切2  响应传入参数格式错误： " + para_array[1] + "，应为Float变量，请检查参数填写！"));
                        return false;
                    }
                }
                if (para_array[2].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                    {
                        IBlueVar var3 = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                        if (var3.GetType() == typeof(BlueFloat))
                        {
                            _resultFloat = (BlueFloat)var3;
                        }
                        else
                        {
                            Debug.LogError(string.Concat("MATH_ATAN2|反正切2  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Float类型！"));
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(string.Concat("MATH_ATAN2|反正切2  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！"));
                        return false;
                    }
                }
                else
                {
                    // A literal result would have nowhere to be written, so the output must name a
                    // shared variable.
                    Debug.LogError(string.Concat("MATH_ATAN2|反正切2  响应传入参数格式错误： " + para_array[2] + "，应为*开头的BlueFloat变量，请检查参数填写！"));
                    return false;
                }
                return true;
            }
        }

        public override void Active()
        {
            // Refreshes the flag only; unlike Init it does not compute, so the new state takes
            // effect at the next OnUpdate.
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
                // Mathf.Atan2 takes y first and returns radians from -π to π: y=1, x=1 gives about
                // 0.785, and y=1, x=-1 gives about 2.356.
                _resultFloat.Value = Mathf.Atan2(_blueFloat1.Value, _blueFloat2.Value);
            }
        }
    }
}
