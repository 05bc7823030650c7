/*
 * Moves and turns one scene object over a single shared duration, driven by a Boolean state
 * variable. ParaParser turns six text parameters into the target, an offset, a move speed, a
 * rotation axis, a rotate speed and an angle; each may be a literal or a '*'-prefixed BlueVar
 * reference. When the switch is on, the first OnUpdate builds a temporary pivot at the target's
 * pose, works out the end pose and the duration, and parents the target under the pivot; each
 * later call steps the pivot. Once the elapsed time reaches the duration, PostProcess snaps to the
 * end pose, restores the old parent, destroys the pivot and writes false back to the state
 * variable.
 */
using System;
using System.Linq;
using Blueprint;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
 
namespace Blueprint.extension.Action
{
    /// <summary>
    /// Moves the target through a pivot rather than its own transform: the target becomes the
    /// pivot's child, so turning the pivot about its own origin turns the target about its starting
    /// position.
    /// </summary>
    public class Blue_Action_MoveAndRotate : BlueActionBehaviour
    {
        //开启开关
        private bool _switch;
        /// <summary>
        /// Set once setup has run in OnUpdate and cleared by PostProcess, so every run sets up
        /// again from the target's current pose.
        /// </summary>
        private bool _isInitialed;
        /// <summary>
        /// Seconds elapsed in the current run; reset to zero by PostProcess and by ParaParser.
        /// </summary>
        float _currentTime;
        /// <summary>
        /// Shared duration in seconds, the longer of the move time and the rotate time.
        /// </summary>
        float _stantardTime;
        /// <summary>
        /// True when the offset parameter named one BlueVector3 variable; false means the offset
        /// comes from the three _blueFloat components.
        /// </summary>
        bool _isVec;
        /// <summary>
        /// Same choice as _isVec, for the rotation axis and _blueFloat2.
        /// </summary>
        bool _isVec2;

        /// <summary>
        /// Pivot created at the start of each run and destroyed in PostProcess.
        /// </summary>
        public GameObject EmptyObj;
        /// <summary>
        /// Parent the target had before the run, given back in PostProcess.
        /// </summary>
        Transform OBJParent;

        /// <summary>
        /// Replaced by the BlueVar object when parameter 0 is a reference; otherwise only its Value
        /// is set.
        /// </summary>
        BlueGameObject _blueObj = new BlueGameObject();
        BlueVector3 _vecDirection = new BlueVector3();
        /// <summary>
        /// Offset components; each slot holds either a new BlueFloat with a literal value or a
        /// shared BlueVar.
        /// </summary>
        BlueFloat[] _blueFloat = new BlueFloat[3];
        BlueFloat _moveSpeed = new BlueFloat();

        BlueVector3 _vecAxis = new BlueVector3();
        BlueFloat[] _blueFloat2 = new BlueFloat[3];
        BlueFloat _rotateSpeed = new BlueFloat();
        BlueFloat _rotateAngle = new BlueFloat();

        /// <summary>
        /// Offset divided by the shared duration: the per-second step, applied in the pivot's own
        /// axes.
        /// </summary>
        Vector3 SpeedVector = new Vector3(0, 0, 0);//匀速移动速度向量

        public Vector3 StartPos = new Vector3(0, 0, 0);//初始位置
        public Vector3 StartEurler = new Vector3(0, 0, 0);//初始欧拉角
        /// <summary>
        /// EndPos and EndEurler are read from the pivot, which has no parent, so its local values
        /// equal world values.
        /// </summary>
        public Vector3 EndPos = new Vector3(0, 0, 0);//运动后位置
        public Vector3 EndEurler = new Vector3(0, 0, 0);//运动后欧拉角

        public Blue_Action_MoveAndRotate()
        {
            // Declares Boolean as the state variable's type, which matches the casts in Init and
            // Active.
            AddType(typeof(Boolean));
        }

        //场景加载后调用一次
        public override void Init(StateVariable state_variable)
        {
            _switch = (Boolean)StateVar.GetValue();
            // Running one update here means a scene that loads with the switch on does its setup
            // and first step at load time.
            OnUpdate();
        }

