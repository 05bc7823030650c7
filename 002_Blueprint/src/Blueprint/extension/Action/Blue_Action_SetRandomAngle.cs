/*
 * Gives a scene object a random rotation in Euler angles, either local or world. Each axis is
 * drawn from its own Blue_RandomRange or left at its current angle. ParaParser reads the target,
 * the space and three per-axis parameters: AxisParaParser fills a range and a choose flag for each
 * axis. Init and Active read a bool state into _switch. While the switch is true, each OnUpdate
 * draws new angles for the chosen axes and writes all three at once.
 */
using UnityEngine;
using Blueprint.framework.api;
using DG.Tweening;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// Action gated by a bool state; the angles it writes are drawn again on every update while the
    /// state is on.
    /// </summary>
    public class Blue_Action_SetRandomAngle : BlueActionBehaviour
    {
        //赋值操作开关
        private bool _switch;
        //物体坐标空间类型
        private Space _space = Space.Self;
        //物体transform格式
        private BlueGameObject _tran = new BlueGameObject();
        //欧拉角参数
        private Vector3 _angleVector3Value = Vector3.zero;

        /// <summary>
        /// One range per axis. Its ends are filled by AxisParaParser only when that axis is chosen.
        /// </summary>
        private Blue_RandomRange _xRange = new Blue_RandomRange();

        private Blue_RandomRange _yRange = new Blue_RandomRange();

        private Blue_RandomRange _zRange = new Blue_RandomRange();

        /// <summary>
        /// Index 0, 1 and 2 stand for x, y and z. True means draw a random angle; false means keep
        /// the current angle.
        /// </summary>
        private bool[] _axisChoose = new bool[3];

        /// <summary>
        /// Registers bool as the state type, matching the (bool) casts on StateVar.GetValue.
        /// </summary>
        public Blue_Action_SetRandomAngle()
        {
            base.AddType(typeof(bool));
        }

        /// <summary>
        /// Applies once right away when the state is already true.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            _switch = (bool)StateVar.GetValue();
            OnUpdate();
        }

        public override void Active()
        {
            _switch = (bool)StateVar.GetValue();
        }

        /// <summary>
        /// Draws again on every call while the switch is on, so the object gets a new rotation each
        /// update.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                DoSetRandomPosition();
            }
        }

        /// <summary>
        /// 设置随机角度操作
        /// </summary>
        void DoSetRandomPosition()
        {
            // Does nothing when no target object is held.
            if (_tran.Value != null)
            {
                // Space.Self uses localEulerAngles, relative to the parent; any other value uses
                // the world eulerAngles.
                if(_space == Space.Self)
                {
                    // While the rotation is still the one last written, a kept axis keeps the angle
                    // written then: Unity may report an equivalent decomposition (for example x 100
                    // reads back as (80, 180, 180)), which combined with a new angle would flip the
                    // object.
                    bool written = _tran.Value.transform.localRotation == Quaternion.Euler(_angleVector3Value);
                    if (_axisChoose[0])
                    {
                        _angleVector3Value.x = _xRange.GetValue();
                    }
                    else if (!written)
                    {
                        // Otherwise a kept axis reuses the angle Unity currently reports.
                        _angleVector3Value.x = _tran.Value.transform.localEulerAngles.x;
                    }
                    if (_axisChoose[1])
                    {
                        _angleVector3Value.y = _yRange.GetValue();
                    }
                    else if (!written)
                    {
                        _angleVector3Value.y = _tran.Value.transform.localEulerAngles.y;
                    }
                    if (_axisChoose[2])
                    {
                        _angleVector3Value.z = _zRange.GetValue();
                    }
                    else if (!written)
                    {
                        _angleVector3Value.z = _tran.Value.transform.localEulerAngles.z;
                    }
                    // The whole vector is assigned in one step, because Unity returns Euler angles
                    // by value, so setting one component alone would not reach the transform.
                    _tran.Value.transform.localEulerAngles = _angleVector3Value;
                }
                else
                {
                    bool written = _tran.Value.transform.rotation == Quaternion.Euler(_angleVector3Value);
                    if (_axisChoose[0])
                    {
                        _angleVector3Value.x = _xRange.GetValue();
                    }
                    else if (!written)
                    {
                        _angleVector3Value.x = _tran.Value.transform.eulerAngles.x;
                    }
                    if (_axisChoose[1])
                    {
                        _angleVector3Value.y = _yRange.GetValue();
                    }
                    else if (!written)
                    {
                        _angleVector3Value.y = _tran.Value.transform.eulerAngles.y;
                    }
                    if (_axisChoose[2])
                    {
                        _angleVector3Value.z = _zRange.GetValue();
                    }
                    else if (!written)
                    {
                        _angleVector3Value.z = _tran.Value.transform.eulerAngles.z;
                    }
                    // World-space counterpart of the assignment above, with the same whole-vector
                    // write.
                    _tran.Value.transform.eulerAngles = _angleVector3Value;
                }
            }
        }

        /// <summary>
        /// Expects exactly five parameters: target, space, then the x, y and z axis texts. It logs
        /// and returns false at the first bad one.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 5)
            {
                Debug.LogError("SET_RANDOM_ANGLE|设置随机角度 响应需要5个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
            #region 物体
            // A leading "*" names a BlueVar; the cast below fails for any type other than
            // BlueGameObject.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _tran = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("SET_RANDOM_ANGLE|设置随机角度 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_RANDOM_ANGLE|设置随机角度 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A plain name is looked up in the scene.
                _tran.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            if (_tran.Value == null)
            {
                Debug.LogError("SET_RANDOM_ANGLE|设置随机角度 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }
            #endregion
            #region 参考
            // Only the English words are lowercased; the Chinese words must match exactly.
            if (para_array[1].ToLower() == "self"|| para_array[1] == "自身")
            {
                _space = Space.Self;
            }
            else if (para_array[1].ToLower() == "world" || para_array[1] == "世界")
            {
                _space = Space.World;
            }
            else
            {
                // An unknown space is only a warning. _space keeps its previous value, which is
                // Self unless an earlier parse set World.
                Debug.LogWarning("SET_RANDOM_ANGLE|设置随机角度 响应物体坐标是相对还是世界坐标格式错误，默认设置为self，应填world或者self，当前为："+para_array[1]+"，请注意！");
            }
            #endregion
            #region 轴
            // The axes are parsed in x, y, z order and stop at the first failure.
            if (!AxisParaParser(para_array[2], ref _axisChoose[0], _xRange))
            {
                return false;
            }
            if (!AxisParaParser(para_array[3], ref _axisChoose[1], _yRange))
            {
                return false;
            }
            if(!AxisParaParser(para_array[4], ref _axisChoose[2], _zRange))
            {
                return false;
            }
            #endregion
            return true;
        }

        /// <summary>
        /// Parses one axis parameter into the given flag and range. The range is passed by
        /// reference object, so its ends are set on the field itself.
        /// </summary>
        private bool AxisParaParser(string para,ref bool axis_choose,Blue_RandomRange blue_range)
        {
            // "old", in any case, keeps this axis at its current angle and leaves the range
            // untouched.
            if(para.ToLower() == "old")
            {
                axis_choose = false;
            }
            else
            {
                axis_choose = true;
                // Needs exactly two parts split on an ASCII or full-width comma. Example: "0,360"
                // gives ends 0 and 360; "90" or "0,90,180" is rejected.
                string[] axisPara = para.Split(new char[] { ',', '，' });
                if (axisPara.Length != 2)
                {
                    Debug.LogError("SET_RANDOM_ANGLE|设置随机角度 响应参数格式错误，轴参数应为old或者（float1，float2）格式，当前为：" + para + "，请检查！");
                    return false;
                }
                if (axisPara[0].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(axisPara[0].Substring(1)))
                    {
                        IBlueVar ibluevar = BlueVarManager.GetBlueVar(axisPara[0].Substring(1));
                        if (ibluevar.GetType() == typeof(BlueFloat))
                        {
                            // A variable end is kept as the range's holder instead of a copied
                            // number.
                            blue_range.AddFirst((BlueFloat)ibluevar);
                        }
                        else
                        {
                            Debug.LogError("SET_RANDOM_ANGLE|设置随机角度 响应传入参数格式错误： " + axisPara[0] + "，该BlueVar变量不是float类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_RANDOM_ANGLE|设置随机角度 响应传入参数格式错误： " + axisPara[0] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    float firstPara = 0;
                    try
                    {
                        // float.Parse reads a dot decimal whatever the culture and throws on bad
                        // text. In that case nothing is stored, because AddFirst comes after the parse.
                        firstPara = float.Parse(axisPara[0], System.Globalization.CultureInfo.InvariantCulture);
                        blue_range.AddFirst(firstPara);
                    }
                    catch
                    {
                        Debug.LogError("SET_RANDOM_ANGLE|设置随机角度 响应传入参数格式错误，需要为int、float、double类型参数，当前为： " + axisPara[0] + "，不符合要求！");
                        return false;
                    }
                }

                if (axisPara[1].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(axisPara[1].Substring(1)))
                    {
                        IBlueVar ibluevar = BlueVarManager.GetBlueVar(axisPara[1].Substring(1));
                        if (ibluevar.GetType() == typeof(BlueFloat))
                        {
                            blue_range.AddSecond((BlueFloat)ibluevar);
                        }
                        else
                        {
                            Debug.LogError("SET_RANDOM_ANGLE|设置随机角度 响应传入参数格式错误： " + axisPara[1] + "，该BlueVar变量不是float类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_RANDOM_ANGLE|设置随机角度 响应传入参数格式错误： " + axisPara[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    float secondPara = 0;
                    try
                    {
                        secondPara = float.Parse(axisPara[1], System.Globalization.CultureInfo.InvariantCulture);
                        blue_range.AddSecond(secondPara);
                        
                    }
                    catch
                    {
                        Debug.LogError("SET_RANDOM_ANGLE|设置随机角度 响应传入参数格式错误，需要为int、float、double类型参数，当前为： " + axisPara[1] + "，不符合要求！");
                        return false;
                    }
                }
            }
            // Also reached for "old", which needs no range.
            return true;
        }
    }
}
