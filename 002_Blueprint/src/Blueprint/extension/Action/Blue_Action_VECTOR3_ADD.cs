/*
 * Adds two 3D vectors into a shared vector variable on each update while the action is switched
 * on. ParaParser runs first and binds three parameters: two operands and a vector variable that
 * receives the result. Each operand is either one vector variable or three comma-separated
 * components. Init and Active read the on/off state from StateVar. OnUpdate adds whichever operand
 * forms were parsed and writes the sum to the output. All methods share the bound fields, so
 * OnUpdate relies on ParaParser having filled the fields that its two form flags select.
 */
using System;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.@extension.Action
{
    public class Blue_Action_VECTOR3_ADD : BlueActionBehaviour
    {
        /// <summary>
        /// On/off flag set from the state value by Init and Active; OnUpdate writes nothing while
        /// it is false.
        /// </summary>
        private bool _switch;
        /// <summary>
        /// Output vector; ParaParser replaces it with the variable named in the third parameter,
        /// and OnUpdate writes the sum into its Value.
        /// </summary>
        private BlueVector3 _acceptVec = new BlueVector3();
        private BlueVector3 _blueVector3 = new BlueVector3();
        private BlueVector3 _blueVector3_2 = new BlueVector3();
        /// <summary>
        /// True when the first operand was given as one vector variable, false when it was given as
        /// three components in _blueFloat; OnUpdate picks its addition branch from this flag
        /// together with _isVector3_2.
        /// </summary>
        private bool _isVector3 = true;
        private bool _isVector3_2 = true;
        /// <summary>
        /// Components of the first operand when it is written as "x,y,z". Each slot holds either a
        /// named float variable or a new BlueFloat wrapping a literal, so OnUpdate reads all three
        /// the same way. _blueFloat2 plays the same role for the second operand.
        /// </summary>
        private BlueFloat[] _blueFloat = new BlueFloat[3];
        private BlueFloat[] _blueFloat2 = new BlueFloat[3];

        /// <summary>
        /// Registers int and bool as state types, the two cases that Init and Active turn into the
        /// on/off flag.
        /// </summary>
        public Blue_Action_VECTOR3_ADD()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        /// <summary>
        /// Reads the switch from StateVar: a bool is used as is, an int means on when nonzero, and
        /// other types leave the flag unchanged. If the flag is on, the sum is computed at once so
        /// the output holds a value before the first update.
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
        /// Fills the operand and output fields from exactly three strings. On the first bad
        /// parameter it logs an error and returns false; fields bound from earlier parameters keep
        /// their new values.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 3)
            {
                Debug.LogError("VECTOR3_ADD|向量加法  响应参数个数错误，应该为3个参数！");
                return false;
            }
            // A parameter counts as one whole vector variable only when it starts with "*" and
            // contains neither an ASCII nor a full-width comma. The text after "*" is the variable
            // name, which must exist and be a BlueVector3.
            if ((!para_array[0].Contains(",") && !para_array[0].Contains("，")) && para_array[0].StartsWith("*"))
            {
                // 变量
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar x = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (x.GetType() == typeof(BlueVector3))
                        _blueVector3 = (BlueVector3)x;
                    else
                    {
                        Debug.LogError("VECTOR3_ADD|向量加法  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_ADD|向量加法  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
                _isVector3 = true;
            }
            else
            {
                _isVector3 = false;
                // Component form: splitting on either comma kind must give exactly three parts.
                // For example, "1,*speed,3" binds x to the literal 1, y to the float variable
                // speed and z to the literal 3, while "1,2" or "1,2,3,4" is rejected.
                string[] str = para_array[0].Split(new char[] { ',', '，' });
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
                                    _blueFloat[i] = (BlueFloat)x;
                                else
                                {
                                    Debug.LogError("VECTOR3_ADD|向量加法  响应传入参数格式错误： " + str[i] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("VECTOR3_ADD|向量加法  响应传入参数格式错误： " + str[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            // 数值
                            try
                            {
                                // A fresh BlueFloat per literal lets OnUpdate treat literal and
                                // variable components alike. float.Parse throws on text such as
                                // "abc" or an empty part, and the catch turns that into a logged
                                // error and false.
                                _blueFloat[i] = new BlueFloat();
                                _blueFloat[i].Value = float.Parse(str[i]);
                            }
                            catch
                            {
                                Debug.LogError("VECTOR3_ADD|向量加法  响应传入参数格式错误： " + str[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_ADD|向量加法  响应传入参数格式错误： " + para_array[0] + "，应为Vector3格式，请检查！");
                    return false;
                }
            }

            // Second operand, parsed by the same rules as the first into _blueVector3_2 or
            // _blueFloat2, with _isVector3_2 as its form flag.
            if ((!para_array[1].Contains(",") && !para_array[1].Contains("，")) && para_array[1].StartsWith("*"))
            {
                // 变量
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar x = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (x.GetType() == typeof(BlueVector3))
                        _blueVector3_2 = (BlueVector3)x;
                    else
                    {
                        Debug.LogError("VECTOR3_ADD|向量加法  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_ADD|向量加法  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
                _isVector3_2 = true;
            }
            else
            {
                _isVector3_2 = false;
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
                                    _blueFloat2[i] = (BlueFloat)x;
                                else
                                {
                                    Debug.LogError("VECTOR3_ADD|向量加法  响应传入参数格式错误： " + str[i] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("VECTOR3_ADD|向量加法  响应传入参数格式错误： " + str[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            // 数值
                            try
                            {
                                _blueFloat2[i] = new BlueFloat();
                                _blueFloat2[i].Value = float.Parse(str[i]);
                            }
                            catch
                            {
                                Debug.LogError("VECTOR3_ADD|向量加法  响应传入参数格式错误： " + str[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_ADD|向量加法  响应传入参数格式错误： " + para_array[1] + "，应为Vector3格式，请检查！");
                    return false;
                }
            }

            // The result must go to an existing vector variable written as "*name"; a literal or
            // component form has nowhere to store the sum, so it is rejected.
            if (para_array[2].StartsWith("*"))
            {
                // 变量
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar x = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (x.GetType() == typeof(BlueVector3))
                        _acceptVec = (BlueVector3)x;
                    else
                    {
                        Debug.LogError("VECTOR3_ADD|向量加法  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_ADD|向量加法  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("VECTOR3_ADD|向量加法  响应传入参数格式错误： " + para_array[2] + "，应为BlueVector3变量，请检查！");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Re-reads the on/off state when the action is triggered. Unlike Init it does not compute
        /// at once, so the next OnUpdate produces the first sum after switching on.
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
        /// Recomputes the sum on every call from the current Value of the bound inputs; nothing is
        /// written while the action is switched off.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                // Handles the four combinations of operand forms; component operands are assembled
                // into a Vector3 first. For example, components (1,2,3) plus a variable holding
                // (0,0,5) gives (1,2,8).
                if (_isVector3)
                {
                    if (_isVector3_2)
                        _acceptVec.Value = _blueVector3.Value + _blueVector3_2.Value;
                    else
                        _acceptVec.Value = _blueVector3.Value + new Vector3(_blueFloat2[0].Value, _blueFloat2[1].Value, _blueFloat2[2].Value);
                }
                else
                {
                    if (_isVector3_2)
                        _acceptVec.Value = new Vector3(_blueFloat[0].Value, _blueFloat[1].Value, _blueFloat[2].Value) + _blueVector3_2.Value;
                    else
                        _acceptVec.Value = new Vector3(_blueFloat[0].Value, _blueFloat[1].Value, _blueFloat[2].Value) +
                            new Vector3(_blueFloat2[0].Value, _blueFloat2[1].Value, _blueFloat2[2].Value);
                }
            }
        }
    }
}
