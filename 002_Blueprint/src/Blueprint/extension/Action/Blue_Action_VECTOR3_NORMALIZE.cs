/*
 * Writes the unit-length direction of a 3D vector into a named vector variable while an on/off
 * switch is set. ParaParser binds the input, either one vector variable or three float components,
 * and the output vector variable. Init and Active set the switch from StateVar, and OnUpdate
 * recomputes the result on each call from the current values. Bound variables are shared by
 * reference, so their later changes carry into the next result.
 */
using UnityEngine;
using System;
using Blueprint.framework.impl;
using Blueprint.framework.api;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 向量归一化
    /// </summary>
    public class Blue_Action_VECTOR3_NORMALIZE : BlueActionBehaviour
    {
        /// <summary>
        /// 执行开关
        /// </summary>
        bool _switch;
        /// <summary>
        /// 返回值
        /// </summary>
        BlueVector3 _resultVector3 = new BlueVector3();

        /// <summary>
        /// Selects the source in OnUpdate: true reads _blueVec, and false builds the vector from
        /// _blueFloat. ParaParser sets it from the form of the first entry.
        /// </summary>
        bool _isVec = true;
        /// <summary>
        /// 被操作数(最大3个)
        /// </summary>
        BlueFloat[] _blueFloat = new BlueFloat[3];
        /// <summary>
        /// 被操作数
        /// </summary>
        BlueVector3 _blueVec = new BlueVector3();

        /// <summary>
        /// Registers int and bool through AddType. Any other ExpType leaves the switch unchanged in
        /// Init and Active.
        /// </summary>
        public Blue_Action_VECTOR3_NORMALIZE()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="state_variable"></param>
        public override void Init(StateVariable state_variable)
        {
            // Computes the result immediately when the switch is on, so parsing must already have
            // bound the input and the output.
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int value = (int)StateVar.GetValue();
                // Only 0 switches off; any other int switches on.
                if (value == 0)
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
                OnUpdate();
            }
        }



        /// <summary>
        /// 参数解析接口
        /// </summary>
        /// <param name="para_array"></param>
        public override bool ParaParser(string[] para_array)
        {
            // Two entries are expected: the input vector, then the output variable.
            if (para_array.Length != 2)
            {
                Debug.LogError("VECTOR3_NORMALIZE|向量标准化 参数个数错误，应该为2个参数！");
                return false;
            }


            // parse第一个参数
            if (!para_array[0].Contains(",")
                && !para_array[0].Contains("，")
                && para_array[0].StartsWith("*"))//限定输入变量
            {
                // The single-variable form needs a leading '*' and no ASCII or fullwidth comma.
                // The named variable must exist and be exactly BlueVector3.
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (temp.GetType() == typeof(BlueVector3))
                    {
                        _blueVec = temp as BlueVector3;
                    }
                    else
                    {
                        Debug.LogError("VECTOR3_NORMALIZE|向量标准化  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_NORMALIZE|向量标准化  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
                _isVec = true;
            }
            else
            {
                // Any other input is split into three components. _isVec is cleared first, so it
                // stays false even if a component is then rejected.
                _isVec = false;
                string[] temp = para_array[0].Split(new char[] { ',', '，' });
                if (temp.Length == 3)
                {
                    for (int i = 0; i < temp.Length; i++)
                    {
                        // '*name' parts bind existing float variables. Other parts are parsed as
                        // literals; an empty or non-numeric part makes float.Parse throw and is
                        // reported.
                        if (temp[i].StartsWith("*"))
                        {
                            if (BlueVarManager.IsCreated(temp[i].Substring(1)))
                            {
                                IBlueVar temp_blue = BlueVarManager.GetBlueVar(temp[i].Substring(1));
                                if (temp_blue.GetType() == typeof(BlueFloat))
                                {
                                    _blueFloat[i] = temp_blue as BlueFloat;
                                }
                                else
                                {
                                    Debug.LogError("VECTOR3_NORMALIZE|向量标准化  响应传入参数格式错误： " + temp[i] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("VECTOR3_NORMALIZE|向量标准化  响应传入参数格式错误： " + temp[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                _blueFloat[i] = new BlueFloat();
                                _blueFloat[i].Value = float.Parse(temp[i]);
                            }
                            catch
                            {
                                Debug.LogError("VECTOR3_NORMALIZE|向量标准化  响应传入参数格式错误： " + temp[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_NORMALIZE|向量标准化  响应传入参数格式错误： " + para_array[0] + "，应为Vector3格式，请检查！");
                    return false;
                }
            }
            //parse第二个参数
            if (para_array[1].StartsWith("*"))
            {
                // The result goes into an existing vector variable named after '*'; anything else
                // is rejected.
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (temp.GetType() == typeof(BlueVector3))
                    {
                        _resultVector3 = temp as BlueVector3;
                    }
                    else
                    {
                        Debug.LogError("VECTOR3_NORMALIZE|向量标准化 传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_NORMALIZE|向量标准化 传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("VECTOR3_NORMALIZE|向量标准化 传入参数格式错误： " + para_array[1] + "，应为BlueVector3变量，请检查！");
                return false;
            }

            return true;
        }

        /// <summary>
        /// 激活接口
        /// </summary>
        public override void Active()
        {
            // Uses the same switch rule as Init, without computing a result.
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int value = (int)StateVar.GetValue();
                if (value == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
        }


        /// <summary>
        /// 每帧执行接口
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                if(_isVec)
                {
                    // Unity's normalized divides by the magnitude, so (3, 0, 4), with length 5,
                    // gives (0.6, 0, 0.8). A zero or near-zero vector yields the zero vector.
                    _resultVector3.Value = _blueVec.Value.normalized;
                }else
                {
                    // The vector is built from the components' current values, so '*x,0,*z' with x
                    // 0 and z 2 gives (0, 0, 1).
                    _resultVector3.Value = new Vector3(_blueFloat[0].Value, _blueFloat[1].Value, _blueFloat[2].Value).normalized;
                }
            }
        }
    }
}
