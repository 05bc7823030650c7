/*
 * Moves a scene object along a circular path by calling Unity's Transform.RotateAround each time
 * OnUpdate runs while the action is switched on. ParaParser must run first. It turns five text
 * parameters into the target object, a pivot point, an axis, an angular speed and a per-second
 * flag. Each of these comes either from a literal or from a BlueVar named after a leading "*". The
 * pivot and the axis can each be one Vector3 (literal or variable) or three separate floats, and
 * two flags record which form was parsed so OnUpdate reads the matching fields. Init and Active
 * copy the bool state value into _switch, which gates all motion.
 */
#region

using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using Motion.MotionPlatform;

#endregion

namespace Blueprint.@extension.Action
{
    /// <summary>
    ///     公转 或者 绕轴旋转 响应
    ///     参数：
    ///         参数1：公转物体的名字或者游戏物体类型变量
    ///         参数2：公转点坐标（逗号分隔的xyz）或者向量类型变量
    ///         参数3：旋转轴（逗号分隔的xyz）或者向量类型变量
    ///         参数4：角速度
    ///         参数5：是否每秒运动（true，false）
    ///
    ///     操作方法：拖动运动相应到事件流指定位置
    /// </summary>
    public class Blue_Action_Rotate_Around : BlueActionBehaviour
    {
        //触发公转的物体
        private BlueGameObject _blueObj = new BlueGameObject();


        //公转参考点
        private BlueVector3 _rotatePoint = new BlueVector3();

        /// <summary>
        /// Pivot components, read only when parameter 2 was written as three comma-separated parts.
        /// A literal part is parsed into this default object's Value. A "*name" part replaces the
        /// object with that BlueFloat variable.
        /// </summary>
        private BlueFloat _xPointValue = new BlueFloat(); //x轴值

        private BlueFloat _yPointValue = new BlueFloat(); //y轴值

        private BlueFloat _zPointValue = new BlueFloat(); //z轴值

        /// <summary>
        /// Set by ParaParser. True means parameter 2 was one Vector3 literal or BlueVector3
        /// variable, and OnUpdate uses _rotatePoint. False means OnUpdate builds the pivot from
        /// _xPointValue, _yPointValue and _zPointValue.
        /// </summary>
        private bool _isVecPoint = true; //是否是直接输入Vector3还是输入一个Vecotr3类型变量


        //自定义旋转轴
        private bool _isVecAixs = true; //是否是直接输入Vector3还是输入一个Vecotr3类型变量

        /// <summary>
        /// Parsed from parameter 5. True multiplies _speed by Time.deltaTime, so the speed reads as
        /// degrees per second. False applies _speed degrees on every OnUpdate call.
        /// </summary>
        private bool _isDeltaTime = true; //是否每秒运动
        //自身状态值变量
        private bool _switch;


        //自定义旋转轴
        private BlueVector3 _rotateAxis = new BlueVector3();

        /// <summary>
        /// Axis components, read only when _isVecAixs is false, that is when parameter 3 was three
        /// comma-separated parts. When parameter 3 was a single Vector3, _isVecAixs is true and
        /// _rotateAxis is used instead.
        /// </summary>
        private BlueFloat _xAxis = new BlueFloat(); //x轴值

        private BlueFloat _yAxis = new BlueFloat(); //y轴值

        private BlueFloat _zAxis = new BlueFloat(); //z轴值

        /// <summary>
        /// Angle in degrees passed to RotateAround, applied per call or per second depending on
        /// _isDeltaTime. A literal writes into this object's Value, while a "*name" replaces the
        /// object with the BlueFloat variable.
        /// </summary>
        private BlueFloat _speed = new BlueFloat(); //公转速度

        public Blue_Action_Rotate_Around()
        {
            // Registers bool through AddType. Init and Active later cast StateVar.GetValue() to
            // bool, so any other kind of state value makes that cast throw.
            AddType(typeof (bool));
        }

        ///开始
        public override void Init(StateVariable state_variable)
        {
            // Reads the on/off state and runs OnUpdate once at once. When the state is true, the
            // first rotation step therefore happens on the initialising call rather than on a
            // later update.
            _switch = (bool) StateVar.GetValue();
            OnUpdate();
        }

