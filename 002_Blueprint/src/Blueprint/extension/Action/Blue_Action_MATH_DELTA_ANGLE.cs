/*
 * Finds the shortest signed turn, in degrees, from one angle to another and stores it in a shared
 * BlueFloat while the state variable switches the action on. ParaParser binds the current and
 * target angles, each to a "*"-named BlueFloat or to a parsed literal, and requires a "*"-named
 * BlueFloat for the result. Init and Active convert a bool or int state variable into _switch.
 * Init and OnUpdate then recompute, so angles held in shared variables are read again on every
 * update.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
    public class Blue_Action_MATH_DELTA_ANGLE:BlueActionBehaviour
    {
        /// <summary>
        /// Off until the state variable has been read.
        /// </summary>
        private bool _switch;
        /// <summary>
        /// Current angle, the first argument of DeltaAngle.
        /// </summary>
        private BlueFloat _blueFloat1 = new BlueFloat();
        /// <summary>
        /// Target angle, the second argument; the order matters because swapping the two flips the
        /// sign of the result.
        /// </summary>
        private BlueFloat _blueFloat2 = new BlueFloat();
        /// <summary>
        /// Result holder, replaced by the shared variable that ParaParser finds.
        /// </summary>
        private BlueFloat _resultFloat = new BlueFloat();
        public Blue_Action_MATH_DELTA_ANGLE() 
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
                // Any non-zero int switches the action on.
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
                // Produces a result during Init rather than at the next update.
                OnUpdate();
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            // Current, target and result, in that order.
            if(para_array.Length != 3)
            {
                Debug.LogError(("MATH_DELTA_ANGLE|计算最小角度差 响应参数个数错误，应该为3个参数！"));
                return false;
            }
            else
            {
                if (para_array[0].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        // Only an exact BlueFloat binds; other kinds of variable are logged and
                        // rejected.
                        if (var.GetType() == typeof(BlueFloat))
                        {
                            _blueFloat1 = (BlueFloat)var;
                        }
                        else
                        {
                            Debug.LogError(string.Concat("MATH_DELTA_ANGLE|计算最小角度差  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！"));
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(string.Concat("MATH_DELTA_ANGLE|计算最小角度差  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！"));
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        // Literal angles are in degrees and stay fixed after parsing.
                        _blueFloat1.Value = float.Parse(para_array[0]);
                    }
                    catch
                    {
                        Debug.LogError(string.Concat("MATH_DELTA_ANGLE|计算最小角度差  响应传入参数格式错误： " + para_array[0] + "，应为Float变量，请检查参数填写！"));
                        return false;
                    }
                }

                // The current angle bound above stays bound if this parameter fails.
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
                            Debug.LogError(string.Concat("MATH_DELTA_ANGLE|计算最小角度差  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！"));
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(string.Concat("MATH_DELTA_ANGLE|计算最小角度差  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！"));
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
                        Debug.LogError(string.Concat("MATH_DELTA_ANGLE|计算最小角度差  响应传入参数格式错误： " + para_array[1] + "，应为Float变量，请检查参数填写！"));
                        return false;
                    }
                }

                // The result must be a shared variable so that other actions can read it.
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
                            Debug.LogError(string.Concat("MATH_DELTA_ANGLE|计算最小角度差  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Float类型！"));
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(string.Concat("MATH_DELTA_ANGLE|计算最小角度差  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！"));
                        return false;
                    }
                }
                else
                {
                    Debug.LogError(string.Concat("MATH_DELTA_ANGLE|计算最小角度差  响应传入参数格式错误： " + para_array[2] + "，应为*开头的BlueFloat变量，请检查参数填写！"));
                    return false;
                }
                return true;
            }
        }

        public override void Active()
        {
            // Updates the flag without recomputing; the next OnUpdate applies it.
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
                // DeltaAngle wraps target minus current into the range -180 to 180 degrees:
                // current 10 and target 350 give 340, which wraps to -20; current 350 and target
                // 10 give 20.
                _resultFloat.Value = Mathf.DeltaAngle(_blueFloat1.Value, _blueFloat2.Value);
            }
        }
    }
}