        //状态变化后调用一次
        public override void Active()
        {
            // Only refreshes the flag; the setup happens on the next OnUpdate.
            _switch = (Boolean)StateVar.GetValue();
        }

        //一直调用
        public override void OnUpdate()
        {
            // Switching off mid-run pauses the motion: the target stays under the pivot and
            // _isInitialed stays true, so switching on again resumes the run instead of restarting
            // it.
            if (_switch)
            {
                if(_isInitialed==false)
                {
                    StartPos = _blueObj.Value.transform.position;
                    StartEurler = _blueObj.Value.transform.eulerAngles;
                    // The pivot starts at the target's world pose and has no parent.
                    GameObject newGo = new GameObject();
                    newGo.name = "move-rotate_empty-";
                    newGo.transform.position = _blueObj.Value.transform.position;
                    newGo.transform.eulerAngles = _blueObj.Value.transform.eulerAngles;
                    EmptyObj = newGo;
                    float moveTime = 0;
                    float rotateTime = 0;

                    Vector3 vec3_moveDir;
                    if (_isVec)
                    {
                        vec3_moveDir = _vecDirection.Value;
                    }
                    else
                    {
                        vec3_moveDir = new Vector3(_blueFloat[0].Value, _blueFloat[1].Value, _blueFloat[2].Value);
                    }

                    // Space.Self moves along the pivot's axes, which means the target's starting
                    // facing: if the target is turned 90° about Y, an offset of (0,0,1) ends up
                    // along world +X.
                    newGo.transform.Translate(vec3_moveDir,Space.Self);
                    EndPos = newGo.transform.localPosition;

                    if (_isVec2)
                    {
                        // Rotate turns the pivot about the axis by the angle in degrees in local
                        // space. With axis (0,1,0) and angle 90, the pivot turns 90° about its Y
                        // axis; a longer axis scales the turn by its length.
                        newGo.transform.Rotate(_vecAxis.Value, _rotateAngle.Value * _vecAxis.Value.magnitude, Space.Self);
                    }
                    else
                    {
                        Vector3 vec3_axis = new Vector3(_blueFloat2[0].Value, _blueFloat2[1].Value, _blueFloat2[2].Value);
                        newGo.transform.Rotate(vec3_axis, _rotateAngle.Value * vec3_axis.magnitude, Space.Self);
                    }
                   
                    // Rotate leaves the position alone, so EndPos taken before it still holds.
                    EndEurler = newGo.transform.localEulerAngles;

                   // Example: offset (0,0,4) at speed 2 gives 2 s, and an angle of 90 at speed 30
                   // gives 3 s. Both speeds are divisors.
                   moveTime = (vec3_moveDir.magnitude)/(_moveSpeed.Value);
                   rotateTime = Mathf.Abs(_rotateAngle.Value)/(_rotateSpeed.Value);

                   // The longer time wins, so the slower motion keeps its given speed and the
                   // faster one is slowed down. In the example, _stantardTime is 3, the step is
                   // (0,0,1.333) per second and the turn is 30° per second.
                   if (moveTime > rotateTime)
                   {
                       _stantardTime = moveTime;
                   }
                   else
                   {
                       _stantardTime = rotateTime;
                   }

                   SpeedVector = vec3_moveDir / _stantardTime;

                   // The pivot goes back to the start pose, so once parented the target sits at
                   // the pivot's origin with no turn relative to it.
                   newGo.transform.position = StartPos;
                   newGo.transform.eulerAngles = StartEurler;

                   OBJParent = _blueObj.Value.transform.parent;
                   // Assigning transform.parent keeps the target's world pose, so it doesn't jump
                   // when attached.
                   _blueObj.Value.transform.parent = EmptyObj.transform;

                    _isInitialed = true;    
                }
                // Moving and turning share _stantardTime, so both finish together. In-between
                // positions follow the pivot's changing axes, and PostProcess applies the exact
                // end pose.
                EmptyObj.transform.Translate(SpeedVector * Time.deltaTime,Space.Self);
                if (_isVec2)
                {
                    // The angle and axis are read again every frame, so a referenced BlueVar that
                    // changes during a run changes the turn rate. _stantardTime stays as computed
                    // at setup.
                    EmptyObj.transform.Rotate(_rotateAngle.Value / _stantardTime * _vecAxis.Value * Time.deltaTime, Space.Self);
                }
                else
                {
                    EmptyObj.transform.Rotate(_rotateAngle.Value / _stantardTime * new Vector3(_blueFloat2[0].Value, _blueFloat2[1].Value, _blueFloat2[2].Value) * Time.deltaTime, Space.Self);
                }             

                _currentTime += Time.deltaTime;
                // The run ends on the first frame where elapsed time reaches the duration; that
                // frame's step can go past the end slightly, and PostProcess's snap removes it.
                if(_currentTime>=_stantardTime)
                {
                    PostProcess();
                }
            }
        }

