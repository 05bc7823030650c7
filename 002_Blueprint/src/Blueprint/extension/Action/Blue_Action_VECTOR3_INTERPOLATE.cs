/*
 * Blends a shared vector variable from a start vector to an end vector over a set duration, either
 * linearly or smoothly. ParaParser binds five parameters: the mode, the start and end vectors, the
 * duration, and the output variable. Each of the two vectors is a vector variable or three
 * components held in a Blue_Vector3_Float_Unit. Active and Init set the on/off flag and reset the
 * elapsed time. Each OnUpdate writes the blend for the current elapsed time and then advances that
 * time by the frame time, so the blend restarts from the start vector every time the action is
 * triggered.
 */
using System;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.@extension.Action
{
    public class Blue_Action_VECTOR3_INTERPOLATE : BlueActionBehaviour
    {
        private bool _switch;
        private BlueVector3 _acceptVec = new BlueVector3();
        /// <summary>
        /// Duration in seconds: a named float variable or this instance holding a parsed literal.
        /// </summary>
        private BlueFloat _blueFloat = new BlueFloat();
        /// <summary>
        /// Seconds since the last trigger. OnUpdate advances it, and Active resets it to zero, as
        /// does Init when switched on. Dividing it by the duration gives the blend fraction.
        /// </summary>
        private float _time;
        /// <summary>
        /// Chosen by the first parameter: true selects Vector3.Lerp, false selects Vector3.Slerp.
        /// </summary>
        private bool _isLinear = true;
        /// <summary>
        /// Start and end of the blend. Each unit is filled either with one vector variable through
        /// SetVec or per component through SetFloat, and OnUpdate reads only its Value.
        /// </summary>
        private Blue_Vector3_Float_Unit _vecUnit1 = new Blue_Vector3_Float_Unit(true);
        private Blue_Vector3_Float_Unit _vecUnit2 = new Blue_Vector3_Float_Unit(true);

        /// <summary>
        /// int and bool are the state types that Init and Active turn into the on/off flag.
        /// </summary>
        public Blue_Action_VECTOR3_INTERPOLATE()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        /// <summary>
        /// Converts StateVar to the flag in the same way as Active. When on, it resets the elapsed
        /// time and writes the first blend at once; at time zero that blend equals the start
        /// vector.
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
            {
                _time = 0;
                OnUpdate();
            }
        }

        /// <summary>
        /// Requires five parameters, in the order mode, start, end, duration, output. It returns
        /// false with a logged error at the first invalid one.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 5)
            {
                Debug.LogError("VECTOR3_INTERPOLATE|向量插值  响应参数个数错误，应该为5个参数！");
                return false;
            }
            // The mode accepts "linear" or "smooth" in any letter case, or the Chinese words for
            // them exactly as written; anything else fails.
            if (para_array[0].ToLower() == "linear" || para_array[0] == "线性")
                _isLinear = true;
            else if (para_array[0].ToLower() == "smooth" || para_array[0] == "圆滑")
                _isLinear = false;
            else
            {
                Debug.LogError("VECTOR3_INTERPOLATE|向量插值  响应传入参数格式错误： " + para_array[0] + "，请重新填写！");
                return false;
            }

            // The start vector is taken as one vector variable when it has a leading "*" and no
            // ASCII or full-width comma.
            if ((!para_array[1].Contains(",") && !para_array[1].Contains("，")) && para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar x = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (x.GetType() == typeof(BlueVector3))
                        _vecUnit1.SetVec((BlueVector3)x);
                    else
                    {
                        Debug.LogError("VECTOR3_INTERPOLATE|向量插值  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_INTERPOLATE|向量插值  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Otherwise the text must split into exactly three parts, each "*name" for a float
                // variable or a float literal; for example, "0,*h,0" takes y from the variable h.
                string[] str = para_array[1].Split(new char[] { ',', '，' });
                if (str.Length == 3)
                {
                    for (int i = 0; i < str.Length; i++)
                    {
                        if (str[i].StartsWith("*"))
                        {
                            // 变量
                            if (BlueVarManager.IsCreated(str[i].Substring(1)))
                            {
                                IBlueVar x = BlueVarManager.GetBlueVar(str[i].Substring(1));
                                if (x.GetType() == typeof(BlueFloat))
                                    _vecUnit1.SetFloat(i, x as BlueFloat);
                                else
                                {
                                    Debug.LogError("VECTOR3_INTERPOLATE|向量插值  响应传入参数格式错误： " + str[i] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("VECTOR3_INTERPOLATE|向量插值  响应传入参数格式错误： " + str[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            // 数值
                            try
                            {
                                // Literal components go to SetFloat as plain floats, and variables
                                // go as BlueFloat objects. A part that float.Parse rejects ends
                                // parsing with false.
                                _vecUnit1.SetFloat(i, float.Parse(str[i]));
                            }
                            catch
                            {
                                Debug.LogError("VECTOR3_INTERPOLATE|向量插值  响应传入参数格式错误： " + str[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_INTERPOLATE|向量插值  响应传入参数格式错误： " + para_array[1] + "，应为Vector3格式，请检查！");
                    return false;
                }
            }

            // End vector, parsed by the same rules into _vecUnit2.
            if ((!para_array[2].Contains(",") && !para_array[2].Contains("，")) && para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar x = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (x.GetType() == typeof(BlueVector3))
                        _vecUnit2.SetVec((BlueVector3)x);
                    else
                    {
                        Debug.LogError("VECTOR3_INTERPOLATE|向量插值  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_INTERPOLATE|向量插值  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                string[] str = para_array[2].Split(new char[] { ',', '，' });
                if (str.Length == 3)
                {
                    for (int i = 0; i < str.Length; i++)
                    {
                        if (str[i].StartsWith("*"))
                        {
                            // 变量
                            if (BlueVarManager.IsCreated(str[i].Substring(1)))
                            {
                                IBlueVar x = BlueVarManager.GetBlueVar(str[i].Substring(1));
                                if (x.GetType() == typeof(BlueFloat))
                                    _vecUnit2.SetFloat(i, x as BlueFloat);
                                else
                                {
                                    Debug.LogError("VECTOR3_INTERPOLATE|向量插值  响应传入参数格式错误： " + str[i] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("VECTOR3_INTERPOLATE|向量插值  响应传入参数格式错误： " + str[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            // 数值
                            try
                            {
                                _vecUnit2.SetFloat(i, float.Parse(str[i]));
                            }
                            catch
                            {
                                Debug.LogError("VECTOR3_INTERPOLATE|向量插值  响应传入参数格式错误： " + str[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_INTERPOLATE|向量插值  响应传入参数格式错误： " + para_array[2] + "，应为Vector3格式，请检查！");
                    return false;
                }
            }

            // Duration: "*name" must be an existing float variable; otherwise the text must parse
            // as a float.
            if (para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    IBlueVar x = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (x.GetType() == typeof(BlueFloat))
                        _blueFloat = (BlueFloat)x;
                    else
                    {
                        Debug.LogError("VECTOR3_INTERPOLATE|向量插值  响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_INTERPOLATE|向量插值  响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _blueFloat.Value = float.Parse(para_array[3]);
                }
                catch
                {
                    Debug.LogError("VECTOR3_INTERPOLATE|向量插值  响应传入参数格式错误： " + para_array[3] + "，应为float格式，请检查！");
                    return false;
                }
            }

            // The output must be an existing vector variable written as "*name"; it is the only
            // target of the blend.
            if (para_array[4].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[4].Substring(1)))
                {
                    IBlueVar x = BlueVarManager.GetBlueVar(para_array[4].Substring(1));
                    if (x.GetType() == typeof(BlueVector3))
                        _acceptVec = (BlueVector3)x;
                    else
                    {
                        Debug.LogError("VECTOR3_INTERPOLATE|向量插值  响应传入参数格式错误： " + para_array[4] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_INTERPOLATE|向量插值  响应传入参数格式错误： " + para_array[4] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("VECTOR3_INTERPOLATE|向量插值  响应传入参数格式错误： " + para_array[4] + "，应为BlueVector3变量，请检查！");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Re-reads the flag and always restarts the elapsed time. Each trigger therefore replays
        /// the blend from the start vector, even if a previous blend had not finished.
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
            _time = 0;
        }

        /// <summary>
        /// One step of the blend. Elapsed time advances on every call, including while switched
        /// off, and only Active or Init resets it.
        /// </summary>
        public override void OnUpdate()
        {
            // Writes only while elapsed time is within the duration; after that the output keeps
            // the last blended value until the next trigger.
            if (_switch && _time <= _blueFloat.Value)
            {
                // The fraction is elapsed time over duration. For example, a duration of 2 with
                // 0.5 s elapsed gives 0.25, so Lerp from (0,0,0) to (4,0,0) yields (1,0,0). Smooth
                // mode uses Slerp, which rotates the direction and interpolates the length instead
                // of moving along the straight line.
                if (_isLinear)
                    _acceptVec.Value = Vector3.Lerp(_vecUnit1.Value,_vecUnit2.Value,_time/ _blueFloat.Value);
                else
                    _acceptVec.Value = Vector3.Slerp(_vecUnit1.Value, _vecUnit2.Value, _time / _blueFloat.Value);
            }
            // Time.deltaTime is the previous frame's duration in seconds, so the blend follows
            // real time when OnUpdate runs once per frame. A step that would pass the duration
            // stops at it, so the next call writes the end vector.
            if (_time < _blueFloat.Value && _time + Time.deltaTime > _blueFloat.Value)
                _time = _blueFloat.Value;
            else
                _time += Time.deltaTime;
        }
    }
}
