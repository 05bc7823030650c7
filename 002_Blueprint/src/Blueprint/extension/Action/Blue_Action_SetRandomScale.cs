/*
 * Sets a target object's local scale on every update, choosing for each axis either a value from a
 * Blue_RandomRange or the axis's current scale. ParaParser must run first: it finds the object
 * from a scene name or a "*variable", reads the space word, and hands each of the three axis
 * strings to AxisParaParser, which fills _axisChoose and the matching range. Init reads the bool
 * state and applies once. Active only refreshes that flag, and each later OnUpdate call applies
 * again while it is true. The flag, the object and the ranges are fields that all these calls
 * share.
 */
using UnityEngine;
using System;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_SetRandomScale : BlueActionBehaviour
    {
        /// <summary>
        /// Copy of the bool state variable; Init and Active set it and OnUpdate checks it.
        /// </summary>
        private bool _switch = new bool();
        /// <summary>
        /// Stays Self unless ParaParser reads a world word; an unrecognised word leaves it
        /// unchanged.
        /// </summary>
        private Space _space = Space.Self;
        /// <summary>
        /// One flag per axis, in x, y, z order: true takes the range's value, false (the "old"
        /// keyword) keeps the current local scale on that axis.
        /// </summary>
        private bool[] _axisChoose = new bool[3];
        /// <summary>
        /// Holds the target; it is replaced by the shared BlueGameObject when the first parameter
        /// names a variable, so later changes to that variable are seen here.
        /// </summary>
        private BlueGameObject _tran = new BlueGameObject();
        /// <summary>
        /// Scratch vector reused on every update to assemble the new scale.
        /// </summary>
        private Vector3 _scaleVector3Value = Vector3.zero;
        private Blue_RandomRange _xRange = new Blue_RandomRange();
        private Blue_RandomRange _yRange = new Blue_RandomRange();
        private Blue_RandomRange _zRange = new Blue_RandomRange();

        /// <summary>
        /// Registers bool through AddType, which matches the bool cast of StateVar's value in Init
        /// and Active.
        /// </summary>
        public Blue_Action_SetRandomScale() {
            base.AddType(typeof(bool));
        }

        /// <summary>
        /// Applies at once if the flag is already on, instead of waiting for the next OnUpdate.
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
                DoSetRandomPosition();
            }
        }

        /// <summary>
        /// Builds the scale one axis at a time: with local scale (1, 2, 3), only y chosen and its
        /// range returning 1.5, the result is (1, 1.5, 3). Kept axes are read from the transform on
        /// every call, not stored at parse time.
        /// </summary>
        private void DoSetRandomPosition() {
            if(_tran.Value != null)
            {
                // The Self and World branches take the same steps and both write localScale.
                if (_space == Space.Self)
                {
                    if(_axisChoose[0])
                    {
                        _scaleVector3Value.x = _xRange.GetValue();
                    }
                    else
                    {
                       _scaleVector3Value.x = _tran.Value.transform.localScale.x;
                    }
                    if(_axisChoose[1])
                    {
                        _scaleVector3Value.y = _yRange.GetValue();
                    }
                    else
                    {
                        _scaleVector3Value.y = _tran.Value.transform.localScale.y;
                    }
                    if(_axisChoose[2])
                    {
                       _scaleVector3Value.z = _zRange.GetValue();
                    }
                    else
                    {
                        _scaleVector3Value.z = _tran.Value.transform.localScale.z;
                    }
                     _tran.Value.transform.localScale = _scaleVector3Value;
                   

                }
                else
                {
                    if (_axisChoose[0])
                    {
                        _scaleVector3Value.x = _xRange.GetValue();
                    }
                    else
                    {
                        _scaleVector3Value.x = _tran.Value.transform.localScale.x;
                    }
                    if (_axisChoose[1])
                    {
                        _scaleVector3Value.y = _yRange.GetValue();
                    }
                    else
                    {
                        _scaleVector3Value.y = _tran.Value.transform.localScale.y;
                    }
                    if (_axisChoose[2])
                    {
                        _scaleVector3Value.z = _zRange.GetValue();
                    }
                    else
                    {
                        _scaleVector3Value.z = _tran.Value.transform.localScale.z;
                    }
                    _tran.Value.transform.localScale = _scaleVector3Value;
                }
            }
        }

        /// <summary>
        /// Expects five strings: the object, the space, then the x, y and z axis specs, e.g.
        /// "Cube", "self", "old", "0.5,2", "*minZ,*maxZ". Returns false at the first failing check,
        /// and fields set before that failure keep their new values.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 5)
            {
                Debug.LogError("SET_RANDOM_SCALE|设置随机比例值 响应需要5个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
            // A leading '*' means the rest of the string names a registered BlueVar rather than a
            // scene object.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        // The cast throws if the variable is of another type, and the catch turns
                        // that into a logged error.
                        _tran = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch 
                    {
                        Debug.LogError("SET_RANDOM_SCALE|设置随机比例值 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_RANDOM_SCALE|设置随机比例值 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _tran.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            // Both lookup paths end here, so a variable that holds no object is rejected just like
            // an unknown name.
            if (_tran.Value == null)
            {
                Debug.LogError("SET_RANDOM_SCALE|设置随机比例值 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }
            // The English words are compared case-insensitively, the Chinese ones exactly.
            if (para_array[1].ToLower() == "self" || para_array[1] == "自身")
            {
                _space = Space.Self;
            }
            else if (para_array[1].ToLower() == "world" || para_array[1] == "世界")
            {
                _space = Space.World;
            }
            else
            {
                Debug.LogWarning("SET_RANDOM_SCALE|设置随机比例值 响应物体坐标是相对还是世界坐标格式错误，默认设置为self，应填world或者self，当前为：" + para_array[1] + "，请注意！");
            }
            // Passing the array element by ref lets AxisParaParser write the axis flag in place.
            if (!AxisParaParser(para_array[2], ref _axisChoose[0],_xRange))
                return false;
            if (!AxisParaParser(para_array[3], ref _axisChoose[1],_yRange))
                return false;
            if (!AxisParaParser(para_array[4], ref _axisChoose[2],_zRange))
                return false;
            return true;
        }

        /// <summary>
        /// Turns one axis spec into the flag and the range's two ends. "old" only clears the flag
        /// and leaves the range untouched. Any other spec must split into exactly two parts, each a
        /// float literal or the "*name" of a BlueFloat.
        /// </summary>
        private bool AxisParaParser(string para, ref bool axis_choose,Blue_RandomRange blue_range) {
            if (para.ToLower() == "old")
            {
                axis_choose = false;
            }
            else
            {
                axis_choose = true;
                // Splits on both the ASCII comma and the full-width comma, so "0.5，2" is accepted
                // too.
                string[] temp_array = para.Split(new char[2] { ',', '，' });
                if (temp_array.Length != 2)
                {
                    Debug.LogError("SET_RANDOM_SCALE|设置随机比例值 响应参数格式错误，轴参数应为old或者（float1，float2）格式，当前为：" + para + "，请检查！");
                    return false;
                }
                if (temp_array[0].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(temp_array[0].Substring(1)))
                    {
                        IBlueVar var = BlueVarManager.GetBlueVar(temp_array[0].Substring(1));
                        // Exact type check, so a variable of a type derived from BlueFloat is
                        // rejected.
                        if (var.GetType() == typeof(BlueFloat))
                        {
                            // Hands over the variable object itself, not its current value.
                            blue_range.AddFirst((BlueFloat)var);
                        }
                        else
                        {
                            Debug.LogError("SET_RANDOM_SCALE|设置随机比例值 响应传入参数格式错误： " + temp_array[0] + "，该BlueVar变量不是float类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_RANDOM_SCALE|设置随机比例值 响应传入参数格式错误： " + temp_array[0] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    float temp = 0;
                    try
                    {
                        // float.Parse throws on text that is not a number; the catch reports it
                        // and stops parsing.
                        temp = float.Parse(temp_array[0]);
                        blue_range.AddFirst(temp);
                    }
                    catch 
                    {
                        Debug.LogError("SET_RANDOM_SCALE|设置随机比例值 响应传入参数格式错误，需要为int、float、double类型参数，当前为： " + temp_array[0] + "，不符合要求！");
                        return false;
                    }
                }
                if (temp_array[1].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(temp_array[1].Substring(1)))
                    {
                        IBlueVar var = BlueVarManager.GetBlueVar(temp_array[1].Substring(1));
                        if (var.GetType() == typeof(BlueFloat))
                        {
                            blue_range.AddSecond((BlueFloat)var);
                        }
                        else
                        {
                            Debug.LogError("SET_RANDOM_SCALE|设置随机比例值 响应传入参数格式错误： " + temp_array[1] + "，该BlueVar变量不是float类型！");
                            return false;
                        }

                    }
                    else
                    {
                        Debug.LogError("SET_RANDOM_SCALE|设置随机比例值 响应传入参数格式错误： " + temp_array[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    float temp = 0;
                    try
                    {
                        temp = float.Parse(temp_array[1]);
                        blue_range.AddSecond(temp);
                    }
                    catch 
                    {
                        Debug.LogError("SET_RANDOM_SCALE|设置随机比例值 响应传入参数格式错误，需要为int、float、double类型参数，当前为： " + temp_array[1] + "，不符合要求！");
                        return false;
                    }
                }
            }
            return true;
        }



    }
}
