/*
 * Moves a scene object to a fixed coordinate, on one axis or on all three. The coordinate is taken
 * in the object's parent space, in world space, or in the space of a reference object. ParaParser
 * runs first: it turns four text parameters into the target holder, the space, an axis code and
 * either float or vector holders. Init and Active read a bool state into _switch. While that
 * switch is true, every OnUpdate call applies DoSetPosition again with whatever the holders
 * contain at that moment.
 */
using System.Globalization;
using UnityEngine;
using Blueprint.framework.api;
using DG.Tweening;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// Action driven by a bool state; the bool only gates whether the stored position is written.
    /// </summary>
    public class Blue_Action_SetPosition : BlueActionBehaviour
    {
        //物体坐标空间类型
        private enum PosSpace
        {
            /// <summary>
            /// Writes transform.position, the world-space coordinate.
            /// </summary>
            World,
            /// <summary>
            /// Writes transform.localPosition, which is measured in the parent's space, not in the
            /// object's own axes.
            /// </summary>
            Self,
            /// <summary>
            /// Measures the position in the axes of the object held by _ref, using a temporary
            /// reparent in DoSetPosition.
            /// </summary>
            Ref
        }
        //参考坐标轴 0-x，1-y，2-z，
        private int _axis;
        //物体坐标空间类型
        private PosSpace _space = PosSpace.Self;
        //赋值操作开关
        private bool _switch;
        //赋值操作的参数
        private BlueFloat _posValue = new BlueFloat(0);
        //位置信息参数，Vector3类型
        private BlueVector3 _posVec = new BlueVector3();
        /// <summary>
        /// Set true only when the axis is vector3 and the fourth parameter is one "*name" naming a
        /// BlueVector3; it makes DoSetPosition use _posVec instead of the three _axisValue entries.
        /// </summary>
        private bool _isVec;
        //坐标值格式
        private BlueFloat[] _axisValue = new BlueFloat[3];
        //物体transform格式
        private BlueGameObject _tran = new BlueGameObject();
        //参考物体格式
        private BlueGameObject _ref = new BlueGameObject();
        /// <summary>
        /// Registers bool as the state type, which matches the (bool) casts on StateVar.GetValue in
        /// Init and Active.
        /// </summary>
        public Blue_Action_SetPosition()
        {
            base.AddType(typeof(bool));
        }

        /// <summary>
        /// Reads the switch and then calls OnUpdate at once, so an action whose state is already
        /// true moves its object during initialisation.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            _switch = (bool)StateVar.GetValue();
            OnUpdate();
        }

        /// <summary>
        /// Only refreshes the switch; the move itself happens on the next OnUpdate.
        /// </summary>
        public override void Active()
        {
            _switch = (bool)StateVar.GetValue();
        }

        /// <summary>
        /// Applies the position again on each call while the switch is on, so values read from
        /// BlueVars are picked up every time.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                DoSetPosition();
            }
        }

        /// <summary>
        /// 设置位置操作
        /// </summary>
        void DoSetPosition()
        {
            // Does nothing when no target object is held.
            if (_tran.Value != null)
            {
                if (_space == PosSpace.Self)
                {
                    // Axis codes 0, 1 and 2 replace a single component and copy the other two from
                    // the current position; any other code (3) sets all three.
                    if(_axis == 0)
                    {
                        _tran.Value.transform.localPosition = new Vector3(_posValue.Value, _tran.Value.transform.localPosition.y, _tran.Value.transform.localPosition.z);
                    }
                    else if(_axis == 1)
                    {
                        _tran.Value.transform.localPosition = new Vector3(_tran.Value.transform.localPosition.x, _posValue.Value, _tran.Value.transform.localPosition.z);
                    }
                    else if(_axis == 2)
                    {
                        _tran.Value.transform.localPosition = new Vector3(_tran.Value.transform.localPosition.x, _tran.Value.transform.localPosition.y, _posValue.Value);
                    }else if (_isVec)
                    {
                        // Vector form: one BlueVector3 supplies the whole position.
                        _tran.Value.transform.localPosition = _posVec.Value;
                    }
                    else
                    {
                        // List form: three float holders, each either a parsed literal or a
                        // BlueFloat variable.
                        _tran.Value.transform.localPosition = new Vector3(_axisValue[0].Value, _axisValue[1].Value, _axisValue[2].Value);
                    }
                }
                else if(_space == PosSpace.World)
                {
                    if(_axis == 0)
                    {
                        _tran.Value.transform.position = new Vector3(_posValue.Value, _tran.Value.transform.position.y, _tran.Value.transform.position.z);
                    }
                    else if(_axis == 1)
                    {
                        _tran.Value.transform.position = new Vector3(_tran.Value.transform.position.x, _posValue.Value, _tran.Value.transform.position.z);
                    }
                    else if(_axis == 2)
                    {
                        _tran.Value.transform.position = new Vector3(_tran.Value.transform.position.x, _tran.Value.transform.position.y, _posValue.Value);
                    }else if (_isVec)
                    {
                        _tran.Value.transform.position = _posVec.Value;
                    }
                    else
                    {
                        _tran.Value.transform.position = new Vector3(_axisValue[0].Value, _axisValue[1].Value, _axisValue[2].Value);
                    }
                    
                }
                else
                {
                    // Saves the current parent so the hierarchy can be restored after the move.
                    Transform parentTran = _tran.Value.transform.parent;

                    // Assigning Transform.parent keeps the world position, so localPosition now
                    // reads in _ref's space. Example: _ref at world (5,0,0), unrotated and
                    // unscaled, with axis x and value 2 puts the object at world x 7.
                    _tran.Value.transform.parent = _ref.Value.transform;
                    if(_axis == 0)
                    {
                        _tran.Value.transform.localPosition = new Vector3(_posValue.Value, _tran.Value.transform.localPosition.y, _tran.Value.transform.localPosition.z);
                    }
                    else if (_axis == 1)
                    {
                        _tran.Value.transform.localPosition = new Vector3(_tran.Value.transform.localPosition.x, _posValue.Value, _tran.Value.transform.localPosition.z);
                    }
                    else if(_axis == 2)
                    {
                        _tran.Value.transform.localPosition = new Vector3(_tran.Value.transform.localPosition.x, _tran.Value.transform.localPosition.y, _posValue.Value);
                    }
                    else if(_isVec)
                    {
                        _tran.Value.transform.localPosition = _posVec.Value;
                    }
                    else
                    {
                        _tran.Value.transform.localPosition = new Vector3(_axisValue[0].Value, _axisValue[1].Value, _axisValue[2].Value);
                    }

                    // Reparenting back again keeps the world position just set, so the object
                    // stays at the point computed in _ref's space.
                    _tran.Value.transform.parent = parentTran;
                }
                
            }
        }

        /// <summary>
        /// Expects exactly four parameters: target, space, axis, value. It logs and returns false
        /// at the first bad one. Fields assigned before that failure keep their new values.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 4)
            {
                Debug.LogError("SET_POSITION|设置位置 响应需要4个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
            //物体
            #region 物体
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        // The cast throws when the variable is not a BlueGameObject; the catch
                        // turns that into a logged failure.
                        _tran = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("SET_POSITION|设置位置 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_POSITION|设置位置 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A plain name is looked up in the scene and written into a fresh holder.
                _tran = new BlueGameObject();
                _tran.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            // Checks the result of both branches: an unset variable value and a failed scene
            // lookup are rejected alike.
            if (_tran.Value == null)
            {
                Debug.LogError("SET_POSITION|设置位置 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }
            #endregion
            #region 参考
            // Matched case-insensitively; "self" and "world" also have Chinese equivalents.
            if (para_array[1].ToLower() == "self" || para_array[1].ToLower() == "自身")
            {
                _space = PosSpace.Self;
            }
            else if (para_array[1].ToLower() == "world" || para_array[1].ToLower() == "世界")
            {
                _space = PosSpace.World;
            }
            else
            {
                // Any other text is treated as the reference object, given directly or through a
                // "*" variable.
                _space = PosSpace.Ref;
                // A fresh holder, so a bound variable kept from an earlier parse is not written.
                _ref = new BlueGameObject();
                if (para_array[1].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                    {
                        IBlueVar iBlueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        // Reference variables may be a BlueGameObject or a BlueString holding an
                        // object name; the string is resolved only once, here.
                        if(iBlueVar.VarType == typeof(BlueGameObject))
                        {
                            _ref = (BlueGameObject)iBlueVar;
                            if (_ref.Value == null)
                            {
                                Debug.LogError("SET_POSITION|设置位置 响应传入参数格式错误： " + para_array[1] + "，该BlueGameObject变量值是null，没有参考物体！");
                                return false;
                            }
                            
                        }else if(iBlueVar.VarType == typeof(BlueString))
                        {
                            _ref.Value = GameObjectTools.FindGameObject(((BlueString)iBlueVar).Value);
                            if (_ref.Value == null)
                            {
                                Debug.LogError("SET_POSITION|设置位置 响应传入参数格式错误： " + para_array[1] + "，该BlueString变量值为："+((BlueString)iBlueVar).Value+"，场景中没有该参考物体！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("SET_POSITION|设置位置 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueGameObject类型或者BlueString类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_POSITION|设置位置 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    _ref.Value = GameObjectTools.FindGameObject(para_array[1]);
                    if (_ref.Value == null)
                    {
                        Debug.LogError("SET_POSITION|设置位置 响应传入参数格式错误： " + para_array[1] + "，场景中没有该参考物体！");
                        return false;
                    }
                }
            }
            #endregion
            #region 轴
            // Maps the axis text to codes: x→0, y→1, z→2, vector3→3.
            if (para_array[2].ToLower() == "x")
            {
                _axis = 0;
            }
            else if (para_array[2].ToLower() == "y")
            {
                _axis = 1;
            }
            else if (para_array[2].ToLower() == "z")
            {
                _axis = 2;
            }
            else if (para_array[2].ToLower() == "vector3")
            {
                _axis = 3;
            }
            else
            {
                Debug.LogError("SET_POSITION|设置位置 响应参数格式错误，轴参数应为x、y、z或者vector3，当前为："+para_array[2]+"，请检查！");
                return false;
            }
            #endregion
            #region 位置
            // "*name" with no comma names one variable for the whole value. Text with an ASCII or
            // full-width comma goes to the list branch, where each element may be its own "*name".
            if (para_array[3].StartsWith("*")&&!para_array[3].Contains(",")&& !para_array[3].Contains("，")) 
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    IBlueVar ibluevar = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    // Single axes need a BlueFloat; vector3 needs a BlueVector3. The check uses
                    // the exact runtime type.
                    if(_axis != 3)
                    {
                        if (ibluevar.GetType() == typeof(BlueFloat))
                        {
                            _posValue = (BlueFloat)ibluevar;
                        }
                        else
                        {
                            Debug.LogError("SET_POSITION|设置位置 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是float类型！");
                            return false;
                        }
                    }
                    else
                    {
                        if (ibluevar.GetType() == typeof(BlueVector3))
                        {
                            _posVec = (BlueVector3)ibluevar;
                            _isVec = true;
                        }
                        else
                        {
                            Debug.LogError("SET_POSITION|设置位置 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Vector3类型！");
                            return false;
                        }
                    }
                }
                else
                {
                    Debug.LogError("SET_POSITION|设置位置 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                if(_axis != 3)
                {
                    try
                    {
                        // float.Parse uses the invariant culture and throws on malformed or
                        // out-of-range text; the catch logs that and fails.
                        _posValue = new BlueFloat(0);
                        _posValue.Value = float.Parse(para_array[3], CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        Debug.LogError("SET_POSITION|设置位置 响应参数格式错误，类型为float，当前填写为：" + para_array[3] + "，请检查！");
                        return false;
                    }
                }
                else
                {
                    // Clears the vector flag so that reparsing with a list switches DoSetPosition
                    // back to _axisValue.
                    _isVec = false;
                    // Splits on both comma forms, so "1,2，3" gives three parts. Empty parts such
                    // as in "1,,3" fail float.Parse below.
                    string[] valueArr = para_array[3].Split(new char[] { ',', '，' });
                    if(valueArr.Length != 3)
                    {
                        Debug.LogError("SET_POSITION|设置位置 响应传入参数格式错误： " + para_array[3] + "，应为3个用逗号分隔的float值！");
                        return false;
                    }
                    for(int i = 0; i < valueArr.Length; i++)
                    {
                        // A fresh holder per element ensures a literal is never written into a
                        // BlueFloat variable kept from an earlier parse.
                        _axisValue[i] = new BlueFloat();
                        if (valueArr[i].StartsWith("*"))
                        {
                            if (BlueVarManager.IsCreated(valueArr[i].Substring(1)))
                            {
                                IBlueVar ibluevar = BlueVarManager.GetBlueVar(valueArr[i].Substring(1));
                                if (ibluevar.GetType() == typeof(BlueFloat))
                                {
                                    _axisValue[i] = (BlueFloat)ibluevar;
                                }
                                else
                                {
                                    Debug.LogError("SET_POSITION|设置位置 响应传入参数格式错误： " + valueArr[i] + "，该BlueVar变量不是float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("SET_POSITION|设置位置 响应传入参数格式错误： " + valueArr[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                _axisValue[i].Value = float.Parse(valueArr[i], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                Debug.LogError("SET_POSITION|设置位置 响应参数格式错误，类型为float，当前填写为：" + valueArr[i] + "，请检查！");
                                return false;
                            }
                        }
                    }
                }
            }
            #endregion
            // Reached only when the target, space, axis and value all parsed.
            return true;
        }
    }
}
