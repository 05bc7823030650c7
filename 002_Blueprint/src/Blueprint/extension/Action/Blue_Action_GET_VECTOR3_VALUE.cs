/*
 * Copies the x, y and z components of a 3D vector into up to three shared float variables.
 * ParaParser reads the vector from a registered vector variable or from a comma-separated literal.
 * For each component it then either binds a registered float variable or, for 'none'/'null', turns
 * that output off through the _has flags. Init and Active set the on/off switch from the state
 * value. Init writes once at once when the switch is on, and OnUpdate writes the enabled
 * components on every call while it is on.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
namespace Blueprint.extension.Action
{
    public class Blue_Action_GET_VECTOR3_VALUE : BlueActionBehaviour
    {
        /// <summary>
        /// Source vector, bound or parsed in ParaParser.
        /// </summary>
        private BlueVector3 _blueVector3 = new BlueVector3();
        /// <summary>
        /// Output for x, written only when _hasX is set; the y and z outputs below follow the same
        /// rule with their own flags.
        /// </summary>
        private BlueFloat _xBlueFloat = new BlueFloat();
        private BlueFloat _yBlueFloat = new BlueFloat();
        private BlueFloat _zBlueFloat = new BlueFloat();
        private bool _switch;
        /// <summary>
        /// Set by ParaParser: false when the matching parameter is 'none' or 'null', and true once
        /// a float variable has been bound.
        /// </summary>
        private bool _hasX;
        private bool _hasY;
        private bool _hasZ;
        public Blue_Action_GET_VECTOR3_VALUE()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        public override void Init(StateVariable state_variable)
        {
            // A bool state is used directly, while an int state is on unless it is 0. Any other
            // type leaves the switch unchanged.
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int value = (int)StateVar.GetValue();
                if (value == 0) _switch = false;
                else _switch = true;
            }
            if (_switch)
            {
                // Writes the components once at setup, so the outputs are filled before the first
                // OnUpdate.
                OnUpdate();
            }
        }
        public override bool ParaParser(string[] para_array)
        {
            // Four parameters are required: the source vector, then the x, y and z outputs in that
            // order.
            if (para_array.Length != 4)
            {
                Debug.LogError("GET_VECTOR3_VALUE|获取向量值 响应参数个数错误，应该为4个参数！");
                return false;
            }
            // Uses the same '*' rule: the name after the star must exist and be exactly a
            // BlueVector3.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blue_var.GetType() == typeof(BlueVector3))
                    {
                        _blueVector3 = (BlueVector3)blue_var;
                    }
                    else
                    {
                        Debug.LogError("GET_VECTOR3_VALUE|获取向量值 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_VECTOR3_VALUE|获取向量值 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else if (para_array[0].Contains(",") || para_array[0].Contains("，"))
            {
                // Reached only for text that contains an ASCII or full-width comma. A plain word
                // or number without '*' is rejected below.
                string[] paraArray = para_array[0].Split(new char[] { ',', '，' });
                // If the text has fewer than three parts, indexing paraArray throws inside the
                // try. So "1,2" is logged and rejected in the same way as non-numeric input.
                try
                {
                    _blueVector3.Value = new Vector3(float.Parse(paraArray[0]), float.Parse(paraArray[1]), float.Parse(paraArray[2]));
                }
                catch
                {
                    Debug.LogError("GET_VECTOR3_VALUE|获取向量值 响应传入参数格式错误： " + para_array[0] + "，应为Vector3变量，请检查！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GET_VECTOR3_VALUE|获取向量值 响应传入参数格式错误： " + para_array[0] + "，应为Vector3变量，请检查！");
                return false;
            }
            // The check is case-insensitive, so "None", "NULL" and "none" all turn off the x
            // output instead of binding a variable.
            if (para_array[1].ToLower() == "none" || para_array[1].ToLower() == "null")
            {
                _hasX = false;
            }
            else
            {
                if (para_array[1].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                    {
                        IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        if (blue_var.GetType() == typeof(BlueFloat))
                        {
                            _xBlueFloat = (BlueFloat)blue_var;
                        }
                        else
                        {
                            Debug.LogError("GET_VECTOR3_VALUE|获取向量值 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("GET_VECTOR3_VALUE|获取向量值 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    // A literal cannot receive a component, so anything other than none/null or a
                    // '*' variable is rejected.
                    Debug.LogError("GET_VECTOR3_VALUE|获取向量值 响应传入参数格式错误： " + para_array[1] + "，应为BlueFloat变量，请检查！");
                    return false;
                }
                // Reached only after a successful bind; every failure path returns false before
                // this line.
                _hasX = true;
            }
            if (para_array[2].ToLower() == "none" || para_array[2].ToLower() == "null")
            {
                _hasY = false;
            }
            else
            {
                if (para_array[2].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                    {
                        IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                        if (blue_var.GetType() == typeof(BlueFloat))
                        {
                            _yBlueFloat = (BlueFloat)blue_var;
                        }
                        else
                        {
                            Debug.LogError("GET_VECTOR3_VALUE|获取向量值 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Float类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("GET_VECTOR3_VALUE|获取向量值 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_VECTOR3_VALUE|获取向量值 响应传入参数格式错误： " + para_array[2] + "，应为BlueFloat变量，请检查！");
                    return false;
                }
                _hasY = true;
            }
            if (para_array[3].ToLower() == "none" || para_array[3].ToLower() == "null")
            {
                _hasZ = false;
            }
            else
            {
                if (para_array[3].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                    {
                        IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                        if (blue_var.GetType() == typeof(BlueFloat))
                        {
                            _zBlueFloat = (BlueFloat)blue_var;
                        }
                        else
                        {
                            Debug.LogError("GET_VECTOR3_VALUE|获取向量值 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Float类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("GET_VECTOR3_VALUE|获取向量值 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_VECTOR3_VALUE|获取向量值 响应传入参数格式错误： " + para_array[3] + "，应为BlueFloat变量，请检查！");
                    return false;
                }
                _hasZ = true;
            }
            return true;
        }
        public override void Active()
        {
            // Only refreshes the switch; OnUpdate does the writing.
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int value = (int)StateVar.GetValue();
                if (value == 0) _switch = false;
                else _switch = true;
            }
        }
        public override void OnUpdate()
        {
            if (_switch)
            {
                // For example, vector (1, 2, 3) with x 'none', y '*a' and z '*b' leaves x alone
                // and sets a to 2 and b to 3. Outputs that are turned off keep whatever they held.
                if (_hasX) _xBlueFloat.Value = _blueVector3.Value.x;
                if (_hasY) _yBlueFloat.Value = _blueVector3.Value.y;
                if (_hasZ) _zBlueFloat.Value = _blueVector3.Value.z;
            }
        }
    }
}
