/*
 * Moves one object in a straight line at a fixed speed along a direction expressed in world axes,
 * in its own axes or in a reference object's axes. ParaParser binds the object, direction, speed
 * and frame. Init and Active copy the boolean state variable into _switch, and OnUpdate does the
 * work on each frame while it is true. The first update of a run finds the end position with a
 * temporary helper and sets the duration to distance over speed; later updates translate by speed
 * times frame time along the normalized direction. PostProcess snaps to the end position and
 * writes false back to the state variable.
 */
using UnityEngine;
using System;
using DG.Tweening;
using Blueprint.framework.api;
using Blueprint.framework.impl;
namespace Blueprint.extension.Action {
    /// <summary>
    /// Moves an object in a straight line at a given speed in world, self or reference space.
    /// </summary>
    public class Blue_Action_SimpleMove : BlueActionBehaviour
    {
        /// <summary>
        /// Mirrors the boolean state variable; OnUpdate moves the object only while it is true.
        /// </summary>
        private bool _switch = false;
        /// <summary>
        /// Set once the first update of a run has computed EndPos and the duration; PostProcess
        /// clears it.
        /// </summary>
        private bool _isInitialed = false;
        private float _currentTime = 0f;
        /// <summary>
        /// Run length in seconds: the direction's length divided by the speed.
        /// </summary>
        private float _stantardTime=0;
        private BlueGameObject _blueObj = new BlueGameObject();
        private BlueVector3 _vecDirection = new BlueVector3();
        /// <summary>
        /// Direction components when the direction is given as three parts; they are unused when
        /// _isVec selects _vecDirection.
        /// </summary>
        private BlueFloat[] _blueFloat=new BlueFloat[3];
        private bool _isVec = false;
        private BlueFloat _moveSpeed=new BlueFloat();
        /// <summary>
        /// The start pose is in world space, but EndPos and EndEurler are in the parent's local
        /// space, which is what PostProcess applies.
        /// </summary>
        public UnityEngine.Vector3 StartPos = new Vector3(0, 0, 0);
        public UnityEngine.Vector3 StartEurler = new Vector3(0, 0, 0);
        public Vector3 EndPos = new Vector3(0, 0, 0);
        public Vector3 EndEurler = new Vector3(0, 0, 0);
        /// <summary>
        /// Chooses the axes Translate uses: world axes, the object's own axes (Self), or the
        /// reference object's axes (Ref).
        /// </summary>
        private enum RefType
        {
            World,
            Self,
            Ref
        }
        private RefType _type;
        private BlueGameObject _referenceOBJ = new BlueGameObject();
        public Blue_Action_SimpleMove()
        {
            this.AddType(typeof(bool));
        }

        /// <summary>
        /// This function aims to do some initial work.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            // Runs one update at once, so a state that is already true starts moving in the same
            // call.
            _switch = (bool)this.StateVar.GetValue();
            OnUpdate();
        }
        /// <summary>
        /// This function will be called when parser ready to active the Action in 'StateMachine'.
        /// </summary>
        public override void Active()
        {
            _switch = (bool)this.StateVar.GetValue();
        }

