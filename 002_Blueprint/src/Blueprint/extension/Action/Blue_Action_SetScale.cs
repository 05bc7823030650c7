/*
 * Sets a target object's local scale on one axis or on all three, keeping the other axes as they
 * are. ParaParser finds the object and reads the space word, the axis word and the value, which
 * can be a float, a vector variable, or three comma-separated parts; it records the choice in
 * _axis and _isVec. Init reads the bool state and applies once, Active only refreshes the flag,
 * and each OnUpdate call runs DoSetScale again while the flag is true. Values held as BlueFloat or
 * BlueVector3 objects are read at each update, so changes to shared variables take effect.
 */
using UnityEngine;
using System;
using System.Linq;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_SetScale : BlueActionBehaviour
    {
        /// <summary>
        /// Copy of the bool state, set in Init and Active.
        /// </summary>
        private bool _switch = new bool();
        /// <summary>
        /// Matters only when _axis is 3: true takes the scale from _scaleVec, false from the three
        /// _axisValue entries.
        /// </summary>
        private bool _isVec = false;
        /// <summary>
        /// 0, 1 and 2 stand for x, y and z; 3 sets all axes at once from the vector parameter.
        /// </summary>
        private int _axis = 0;
        /// <summary>
        /// Value for the single-axis modes; a literal is written into this instance, while a
        /// "*name" replaces it with the shared variable.
        /// </summary>
        private BlueFloat _scaleValue = new BlueFloat(0);
        private BlueVector3 _scaleVec = new BlueVector3();
        private Space _space = Space.Self;
        /// <summary>
        /// Entries stay null until ParaParser fills them for a vector3 spec written as three parts,
        /// which is also the only case in which DoSetScale reads them.
        /// </summary>
        private BlueFloat[] _axisValue = new BlueFloat[3];
        private BlueGameObject _tran = new BlueGameObject();
        /// <summary>
        /// Registers bool through AddType, which matches the bool cast of StateVar's value in Init
        /// and Active.
        /// </summary>
        public Blue_Action_SetScale() {
            base.AddType(typeof(bool));
        }

        /// <summary>
        /// Applies immediately when the flag is already on.
        /// </summary>
        public override void Init(StateVariable state_variable) {
            _switch = (bool)StateVar.GetValue();
            OnUpdate();
        }

        public override void Active() {
            _switch = (bool)StateVar.GetValue();
        }

        public override void OnUpdate() {

            if (_switch)
            {

                DoSetScale();
            }
        }
        /// <summary>
        /// Single-axis modes rebuild the vector from the current scale: with local scale (1, 2, 3),
        /// axis y and value 5, the result is (1, 5, 3).
        /// </summary>
        private void DoSetScale() {
            if (_tran.Value != null)
            {
                // The World branch takes the same steps as Self and also writes localScale.
                if (_space == Space.Self)
                {
                    if (_axis == 0)
                    {
                        _tran.Value.transform.localScale = new Vector3(_scaleValue.Value, _tran.Value.transform.localScale.y, _tran.Value.transform.localScale.z);
                    }else if (_axis == 1) {
                        _tran.Value.transform.localScale = new Vector3(_tran.Value.transform.localScale.x, _scaleValue.Value, _tran.Value.transform.localScale.z);
                    }
                    else if (_axis == 2)
                    {
                        _tran.Value.transform.localScale = new Vector3( _tran.Value.transform.localScale.x, _tran.Value.transform.localScale.y, _scaleValue.Value);
                    }
                    else
                    {
                        // _isVec records which vector source ParaParser found.
                        if(_isVec)
                        {
                            _tran.Value.transform.localScale = _scaleVec.Value;
                        }
                        else
                        {
                            _tran.Value.transform.localScale = new Vector3(_axisValue[0].Value, _axisValue[1].Value, _axisValue[2].Value);
                        }
                    }
                }
                else
                {
                    if (_axis == 0)
                    {
                        _tran.Value.transform.localScale = new Vector3(_scaleValue.Value, _tran.Value.transform.localScale.y, _tran.Value.transform.localScale.z);
                    }
                    else if (_axis == 1)
                    {
                        _tran.Value.transform.localScale = new Vector3(_tran.Value.transform.localScale.x, _scaleValue.Value, _tran.Value.transform.localScale.z);
                    }
                    else if (_axis == 2)
                    {
                        _tran.Value.transform.localScale = new Vector3(_tran.Value.transform.localScale.x, _tran.Value.transform.localScale.y, _scaleValue.Value);
                    }
                    else
                    {
                        if (_isVec)
                        {
                            _tran.Value.transform.localScale = _scaleVec.Value;
                        }
                        else
                        {
                            _tran.Value.transform.localScale = new Vector3(_axisValue[0].Value, _axisValue[1].Value, _axisValue[2].Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expects the object, the space, the axis and the value, e.g. "Cube", "self", "vector3",
        /// "1,*h,2". Any failed check logs an error and returns false, and fields set before it
        /// keep their new values.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if(para_array.Length!= 4) 
            {
                Debug.LogError("SET_SCALE|设置比例值 响应需要4个传入参数，当前参数个数为"+para_array.Length+"个，请检查！");
                return false;
            }
            // A '*' prefix means a registered BlueVar name; the cast failure for a variable that
            // is not a BlueGameObject is caught and reported.
            if(para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _tran = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch 
                    {
                        Debug.LogError("SET_SCALE|设置比例值 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else 
                {
                    Debug.LogError("SET_SCALE|设置比例值 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else 
            {
               _tran.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            // Both lookup paths end in this check, so a variable that holds no object fails just
            // like an unknown name.
            if(_tran.Value== null)
            {
                Debug.LogError("SET_SCALE|设置比例值 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }
            // An unrecognised space word only logs a warning and leaves _space at its previous
            // value, which is Self by default.
            if(para_array[1].ToLower()=="self" || para_array[1].ToLower() == "自身")
            {
                _space = Space.Self;
            }
            else if(para_array[1].ToLower() == "world" || para_array[1].ToLower() == "世界")
            {
                _space = Space.World;
            }
            else
            {
                Debug.LogWarning("SET_SCALE|设置比例值 响应物体坐标是相对还是世界坐标格式错误，默认设置为self，应填world或者self，当前为：" + para_array[1] +"，请注意！");
            }
            if (para_array[2].ToLower() == "x")
            {
                _axis = 0;
            }
            else if(para_array[2].ToLower() == "y")
            {
                _axis = 1;
            }
            else if(para_array[2].ToLower() == "z")
            {
                _axis = 2;
            }
            else if(para_array[2].ToLower() == "vector3")
            {
                _axis = 3;
            }
            else
            {
                Debug.LogError("SET_SCALE|设置比例值 响应参数格式错误，轴参数应为x、y、z或者vector3，当前为：" + para_array[2] + "，请检查！");
                return false;
            }
            // Only a '*' spec with no comma of either kind counts as one variable. "*a,*b,*c"
            // contains commas, so it goes to the split branch below, where each part is looked up
            // separately.
            if(para_array[3].StartsWith("*")&&(!para_array[3].Contains(","))&& (!para_array[3].Contains("，")))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    // The required variable type depends on the axis: BlueFloat for x, y or z and
                    // BlueVector3 for vector3, matched exactly.
                    if (_axis != 3)
                    {
                        if (var.GetType() == typeof(BlueFloat))
                        {
                            _scaleValue = (BlueFloat)var;
                        }
                        else
                        {
                            Debug.LogError("SET_SCALE|设置比例值 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是float类型！");
                            return false;
                        }
                    }
                    else
                    {
                        if (var.GetType() == typeof(BlueVector3))
                        {
                            _isVec = true;
                            _scaleVec = (BlueVector3)var;
                        }
                        else
                        {
                            Debug.LogError("SET_SCALE|设置比例值 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Vector3类型！");
                            return false;
                        }
                    }
                }
                else
                {
                    Debug.LogError("SET_SCALE|设置比例值 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A spec that is not a variable must parse as one float for a single axis; "*a,*b"
                // ends up here and fails float.Parse.
                if(_axis!=3)
                {
                    try
                    {
                        _scaleValue.Value = float.Parse(para_array[3]);
                    }
                    catch 
                    {
                        Debug.LogError("SET_SCALE|设置比例值 响应参数格式错误，类型为float，当前填写为：" + para_array[3] + "，请检查！");
                        return false;
                    }
                }
                else
                {
                    // Reset here so that DoSetScale uses the three parts even if an earlier parse
                    // set the flag.
                    _isVec = false;
                    // Accepts ASCII and full-width commas, and exactly three parts are required.
                    string[] temp_array = para_array[3].Split(new char[2] { ',', '，' });
                    if (temp_array.Length != 3)
                    {
                        Debug.LogError("SET_SCALE|设置比例值 响应传入参数格式错误： " + para_array[3] + "，应为3个用逗号分隔的float值！");
                        return false;
                    }
                    for (int i = 0; i < temp_array.Length; i++)
                    {
                        // A fresh BlueFloat for each slot means a literal is never written into a
                        // variable object that an earlier parse stored here.
                        _axisValue[i] = new BlueFloat();
                        if (temp_array[i].StartsWith("*"))
                        {
                            if (BlueVarManager.IsCreated(temp_array[i].Substring(1)))
                            {
                                IBlueVar var = BlueVarManager.GetBlueVar(temp_array[i].Substring(1));
                                if (var.GetType() == typeof(BlueFloat))
                                {
                                    // The shared variable replaces the fresh instance, so its
                                    // value is read at each update.
                                    _axisValue[i] = (BlueFloat)var;
                                }
                                else
                                {
                                    Debug.LogError("SET_SCALE|设置比例值 响应传入参数格式错误： " + temp_array[i] + "，该BlueVar变量不是float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("SET_SCALE|设置比例值 响应传入参数格式错误： " + temp_array[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                _axisValue[i].Value = float.Parse(temp_array[i]);
                            }
                            catch 
                            {
                                Debug.LogError("SET_SCALE|设置比例值 响应参数格式错误，类型为float，当前填写为：" + temp_array[i] + "，请检查！");
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
    }
}
