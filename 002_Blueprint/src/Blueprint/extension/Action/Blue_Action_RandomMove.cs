/*
 * Drives one object from its current local pose to a target pose given in a reference object's
 * local space, moving and turning at once so both parts finish together. ParaParser binds six
 * arguments, each to a shared variable or to a literal value. Init and Active copy the boolean
 * state variable into _switch, and OnUpdate does the work on each frame while _switch is true. The
 * first update of a run converts the target into the moved object's parent space with a temporary
 * helper object and derives per-second position and Euler rates; later updates interpolate from
 * the captured start. PostProcess snaps to the exact target, clears the flags and writes false
 * back to the state variable.
 */
using UnityEngine;
using System;
using DG.Tweening;
using Blueprint.framework.api;
using Blueprint.framework.impl;
namespace Blueprint.extension.Action
{
    /// <summary>
    /// Moves and rotates an object toward a target pose given relative to a reference object.
    /// </summary>
    public class Blue_Action_RandomMove : BlueActionBehaviour
    {
        /// <summary>
        /// Mirrors the boolean state variable; OnUpdate does nothing unless it is true.
        /// </summary>
        private bool _switch = false;
        /// <summary>
        /// Marks that the start pose, target and rates for the current run are computed;
        /// PostProcess clears it so the next activation recomputes them.
        /// </summary>
        private bool _isInitialed = false;
        /// <summary>
        /// _currentTime counts seconds since the run started; _stantardTime is the run length, the
        /// larger of the move and turn durations.
        /// </summary>
        private float _currentTime = 0f;
        private float _stantardTime = 0;
        /// <summary>
        /// The start pose is captured in the moved object's parent (local) space at the first
        /// update of each run.
        /// </summary>
        public UnityEngine.Vector3 StartPos = new Vector3(0,0,0);
        public UnityEngine.Vector3 StartEurler = new Vector3(0, 0, 0);

        /// <summary>
        /// Per-second change in local position and in local Euler angles; both are scaled to the
        /// same duration so translation and rotation end together.
        /// </summary>
        private UnityEngine.Vector3 SpeedVector = new Vector3(0, 0, 0);
        private UnityEngine.Vector3 AngleVector = new Vector3(0, 0, 0);
        private BlueGameObject _blueObj = new BlueGameObject();
        private BlueFloat _moveSpeed = new BlueFloat();
        private BlueFloat _rotateSpeed = new BlueFloat();
        private BlueGameObject _referenceOBJ = new BlueGameObject();
        /// <summary>
        /// Hold the target pose in the reference object's space. The first update of each run
        /// stores the pose expressed in the moved object's parent space in _endPosLocal and
        /// _endEurlerLocal.
        /// </summary>
        public BlueVector3 EndPos = new BlueVector3();
        public BlueVector3 EndEurler = new BlueVector3();
        private UnityEngine.Vector3 _endPosLocal = new Vector3(0, 0, 0);
        private UnityEngine.Vector3 _endEurlerLocal = new Vector3(0, 0, 0);
        /// <summary>
        /// Per-axis target components, used when a target is given as three comma-separated parts
        /// instead of one vector variable; _isVec and _isVec2 choose which source is read.
        /// </summary>
        private BlueFloat[] _blueFloat = new BlueFloat[3];
        private BlueFloat[] _blueFloat2 = new BlueFloat[3];
        private bool _isVec = false;
        private bool _isVec2 = false;
        public Blue_Action_RandomMove()
        {
            // Registers bool as the action's type; Init, Active and PostProcess treat the state
            // variable as a bool.
            this.AddType(typeof(bool));
        }

        /// <summary>
        /// This function aims to do some initial work.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            // Runs one update at once, so a state that is already true starts the setup and motion
            // in the same call.
            _switch = (bool)this.StateVar.GetValue();
            OnUpdate();
        }
        /// <summary>
        /// This function will be called when parser ready to active the Action in 'StateMachine'.
        /// </summary>
        public override void Active()
        {
            // Only re-reads the switch; the setup waits for the next OnUpdate.
            _switch = (bool)this.StateVar.GetValue();
        }