        public override void Active()
        {
            // Only refreshes _switch without moving anything, so a change of state shows up at the
            // next OnUpdate.
            _switch = (bool) StateVar.GetValue();
        }

        public override void OnUpdate()
        {
            // Nothing moves while _switch is false. Otherwise _isVecAixs and _isVecPoint pick one
            // of four point/axis combinations, and _isDeltaTime picks the angle. Example: _speed
            // 90 with Time.deltaTime 0.02 gives 1.8 degrees this frame, about 90 degrees per
            // second at any frame rate.
            if (_switch)
            {
                //是否每秒运动
                if (_isDeltaTime)
                {
                    // The axis comes from _rotateAxis when true, or is assembled from _xAxis,
                    // _yAxis and _zAxis when false.
                    if (_isVecAixs)
                    {
                        // The pivot comes from _rotatePoint when true, or is assembled from the
                        // three pivot floats when false.
                        if (_isVecPoint)
                        {
                            // RotateAround takes the pivot in world space and turns both the
                            // position and the orientation of the transform about the axis through
                            // that pivot.
                            _blueObj.Value.transform.RotateAround(_rotatePoint.Value, _rotateAxis.Value,
                                _speed.Value*Time.deltaTime);
                        }
                        else
                        {
                            // The pivot Vector3 is rebuilt from the three floats on every call, so
                            // each component uses the current Value of whatever BlueFloat its
                            // field holds.
                            _blueObj.Value.transform.RotateAround(new Vector3(_xPointValue.Value,
                                _yPointValue.Value, _zPointValue.Value),
                                _rotateAxis.Value, _speed.Value*Time.deltaTime);
                        }
                    }
                    else
                    {
                        if (_isVecPoint)
                        {
                            // Pivot taken whole from _rotatePoint, while the axis is rebuilt from
                            // the three axis floats on each call.
                            _blueObj.Value.transform.RotateAround(_rotatePoint.Value,
                                new Vector3(_xAxis.Value, _yAxis.Value, _zAxis.Value),
                                _speed.Value*Time.deltaTime);
                        }
                        else
                        {
                            // Both pivot and axis are rebuilt from their separate float
                            // components.
                            _blueObj.Value.transform.RotateAround(new Vector3(_xPointValue.Value,
                                _yPointValue.Value, _zPointValue.Value),
                                new Vector3(_xAxis.Value, _yAxis.Value, _zAxis.Value),
                                _speed.Value*Time.deltaTime);
                        }
                    }
                }
                else
                {
                    // Same four combinations as above, without scaling by frame time.
                    if (_isVecAixs)
                    {
                        if (_isVecPoint)
                        {
                            // Here the raw _speed is the angle for this call. With _speed 90, the
                            // object turns 90 degrees on every update, so the visible rate depends
                            // on how often OnUpdate runs.
                            _blueObj.Value.transform.RotateAround(_rotatePoint.Value, _rotateAxis.Value,
                                _speed.Value);
                        }
                        else
                        {
                            // Per-call angle with the pivot rebuilt from its three components.
                            _blueObj.Value.transform.RotateAround(new Vector3(_xPointValue.Value,
                                _yPointValue.Value, _zPointValue.Value),
                                _rotateAxis.Value, _speed.Value);
                        }
                    }
                    else
                    {
                        if (_isVecPoint)
                        {
                            // Per-call angle with the axis rebuilt from its three components.
                            _blueObj.Value.transform.RotateAround(_rotatePoint.Value,
                                new Vector3(_xAxis.Value, _yAxis.Value, _zAxis.Value),
                                _speed.Value);
                        }
                        else
                        {
                            // Per-call angle with both pivot and axis rebuilt from components.
                            _blueObj.Value.transform.RotateAround(new Vector3(_xPointValue.Value,
                                _yPointValue.Value, _zPointValue.Value),
                                new Vector3(_xAxis.Value, _yAxis.Value, _zAxis.Value),
                                _speed.Value);
                        }
                    }
                }
            }
        }

