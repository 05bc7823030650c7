/*
 * Sets the Euler rotation of a scene object, either one component or all three, each time OnUpdate
 * runs while the action is switched on. ParaParser must run first. It resolves the target object
 * and chooses the space: the object's own local space, world space, or a reference object. It also
 * records in _axis which component to set, and reads the angle as one float or as a Vector3, from
 * literals or from BlueVar names prefixed with "*". DoSetAngle then writes localEulerAngles or
 * eulerAngles. For a reference object, it briefly parents the target under that object so the
 * local angles are measured against it.
 */
#region

using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

#endregion

namespace Blueprint.@extension.Action
{
    /// <summary>
    ///     设置物体角度响应
    ///     参数：
    ///         参数1：执行设置角度的物体的名字或者游戏物体类型变量
    ///         参数2：self代表自身空间，world代表世界坐标，或者填入参考物体的名字，或者游戏物体类型变量
    ///         参数3：代表xyz参考轴线或者vector3代表xyz三项
    ///         参数4：角度值，如果参数3为xyz，则为float类型，如果参数3为vector3，则为逗号分隔的xyz方向角度值
    ///
    ///     操作方法：拖动设置角度相应到事件流指定位置
    /// </summary>
    public class Blue_Action_SetAngle : BlueActionBehaviour
    {
        /// <summary>
        /// Self writes localEulerAngles and World writes eulerAngles. Ref writes localEulerAngles
        /// while the target is temporarily parented to _ref.
        /// </summary>
        private enum AngleSpace
        {
            World,
            Self,
            Ref
        }

        //是否是Vector3
        private bool _isVec;

        /// <summary>
        /// With 0 to 2, only that one Euler component is replaced. With 3, all three are replaced,
        /// from _angleVec or _axisValue.
        /// </summary>
        private int _axis; //0 代表x 1代表y 2代表z 3代表Vector3
        //自身状态值变量
        private bool _switch;

        /// <summary>
        /// Single-axis angle, used when _axis is 0 to 2. A literal writes into this object, while a
        /// "*name" replaces it with the BlueFloat variable.
        /// </summary>
        private BlueFloat _angleValue = new BlueFloat(0.0f);
        /// <summary>
        /// Whole-rotation angle, used only when _axis is 3 and _isVec is true, that is when
        /// parameter 4 was a lone "*name" of a BlueVector3 variable.
        /// </summary>
        private BlueVector3 _angleVec = new BlueVector3();

        //作用空间
        private AngleSpace _space = AngleSpace.Self;
        /// <summary>
        /// Starts as three null slots. ParaParser fills every slot when parameter 4 is
        /// comma-separated, which is the only case in which DoSetAngle reads them.
        /// </summary>
        private BlueFloat[] _axisValue = new BlueFloat[3];

        //被设置角度的物体
        private BlueGameObject _tran = new BlueGameObject();

        //参考物体
        private BlueGameObject _ref = new BlueGameObject();

        public Blue_Action_SetAngle()
        {
            // Registers bool through AddType. Init and Active cast StateVar.GetValue() to bool, so
            // any other state value makes the cast throw.
            AddType(typeof (bool));
        }

        ///开始
        public override void Init(StateVariable state_variable)
        {
            // Reads the state and applies the angle at once when it is true, without waiting for
            // an update.
            _switch = (bool) StateVar.GetValue();
            OnUpdate();
        }

        ///是否激活
        public override void Active()
        {
            // Only refreshes _switch. The rotation changes at the next OnUpdate.
            _switch = (bool) StateVar.GetValue();
        }

        public override void OnUpdate()
        {
            // The angle is written again on every call while _switch is true, so the parsed angle
            // is reasserted over any other rotation applied in between.
            if (_switch)
            {
                DoSetAngle();
            }
        }