        /// <summary>
        /// Ends a run, whether it was reached by time in OnUpdate or called directly.
        /// </summary>
        public void PostProcess()
        {
            _switch = false;
            _isInitialed = false;
            _currentTime = 0;
            // The end pose goes on the pivot while the target is still its child, so the target is
            // carried there; this must happen before the target is detached at the parent restore
            // below.
            EmptyObj.transform.localPosition = EndPos;
            EmptyObj.transform.localEulerAngles = EndEurler;

            // Restoring the parent keeps the world pose just set; a null OBJParent puts the target
            // back at the scene root.
            _blueObj.Value.transform.parent = OBJParent;

            if (EmptyObj != null)
            {
                // The target has already been detached, so destroying the pivot immediately
                // doesn't take the target with it.
                UnityEngine.Object.DestroyImmediate(EmptyObj);
            }

            // Writes the finished state back to the state variable, so it shows the action as off.
            StateVar.SetValue(false);
        }

        

        //获取数据
        public override bool ParaParser(String[] para_array)
        {
            //参数个数检查
            if (para_array.Length != 6)
            {
                // Order: target, offset, move speed, rotation axis, rotate speed, angle.
                Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动 响应需要6个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }

            //数据类型范型检查，物体变量检查
            if (para_array[0].StartsWith("*"))
            {
                // A leading '*' marks a BlueVar reference; the name is the text after it.
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        // A variable of the wrong type makes the cast throw, and the catch reports
                        // it.
                        _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                //非表达式，则进行条件场景物体名称的提取
                _blueObj = new BlueGameObject();
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }

            // Covers both paths, so a BlueGameObject variable that holds no object fails here too.
            if (_blueObj.Value == null)
            {
                Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }  

            #region MyRegion
            // The single-variable path is taken only for a '*' name with no ASCII or full-width
            // comma; anything else, such as "1,0,2" or "*a,0,*b", is read as three components.
            if (!para_array[1].Contains(",") && !para_array[1].Contains("，") && para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    // An exact type comparison, so a subclass of BlueVector3 is rejected.
                    if (var.GetType() == typeof(BlueVector3))
                    {
                        this._vecDirection = (BlueVector3)var;
                        _isVec = true;
                    }
                    else
                    {
                        Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动  " + "响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动  " + "响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _isVec = false;
                // Splits on both comma forms. Exactly three items are required, so "1,2" and
                // "1,2,3,4" are rejected, and an empty item as in "1,,2" fails in float.Parse.
                String[] paraNum = para_array[1].Split(new char[] { ',', '，' });
                if (paraNum.Length == 3)
                {
                    for (int i = 0; i < paraNum.Length; i++)
                    {
                        // Each slot gets a fresh object before it is parsed, so a variable bound
                        // by an earlier parse isn't written into.
                        _blueFloat[i] = new BlueFloat();
                        if (paraNum[i].StartsWith("*"))
                        {
                            if (BlueVarManager.IsCreated(paraNum[i].Substring(1)))
                            {
                                IBlueVar var = BlueVarManager.GetBlueVar(paraNum[i].Substring(1));
                                if (var.GetType() == typeof(BlueFloat))
                                {
                                    this._blueFloat[i] = (BlueFloat)var;
                                }
                                else
                                {
                                    Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动  " + "响应传入参数格式错误： " + paraNum[i] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动  " + "响应传入参数格式错误： " + paraNum[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                _blueFloat[i] = new BlueFloat();
                                // float.Parse follows the current culture's number format.
                                this._blueFloat[i].Value = float.Parse(paraNum[i]);
                            }
                            catch
                            {
                                Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动  " + "响应传入参数格式错误： " + paraNum[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动  " + "响应传入参数格式错误： " + para_array[1] + "，应为Vector3格式，请检查！");
                    return false;
                }
            }

            #endregion

            #region 
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    try
                    {
                        // The speed, a distance per second, is divided into the offset's length in
                        // OnUpdate.
                        this._moveSpeed = (BlueFloat)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                //非表达式，则进行条件值的提取
                try
                {
                    // A literal sets Value on a fresh object, so a variable bound by an earlier
                    // parse isn't written into.
                    this._moveSpeed = new BlueFloat();
                    this._moveSpeed.Value = float.Parse(para_array[2]);
                }
                catch
                {
                    Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动 响应传入参数格式错误： " + para_array[2] + "，应为float变量，当前值填写错误！");
                    return false;
                }
            }
            #endregion

            #region 
            // The axis follows the same rules as the offset parameter and fills _vecAxis or
            // _blueFloat2.
            if (!para_array[3].Contains(",") && !para_array[3].Contains("，") && para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (var.GetType() == typeof(BlueVector3))
                    {
                        this._vecAxis = (BlueVector3)var;
                        _isVec2 = true;
                    }
                    else
                    {
                        Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动  " + "响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动  " + "响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _isVec2 = false;
                String[] paraNum = para_array[3].Split(new char[] { ',', '，' });
                if (paraNum.Length == 3)
                {
                    for (int i = 0; i < paraNum.Length; i++)
                    {
                        _blueFloat2[i] = new BlueFloat();
                        if (paraNum[i].StartsWith("*"))
                        {
                            if (BlueVarManager.IsCreated(paraNum[i].Substring(1)))
                            {
                                IBlueVar var = BlueVarManager.GetBlueVar(paraNum[i].Substring(1));
                                if (var.GetType() == typeof(BlueFloat))
                                {
                                    this._blueFloat2[i] = (BlueFloat)var;
                                }
                                else
                                {
                                    Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动  " + "响应传入参数格式错误： " + paraNum[i] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动  " + "响应传入参数格式错误： " + paraNum[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                _blueFloat2[i] = new BlueFloat();
                                this._blueFloat2[i].Value = float.Parse(paraNum[i]);
                            }
                            catch
                            {
                                Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动  " + "响应传入参数格式错误： " + paraNum[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动  " + "响应传入参数格式错误： " + para_array[3] + "，应为Vector3格式，请检查！");
                    return false;
                } 
            }
            #endregion

            if (para_array[4].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[4].Substring(1)))
                {
                    try
                    {
                        // Degrees per second, divided into the angle in OnUpdate.
                        this._rotateSpeed = (BlueFloat)BlueVarManager.GetBlueVar(para_array[4].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动 响应传入参数格式错误： " + para_array[4] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动 响应传入参数格式错误： " + para_array[4] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                //非表达式，则进行条件值的提取
                try
                {
                    this._rotateSpeed = new BlueFloat();
                    this._rotateSpeed.Value = float.Parse(para_array[4]);
                }
                catch
                {
                    Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动 响应传入参数格式错误： " + para_array[4] + "，应为float变量，当前值填写错误！");
                    return false;
                }
            }

            if (para_array[5].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[5].Substring(1)))
                {
                    try
                    {
                        // Degrees; it scales the axis and is divided by the rotate speed in
                        // OnUpdate.
                        this._rotateAngle = (BlueFloat)BlueVarManager.GetBlueVar(para_array[5].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动 响应传入参数格式错误： " + para_array[5] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动 响应传入参数格式错误： " + para_array[5] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                //非表达式，则进行条件值的提取
                try
                {
                    this._rotateAngle = new BlueFloat();
                    this._rotateAngle.Value = float.Parse(para_array[5]);
                }
                catch
                {
                    Debug.LogError("MOVE_AND_ROTATE|一代平移加旋转运动 响应传入参数格式错误： " + para_array[5] + "，应为float变量，当前值填写错误！");
                    return false;
                }
            }
            // A new configuration starts its timing from zero.
            _currentTime = 0.0f;
            return true;
        }
    }
}