        //响应的参数解释器
        public override bool ParaParser(string[] para_array)
        {
            //参数个数不等于5个，视为错误
            if (para_array.Length != 5)
            {
                // Any count other than five is rejected before any field is assigned.
                Debug.LogError("ROTATE_AROUND|公转 响应需要5个传入参数，当前参数个数为" +
                               para_array.Length + "个，请检查！");
                return false;
            }
            //参数1，#GameObject
            if (para_array[0].StartsWith("*"))
            {
                // A leading "*" marks a BlueVar name, and the "*" is stripped before the lookup,
                // so "*Target" looks up Target.
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        // If the variable is of another type, the cast throws. The catch turns
                        // that into a logged error and a false result.
                        _blueObj = (BlueGameObject)
                            BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        //如果变量并非BlueGameObject类型
                        Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                       para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                   para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A string without "*" is taken as an object name and looked up in the scene
                // through GameObjectTools.FindGameObject.
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            // This check covers both branches, so a BlueGameObject variable whose Value is null at
            // parse time is rejected as well.
            if (_blueObj.Value == null)
            {
                Debug.LogError("ROTATE_AROUND|公转 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }

            //如果是用分隔符分割开来，则为配置用xyz表达的转动点
            if (para_array[1].Contains(",") || para_array[1].Contains("，"))
            {
                // An ASCII or full-width comma anywhere selects the three-component form.
                // Otherwise the whole string is one Vector3 literal or variable.
                _isVecPoint = false;
                // Splitting on both comma kinds turns "1,2,3" into three parts. "1,2" or "1,2,3,4"
                // fails the count check below. An empty part, as in "1,,3", passes the count but
                // fails float.Parse.
                var point_value = para_array[1].Split(new[] {',', '，'});
                //分割符的个数只要不是3就视为错误
                if (point_value.Length != 3)
                {
                    Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                   para_array[1] + "，应该为3个以逗号分隔的float类型，当前格式错误，请检查！");
                    return false;
                }
                //判断转动点的x轴
                if (point_value[0].StartsWith("*"))
                {
                    // Each component follows the same rule. A "*name" must be an existing
                    // BlueFloat variable, and anything else must parse as a float. The first
                    // failing component ends parsing with false.
                    if (BlueVarManager.IsCreated(point_value[0].Substring(1)))
                    {
                        try
                        {
                            _xPointValue = (BlueFloat)BlueVarManager.GetBlueVar(point_value[0].Substring(1));
                        }
                        catch
                        {
                            //如果不符合固定bluevar类型
                            Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                           point_value[0] + "，该BlueVar变量不是BlueFloat类型！");
                            return false;
                        }
                    }
                    else
                    {
                        //不包含该bluevar
                        Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                       point_value[0] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    //设置转动点的x轴值
                    try
                    {
                        // float.Parse throws on text that is not a number, and the catch reports
                        // it. A literal writes into the field's existing BlueFloat rather than
                        // replacing it.
                        _xPointValue.Value = float.Parse(point_value[0]);
                    }
                    catch
                    {
                        //如果不是可以ToFloat的，则设置错误并说明
                        Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                       point_value[0] + "，应为float变量，当前值填写错误！");
                        return false;
                    }
                }
                //判断转动点的y轴
                if (point_value[1].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(point_value[1].Substring(1)))
                    {
                        try
                        {
                            // The cast throws for a variable that is not a BlueFloat, and the
                            // catch reports it.
                            _yPointValue = (BlueFloat)BlueVarManager.GetBlueVar(point_value[1].Substring(1));
                        }
                        catch
                        {
                            //如果不符合固定bluevar类型
                            Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                           point_value[1] + "，该BlueVar变量不是BlueFloat类型！");
                            return false;
                        }
                    }
                    else
                    {
                        //不包含该bluevar
                        Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                       point_value[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    //设置转动点的y轴值
                    try
                    {
                        // Literal y component, parsed the same way as x.
                        _yPointValue.Value = float.Parse(point_value[1]);
                    }
                    catch
                    {
                        //如果不是可以ToFloat的，则设置错误并说明
                        Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                       point_value[1] + "，应为float变量，当前值填写错误！");
                        return false;
                    }
                }
                //判断转动点的z轴
                if (point_value[2].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(point_value[2].Substring(1)))
                    {
                        try
                        {
                            // Same variable rule for the z component.
                            _zPointValue = (BlueFloat)BlueVarManager.GetBlueVar(point_value[2].Substring(1));
                        }
                        catch
                        {
                            //如果不符合固定bluevar类型
                            Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                           point_value[2] + "，该BlueVar变量不是BlueFloat类型！");
                            return false;
                        }
                    }
                    else
                    {
                        //不包含该bluevar
                        Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                       point_value[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    //设置转动点的z轴值
                    try
                    {
                        // Literal z component. After this, all three pivot fields are set and
                        // _isVecPoint is false.
                        _zPointValue.Value = float.Parse(point_value[2]);
                    }
                    catch
                    {
                        //如果不是可以ToFloat的，则设置错误并说明
                        Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                       point_value[2] + "，应为float变量，当前值填写错误！");
                        return false;
                    }
                }
            }
            else
            {
                // Single-value form. OnUpdate will use _rotatePoint and ignore the three pivot
                // floats.
                _isVecPoint = true;
                //参数2 #公转点Vector3 或者 Vector3类型变量
                if (para_array[1].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                    {
                        try
                        {
                            // The cast throws for a variable of another type, and the catch
                            // reports it.
                            _rotatePoint = (BlueVector3)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        }
                        catch
                        {
                            //如果不符合固定bluevar类型
                            Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                           para_array[1] + "，该BlueVar变量不是BlueVector3类型！");
                            return false;
                        }
                    }
                    else
                    {
                        //不包含该bluevar
                        Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                       para_array[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    var convertSuccess = true;
                    // Vector3Conversion reports failure through the ref flag, which starts true
                    // here. False afterwards means the text was not a usable Vector3.
                    _rotatePoint.Value = Motion_Compute.Vector3Conversion(para_array[1], ref convertSuccess);
                    if (!convertSuccess)
                    {
                        Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                       para_array[1] + "，应为Vector3类型，请检查！");
                        return false;
                    }
                }
            }