        public override void OnUpdate()
        {
            if (_switch)
            {
                if (!_isInitialed)
                {
                    // The helper copies the object's world pose and is then parented to the same
                    // parent, which keeps that pose, so translating the helper finds the end point
                    // without touching the object.
                    StartPos = _blueObj.Value.transform.position;
                    StartEurler= _blueObj.Value.transform.eulerAngles;
                    GameObject instance = new GameObject();
                    instance.name = "move_empty-";

                    instance.transform.position = StartPos;
                    instance.transform.eulerAngles = StartEurler;
                    instance.transform.parent = _blueObj.Value.transform.parent;
                    // The helper's rotation matches the object's, so Space.Self moves it along the
                    // object's own axes; the full direction length is applied here, not a
                    // per-frame step.
                    if (_type == RefType.Self)
                    {
                        if (_isVec)
                        {
                            instance.transform.Translate(_vecDirection.Value, Space.Self);
                        }
                        else
                        {
                            instance.transform.Translate(new Vector3(_blueFloat[0].Value, _blueFloat[1].Value, _blueFloat[2].Value), Space.Self);
                        }
                    }
                    else if(_type == RefType.World)
                    {
                        if (_isVec)
                        {
                            instance.transform.Translate(_vecDirection.Value, Space.World);
                        }
                        else
                        {
                            instance.transform.Translate(new Vector3(_blueFloat[0].Value, _blueFloat[1].Value, _blueFloat[2].Value), Space.World);
                        }
                    }
                    else
                    {
                        if (_isVec)
                        {
                            // Translate with a Transform argument moves along that transform's
                            // axes.
                            instance.transform.Translate(_vecDirection.Value, _referenceOBJ.Value.transform);
                        }
                        else
                        {
                            instance.transform.Translate(new Vector3(_blueFloat[0].Value, _blueFloat[1].Value, _blueFloat[2].Value), _referenceOBJ.Value.transform);
                        }
                    }
                    // Read as a local position in the shared parent's space so that PostProcess
                    // can assign it directly.
                    EndPos=instance.transform.localPosition;
                    EndEurler = instance.transform.localEulerAngles;
                    UnityEngine.Object.DestroyImmediate(instance);
                    _currentTime = 0f;
                    if (_isVec)
                    {
                        // The duration is the direction's length over the speed; for example,
                        // direction (0,0,6) at speed 3 lasts 2 s whatever the frame rate. Speed
                        // and direction are read when the run starts.
                        _stantardTime = _vecDirection.Value.magnitude / _moveSpeed.Value;
                    }
                    else
                    {
                        _stantardTime = new Vector3(_blueFloat[0].Value, _blueFloat[1].Value, _blueFloat[2].Value).magnitude / _moveSpeed.Value;
                    }
                    _isInitialed = true;
                }
                
                // Each frame moves speed times frame time along the normalized direction, in the
                // same space as the setup, so the object covers the direction's length over the
                // duration; for example, 3 units/s at 0.02 s per frame is 0.06 units per frame.
                // Values are re-read every frame, so a bound variable changed mid-run alters the
                // step but not the stored end point.
                if (_type == RefType.Self)
                {
                    if (_isVec)
                    {
                        _blueObj.Value.transform.Translate(_vecDirection.Value.normalized * Time.deltaTime * _moveSpeed.Value, Space.Self);
                    }
                    else
                    {
                        _blueObj.Value.transform.Translate(new Vector3(_blueFloat[0].Value, _blueFloat[1].Value, _blueFloat[2].Value).normalized * Time.deltaTime * _moveSpeed.Value, Space.Self);
                    }
                }
                else if (_type == RefType.World)
                {
                    if (_isVec)
                    {
                        _blueObj.Value.transform.Translate(_vecDirection.Value.normalized * Time.deltaTime * _moveSpeed.Value, Space.World);
                    }
                    else
                    {
                        _blueObj.Value.transform.Translate(new Vector3(_blueFloat[0].Value, _blueFloat[1].Value, _blueFloat[2].Value).normalized * Time.deltaTime * _moveSpeed.Value, Space.World);
                    }
                }
                else
                {
                    if (_isVec)
                    {
                        _blueObj.Value.transform.Translate(_vecDirection.Value.normalized * Time.deltaTime * _moveSpeed.Value, _referenceOBJ.Value.transform);
                    }
                    else
                    {
                        _blueObj.Value.transform.Translate(new Vector3(_blueFloat[0].Value, _blueFloat[1].Value, _blueFloat[2].Value).normalized * Time.deltaTime * _moveSpeed.Value, _referenceOBJ.Value.transform);
                    }
                }
                // The last frame usually runs past the duration by part of a frame; PostProcess
                // then sets the exact end position.
                _currentTime+=Time.deltaTime;
                if(_currentTime>= _stantardTime)
                {
                    this.PostProcess();
                }
            }
        }
        /// <summary>
        /// Resets the flags and timer, snaps to the stored local end position and sets the state
        /// variable to false. Rotation is left as it is, since the object is only translated.
        /// </summary>
        public void PostProcess()
        {
            _switch = false;
            _isInitialed = false;
            _currentTime = 0f;
            _blueObj.Value.transform.localPosition = EndPos;
            this.StateVar.SetValue(false);
        }
        /// <summary>
        /// ParaParser
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            // Expects four arguments: object, direction, speed and reference frame.
            if (para_array.Length != 4)
            {
                Debug.LogError("Simple_Move|一代平台直线运动 响应需要4个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
                /********************************/
                ///第一个参数，物体，应为gameobject类型转变为BlueGameObject
                /// 有*为BlueVar变量，无*为游戏物体名称        
                if (para_array[0].StartsWith("*"))
            {
                // A '*' prefix binds a shared variable by name and keeps its reference; a wrong
                // type is caught at the cast and reported. Otherwise the text is a scene object
                // name.
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("Simple_Move|一代平台直线运动 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Simple_Move|一代平台直线运动 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            // Both paths reach this check, so an object that cannot be found is rejected before
            // the other arguments are parsed.
            if (_blueObj.Value == null)
            {
                Debug.LogError("Simple_Move|一代平台直线运动 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }

            /********************************/
            ///第二个参数，方向，应为Vector3类型，绑定为BlueVar变量
            /// 有*为BlueVar变量，无*为设置的数值       
            if ((!para_array[1].Contains(",")) && (!para_array[1].Contains("，")) && para_array[1].StartsWith("*"))
            {
                // The direction is taken as one vector variable only for a '*' name with no ASCII
                // or full-width comma. Otherwise it is split into exactly three parts, each a
                // literal float or a '*' float variable, such as "0,0,*d".
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar _iBlueVarSwitch = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    // This is an exact type comparison, so subclasses of BlueVector3 are rejected.
                    if (_iBlueVarSwitch.GetType() == typeof(BlueVector3))
                    {
                        _vecDirection=(BlueVector3)_iBlueVarSwitch;
                        _isVec = true;
                    }
                    else
                    {
                        Debug.LogError("Simple_Move|一代平台直线运动  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Simple_Move|一代平台直线运动  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _isVec = false;
                // Splitting on both comma forms accepts either input style.
                string[] tmpstrs = para_array[1].Split(',','，');
                if (tmpstrs.Length == 3)
                {
                    for(int i = 0; i < tmpstrs.Length; i++)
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
                                    Debug.LogError("Simple_Move|一代平台直线运动  响应传入参数格式错误： " + tmpstrs[i] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("Simple_Move|一代平台直线运动  响应传入参数格式错误： " + tmpstrs[i] + "，系统中没有该BlueVar变量！");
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
                                Debug.LogError("Simple_Move|一代平台直线运动  响应传入参数格式错误： " + tmpstrs[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("Simple_Move|一代平台直线运动  响应传入参数格式错误： " + para_array[1] + "，应为Vector3格式，请检查！");
                    return false;
                }
            }
            /********************************/
            ///第三个参数，速度，应为float类型，绑定为BlueVar变量
            /// 有*为BlueVar变量，无*为设置的数值             
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    try
                    {
                        _moveSpeed = (BlueFloat)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("Simple_Move|一代平台直线运动 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Simple_Move|一代平台直线运动 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A literal speed is parsed once and kept in this instance's own holder.
                try { _moveSpeed.Value = float.Parse(para_array[2]); }
                catch
                {
                    Debug.LogError("Simple_Move|一代平台直线运动 响应传入参数格式错误： " + para_array[2] + "，应为float变量，当前值填写错误！");
                    return false;
                }
            }
            /********************************/
            ///第四个参数，参考坐标系，World为世界坐标系，Self为自身坐标系，其他为指定一个gameobject坐标系
            /// 有*为BlueVar变量，无*为游戏物体名称
            if (para_array[3].ToLower() == "world")
            {
                // 'world' and 'self' match case-insensitively; any other text is taken as a
                // reference object, so an object with either name cannot serve as the reference.
                _type = RefType.World;
            }
            else if (para_array[3].ToLower() == "self")
            {
                _type = RefType.Self;
            }
            else
            {
                _type = RefType.Ref;
                // The reference object is resolved the same way as the moved object, and only when
                // neither keyword matched.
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
                            Debug.LogError("Simple_Move|一代平台直线运动 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("Simple_Move|一代平台直线运动 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    _referenceOBJ.Value = GameObjectTools.FindGameObject(para_array[3]);
                }
                if (_referenceOBJ.Value == null )
                {
                    Debug.LogError("Simple_Move|一代平台直线运动 响应中，物体" + para_array[3] + "在场景中不存在！");
                    return false;
                }
            }
                // For World and Self, no reference object is needed or checked.
                return true;
        }
    }
}