        private void DoSetAngle()
        {
            // A null target skips the whole update instead of throwing.
            if (_tran.Value != null)
            {
                if (_space == AngleSpace.Self)
                {
                    if (_axis == 0)
                    {
                        // Only the chosen component changes, and the other two are read back from
                        // the current local angles. Example: local angles (10,20,30) with _axis 0
                        // and angle 45 become (45,20,30).
                        _tran.Value.transform.localEulerAngles = new Vector3(
                            _angleValue.Value,
                            _tran.Value.transform.localEulerAngles.y,
                            _tran.Value.transform.localEulerAngles.z);
                    }
                    else if (_axis == 1)
                    {
                        _tran.Value.transform.localEulerAngles = new Vector3(
                            _tran.Value.transform.localEulerAngles.x,
                            _angleValue.Value,
                            _tran.Value.transform.localEulerAngles.z);
                    }
                    else if (_axis == 2)
                    {
                        _tran.Value.transform.localEulerAngles = new Vector3(
                            _tran.Value.transform.localEulerAngles.x,
                            _tran.Value.transform.localEulerAngles.y,
                            _angleValue.Value);
                    }
                    else
                    {
                        //Vector3选项
                        if (_isVec)
                        {
                            // The whole local rotation comes from the BlueVector3 variable's
                            // current Value.
                            _tran.Value.transform.localEulerAngles = _angleVec.Value;
                        }
                        else
                        {
                            // The whole local rotation is assembled from the three slots filled at
                            // parse time.
                            _tran.Value.transform.localEulerAngles = new Vector3(
                                _axisValue[0].Value, _axisValue[1].Value, _axisValue[2].Value);
                        }
                    }
                }
                else if (_space == AngleSpace.World)
                {
                    if (_axis == 0)
                    {
                        // World variant of the same per-component rule. eulerAngles express the
                        // rotation in scene space rather than relative to the parent.
                        _tran.Value.transform.eulerAngles = new Vector3(
                            _angleValue.Value,
                            _tran.Value.transform.eulerAngles.y,
                            _tran.Value.transform.eulerAngles.z);
                    }
                    else if (_axis == 1)
                    {
                        _tran.Value.transform.eulerAngles = new Vector3(
                            _tran.Value.transform.eulerAngles.x,
                            _angleValue.Value,
                            _tran.Value.transform.eulerAngles.z);
                    }
                    else if (_axis == 2)
                    {
                        _tran.Value.transform.eulerAngles = new Vector3(
                            _tran.Value.transform.eulerAngles.x,
                            _tran.Value.transform.eulerAngles.y,
                            _angleValue.Value);
                    }
                    else
                    {
                        //Vector3选项
                        if (_isVec)
                        {
                            // The world rotation is taken whole from the BlueVector3 variable.
                            _tran.Value.transform.eulerAngles = _angleVec.Value;
                        }
                        else
                        {
                            _tran.Value.transform.eulerAngles = new Vector3(
                                _axisValue[0].Value, _axisValue[1].Value, _axisValue[2].Value);
                        }
                    }
                }
                else
                {
                    // Saves the current parent so it can be restored. Assigning Transform.parent
                    // keeps the world pose, so after the swap localEulerAngles describe the
                    // target's rotation relative to _ref.
                    var originalParent = _tran.Value.transform.parent;
                    _tran.Value.transform.parent = _ref.Value.transform;
                    if (_axis == 0)
                    {
                        // Writes relative to _ref. For example, angle 90 on x gives the target an
                        // x Euler angle of 90 degrees in _ref's space.
                        _tran.Value.transform.localEulerAngles = new Vector3(
                            _angleValue.Value,
                            _tran.Value.transform.localEulerAngles.y,
                            _tran.Value.transform.localEulerAngles.z);
                    }
                    else if (_axis == 1)
                    {
                        _tran.Value.transform.localEulerAngles = new Vector3(
                            _tran.Value.transform.localEulerAngles.x,
                            _angleValue.Value,
                            _tran.Value.transform.localEulerAngles.z);
                    }
                    else if (_axis == 2)
                    {
                        _tran.Value.transform.localEulerAngles = new Vector3(
                            _tran.Value.transform.localEulerAngles.x,
                            _tran.Value.transform.localEulerAngles.y,
                            _angleValue.Value);
                    }
                    else
                    {
                        //Vector3选项
                        if (_isVec)
                        {
                            // The whole rotation relative to _ref comes from the BlueVector3
                            // variable.
                            _tran.Value.transform.localEulerAngles = _angleVec.Value;
                        }
                        else
                        {
                            _tran.Value.transform.localEulerAngles = new Vector3(
                                _axisValue[0].Value, _axisValue[1].Value, _axisValue[2].Value);
                        }
                    }
                    // Restoring the original parent also keeps the world pose, so the new rotation
                    // survives and the hierarchy ends as it began. Code added between the two
                    // parent assignments must not exit early, or the target stays under _ref.
                    _tran.Value.transform.parent = originalParent;
                }
            }
        }

