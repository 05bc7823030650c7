/*
 * Writes the cosine of a float input into a shared BlueFloat whenever the switch driven by the
 * state variable is on. ParaParser binds the input to a "*"-named BlueFloat or to a parsed
 * literal, and it insists that the output be a "*"-named BlueFloat. Init and Active set _switch
 * from a bool or int state variable. Init and OnUpdate do the writing, so a shared input is read
 * again on every update.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
    public class Blue_Action_MATH_COS : BlueActionBehaviour
    {
        /// <summary>
        /// Off until the state variable has been read; unchanged when that variable is neither bool
        /// nor int.
        /// </summary>
        private bool _switch;
        /// <summary>
        /// Angle input; the private instance holds a literal until a "*" parameter replaces it with
        /// the shared variable.
        /// </summary>
        private BlueFloat _blueFloat = new BlueFloat();
        private BlueFloat _resultFloat = new BlueFloat();
        public Blue_Action_MATH_COS() 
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
                // Zero means off; anything else means on.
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
                // Writes the result during Init instead of waiting for OnUpdate.
                OnUpdate();
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            // Two parameters: the input angle and the output variable.
            if (para_array.Length != 2)
            {
                Debug.LogError(string.Concat("MATH_COS|余弦 响应参数个数错误，应该为2个参数！"));
                return false;
            }
            else
            {
                if (para_array[0].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        // Exact type match: only a BlueFloat is accepted.
                        if (var.GetType() == typeof(BlueFloat))
                        {
                            _blueFloat = (BlueFloat)var;
                        }
                        else
                        {
                            Debug.LogError(string.Concat("MATH_COS|余弦  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！"));
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(string.Concat("MATH_COS|余弦  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！"));
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        // The literal is an angle in radians, such as "3.14159".
                        _blueFloat.Value = float.Parse(para_array[0]);
                    }
                    catch
                    {
                        Debug.LogError(string.Concat("MATH_COS|余弦  响应传入参数格式错误： " + para_array[0] + "，应为Float变量，请检查参数填写！"));
                        return false;
                    }
                }

                // A failure here keeps the input bound above.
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
                            Debug.LogError(string.Concat("MATH_COS|余弦  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！"));
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(string.Concat("MATH_COS|余弦  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！"));
                        return false;
                    }
                }
                else
                {
                    // A plain number cannot receive the result, so only a "*" name is accepted.
                    Debug.LogError(string.Concat("MATH_COS|余弦  响应传入参数格式错误： " + para_array[1] + "，应为以*开头的BlueFloat变量，请检查参数填写！"));
                    return false;
                }
                return true;
            }
        }

        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                // Updates the flag alone; the cosine is written on the next OnUpdate.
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
                // Mathf.Cos works in radians and gives a value from -1 to 1: 0 gives 1, about
                // 1.5708 gives about 0, and about 3.1416 gives -1; an input of 90 is read as 90
                // radians, not degrees.
                _resultFloat.Value = Mathf.Cos(_blueFloat.Value);
            }
        }
    }
}
