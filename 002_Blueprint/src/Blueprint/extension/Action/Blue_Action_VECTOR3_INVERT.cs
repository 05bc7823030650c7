/*
 * Negates a 3D vector and writes it into a named vector variable while an on/off switch is set.
 * ParaParser runs first and binds two things: the input, which is either one vector variable or
 * three float components, and the output vector variable. Init and Active then read the switch
 * from StateVar, and OnUpdate recomputes the result each time it is called. Variables are bound by
 * reference, so a later change to a bound input shows up on the next OnUpdate. Every rejected
 * parameter logs an error and makes ParaParser return false.
 */
using UnityEngine;
using System;
using Blueprint.framework.impl;
using Blueprint.framework.api;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 向量取反
    /// </summary>
    public class Blue_Action_VECTOR3_INVERT : BlueActionBehaviour
    {
        /// <summary>
        /// 执行开关
        /// </summary>
        bool _switch;
        /// <summary>
        /// 是否只接受一个Vector3参数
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
        /// 填充结果用
        /// </summary>
        BlueVector3 _blueResult = new BlueVector3();




        /// <summary>
        /// Registers int and bool through AddType. Init and Active read the switch only when
        /// StateVar.ExpType is one of these two types; otherwise the switch keeps its previous
        /// value.
        /// </summary>
        public Blue_Action_VECTOR3_INVERT()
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
            // Reads the switch from StateVar. When it is on, the result is computed straight away,
            // so ParaParser must already have bound the input and the output.
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int value = (int)StateVar.GetValue();
                // Any nonzero int turns the switch on: 0 gives off, while 1 or -5 give on.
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
            // Exactly two entries are expected, the input vector first and the output variable
            // second. Any other count is rejected before either entry is looked at.
            if (para_array.Length != 2)
            {
                Debug.LogError("VECTOR3_INVERT|向量取反 参数个数错误，应该为2个参数！");
                return false;
            }


            // parse第一个参数
            if (!para_array[0].Contains(",")
                && !para_array[0].Contains("，")
                && para_array[0].StartsWith("*"))//限定输入变量
            {
                // A single vector variable is taken only when the text starts with '*' and holds
                // neither an ASCII nor a fullwidth comma. The name after the '*' must already
                // exist in BlueVarManager; for example, '*dir' binds the variable named dir.
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // The type check is exact, so a variable whose runtime type is not precisely
                    // BlueVector3 is rejected.
                    if (temp.GetType() == typeof(BlueVector3))
                    {
                        _blueVec = temp as BlueVector3;
                    }
                    else
                    {
                        Debug.LogError("VECTOR3_INVERT|向量取反  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_INVERT|向量取反  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
                _isVec = true;
            }
            else
            {
                // _isVec is cleared before the components are checked, so a rejected three-part
                // input still leaves the action in component mode, with any entries filled earlier
                // left in place.
                _isVec = false;
                // Splitting on both comma forms means '1,*y，3' yields three parts. Inputs such as
                // '1,2' or '1,2,3,4' give the wrong count and are rejected.
                string[] temp = para_array[0].Split(new char[] { ',', '，' });
                if (temp.Length == 3)
                {
                    for (int i = 0; i < temp.Length; i++)
                    {
                        // Each part is either a '*'-prefixed float variable, shared by reference,
                        // or a literal number.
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
                                    Debug.LogError("VECTOR3_INVERT|向量取反  响应传入参数格式错误： " + temp[i] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("VECTOR3_INVERT|向量取反  响应传入参数格式错误： " + temp[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                // A literal gets its own BlueFloat holding the parsed value. An
                                // empty or non-numeric part, such as the middle of '1,,3', makes
                                // float.Parse throw; the exception is caught and the part is
                                // reported.
                                _blueFloat[i] = new BlueFloat();
                                _blueFloat[i].Value = float.Parse(temp[i]);
                            }
                            catch
                            {
                                Debug.LogError("VECTOR3_INVERT|向量取反  响应传入参数格式错误： " + temp[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_INVERT|向量取反  响应传入参数格式错误： " + para_array[0] + "，应为Vector3格式，请检查！");
                    return false;
                }
            }
            //parse第二个参数
            if (para_array[1].StartsWith("*"))
            {
                // The output must name an existing vector variable after '*'. A literal, or a name
                // without the prefix, is rejected, since the result is written into that shared
                // variable.
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (temp.GetType() == typeof(BlueVector3))
                    {
                        _blueResult = temp as BlueVector3;
                    }
                    else
                    {
                        Debug.LogError("VECTOR3_INVERT|向量取反 传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_INVERT|向量取反 传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("VECTOR3_INVERT|向量取反 传入参数格式错误： " + para_array[1] + "，应为BlueVector3变量，请检查！");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 激活接口
        /// </summary>
        public override void Active()
        {
            // Re-reads the switch the same way as Init but computes nothing; the next OnUpdate
            // uses the new state.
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
                    // Multiplies by -1, so (1, -2, 3) becomes (-1, 2, -3).
                    _blueResult.Value = _blueVec.Value * (-1);
                }else
                {
                    // Components are read at call time, so bound float variables contribute their
                    // current values.
                    _blueResult.Value = new Vector3(_blueFloat[0].Value, _blueFloat[1].Value, _blueFloat[2].Value) *(-1);
                }
            }
        }
    }
}
