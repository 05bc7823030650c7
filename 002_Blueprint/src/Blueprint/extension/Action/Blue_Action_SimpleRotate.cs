/*
 * Turns a scene object by a fixed angle at a fixed angular speed, about its own axes, the world
 * axes, or an axis through another object. ParaParser turns five text parameters (target, axis,
 * speed, angle, reference frame) into shared fields; a leading "*" names a registered BlueVar
 * instead of giving a literal value. When the boolean state variable becomes true, the first
 * OnUpdate works out the final pose on a temporary object and sets the duration to angle divided
 * by speed. Every later frame turns the object by speed times frame time. When elapsed time
 * reaches the duration, PostProcess snaps the object to the precomputed pose and writes false back
 * to the state variable, which marks the run as finished.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using Blueprint.Data;

namespace Blueprint.extension.Action
{
    public class Blue_Action_SimpleRotate : BlueActionBehaviour
    {
        /// <summary>
        /// Copy of the boolean state variable; OnUpdate does nothing while it is false, and
        /// PostProcess clears it.
        /// </summary>
        private bool _switch = false;
        /// <summary>
        /// Stays false until the first active frame has computed the end pose and duration;
        /// PostProcess resets it, so each new run starts again from the object's pose at that
        /// moment.
        /// </summary>
        private bool _isInitialed = false;
        /// <summary>
        /// Seconds elapsed in the current run, compared against _stantardTime.
        /// </summary>
        private float _currentTime;
        /// <summary>
        /// Run length in seconds, angle divided by speed; for example 90 degrees at 30 degrees per
        /// second gives 3 seconds.
        /// </summary>
        private float _stantardTime;
        /// <summary>
        /// True when the axis came from a BlueVector3 variable (_vecAxis), false when it came as
        /// three components in _blueFloat.
        /// </summary>
        private bool _isVec;
        private RefType _type;
        /// <summary>
        /// World and Self use Transform.Rotate in that Space; Ref turns around _referenceOBJ's
        /// position about an axis given in that object's local space.
        /// </summary>
        private enum RefType
        {
            World,
            Self,
            Ref
        }
        /// <summary>
        /// Target object; ParaParser either replaces it with a shared registered variable or fills
        /// Value from a scene lookup.
        /// </summary>
        private BlueGameObject _blueObj = new BlueGameObject();
        private BlueVector3 _vecAxis = new BlueVector3();
        /// <summary>
        /// Axis components, each a literal or a registered float; used only when _isVec is false.
        /// </summary>
        private BlueFloat[] _blueFloat = new BlueFloat[3];
        /// <summary>
        /// Degrees per second, multiplied by the axis and by Time.deltaTime each frame.
        /// </summary>
        private BlueFloat _rotateSpeed = new BlueFloat();
        /// <summary>
        /// Total turn in degrees; for World and Self the axis is scaled by it and applied as Euler
        /// angles, so axis (0,1,0) with angle 90 gives (0,90,0).
        /// </summary>
        private BlueFloat _rotateAngle = new BlueFloat();
        /// <summary>
        /// Used only when _type is Ref.
        /// </summary>
        private BlueGameObject _referenceOBJ = new BlueGameObject();

        /// <summary>
        /// Start pose is captured in world space when a run begins.
        /// </summary>
        public Vector3 StartPos = new Vector3(0, 0, 0);
        public Vector3 StartEurler = new Vector3(0, 0, 0);
        /// <summary>
        /// End pose is held in local space relative to the target's parent, matching how
        /// PostProcess writes it back.
        /// </summary>
        public Vector3 EndPos = new Vector3(0, 0, 0);
        public Vector3 EndEurler = new Vector3(0, 0, 0);

        /// <summary>
        /// Declares one bool as the state variable type that Init and Active read.
        /// </summary>
        public Blue_Action_SimpleRotate()
        {
            AddType(typeof(bool));
        }


        public override void Init(StateVariable state_variable)
        {
            // Running one update at once lets a state that is already true start turning on the
            // same call.
            _switch = (bool)StateVar.GetValue();
            OnUpdate();
        }

        public override void Active()
        {
            // Only refreshes the flag; the motion happens in later OnUpdate calls.
            _switch = (bool)StateVar.GetValue();
        }

        public override void OnUpdate()
        {

            if (_switch)
            {
                if (_isInitialed == false)
                {
                    StartPos = _blueObj.Value.transform.position;
                    StartEurler = _blueObj.Value.transform.eulerAngles;
                    // A temporary object carries out the whole turn in one step, so the exact end
                    // pose is known before the frame-by-frame motion starts.
                    GameObject empty = new GameObject();
                    empty.name = "rotate_empty-";
                    empty.transform.position = StartPos;
                    empty.transform.eulerAngles = StartEurler;
                    // The pose is set before parenting and the .parent setter keeps the world
                    // pose, so the helper starts exactly where the target is, under the same
                    // parent.
                    empty.transform.parent = _blueObj.Value.transform.parent;
                    if (_type == RefType.Self)
                    {
                        if (_isVec)
                        {
                            empty.transform.Rotate(_vecAxis.Value * _rotateAngle.Value, Space.Self);
                        }
                        else
                        {
                            empty.transform.Rotate(new Vector3(_blueFloat[0].Value, _blueFloat[1].Value, _blueFloat[2].Value) * _rotateAngle.Value, Space.Self);
                        }
                    }
                    else if (_type == RefType.World)
                    {
                        if (_isVec)
                        {
                            empty.transform.Rotate(_vecAxis.Value * _rotateAngle.Value, Space.World);
                        }
                        else
                        {
                            empty.transform.Rotate(new Vector3(_blueFloat[0].Value, _blueFloat[1].Value, _blueFloat[2].Value) * _rotateAngle.Value, Space.World);
                        }
                    }
                    else
                    {
                        if (_isVec)
                        {
                            // The axis is converted out of the reference object's local space, and
                            // the helper is swung through the full angle about the reference's
                            // position.
                            empty.transform.RotateAround(_referenceOBJ.Value.transform.position,
                               _referenceOBJ.Value.transform.TransformDirection(_vecAxis.Value), _rotateAngle.Value);
                        }
                        else
                        {
                            empty.transform.RotateAround(_referenceOBJ.Value.transform.position,
                               _referenceOBJ.Value.transform.TransformDirection(new Vector3(_blueFloat[0].Value, _blueFloat[1].Value, _blueFloat[2].Value)), _rotateAngle.Value);
                        }
                    }

                    // Read in local space because the helper shares the target's parent, so these
                    // values can be written straight to the target's localPosition and
                    // localEulerAngles.
                    EndPos = empty.transform.localPosition;
                    EndEurler = empty.transform.localEulerAngles;
                    // DestroyImmediate removes the helper within this frame, so no extra object
                    // stays in the scene.
                    Object.DestroyImmediate(empty);
                    _currentTime = 0;
                    _stantardTime = _rotateAngle.Value / _rotateSpeed.Value;
                    _isInitialed = true;

                }
                // Per-frame step: 30 degrees per second over a 0.02 second frame turns the object
                // by 0.6 degrees.
                if (_type == RefType.Self)
                {
                    if (_isVec)
                    {
                        _blueObj.Value.transform.Rotate(_vecAxis.Value * _rotateSpeed.Value * Time.deltaTime, Space.Self);
                    }
                    else
                    {
                        _blueObj.Value.transform.Rotate(new Vector3(_blueFloat[0].Value, _blueFloat[1].Value, _blueFloat[2].Value) * _rotateSpeed.Value * Time.deltaTime, Space.Self);
                    }
                }
                else if (_type == RefType.World)
                {
                    if (_isVec)
                    {
                        _blueObj.Value.transform.Rotate(_vecAxis.Value * _rotateSpeed.Value * Time.deltaTime, Space.World);
                    }
                    else
                    {
                        _blueObj.Value.transform.Rotate(new Vector3(_blueFloat[0].Value, _blueFloat[1].Value, _blueFloat[2].Value) * _rotateSpeed.Value * Time.deltaTime, Space.World);
                    }
                }
                else
                {
                    if (_isVec)
                    {
                        // The pivot and axis are read again every frame, so the motion follows a
                        // moving reference, while the final snap still uses the pose computed at
                        // the start.
                        _blueObj.Value.transform.RotateAround(_referenceOBJ.Value.transform.position, 
                            _referenceOBJ.Value.transform.TransformDirection(_vecAxis.Value), _rotateSpeed.Value * Time.deltaTime);
                    }
                    else
                    {
                        _blueObj.Value.transform.RotateAround(_referenceOBJ.Value.transform.position,
                            _referenceOBJ.Value.transform.TransformDirection(new Vector3(_blueFloat[0].Value, _blueFloat[1].Value, _blueFloat[2].Value)), _rotateSpeed.Value * Time.deltaTime);
                    }
                }
                // Time is added after the step, so the last frame can turn slightly past the
                // angle; PostProcess corrects this by snapping to the end pose.
                _currentTime += Time.deltaTime;
                if (_currentTime >= _stantardTime)
                {
                    PostProcess();
                }
            }     
        }

        /// <summary>
        /// Ends the run. Writing the end pose removes any overshoot from frame timing, and setting
        /// the state variable to false reports completion and stops later updates.
        /// </summary>
        public void PostProcess()
        {

            _switch = false;
            _isInitialed = false;
            _currentTime = 0;
            _blueObj.Value.transform.localPosition = EndPos;
            _blueObj.Value.transform.localEulerAngles = EndEurler;
            StateVar.SetValue(false);
        }

        /// <summary>
        /// Takes exactly five parameters in this order: target, axis, speed, angle, reference
        /// frame. It logs and returns false at the first one that fails.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 5)
            {
                Debug.LogError("SimpleRotate|一代平台旋转运动 响应需要5个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
            // With "*", the registered variable object itself is used, so later changes to its
            // Value reach this action; a variable of the wrong type fails the cast and is reported
            // in the catch.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("SimpleRotate|一代平台旋转运动 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SimpleRotate|一代平台旋转运动 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Without "*", the text is a scene object name.
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            if (_blueObj.Value == null)
            {
                Debug.LogError("SimpleRotate|一代平台旋转运动 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }
            // A "*" name counts as a Vector3 variable only when it has no ASCII or full-width
            // comma; otherwise the text is read as three components, for example "0,1,0" or
            // "*ax,0,*az".
            if (!para_array[1].Contains(",")&& !para_array[1].Contains("，") && para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    // Exact type comparison, so a subclass of BlueVector3 is rejected.
                    if (temp.GetType() == typeof(BlueVector3))
                    {
                        _vecAxis = (BlueVector3)temp;
                        _isVec = true;
                    }
                    else
                    {
                        Debug.LogError("SIMPLE_ROTATE|一代平台旋转运动  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SIMPLE_ROTATE|一代平台旋转运动  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _isVec = false;
                // Accepts both ASCII and full-width commas as separators.
                string[] temp = para_array[1].Split(',', '，');
                if(temp.Length == 3)
                {
                    for(int i = 0; i < temp.Length;i++)
                    {
                        // A fresh BlueFloat for each slot keeps a literal from being written into
                        // a variable shared from an earlier parse.
                        _blueFloat[i] = new BlueFloat();
                        if(temp[i].StartsWith("*"))
                        {
                            if(BlueVarManager.IsCreated(temp[i].Substring(1)))
                            {
                                IBlueVar var_temp = BlueVarManager.GetBlueVar(temp[i].Substring(1));
                                if(var_temp.GetType() == typeof(BlueFloat))
                                {
                                    _blueFloat[i] = (BlueFloat)var_temp;
                                }
                                else
                                {
                                    Debug.LogError("SIMPLE_ROTATE|一代平台旋转运动  响应传入参数格式错误： " + temp[i] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }
                                
                            }
                            else
                            {
                                Debug.LogError("SIMPLE_ROTATE|一代平台旋转运动  响应传入参数格式错误： " + temp[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                _blueFloat[i] = new BlueFloat();
                                // Any parse failure is caught below and reported as a wrong float
                                // format.
                                _blueFloat[i].Value = float.Parse(temp[i]);
                            }
                            catch
                            {
                                Debug.LogError("SIMPLE_ROTATE|一代平台旋转运动  响应传入参数格式错误： " + temp[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("SIMPLE_ROTATE|一代平台旋转运动  响应传入参数格式错误： " + para_array[1] + "，应为Vector3格式，请检查！");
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
                        Debug.LogError("SIMPLE_ROTATE|一代平台旋转运动 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SIMPLE_ROTATE|一代平台旋转运动 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _rotateSpeed.Value = float.Parse(para_array[2]);
                }
                catch
                {
                    Debug.LogError("SIMPLE_ROTATE|一代平台旋转运动 响应传入参数格式错误： " + para_array[2] + "，应为float变量，当前值填写错误！");
                    return false;
                }
            }
            if (para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    try
                    {
                        _rotateAngle = (BlueFloat)BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("SIMPLE_ROTATE|一代平台旋转运动 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SIMPLE_ROTATE|一代平台旋转运动 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _rotateAngle.Value = float.Parse(para_array[3]);
                }
                catch
                {
                    Debug.LogError("SIMPLE_ROTATE|一代平台旋转运动 响应传入参数格式错误： " + para_array[3] + "，应为float变量，当前值填写错误！");
                    return false;
                }
            }
            // "world" and "self" match in any letter case; any other text is treated as a
            // reference object name or variable.
            if (para_array[4].ToLower() == "world")
            {
                _type = RefType.World;
            }
            else if (para_array[4].ToLower() == "self")
            {
                _type = RefType.Self;
            }
            else
            {
                _type = RefType.Ref;
                if (para_array[4].StartsWith("*"))
                {

                    if (BlueVarManager.IsCreated(para_array[4].Substring(1)))
                    {
                        try
                        {
                            _referenceOBJ = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[4].Substring(1));
                        }
                        catch
                        {
                            Debug.LogError("SIMPLE_ROTATE|一代平台旋转运动 响应传入参数格式错误： " + para_array[4] + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SIMPLE_ROTATE|一代平台旋转运动 响应传入参数格式错误： " + para_array[4] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    _referenceOBJ.Value = GameObjectTools.FindGameObject(para_array[4]);
                }
                // A reference frame is valid only if its object exists.
                if (_referenceOBJ.Value == null)
                {
                    Debug.LogError("SIMPLE_ROTATE|一代平台旋转运动 响应中，物体" + para_array[4] + "在场景中不存在！");
                    return false;
                }
            }
            return true;
        }
    }
}