            //如果是用分隔符分割开来，则为配置用xyz表达的自定义旋转轴
            if (para_array[2].Contains(",") || para_array[2].Contains("，"))
            {
                // Parameter 3 follows the same rules as parameter 2, but fills the axis fields and
                // _isVecAixs instead of the pivot ones.
                _isVecAixs = false;
                // Same split on ASCII and full-width commas, again requiring exactly three parts.
                var axis_value = para_array[2].Split(new[] {',', '，'});
                //分割符的个数只要不是3就视为错误
                if (axis_value.Length != 3)
                {
                    Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                   para_array[2] + "，应该为3个以逗号分隔的float类型，当前格式错误，请检查！");
                    return false;
                }
                //判断自定义旋转轴的x轴
                if (axis_value[0].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(axis_value[0].Substring(1)))
                    {
                        try
                        {
                            // Axis x component from a BlueFloat variable.
                            _xAxis = (BlueFloat)BlueVarManager.GetBlueVar(axis_value[0].Substring(1));
                        }
                        catch
                        {
                            //如果不符合固定bluevar类型
                            Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                           axis_value[0] + "，该BlueVar变量不是BlueFloat类型！");
                            return false;
                        }
                    }
                    else
                    {
                        //不包含该bluevar
                        Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                       axis_value[0] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    //设置自定义旋转轴的x轴值
                    try
                    {
                        // Literal axis x component, written into the default BlueFloat.
                        _xAxis.Value = float.Parse(axis_value[0]);
                    }
                    catch
                    {
                        //如果不是可以ToFloat的，则设置错误并说明
                        Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                       axis_value[0] + "，应为float变量，当前值填写错误！");
                        return false;
                    }
                }
                //判断自定义旋转轴的y轴
                if (axis_value[1].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(axis_value[1].Substring(1)))
                    {
                        try
                        {
                            // Axis y component from a BlueFloat variable.
                            _yAxis = (BlueFloat)BlueVarManager.GetBlueVar(axis_value[1].Substring(1));
                        }
                        catch
                        {
                            //如果不符合固定bluevar类型
                            Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                           axis_value[1] + "，该BlueVar变量不是BlueFloat类型！");
                            return false;
                        }
                    }
                    else
                    {
                        //不包含该bluevar
                        Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                       axis_value[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    //设置自定义旋转轴的y轴值
                    try
                    {
                        // Literal axis y component.
                        _yAxis.Value = float.Parse(axis_value[1]);
                    }
                    catch
                    {
                        //如果不是可以ToFloat的，则设置错误并说明
                        Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                       axis_value[1] + "，应为float变量，当前值填写错误！");
                        return false;
                    }
                }
                //判断自定义旋转轴的z轴
                if (axis_value[2].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(axis_value[2].Substring(1)))
                    {
                        try
                        {
                            // Axis z component from a BlueFloat variable.
                            _zAxis = (BlueFloat)BlueVarManager.GetBlueVar(axis_value[2].Substring(1));
                        }
                        catch
                        {
                            //如果不符合固定bluevar类型
                            Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                           axis_value[2] + "，该BlueVar变量不是BlueFloat类型！");
                            return false;
                        }
                    }
                    else
                    {
                        //不包含该bluevar
                        Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                       axis_value[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    //设置自定义旋转轴的z轴值
                    try
                    {
                        // Literal axis z component. After this, all three axis fields are set.
                        _zAxis.Value = float.Parse(axis_value[2]);
                    }
                    catch
                    {
                        //如果不是可以ToFloat的，则设置错误并说明
                        Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                       axis_value[2] + "，应为float变量，当前值填写错误！");
                        return false;
                    }
                }
            }
            else
            {
                // Single-value axis form. OnUpdate uses _rotateAxis and ignores _xAxis, _yAxis and
                // _zAxis.
                _isVecAixs = true;
                //参数3 #自定义旋转轴Vector3 或者 Vector3类型变量
                if (para_array[2].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                    {
                        try
                        {
                            // The cast throws unless the variable is a BlueVector3, and the catch
                            // reports it.
                            _rotateAxis = (BlueVector3)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                        }
                        catch
                        {
                            //如果不符合固定bluevar类型
                            Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                           para_array[2] + "，该BlueVar变量不是BlueVector3类型！");
                            return false;
                        }
                    }
                    else
                    {
                        //不包含该bluevar
                        Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                       para_array[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    var convertSuccess = true;
                    // Same ref-flag conversion as for the pivot. A false flag rejects the axis
                    // text.
                    _rotateAxis.Value = Motion_Compute.Vector3Conversion(para_array[2], ref convertSuccess);
                    if (!convertSuccess)
                    {
                        Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                       para_array[2] + "，应为Vector3类型，请检查！");
                        return false;
                    }
                }
            }
            //参数4 #数字常量 或者 float类型变量
            if (para_array[3].StartsWith("*"))
            {
                // The speed may be a BlueFloat variable. OnUpdate then reads that object's Value
                // on every call.
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    try
                    {
                        _speed = (BlueFloat)BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    }
                    catch
                    {
                        //如果不符合固定bluevar类型
                        Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                       para_array[3] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    //不包含该bluevar
                    Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                   para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // A literal speed is parsed once and kept in the default BlueFloat.
                    _speed.Value = float.Parse(para_array[3]);
                }
                catch
                {
                    //如果不是可以ToFloat的，则设置错误并说明
                    Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                                   para_array[3] + "，应为float类型，请检查！");
                    return false;
                }
            }

            //参数5，bool类型
            try
            {
                // bool.Parse accepts "true" or "false" in any letter case. Other text, such as "1"
                // or "yes", throws and is reported.
                _isDeltaTime = bool.Parse(para_array[4]);
            }
            catch
            {
                Debug.LogError("ROTATE_AROUND|公转 响应传入参数格式错误： " +
                               para_array[4] + "，确定是否为每秒运动，应为bool类型！");
                return false;
            }
            // Reached only when all five parameters parsed. An earlier false return leaves fields
            // assigned before the failing parameter already changed.
            return true;
        }
    }
}
