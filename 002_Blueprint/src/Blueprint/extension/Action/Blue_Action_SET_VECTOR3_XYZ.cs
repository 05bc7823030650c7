/*
 * Writes a 3D vector into a shared vector variable. It either copies a whole registered vector, or
 * sets chosen axes from literal floats or registered float variables and leaves the other axes as
 * they are. ParaParser picks the mode through _isVector3, fills the per-axis sources and the
 * _isSet flags, and binds the output variable. Init sets the switch from the state value and
 * applies the values once if it is on. Active only refreshes the switch, and OnUpdate applies the
 * values on each call while the switch is on.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
namespace Blueprint.extension.Action
{
    public class Blue_Action_SET_VECTOR3_XYZ : BlueActionBehaviour
    {
        /// <summary>
        /// Whole-vector source, used only when _isVector3 is true.
        /// </summary>
        private BlueVector3 _blueVector3 = new BlueVector3();
        /// <summary>
        /// Per-axis sources, where OnUpdate reads index 0, 1 and 2 as x, y and z. Entries start
        /// null and are read only when the matching _isSet flag is true.
        /// </summary>
        private BlueFloat[] _blueFloat = new BlueFloat[3];
        private BlueVector3 _acceptVec = new BlueVector3();
        private bool _switch;
        /// <summary>
        /// True means copy _blueVector3 as a whole; false means apply only the per-axis values.
        /// </summary>
        private bool _isVector3 = true;
        /// <summary>
        /// Marks which of x, y and z OnUpdate overwrites; an entry is false for a 'none' or 'null'
        /// part.
        /// </summary>
        private bool[] _isSet = new bool[3];
        public Blue_Action_SET_VECTOR3_XYZ()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        public override void Init(StateVariable state_variable)
        {
            // A bool state is used directly and an int state is on for any non-zero value. Other
            // types leave the switch as it was.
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
                // Applies the values once at setup when the switch is on.
                OnUpdate();
            }
        }
        public override bool ParaParser(string[] para_array)
        {
            // Two parameters are required: the source, then the output vector variable.
            if (para_array.Length != 2)
            {
                Debug.LogError("SET_VECTOR3_XYZ|设置向量XYZ值  响应参数个数错误，应该为2个参数！");
                return false;
            }
            // Only a '*' name without any comma selects whole-vector mode; anything else is read
            // as three parts.
            if (!para_array[0].Contains(",") && !para_array[0].Contains("，") && para_array[0].StartsWith("*"))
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
                        Debug.LogError("SET_VECTOR3_XYZ|设置向量XYZ值  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_VECTOR3_XYZ|设置向量XYZ值  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
                _isVector3 = true;
            }
            else
            {
                _isVector3 = false;
                string[] paraArray = para_array[0].Split(new char[] { ',', '，' });
                if (paraArray.Length == 3)
                {
                    for (int index = 0; index < paraArray.Length; index++)
                    {
                        // 'none' or 'null', in any letter case, leaves that axis of the output
                        // untouched. For example, "none,5,none" changes only y.
                        if (paraArray[index].ToLower() == "none" || paraArray[index].ToLower() == "null")
                        {
                            _isSet[index] = false;
                        }
                        else if (paraArray[index].StartsWith("*"))
                        {
                            if (BlueVarManager.IsCreated(paraArray[index].Substring(1)))
                            {
                                IBlueVar blue_var = BlueVarManager.GetBlueVar(paraArray[index].Substring(1));
                                if (blue_var.GetType() == typeof(BlueFloat))
                                {
                                    _blueFloat[index] = (BlueFloat)blue_var;
                                    _isSet[index] = true;
                                }
                                else
                                {
                                    Debug.LogError("SET_VECTOR3_XYZ|设置向量XYZ值  响应传入参数格式错误： " + paraArray[index] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("SET_VECTOR3_XYZ|设置向量XYZ值  响应传入参数格式错误： " + paraArray[index] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                // A literal is wrapped in a fresh BlueFloat, so OnUpdate reads
                                // literals and variables in the same way through Value.
                                _blueFloat[index] = new BlueFloat();
                                _blueFloat[index].Value = float.Parse(paraArray[index]);
                                _isSet[index] = true;
                            }
                            catch
                            {
                                Debug.LogError("SET_VECTOR3_XYZ|设置向量XYZ值  响应传入参数格式错误： " + paraArray[index] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("SET_VECTOR3_XYZ|设置向量XYZ值  响应传入参数格式错误： " + para_array[0] + "，应为Vector3格式，请检查！");
                    return false;
                }
            }
            // The output must be a registered vector variable, because axes are merged into its
            // current value.
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (blue_var.GetType() == typeof(BlueVector3))
                    {
                        _acceptVec = (BlueVector3)blue_var;
                    }
                    else
                    {
                        Debug.LogError("SET_VECTOR3_XYZ|设置向量XYZ值  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_VECTOR3_XYZ|设置向量XYZ值  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("SET_VECTOR3_XYZ|设置向量XYZ值  响应传入参数格式错误： " + para_array[1] + "，应为BlueVector3变量，请检查！");
                return false;
            }
            return true;
        }
        public override void Active()
        {
            // Only the switch changes here; OnUpdate applies the values.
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
                if (_isVector3) _acceptVec.Value = _blueVector3.Value;
                else
                {
                    // Vector3 is a struct, so each axis is changed by building a new Vector3 from
                    // the chosen value and the output's current other two axes. For example,
                    // output (1, 2, 3) with "none,5,none" becomes (1, 5, 3).
                    if (_isSet[0])
                    {
                        _acceptVec.Value = new Vector3(_blueFloat[0].Value, _acceptVec.Value.y, _acceptVec.Value.z);
                    }
                    if (_isSet[1])
                    {
                        _acceptVec.Value = new Vector3(_acceptVec.Value.x, _blueFloat[1].Value, _acceptVec.Value.z);
                    }
                    if (_isSet[2])
                    {
                        _acceptVec.Value = new Vector3(_acceptVec.Value.x, _acceptVec.Value.y, _blueFloat[2].Value);
                    }
                }
            }
        }
    }
}