        public override void OnUpdate()
        {
            if (_switch)
            {
                if (!_isInitialed)
                {
                    // The start is read at run start rather than at parse time, so the motion
                    // begins from wherever the object is now.
                    StartPos = _blueObj.Value.transform.localPosition;
                    StartEurler = _blueObj.Value.transform.localEulerAngles;

                    // A throwaway helper converts the target from the reference object's local
                    // space to the moved object's parent space. It is placed under the reference
                    // and given the target pose, then moved to the other parent, which keeps its
                    // world pose, so its new local pose is the target in that space.
                    GameObject instance = new GameObject();
                    instance.name = "random_move_empty-";
                    instance.transform.parent = _referenceOBJ.Value.transform;
                    // Bound variables are read here at run start, not at parse time, so changes
                    // made to them after parsing still take effect.
                    if (_isVec)
                    {
                        instance.transform.localPosition = EndPos.Value;
                    }
                    else
                    {
                        instance.transform.localPosition = new Vector3(_blueFloat[0].Value, _blueFloat[1].Value, _blueFloat[2].Value);
                    }
                    if (_isVec2)
                    {
                        instance.transform.localEulerAngles = EndEurler.Value;
                    }
                    else
                    {
                        instance.transform.localEulerAngles = new Vector3(_blueFloat2[0].Value, _blueFloat2[1].Value, _blueFloat2[2].Value);
                    }
                    instance.transform.parent = _blueObj.Value.transform.parent;
                    // The converted pose is stored in _endPosLocal and _endEurlerLocal, and
                    // PostProcess later applies it.
                    _endPosLocal = instance.transform.localPosition;
                    _endEurlerLocal = instance.transform.localEulerAngles;
                    // Destroyed immediately, so no helper object stays in the scene.
                    UnityEngine.Object.DestroyImmediate(instance);
                    Vector3 diffPos = (this._endPosLocal - this.StartPos);
                    Vector3 _endEurler = this._endEurlerLocal;

                    // GetAngleDiff rewrites _endEurler on each axis so that the difference takes
                    // the short way round; for example, start 350 and end 10 gives 370, a
                    // difference of +20 instead of -340.
                    Vector3 diffAngle = GetAngleDiff(this.StartEurler, ref _endEurler);
                    float positionTime = 0f;
                    float angleTime = 0f;
                    // Each part's duration is distance over speed; a zero distance or zero speed
                    // leaves it at 0, so that part does not set the run length. Example: diffPos
                    // (3,0,4) has magnitude 5, and a move speed of 2 gives 2.5 s.
                    if (diffPos.magnitude != 0f && this._moveSpeed.Value != 0f) positionTime = diffPos.magnitude / this._moveSpeed.Value;
                    // Turning time uses the magnitude of the per-axis Euler difference, divided by
                    // the rotate speed; for example, 90 on one axis at 45 gives 2 s.
                    if (diffAngle.magnitude != 0f && this._rotateSpeed.Value != 0f) angleTime = diffAngle.magnitude / this._rotateSpeed.Value;

                    // With nothing to do over time, the run ends at once by snapping to the target.
                    if (positionTime == 0f && angleTime == 0f) { this.PostProcess(); return; }
                    // The longer duration becomes the run length and the faster part is slowed to
                    // match; with 2.5 s and 2 s the run lasts 2.5 s.
                    if (positionTime > angleTime)
                    {
                        this._stantardTime = positionTime;
                    }
                    else
                    {
                        this._stantardTime = angleTime;
                    }
                    // Rates are the total change divided by the run length; continuing the
                    // example, SpeedVector is (1.2, 0, 1.6) per second.
                    this.AngleVector = diffAngle / this._stantardTime;
                    this.SpeedVector = diffPos / this._stantardTime;
                    _isInitialed = true;
                }

                // The pose is recomputed from the captured start each frame rather than
                // accumulated, so uneven frame times build up no drift; a zero rate leaves that
                // part of the transform untouched.
                if(SpeedVector!=Vector3.zero)
                    this._blueObj.Value.transform.localPosition = this.StartPos + SpeedVector * _currentTime;
              
                if(AngleVector!=Vector3.zero)
                    this._blueObj.Value.transform.localEulerAngles = this.StartEurler + AngleVector * _currentTime;
                // Time advances after the pose is set, so the first frame shows the start pose and
                // the last step may fall short of the target, which PostProcess then sets exactly.
                _currentTime += Time.deltaTime;
                if (_currentTime >= _stantardTime)
                {
                    this.PostProcess();
                }
            }
        }
        /// <summary>
        /// Ends a run: resets the flags and timer so a later activation starts fresh, snaps to the
        /// stored end pose, and writes false to the state variable so the state machine sees the
        /// action as finished.
        /// </summary>
        public void PostProcess()
        {
            _switch = false;
            _isInitialed = false;
            _currentTime = 0f;
            _blueObj.Value.transform.localPosition = _endPosLocal;
            // Uses the unadjusted target angles; they differ from the interpolated end only by
            // whole turns of 360 on each axis, so the orientation matches.
            _blueObj.Value.transform.localEulerAngles = _endEurlerLocal;
            this.StateVar.SetValue(false);
        }
        /// <summary>
        /// ParaParser
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            // Expects six arguments in order: moved object, move speed, rotate speed, reference
            // object, target position and target Euler angles.
            if (para_array.Length != 6)
            {
                Debug.LogError("RANDOM_MOVE|一代平台任意运动 响应需要6个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
            /********************************/
            ///第一个参数，物体，应为gameobject类型转变为BlueGameObject
            /// 有*为BlueVar变量，无*为游戏物体名称        
            if (para_array[0].StartsWith("*"))
            {
                // A leading '*' names a shared variable, and its reference is stored so later
                // changes to it are seen; a failed cast is caught and reported. Without '*', the
                // text is looked up as a scene object name.
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("RANDOM_MOVE|一代平台任意运动 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("RANDOM_MOVE|一代平台任意运动 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // The lookup happens once here, and the found object is kept for every run.
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            // Both paths reach this check, so a bound variable whose object is still null at parse
            // time is rejected as well.
            if (_blueObj.Value == null)
            {
                Debug.LogError("RANDOM_MOVE|一代平台任意运动 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }

            /********************************/
            ///第二个参数，移动速度，应为Float类型，绑定为BlueVar变量
            /// 有*为BlueVar变量，无*为设置的数值  
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        _moveSpeed = (BlueFloat)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("RANDOM_MOVE|一代平台任意运动 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("RANDOM_MOVE|一代平台任意运动 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A literal speed is parsed once into this instance's own holder.
                try { _moveSpeed.Value = float.Parse(para_array[1]); }
                catch
                {
                    Debug.LogError("RANDOM_MOVE|一代平台任意运动 响应传入参数格式错误： " + para_array[1] + "，应为float变量，当前值填写错误！");
                    return false;
                }
            }

            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    try
                    {
                        _rotateSpeed = (BlueFloat)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("RANDOM_MOVE|一代平台任意运动 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("RANDOM_MOVE|一代平台任意运动 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try { _rotateSpeed.Value = float.Parse(para_array[2]); }
                catch
                {
                    Debug.LogError("RANDOM_MOVE|一代平台任意运动 响应传入参数格式错误： " + para_array[2] + "，应为float变量，当前值填写错误！");
                    return false;
                }
            }

            if (para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    try
                    {
                        _referenceOBJ = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("RANDOM_MOVE|一代平台任意运动 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("RANDOM_MOVE|一代平台任意运动 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _referenceOBJ.Value = GameObjectTools.FindGameObject(para_array[3]);
            }
            if (_referenceOBJ.Value == null)
            {
                Debug.LogError("RANDOM_MOVE|一代平台任意运动 响应中，物体" + para_array[3] + "在场景中不存在！");
                return false;
            }

            //向量3
            if ((!para_array[4].Contains(",")) && (!para_array[4].Contains("，")) && para_array[4].StartsWith("*"))
            {
                // A whole vector variable is taken only for a '*' name with no ASCII or full-width
                // comma; otherwise the text is split on either comma form.
                if (BlueVarManager.IsCreated(para_array[4].Substring(1)))
                {
                    IBlueVar _iBlueVarSwitch = BlueVarManager.GetBlueVar(para_array[4].Substring(1));
                    // This is an exact type comparison, so a subclass of BlueVector3 is rejected
                    // here, while the object and speed arguments accept anything their casts
                    // allow.
                    if (_iBlueVarSwitch.GetType() == typeof(BlueVector3))
                    {
                        EndPos = (BlueVector3)_iBlueVarSwitch;
                        _isVec = true;
                    }
                    else
                    {
                        Debug.LogError("RANDOM_MOVE|一代平台任意运动  响应传入参数格式错误： " + para_array[4] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("RANDOM_MOVE|一代平台任意运动  响应传入参数格式错误： " + para_array[4] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _isVec = false;
                // Each part is either a '*' float variable or a literal; for example "1,*h,0"
                // gives a literal 1, the variable h and a literal 0.
                string[] tmpstrs = para_array[4].Split(',', '，');
                // Anything other than exactly three parts, such as "1,2", is rejected.
                if (tmpstrs.Length == 3)
                {
                    for (int i = 0; i < tmpstrs.Length; i++)
                    {
                        _blueFloat[i] = new BlueFloat();
                        if (tmpstrs[i].StartsWith("*"))
                        {
                            if (BlueVarManager.IsCreated(tmpstrs[i].Substring(1)))
                            {
                                IBlueVar _iBlueVarFloat = BlueVarManager.GetBlueVar(tmpstrs[i].Substring(1));
                                if (_iBlueVarFloat.GetType() == typeof(BlueFloat))
                                {
                                    _blueFloat[i] = (BlueFloat)_iBlueVarFloat;
                                }
                                else
                                {
                                    Debug.LogError("RANDOM_MOVE|一代平台任意运动  响应传入参数格式错误： " + tmpstrs[i] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("RANDOM_MOVE|一代平台任意运动  响应传入参数格式错误： " + tmpstrs[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                _blueFloat[i] = new BlueFloat();
                                _blueFloat[i].Value = float.Parse(tmpstrs[i]);
                            }
                            catch
                            {
                                Debug.LogError("RANDOM_MOVE|一代平台任意运动  响应传入参数格式错误： " + tmpstrs[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("RANDOM_MOVE|一代平台任意运动  响应传入参数格式错误： " + para_array[4] + "，应为Vector3格式，请检查！");
                    return false;
                }
            }

            //向量3
            if ((!para_array[5].Contains(",")) && (!para_array[5].Contains("，")) && para_array[5].StartsWith("*"))
            {
                // Follows the same rules as the target position and fills EndEurler or
                // _blueFloat2.
                if (BlueVarManager.IsCreated(para_array[5].Substring(1)))
                {
                    IBlueVar _iBlueVarSwitch = BlueVarManager.GetBlueVar(para_array[5].Substring(1));
                    if (_iBlueVarSwitch.GetType() == typeof(BlueVector3))
                    {
                        EndEurler = (BlueVector3)_iBlueVarSwitch;
                        _isVec2 = true;
                    }
                    else
                    {
                        Debug.LogError("RANDOM_MOVE|一代平台任意运动  响应传入参数格式错误： " + para_array[5] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("RANDOM_MOVE|一代平台任意运动  响应传入参数格式错误： " + para_array[5] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _isVec2 = false;
                string[] tmpstrs = para_array[5].Split(',', '，');
                if (tmpstrs.Length == 3)
                {
                    for (int i = 0; i < tmpstrs.Length; i++)
                    {
                        _blueFloat2[i] = new BlueFloat();
                        if (tmpstrs[i].StartsWith("*"))
                        {
                            if (BlueVarManager.IsCreated(tmpstrs[i].Substring(1)))
                            {
                                IBlueVar _iBlueVarFloat = BlueVarManager.GetBlueVar(tmpstrs[i].Substring(1));
                                if (_iBlueVarFloat.GetType() == typeof(BlueFloat))
                                {
                                    _blueFloat2[i] = (BlueFloat)_iBlueVarFloat;
                                }
                                else
                                {
                                    Debug.LogError("RANDOM_MOVE|一代平台任意运动  响应传入参数格式错误： " + tmpstrs[i] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("RANDOM_MOVE|一代平台任意运动  响应传入参数格式错误： " + tmpstrs[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                _blueFloat2[i] = new BlueFloat();
                                _blueFloat2[i].Value = float.Parse(tmpstrs[i]);
                            }
                            catch
                            {
                                Debug.LogError("RANDOM_MOVE|一代平台任意运动  响应传入参数格式错误： " + tmpstrs[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("RANDOM_MOVE|一代平台任意运动  响应传入参数格式错误： " + para_array[5] + "，应为Vector3格式，请检查！");
                    return false;
                }
            }

            // All six arguments are resolved; a false return at any earlier point leaves the
            // fields partly assigned.
            return true;
        }

        //获取从开始角度到结束角度的角度差
        public UnityEngine.Vector3 GetAngleDiff(UnityEngine.Vector3 start_angle, ref UnityEngine.Vector3 end_angle)
        {
            // Each axis is adjusted on its own with a full step (value 1), and end_angle is
            // changed in place for the caller. When both inputs lie in 0 to 360, each axis
            // difference ends up within ±180.
            end_angle.x = AngleClerp(start_angle.x, end_angle.x, 1);
            end_angle.y = AngleClerp(start_angle.y, end_angle.y, 1);
            end_angle.z = AngleClerp(start_angle.z, end_angle.z, 1);
            return end_angle - start_angle;
        }

        //两角度之间的插值运算 返回值Start + (end - start) * value
        private static float AngleClerp(float start, float end, float value)
        {
            // Works on a 0 to 360 circle with half = 180. With value 1 it returns the end angle,
            // shifted by a whole turn when needed, so its distance from start is at most 180.
            float min_angle = 0;
            float max_angle = 360;
            float half = Mathf.Abs((max_angle - min_angle) / 2);
            float retval = 0;
            float time_value = 0;

            // When end is more than half a turn below start, the result goes forward past 360; for
            // example, start 350 and end 10 gives 350 + (360 - 350 + 10) = 370.
            if (end - start < -half)
            {
                time_value = (max_angle - start + end) * value;
                retval = start + time_value;
            }
            else if (end - start > half)
            {
                // When end is more than half a turn above start, the result goes backward; for
                // example, start 10 and end 350 gives 10 - (360 - 350 + 10) = -10.
                time_value = -(max_angle - end + start) * value;
                retval = start + time_value;
            }
            else
            {
                // Within half a turn the plain linear step is used; a difference of exactly ±180
                // also lands here and is kept as is.
                retval = start + (end - start) * value;
            }

            return retval;
        }
    }
}
