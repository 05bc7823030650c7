/*
 * Stores the length of a 3D vector into a shared float variable. ParaParser takes the vector
 * either as a registered vector variable ('*name') or as a literal of three comma-separated
 * numbers, and requires the output to be a registered float variable. Init sets the on/off switch
 * and computes once straight away when it is on. Active only updates the switch; the writing
 * happens in OnUpdate.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
namespace Blueprint.extension.Action
{
    public class Blue_Action_GET_VECTOR3_MAGNITUDE : BlueActionBehaviour
    {
        /// <summary>
        /// Input vector. A literal is parsed into this default instance during ParaParser.
        /// </summary>
        private BlueVector3 _blueVector3 = new BlueVector3();
        /// <summary>
        /// Receives the magnitude; ParaParser points it at the registered float variable.
        /// </summary>
        private BlueFloat _blueFloat = new BlueFloat();
        private bool _switch;
        public Blue_Action_GET_VECTOR3_MAGNITUDE()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        public override void Init(StateVariable state_variable)
        {
            // A bool state is taken directly and an int state is on for any non-zero value. Other
            // types keep the previous switch.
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
                // Computes once right away, so the output holds a value before any OnUpdate call.
                OnUpdate();
            }
        }
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("GET_VECTOR3_MAGNITUDE|获取向量大小 响应参数个数错误，应该为2个参数！");
                return false;
            }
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
                        Debug.LogError("GET_VECTOR3_MAGNITUDE|获取向量大小 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_VECTOR3_MAGNITUDE|获取向量大小 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Both the ASCII comma and the full-width comma separate parts, so "3,4,0" and
                // "3，4，0" parse alike. Exactly three parts are needed.
                string[] paraArray = para_array[0].Split(new char[] { ',', '，' });
                if (paraArray.Length == 3)
                {
                    // float.Parse throws on non-numeric text such as "3,a,0". The catch turns that
                    // into a logged error and a false result.
                    try
                    {
                        _blueVector3.Value = new Vector3(float.Parse(paraArray[0]), float.Parse(paraArray[1]), float.Parse(paraArray[2]));
                    }
                    catch
                    {
                        Debug.LogError("GET_VECTOR3_MAGNITUDE|获取向量大小 响应传入参数格式错误： " + para_array[0] + "，应为Vector3格式，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_VECTOR3_MAGNITUDE|获取向量大小 响应传入参数格式错误： " + para_array[0] + "，应为Vector3格式，请检查！");
                    return false;
                }
            }
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (blue_var.GetType() == typeof(BlueFloat))
                    {
                        _blueFloat = (BlueFloat)blue_var;
                    }
                    else
                    {
                        Debug.LogError("GET_VECTOR3_MAGNITUDE|获取向量大小 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_VECTOR3_MAGNITUDE|获取向量大小 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // The output must be a '*' variable; a literal number cannot receive the result.
                Debug.LogError("GET_VECTOR3_MAGNITUDE|获取向量大小 响应传入参数格式错误： " + para_array[1] + "，应为BlueFloat变量，请检查！");
                return false;
            }
            return true;
        }
        public override void Active()
        {
            // Only updates the switch. Unlike Init it does not compute, so the output changes on
            // the next OnUpdate.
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
                // Writes the Euclidean length, so (3, 4, 0) gives 5. Nothing is written while the
                // switch is off, so the output keeps its last value.
                _blueFloat.Value = _blueVector3.Value.magnitude;
            }
        }
    }
}
