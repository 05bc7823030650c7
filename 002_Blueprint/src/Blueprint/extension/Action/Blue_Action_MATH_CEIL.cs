/*
 * Rounds a float input up and stores it as an int in a shared BlueInt while the on/off flag from
 * the state variable is set. ParaParser binds the input to a "*"-named BlueFloat or to a parsed
 * literal, and binds the output to a "*"-named BlueInt. Init and Active derive _switch from a bool
 * or int state variable. Init and OnUpdate perform the write only while _switch is true.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
    public class Blue_Action_MATH_CEIL :BlueActionBehaviour
    {
        /// <summary>
        /// False until the state variable is read; stays as it is for state variable types other
        /// than bool or int.
        /// </summary>
        private bool _switch;
        /// <summary>
        /// Input value; replaced by the shared variable when the first parameter begins with "*".
        /// </summary>
        private BlueFloat _blueFloat = new BlueFloat();
        /// <summary>
        /// The output must be an int variable because Ceil's float result is cast before it is
        /// stored.
        /// </summary>
        private BlueInt _resultInt = new BlueInt();
        public Blue_Action_MATH_CEIL() 
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            if (base.StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)base.StateVar.GetValue();
            }
            else if (base.StateVar.ExpType == typeof(int))
            {
                // 0 switches the action off; every other value, negative ones included, switches
                // it on.
                int activeValue = (int)base.StateVar.GetValue();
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
                // Gives the result a value right away rather than at the next update.
                OnUpdate();
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            // Two parameters: the input, then the output variable.
            if (para_array.Length != 2)
            {
                Debug.LogError(("MATH_CEIL|天花板值 响应参数个数错误，应该为2个参数！"));
                return false;
            }
            else
            {
                if (para_array[0].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        if (var.GetType() == typeof(BlueFloat))
                        {
                            _blueFloat = (BlueFloat)var;
                        }
                        else
                        {
                            Debug.LogError(string.Concat("MATH_CEIL|天花板值  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！"));
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(string.Concat("MATH_CEIL|天花板值  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！"));
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        // A literal such as "2.5" is fixed here for the action's lifetime;
                        // unparsable text is logged and rejected.
                        _blueFloat.Value = float.Parse(para_array[0]);
                    }
                    catch
                    {
                        Debug.LogError(string.Concat("MATH_CEIL|天花板值  响应传入参数格式错误： " + para_array[0] + "，应为Float变量，请检查参数填写！"));
                        return false;
                    }
                }

                // An input bound above stays bound if this parameter then fails.
                if (para_array[1].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                    {
                        IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        // Unlike the input, the output must be exactly a BlueInt; a BlueFloat is
                        // rejected.
                        if (var.GetType() == typeof(BlueInt))
                        {
                            _resultInt = (BlueInt)var;
                        }
                        else
                        {
                            Debug.LogError(string.Concat("MATH_CEIL|天花板值  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Int类型！"));
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError(string.Concat("MATH_CEIL|天花板值  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！"));
                        return false;
                    }
                }
                else
                {
                    Debug.LogError(string.Concat("MATH_CEIL|天花板值  响应传入参数格式错误： " + para_array[1] + "，应为以*开头的BlueInt变量，请检查参数填写！"));
                    return false;
                }
                return true;
            }
        }

        public override void Active()
        {
            // Re-reads the flag without writing; the result changes on the next OnUpdate.
            if (base.StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)base.StateVar.GetValue();
            }
            else if (base.StateVar.ExpType == typeof(int))
            {
                int activeValue = (int)base.StateVar.GetValue();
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
                // Ceil rounds toward positive infinity before the int cast: 2.1 gives 3, 3.0 stays
                // 3, and -2.7 gives -2, not -3.
                _resultInt.Value = (int)Mathf.Ceil(_blueFloat.Value);
            }
        }
    }
}
