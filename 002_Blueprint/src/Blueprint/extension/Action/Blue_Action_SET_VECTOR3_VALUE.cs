/*
 * Writes a 3D vector into a shared vector variable. The source is either a whole registered vector
 * or three parts, each a literal float or a registered float variable. ParaParser hands these
 * sources to a Blue_Vector3_Float_Unit and binds the output variable. OnUpdate then copies that
 * unit's Value into the output on each call while the switch is on. Init sets the switch from the
 * state value and copies once at once if it is on, while Active only updates the switch.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
namespace Blueprint.extension.Action
{
    public class Blue_Action_SET_VECTOR3_VALUE : BlueActionBehaviour
    {
        /// <summary>
        /// Holds the vector source set up by ParaParser: SetVec for a whole vector, or SetFloat for
        /// each part.
        /// </summary>
        private Blue_Vector3_Float_Unit _vecUnit = new Blue_Vector3_Float_Unit(true);
        /// <summary>
        /// Output target; only a registered vector variable is accepted.
        /// </summary>
        private BlueVector3 _acceptVec = new BlueVector3();
        private bool _switch;
        public Blue_Action_SET_VECTOR3_VALUE()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        public override void Init(StateVariable state_variable)
        {
            // A bool state is taken as is, and an int state is on when non-zero. Other types keep
            // the old switch.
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
                // Copies once at setup when the switch is on.
                OnUpdate();
            }
        }
        public override bool ParaParser(string[] para_array)
        {
            // Two parameters are required: the source, then the output vector variable.
            if (para_array.Length != 2)
            {
                Debug.LogError("SET_VECTOR3_VALUE|设置向量值  响应参数个数错误，应该为2个参数！");
                return false;
            }
            // The source is treated as one vector variable only when it starts with '*' and holds
            // no comma of either kind. For example, "*a,2,3" starts with '*' but has commas, so it
            // goes to the per-part branch.
            if (!para_array[0].Contains(",") && !para_array[0].Contains("，") && para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blue_var.GetType() == typeof(BlueVector3))
                    {
                        _vecUnit.SetVec((BlueVector3)blue_var);
                    }
                    else
                    {
                        Debug.LogError("SET_VECTOR3_VALUE|设置向量值  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_VECTOR3_VALUE|设置向量值  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Each part is handled on its own. For example, "1,*h,3" passes literal 1 for
                // position 0, variable h for position 1 and literal 3 for position 2.
                string[] paraArray = para_array[0].Split(new char[] { ',', '，' });
                // Exactly three parts are required, so a single literal such as "5" splits into
                // one part and is rejected.
                if (paraArray.Length == 3)
                {
                    for (int index = 0; index < paraArray.Length; index++)
                    {
                        if (paraArray[index].StartsWith("*"))
                        {
                            if (BlueVarManager.IsCreated(paraArray[index].Substring(1)))
                            {
                                IBlueVar blue_var = BlueVarManager.GetBlueVar(paraArray[index].Substring(1));
                                if (blue_var.GetType() == typeof(BlueFloat))
                                {
                                    // The part's position 0, 1 or 2 is passed as given, and the
                                    // variable's exact type must be BlueFloat.
                                    _vecUnit.SetFloat(index, (BlueFloat)blue_var);
                                }
                                else
                                {
                                    Debug.LogError("SET_VECTOR3_VALUE|设置向量值  响应传入参数格式错误： " + paraArray[index] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("SET_VECTOR3_VALUE|设置向量值  响应传入参数格式错误： " + paraArray[index] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                // A part that is neither a '*' name nor numeric makes float.Parse
                                // throw. The catch logs it and returns false.
                                _vecUnit.SetFloat(index, float.Parse(paraArray[index]));
                            }
                            catch
                            {
                                Debug.LogError("SET_VECTOR3_VALUE|设置向量值  响应传入参数格式错误： " + paraArray[index] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("SET_VECTOR3_VALUE|设置向量值  响应传入参数格式错误： " + para_array[0] + "，应为Vector3格式，请检查！");
                    return false;
                }
            }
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
                        Debug.LogError("SET_VECTOR3_VALUE|设置向量值  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_VECTOR3_VALUE|设置向量值  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // The output must be a '*' variable, because a literal vector cannot receive the
                // result.
                Debug.LogError("SET_VECTOR3_VALUE|设置向量值  响应传入参数格式错误： " + para_array[1] + "，应为BlueVector3变量，请检查！");
                return false;
            }
            return true;
        }
        public override void Active()
        {
            // Only the switch changes here; OnUpdate does the copy.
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
                // The whole vector is replaced on each call while the switch is on. While it is
                // off, the output keeps its last value.
                _acceptVec.Value = _vecUnit.Value;
            }
        }
    }
}
