/*
 * Scales a 3D vector by a factor and writes the product into a named vector variable while an
 * on/off switch is set. ParaParser takes three entries in order: the factor (a float variable or a
 * literal), the vector (one vector variable or three float components), and the output vector
 * variable. Init and Active read the switch from StateVar. OnUpdate recomputes the product on each
 * call from the current values of whatever was bound. A rejected entry logs an error and makes
 * ParaParser return false.
 */
using UnityEngine;
using System;
using Blueprint.framework.impl;
using Blueprint.framework.api;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 向量乘法
    /// </summary>
    public class Blue_Action_VECTOR3_MULTIPLY : BlueActionBehaviour
    {
        /// <summary>
        /// 执行开关
        /// </summary>
        bool _switch;
        /// <summary>
        /// 用于填充结果
        /// </summary>
        BlueVector3 _acceptVec = new BlueVector3();
        /// <summary>
        /// 系数
        /// </summary>
        BlueFloat _blueFloat = new BlueFloat();


        /// <summary>
        /// When true, the vector comes from _blueVec; when false, it is built from _blueFloatArray.
        /// ParaParser sets this flag according to the form of the second entry.
        /// </summary>
        bool _isVec = true;
        /// <summary>
        /// 被操作数(最大3个)
        /// </summary>
        BlueFloat[] _blueFloatArray = new BlueFloat[3];
        /// <summary>
        /// 被操作数
        /// </summary>
        BlueVector3 _blueVec = new BlueVector3();


        /// <summary>
        /// Registers int and bool through AddType. The switch is read from StateVar only when its
        /// ExpType is one of these types; otherwise it keeps its previous value.
        /// </summary>
        public Blue_Action_VECTOR3_MULTIPLY()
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
            // When the switch is on, Init computes the product at once, so ParaParser must have
            // bound all three entries before this runs.
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int value = (int)StateVar.GetValue();
                // 0 turns the switch off, and every other int, including negatives, turns it on.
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
            // Exactly three entries are needed, in the order factor, vector, output.
            if (para_array.Length != 3)
            {
                Debug.LogError("VECTOR3_MULTIPLY|向量乘法  响应参数个数错误，应该为3个参数！");
                return false;
            }


            #region 第一个参数输入
            // A '*' prefix binds an existing float variable by reference, so later changes to it
            // rescale the result. For example, '*gain' binds the variable named gain.
            if (para_array[0].StartsWith("*"))
            {
                if(BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (temp.GetType() == typeof(BlueFloat))
                    {
                        _blueFloat = temp as BlueFloat;
                    }
                    else
                    {
                        Debug.LogError("VECTOR3_MULTIPLY|向量乘法  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_MULTIPLY|向量乘法  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // A literal is parsed into the BlueFloat the field already holds. Text such as
                    // 'abc', or an empty string, makes float.Parse throw, and the entry is
                    // reported instead.
                    _blueFloat.Value = float.Parse(para_array[0]);
                }
                catch
                {
                    Debug.LogError("VECTOR3_MULTIPLY|向量乘法  响应传入参数格式错误： " + para_array[0] + "，应为Float格式，请检查！");
                    return false;
                }
            }
            #endregion


            #region 第二个参数
            if (!para_array[1].Contains(",") 
                && !para_array[1].Contains("，")
                && para_array[1].StartsWith("*"))//限定输入变量
            {
                // The vector-variable form needs a leading '*' and no ASCII or fullwidth comma.
                // The name must exist in BlueVarManager, and its type must be exactly BlueVector3.
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (temp.GetType() == typeof(BlueVector3))
                    {
                        _blueVec = temp as BlueVector3;
                    }
                    else
                    {
                        Debug.LogError("VECTOR3_MULTIPLY|向量乘法  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_MULTIPLY|向量乘法  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
                _isVec = true;
            }
            else
            {
                // Anything else, including '*a,*b,*c', is read as three components. _isVec is
                // cleared before they are checked, so a rejection here still leaves component mode
                // set.
                _isVec = false;
                // Splitting on both comma forms gives three parts for '1，2,3'. A bare '5' or '1,2'
                // gives the wrong count and is rejected.
                string[] temp = para_array[1].Split(new char[] { ',', '，' });
                if (temp.Length == 3)
                {
                    for (int i = 0; i < temp.Length; i++)
                    {
                        // A '*' part binds an existing float variable; any other part is parsed as
                        // a literal into a fresh BlueFloat.
                        if (temp[i].StartsWith("*"))
                        {
                            if (BlueVarManager.IsCreated(temp[i].Substring(1)))
                            {
                                IBlueVar temp_blue = BlueVarManager.GetBlueVar(temp[i].Substring(1));
                                if (temp_blue.GetType() == typeof(BlueFloat))
                                {
                                    _blueFloatArray[i] = temp_blue as BlueFloat;
                                }
                                else
                                {
                                    Debug.LogError("VECTOR3_MULTIPLY|向量乘法  响应传入参数格式错误： " + temp[i] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("VECTOR3_MULTIPLY|向量乘法  响应传入参数格式错误： " + temp[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                _blueFloatArray[i] = new BlueFloat();
                                _blueFloatArray[i].Value = float.Parse(temp[i]);
                            }
                            catch
                            {
                                Debug.LogError("VECTOR3_MULTIPLY|向量乘法  响应传入参数格式错误： " + temp[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_MULTIPLY|向量乘法  响应传入参数格式错误： " + para_array[1] + "，应为Vector3格式，请检查！");
                    return false;
                }
            }
            #endregion

            #region 第三个参数
            if (para_array[2].StartsWith("*"))
            {
                // The output must name an existing vector variable after '*'. The product is
                // written into that variable, so a literal cannot serve as the output.
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (temp.GetType() == typeof(BlueVector3))
                    {
                        _acceptVec = temp as BlueVector3;
                    }
                    else
                    {
                        Debug.LogError("VECTOR3_MULTIPLY|向量乘法  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_MULTIPLY|向量乘法  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("VECTOR3_MULTIPLY|向量乘法  响应传入参数格式错误： " + para_array[2] + "，应为BlueVector3变量，请检查！");
                return false;
            }
            #endregion

            return true;
        }

        /// <summary>
        /// 激活接口
        /// </summary>
        public override void Active()
        {
            // Re-reads the switch as in Init without computing anything; the product updates on
            // the next OnUpdate.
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
                    // Multiplies the vector by the scalar. For example, factor 2 with (1, 0, -3)
                    // gives (2, 0, -6), and a factor of 0 gives the zero vector.
                    _acceptVec.Value = _blueVec.Value * _blueFloat.Value;
                }else
                {
                    // Components are read at call time. With factor 0.5 and '*x,4,*z', where x is
                    // 2 and z is 6, the vector (2, 4, 6) becomes (1, 2, 3).
                    _acceptVec.Value = new Vector3(_blueFloatArray[0].Value, _blueFloatArray[1].Value, _blueFloatArray[2].Value) * _blueFloat.Value;
                }
            }
        }
    }
}
