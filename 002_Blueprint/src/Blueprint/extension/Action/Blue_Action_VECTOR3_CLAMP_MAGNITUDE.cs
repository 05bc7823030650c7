/*
 * Limits the length of a 3D vector and writes the result to a shared vector variable on each
 * update while switched on. ParaParser binds the maximum length, the source vector (one vector
 * variable or three components) and the output variable. Init and Active derive the on/off flag
 * from StateVar. OnUpdate applies Unity's Vector3.ClampMagnitude, which leaves shorter vectors
 * unchanged and scales longer ones down to the limit.
 */
using System;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.@extension.Action
{
    public class Blue_Action_VECTOR3_CLAMP_MAGNITUDE : BlueActionBehaviour
    {
        private bool _switch;
        private BlueVector3 _acceptVec = new BlueVector3();
        /// <summary>
        /// Maximum length: either a named float variable or this instance holding a parsed literal.
        /// </summary>
        private BlueFloat _blueFloat = new BlueFloat();
        /// <summary>
        /// True when the source is one vector variable in _oriVec, false when it is built from the
        /// three entries of _oriFloat.
        /// </summary>
        private bool _isVec = true;
        private BlueVector3 _oriVec = new BlueVector3();
        private BlueFloat[] _oriFloat = new BlueFloat[3];

        /// <summary>
        /// int and bool are the state types that Init and Active turn into the on/off flag.
        /// </summary>
        public Blue_Action_VECTOR3_CLAMP_MAGNITUDE()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        /// <summary>
        /// Uses the same switch rule as Active: a nonzero int or a true bool means on. When on, it
        /// also calls OnUpdate immediately so the output is clamped as soon as the action starts.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
                    _switch = false;
                else
                    _switch = true;
            }
            if (_switch)
                OnUpdate();
        }

        /// <summary>
        /// Expects exactly three parameters, in the order limit, source vector, output variable. It
        /// stops at the first invalid one with a logged error and returns false.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 3)
            {
                Debug.LogError("VECTOR3_CLAMP_MAGNITUDE|向量长度限定  响应参数个数错误，应该为3个参数！");
                return false;
            }
            // The limit has no component form: "*name" must name a float variable, and anything
            // else must parse as a float.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar x = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (x.GetType() == typeof(BlueFloat))
                        _blueFloat = (BlueFloat)x;
                    else
                    {
                        Debug.LogError("VECTOR3_CLAMP_MAGNITUDE|向量长度限定  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_CLAMP_MAGNITUDE|向量长度限定  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // Writes into the existing _blueFloat instance rather than a new one; a
                    // literal such as "2.5" sets the limit to 2.5.
                    _blueFloat.Value = float.Parse(para_array[0]);
                }
                catch
                {
                    Debug.LogError("VECTOR3_CLAMP_MAGNITUDE|向量长度限定  响应传入参数格式错误： " + para_array[0] + "，应为float格式，请检查！");
                    return false;
                }
            }
            // The source is treated as a whole vector variable only when its text starts with "*"
            // and has no ASCII or full-width comma. Otherwise it falls through to the
            // three-component parse below.
            if ((!para_array[1].Contains(",") && !para_array[1].Contains("，")) && para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar x = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (x.GetType() == typeof(BlueVector3))
                        _oriVec = (BlueVector3)x;
                    else
                    {
                        Debug.LogError("VECTOR3_CLAMP_MAGNITUDE|向量长度限定  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_CLAMP_MAGNITUDE|向量长度限定  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
                _isVec = true;
            }
            else
            {
                _isVec = false;
                // Each of the three parts may be "*name" for a float variable or a float literal,
                // as in "3,4,*z"; any other number of parts is rejected.
                string[] str = para_array[1].Split(new char[] { ',', '，' });
                if (str.Length == 3)
                {
                    for (int i = 0; i < str.Length; i++)
                    {
                        if (str[i].StartsWith("*"))
                        {
                            if (BlueVarManager.IsCreated(str[i].Substring(1)))
                            {
                                IBlueVar x = BlueVarManager.GetBlueVar(str[i].Substring(1));
                                if (x.GetType() == typeof(BlueFloat))
                                    _oriFloat[i] = (BlueFloat)x;
                                else
                                {
                                    Debug.LogError("VECTOR3_CLAMP_MAGNITUDE|向量长度限定  响应传入参数格式错误： " + str[i] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("VECTOR3_CLAMP_MAGNITUDE|向量长度限定  响应传入参数格式错误： " + str[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                _oriFloat[i] = new BlueFloat();
                                _oriFloat[i].Value = float.Parse(str[i]);
                            }
                            catch
                            {
                                Debug.LogError("VECTOR3_CLAMP_MAGNITUDE|向量长度限定  响应传入参数格式错误： " + str[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_CLAMP_MAGNITUDE|向量长度限定  响应传入参数格式错误： " + para_array[1] + "，应为Vector3格式，请检查！");
                    return false;
                }
            }

            // The output has to be an existing vector variable given as "*name".
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar x = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (x.GetType() == typeof(BlueVector3))
                        _acceptVec = (BlueVector3)x;
                    else
                    {
                        Debug.LogError("VECTOR3_CLAMP_MAGNITUDE|向量长度限定  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_CLAMP_MAGNITUDE|向量长度限定  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("VECTOR3_CLAMP_MAGNITUDE|向量长度限定  响应传入参数格式错误： " + para_array[2] + "，应为BlueVector3变量，请检查！");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Updates only the on/off flag; the clamped value comes from the OnUpdate calls that
        /// follow.
        /// </summary>
        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
                    _switch = false;
                else
                    _switch = true;
            }
        }

        /// <summary>
        /// Recomputed on every call while on, from the current limit and source values.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                // Example: the source (3,4,0) has length 5. With limit 2 the result is
                // (1.2,1.6,0); with limit 10 it stays (3,4,0).
                if (_isVec)
                    _acceptVec.Value = Vector3.ClampMagnitude(_oriVec.Value, _blueFloat.Value);
                else
                    _acceptVec.Value = Vector3.ClampMagnitude(new Vector3(_oriFloat[0].Value, _oriFloat[1].Value, _oriFloat[2].Value), _blueFloat.Value);
            }
        }
    }
}