        //响应的参数解释器
        public override bool ParaParser(string[] para_array)
        {
            //参数个数不等于4个，视为错误
            if (para_array.Length != 4)
            {
                // Any count other than four is rejected before any field is assigned.
                Debug.LogError("SET_ANGLE|设置角度 响应需要4个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
            //参数1，#执行设置角度的物体的名字或者游戏物体类型变量
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        // The cast throws for a variable that is not a BlueGameObject, and the
                        // catch reports it.
                        _tran = (BlueGameObject) BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        //如果变量并非BlueGameObject类型
                        Debug.LogError("SET_ANGLE|设置角度 响应传入参数格式错误： " +
                                       para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_ANGLE|设置角度 响应传入参数格式错误： " +
                                   para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A plain string is looked up in the scene as an object name.
                _tran.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            // This check covers both branches, so a variable whose Value is null at parse time is
            // rejected too.
            if (_tran.Value == null)
            {
                Debug.LogError("SET_ANGLE|设置角度 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }

            //参数2 #作用空间 包括自身«self»、世界«world»、参考物体 可以是字符串(游戏物体名字)，也可以是#游戏物体类型变量
            if (para_array[1].ToLower() == "self" || para_array[1].ToLower() == "自身")
            {
                // The text is lowercased first, so "Self" and "SELF" also match, while the Chinese
                // keywords match as written.
                _space = AngleSpace.Self;
            }
            else if (para_array[1].ToLower() == "world" || para_array[1].ToLower() == "世界")
            {
                _space = AngleSpace.World;
            }
            else
            {
                // Any other text names a reference object. A mistyped keyword is therefore treated
                // as an object name and fails only if no such object exists.
                _space = AngleSpace.Ref;
                if (para_array[1].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                    {
                        var tempVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        // Unlike the target, the reference may also be a BlueString variable
                        // holding an object name. Its kind is checked through VarType rather than
                        // by casting.
                        if (tempVar.VarType == typeof (BlueGameObject))
                        {
                            _ref = (BlueGameObject) tempVar;
                            if (_ref.Value == null)
                            {
                                Debug.LogError("SET_ANGLE|设置角度 响应传入参数格式错误： " +
                                               para_array[1] + "，该BlueGameObject变量值是null，没有参考物体！");
                                return false;
                            }
                        }
                        else if (tempVar.VarType == typeof (BlueString))
                        {
                            // The name is resolved once here, so the reference object stays fixed
                            // even if the string variable changes later.
                            _ref.Value = GameObjectTools.FindGameObject(((BlueString) tempVar).Value);
                            if (_ref.Value == null)
                            {
                                Debug.LogError("SET_ANGLE|设置角度 响应传入参数格式错误： " +
                                               para_array[1] + "，该BlueString变量值为：" +
                                               ((BlueString) tempVar).Value + "，场景中没有该参考物体！");
                                return false;
                            }
                        }
                        else
                        {
                            //如果变量并非BlueGameObject类型或者BlueString类型
                            Debug.LogError("SET_ANGLE|设置角度 响应传入参数格式错误： " +
                                           para_array[1] + "，该BlueVar变量不是BlueGameObject类型或者BlueString类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_ANGLE|设置角度 响应传入参数格式错误： " +
                                       para_array[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    // A plain name is looked up in the scene and must exist.
                    _ref.Value = GameObjectTools.FindGameObject(para_array[1]);
                    if (_ref.Value == null)
                    {
                        Debug.LogError("SET_ANGLE|设置角度 响应传入参数格式错误： " +
                                       para_array[1] + "，场景中没有该参考物体！");
                        return false;
                    }
                }
            }

            //参数3 #轴线 ，设置X轴«x»、Y轴«y»、Z轴«z»或者三个轴«vector3»
            if (para_array[2].ToLower() == "x")
            {
                // Parameter 3 is read before parameter 4 because the expected form of the angle
                // depends on _axis. The comparison ignores letter case.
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
                // Anything other than x, y, z or vector3 ends parsing with false.
                Debug.LogError("SET_ANGLE|设置角度 响应参数格式错误，轴参数应为x、y、z或者vector3，" +
                               "当前为：" + para_array[2] + "，请检查！");
                return false;
            }
            //参数4，#float类型变量 或者 float类型常量 或者 逗号分割的vector3类型
            if (para_array[3].StartsWith("*") && !para_array[3].Contains(",") && !para_array[3].Contains("，"))
            {
                // Treated as a variable only when it starts with "*" and has no comma. "*a,*b,*c"
                // falls through to the comma-separated branch below.
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    var tmpvar = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    // GetType equality requires exactly BlueFloat for a single axis, or exactly
                    // BlueVector3 for vector3, so derived types are rejected.
                    if (_axis != 3)
                    {
                        if (tmpvar.GetType() == typeof (BlueFloat))
                        {
                            _angleValue = (BlueFloat) tmpvar;
                        }
                        else
                        {
                            //如果变量并非BlueFloat类型
                            Debug.LogError("SET_ANGLE|设置角度 响应传入参数格式错误： " +
                                           para_array[3] + "，该BlueVar变量不是float类型！");
                            return false;
                        }
                    }
                    else
                    {
                        if (tmpvar.GetType() == typeof (BlueVector3))
                        {
                            // Marks the whole-Vector3 source, so DoSetAngle reads _angleVec
                            // instead of _axisValue.
                            _isVec = true;
                            _angleVec = (BlueVector3) tmpvar;
                        }
                        else
                        {
                            //如果变量并非BlueVector3类型
                            Debug.LogError("SET_ANGLE|设置角度 响应传入参数格式错误： " +
                                           para_array[3] + "，该BlueVar变量不是Vector3类型！");
                            return false;
                        }
                    }
                }
                else
                {
                    Debug.LogError("SET_ANGLE|设置角度 响应传入参数格式错误： " +
                                   para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                if (_axis != 3)
                {
                    try
                    {
                        // float.Parse throws on non-numeric text, which becomes a logged false. A
                        // comma-separated value given for a single axis also lands here and fails.
                        _angleValue.Value = float.Parse(para_array[3]);
                    }
                    catch
                    {
                        Debug.LogError("SET_ANGLE|设置角度 响应参数格式错误，类型为float，" +
                                       "当前填写为：" + para_array[3] + "，请检查！");
                        return false;
                    }
                }
                else
                {
                    // Literal or mixed vector3 form. Splitting on ASCII or full-width commas turns
                    // "0,90,0" into three parts, while a single number such as "90" gives one part
                    // and is rejected.
                    _isVec = false;
                    var tempAngleValue = para_array[3].Split(new[] {',', '，'});
                    if (tempAngleValue.Length != 3)
                    {
                        Debug.LogError("SET_ANGLE|设置角度 " + " 响应传入参数格式错误： " +
                                       para_array[3] + "，应为3个用逗号分隔的float值！");
                        return false;
                    }
                    for (var i = 0; i < tempAngleValue.Length; i++)
                    {
                        // Each slot first gets a fresh BlueFloat. A literal then fills that new
                        // object, while a "*name" replaces it with the variable.
                        _axisValue[i] = new BlueFloat();
                        if (tempAngleValue[i].StartsWith("*"))
                        {
                            if (BlueVarManager.IsCreated(tempAngleValue[i].Substring(1)))
                            {
                                var tmpvar = BlueVarManager.GetBlueVar(tempAngleValue[i].Substring(1));
                                // Again an exact BlueFloat type is required for each component
                                // variable.
                                if (tmpvar.GetType() == typeof (BlueFloat))
                                {
                                    _axisValue[i] = (BlueFloat) tmpvar;
                                }
                                else
                                {
                                    //如果不符合固定bluevar类型
                                    Debug.LogError("SET_ANGLE|设置角度 " + " 响应传入参数格式错误： " +
                                                   tempAngleValue[i] + "，该BlueVar变量不是float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                //不包含该bluevar
                                Debug.LogError("SET_ANGLE|设置角度 " + " 响应传入参数格式错误： " +
                                               tempAngleValue[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                // A non-numeric component throws, and the catch reports it.
                                _axisValue[i].Value = float.Parse(tempAngleValue[i]);
                            }
                            catch
                            {
                                Debug.LogError("SET_ANGLE|设置角度  响应参数格式错误，类型为float，" +
                                               "当前填写为：" + tempAngleValue[i] + "，请检查！");
                                return false;
                            }
                        }
                    }
                }
            }
            // Reached only when all four parameters parsed. An earlier false return leaves fields
            // set before the failing parameter already changed.
            return true;
        }
    }
}
