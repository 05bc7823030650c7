/*
 * Moves a scene object to a random position, in local or world coordinates. Each axis is either
 * drawn from its own Blue_RandomRange or kept at its current value. ParaParser resolves the target
 * and space and sends the three axis texts through AxisParaParser, which sets a choose flag and
 * fills a range. Init and Active copy a bool state into _switch. While the switch is true, each
 * OnUpdate draws new values and writes the full position.
 */
using UnityEngine;
using Blueprint.framework.api;
using DG.Tweening;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// Action gated by a bool state; it places the object again on every update while the state is
    /// true.
    /// </summary>
    public class Blue_Action_SetRandomPosition : BlueActionBehaviour
    {
        //赋值操作开关
        private bool _switch;
        //物体坐标空间类型
        private Space _space = Space.Self;
        //物体transform格式
        private BlueGameObject _tran = new BlueGameObject();
        //位置信息参数
        private Vector3 _posVector3Value = Vector3.zero;

        /// <summary>
        /// Range for x; y and z follow. Each one is filled only when its axis is not "old".
        /// </summary>
        private Blue_RandomRange _xRange = new Blue_RandomRange();

        private Blue_RandomRange _yRange = new Blue_RandomRange();

        private Blue_RandomRange _zRange = new Blue_RandomRange();

        /// <summary>
        /// Index 0, 1 and 2 stand for x, y and z. True draws from the range; false keeps the
        /// current coordinate.
        /// </summary>
        private bool[] _axisChoose = new bool[3];

        /// <summary>
        /// Registers bool as the state type, matching the (bool) casts on StateVar.GetValue.
        /// </summary>
        public Blue_Action_SetRandomPosition()
        {
            base.AddType(typeof(bool));
        }

        /// <summary>
        /// Runs OnUpdate once during init, so a state that is already true places the object
        /// immediately.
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
        /// A new draw on every call while the switch is on moves the object each update.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                DoSetRandomPosition();
            }
        }

        void DoSetRandomPosition()
        {
            // Does nothing when no target object is held.
            if (_tran.Value != null)
            {
                // Self means localPosition, relative to the parent; World means
                // transform.position.
                if (_space == Space.Self)
                {
                    if (_axisChoose[0])
                    {
                        _posVector3Value.x = _xRange.GetValue();
                    }
                    else
                    {
                        // A kept axis copies the current local coordinate, so only the chosen axes
                        // change.
                        _posVector3Value.x = _tran.Value.transform.localPosition.x;
                    }
                    if (_axisChoose[1])
                    {
                        _posVector3Value.y = _yRange.GetValue();
                    }
                    else
                    {
                        _posVector3Value.y = _tran.Value.transform.localPosition.y;
                    }
                    if (_axisChoose[2])
                    {
                        _posVector3Value.z = _zRange.GetValue();
                    }
                    else
                    {
                        _posVector3Value.z = _tran.Value.transform.localPosition.z;
                    }
                    // The position is written in one assignment because Transform returns a copy
                    // of the Vector3.
                    _tran.Value.transform.localPosition = _posVector3Value;
                }
                else
                {
                    if (_axisChoose[0])
                    {
                        _posVector3Value.x = _xRange.GetValue();
                    }
                    else
                    {
                        // World-space counterpart: a kept axis copies the current world
                        // coordinate.
                        _posVector3Value.x = _tran.Value.transform.position.x;
                    }
                    if (_axisChoose[1])
                    {
                        _posVector3Value.y = _yRange.GetValue();
                    }
                    else
                    {
                        _posVector3Value.y = _tran.Value.transform.position.y;
                    }
                    if (_axisChoose[2])
                    {
                        _posVector3Value.z = _zRange.GetValue();
                    }
                    else
                    {
                        _posVector3Value.z = _tran.Value.transform.position.z;
                    }
                    // Example: x range 0,10, y "old" at world y 2, and z range 5,5 gives (a draw
                    // between 0 and 10, 2, 5).
                    _tran.Value.transform.position = _posVector3Value;
                }
            }
        }

        /// <summary>
        /// Expects five parameters: target, space, then the x, y and z axis texts. It returns false
        /// after logging the first problem.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 5)
            {
                Debug.LogError("SET_RANDOM_POSITION|设置随机位置 响应需要5个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
            #region 物体
            // A leading "*" names a BlueVar that must be a BlueGameObject; a failed cast is caught
            // and logged.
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
                        Debug.LogError("SET_RANDOM_POSITION|设置随机位置 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_RANDOM_POSITION|设置随机位置 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A plain name is resolved by a scene lookup.
                _tran.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            if (_tran.Value == null)
            {
                Debug.LogError("SET_RANDOM_POSITION|设置随机位置 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }
            #endregion
            #region 参考
            // English words are compared in lower case; the Chinese words must match exactly.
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
                // An unrecognised space logs a warning and keeps the current _space, Self by
                // default.
                Debug.LogWarning("SET_RANDOM_POSITION|设置随机位置 响应物体坐标是相对还是世界坐标格式错误，默认设置为self，应填world或者self，当前为："+para_array[1]+"，请注意！");
            }
            #endregion
            #region 轴
            // Axes are parsed in order; a failure leaves later axes as they were.
            if (!AxisParaParser(para_array[2], ref _axisChoose[0], _xRange))
            {
                return false;
            }
            if (!AxisParaParser(para_array[3], ref _axisChoose[1], _yRange))
            {
                return false;
            }
            if (!AxisParaParser(para_array[4], ref _axisChoose[2], _zRange))
            {
                return false;
            }
            #endregion
            return true;
        }

        /// <summary>
        /// Sets the flag and fills the given range for one axis; the range object is changed in
        /// place.
        /// </summary>
        private bool AxisParaParser(string para, ref bool axis_choose, Blue_RandomRange blue_range)
        {
            // "old", in any case, leaves the range unused.
            if (para.ToLower() == "old")
            {
                axis_choose = false;
            }
            else
            {
                axis_choose = true;
                // Splits on ASCII or full-width commas and needs exactly two parts, such as "-1,1"
                // or "*lo,*hi".
                string[] axisPara = para.Split(new char[] { ',', '，' });
                if (axisPara.Length != 2)
                {
                    Debug.LogError("SET_RANDOM_POSITION|设置随机位置 响应参数格式错误，轴参数应为old或者（float1，float2）格式，当前为：" + para + "，请检查！");
                    return false;
                }
                if (axisPara[0].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(axisPara[0].Substring(1)))
                    {
                        IBlueVar ibluevar = BlueVarManager.GetBlueVar(axisPara[0].Substring(1));
                        if (ibluevar.GetType() == typeof(BlueFloat))
                        {
                            // A BlueFloat variable becomes the range end itself.
                            blue_range.AddFirst((BlueFloat)ibluevar);
                        }
                        else
                        {
                            Debug.LogError("SET_RANDOM_POSITION|设置随机位置 响应传入参数格式错误： " + axisPara[0] + "，该BlueVar变量不是float类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_RANDOM_POSITION|设置随机位置 响应传入参数格式错误： " + axisPara[0] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    float firstPara = 0;
                    try
                    {
                        // A literal goes through culture-dependent float.Parse; on failure nothing
                        // is stored for this end.
                        firstPara = float.Parse(axisPara[0]);
                        blue_range.AddFirst(firstPara);
                    }
                    catch
                    {
                        Debug.LogError("SET_RANDOM_POSITION|设置随机位置 响应传入参数格式错误，需要为int、float、double类型参数，当前为： " + axisPara[0] + "，不符合要求！");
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
                            // A BlueFloat variable becomes the upper end itself.
                            blue_range.AddSecond((BlueFloat)ibluevar);
                        }
                        else
                        {
                            Debug.LogError("SET_RANDOM_POSITION|设置随机位置 响应传入参数格式错误： " + axisPara[1] + "，该BlueVar变量不是float类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_RANDOM_POSITION|设置随机位置 响应传入参数格式错误： " + axisPara[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    float secondPara = 0;
                    try
                    {
                        secondPara = float.Parse(axisPara[1]);
                        blue_range.AddSecond(secondPara);
                    }
                    catch
                    {
                        Debug.LogError("SET_RANDOM_POSITION|设置随机位置 响应传入参数格式错误，需要为int、float、double类型参数，当前为： " + axisPara[1] + "，不符合要求！");
                        return false;
                    }
                }
            }
            // Returned for "old" and for a successfully parsed pair.
            return true;
        }
    }
}
