/*
 * Drives a CharacterController as a walk-through character while a switch read from the state
 * variable is on. ParaParser takes four parameters: the target object and three speeds. Each is
 * either a literal or, with a leading asterisk, the name of a shared variable. Once all four are
 * read, ParaParser adds two SceneWanderingRotate components for middle-mouse turning, yaw on the
 * character and pitch on its first child. Each switched-on frame, Update runs FastMoveJudge on
 * grounded frames to track double presses and rebuilds the move vector from the input axes. It
 * then applies gravity, moves the controller and turns the view with Q, E, Z and X. Update uses
 * the controller that ParaParser found, so a successful ParaParser call must come first.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Factory
{
    public class Blue_Action_SceneWandering : BlueActionBehaviour
    {
        /// <summary>
        /// Copied from StateVar by Init and Active. While it is false, Update does nothing, though
        /// the added rotate components still answer the mouse through their own Update.
        /// </summary>
        private bool _switch = false;
        /// <summary>
        /// First child of the character, pitched by Z and X and by the second rotate component. It
        /// stays null when the character has no children, and then pitch control is off.
        /// </summary>
        private Transform _childTrans;

        private CharacterController _charactor;

        /// <summary>
        /// These start as private instances so that literal parameters have somewhere to write. A
        /// parameter that names a shared variable replaces the instance with that variable.
        /// </summary>
        private BlueFloat _moveSpeed = new BlueFloat();
        private BlueFloat _fastMoveSpeed = new BlueFloat();
        private BlueFloat _rotateSpeed = new BlueFloat();
        /// <summary>
        /// Launch speed in units per second set on a jump, and a downward acceleration in units per
        /// second squared. With these values a jump peaks after 15 / 40 = 0.375 seconds of unscaled
        /// time.
        /// </summary>
        private float _jumpSpeed = 15.0f;
        private float _gravaty = 40.0f;
        /// <summary>
        /// Scales the rotation speed into degrees per frame for the Q, E, Z and X keys. With a
        /// speed of 100, each held frame turns 100 * 0.01 = 1 degree, so the turn rate follows the
        /// frame rate.
        /// </summary>
        public float rate = 0.01f;
        /// <summary>
        /// Kept between frames and rebuilt only on grounded frames. In the air the last horizontal
        /// velocity is kept and only y changes under gravity.
        /// </summary>
        private Vector3 moveDirection = Vector3.zero;
        private bool _enableRotate = true;

        private bool _isFastMode = false;
        private bool _startRecording = false;
        /// <summary>
        /// Counts up while _startRecording is set, and serves two purposes. After a first key press
        /// it times the double-press window, where a second press of the same key within
        /// _douleClickTime turns fast mode on. In fast mode, after all direction keys are released,
        /// it times the idle period, where passing _cancelTime turns fast mode off.
        /// </summary>
        private float _timeRecorder = 0f;
        private float _douleClickTime = 0.2f;
        private float _cancelTime = 1.0f;
        /// <summary>
        /// Held state of each direction, set by either the letter or the arrow key, used to tell
        /// when every direction is up.
        /// </summary>
        private bool _wKeyDown = false,_sKeyDown=false,_aKeyDown=false,_dKeyDown=false;
        /// <summary>
        /// Direction of a first press that is waiting for its second press; None means nothing is
        /// pending.
        /// </summary>
        private Key _currentKey = Key.None;

        /// <summary>
        /// Added by ParaParser to the character and its child, and destroyed in OnDestroy.
        /// </summary>
        private SceneWanderingRotate _yawRotate;
        private SceneWanderingRotate _pitchRotate;

        private enum Key
        {
            W,S,A,D,None
        }


        /// <summary>
        /// Registers bool and int, the two value types that Init and Active know how to read.
        /// </summary>
        public Blue_Action_SceneWandering()
        {
            AddType(typeof(bool));
            AddType(typeof(int));
        }

        /// <summary>
        /// Destroys only the added components, not the objects they sit on, so the character keeps
        /// no mouse turning once this action is gone.
        /// </summary>
        private void OnDestroy()
        {
            if (_yawRotate != null)
            {
                Destroy(_yawRotate);
                _yawRotate = null;
            }
            if (_pitchRotate != null)
            {
                Destroy(_pitchRotate);
                _pitchRotate = null;
            }
        }

        /// <summary>
        /// Reads StateVar, not the argument. A bool is used as is; an int turns the switch on for
        /// any non-zero value, so 0 is off and 5 is on. Any other type leaves _switch unchanged.
        /// </summary>
        override public void Init(StateVariable state_variable)
        {
            if(StateVar.ExpType==typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if(StateVar.ExpType==typeof(int))
            {
                int v = (int)StateVar.GetValue();
                if(v==0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
        }

        /// <summary>
        /// Repeats Init's reading, so the switch is re-read from StateVar whenever Active is
        /// called.
        /// </summary>
        override public void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int v = (int)StateVar.GetValue();
                if (v == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }

            }

        }

        /// <summary>
        /// Expects exactly four parameters, in order: target object, normal speed, fast speed and
        /// rotation speed. The first failure logs an error and returns false. Fields set from
        /// earlier parameters are kept, and the rotate components are added only when all four
        /// succeed.
        /// </summary>
        override public bool ParaParser(string[] para_array)
        {

            if (para_array.Length != 4)
            {
                Debug.LogError("SCENE_WANDERING|场景漫游 " + " 响应参数个数错误，应该为" + (4) + "个参数！");
                return false;
            }

            // Asterisk form: the variable must exist and be a BlueGameObject whose object carries
            // a CharacterController.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    var blueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blueVar.GetType() == typeof(BlueGameObject))
                    {
                        _charactor = ((BlueGameObject)blueVar).Value.GetComponent<CharacterController>();
                        if (_charactor == null)
                        {
                            Debug.LogError("SCENE_WANDERING|场景漫游 " + " 响应传入参数格式错误： " + para_array[0] + "，该物体不具有CharacterController组件！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SCENE_WANDERING|场景漫游 " + " 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SCENE_WANDERING|场景漫游 " + " 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Literal form: the text is looked up as an object in the current scene.
                var characterObject = GameObjectTools.FindGameObject(para_array[0]);
                if (characterObject != null)
                {
                    _charactor = characterObject.GetComponent<CharacterController>();
                    if (_charactor == null)
                    {
                        Debug.LogError("SCENE_WANDERING|场景漫游 " + " 响应传入参数格式错误： " + para_array[0] + "，该物体不具有CharacterController组件！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SCENE_WANDERING|场景漫游 " + " 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }
            }


            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    var blueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    // The exact runtime type is compared, so only BlueFloat itself is accepted,
                    // not a subclass.
                    if (blueVar.GetType() == typeof(BlueFloat))
                    {
                        _moveSpeed = (BlueFloat)blueVar;

                    }
                    else
                    {
                        Debug.LogError("SCENE_WANDERING|场景漫游 " + " 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SCENE_WANDERING|场景漫游 " + " 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // Any parse exception, including one for empty text, is caught and reported as
                    // a speed that is not a float.
                    _moveSpeed.Value = float.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("SCENE_WANDERING|场景漫游 " + " 响应传入参数格式错误： " + para_array[1] + "，移动速度应为float类型！");
                    return false;
                }
            }


            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    var blueVar = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (blueVar.GetType() == typeof(BlueFloat))
                    {
                        _fastMoveSpeed = (BlueFloat)blueVar;

                    }
                    else
                    {
                        Debug.LogError("SCENE_WANDERING|场景漫游 " + " 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SCENE_WANDERING|场景漫游 " + " 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _fastMoveSpeed.Value = float.Parse(para_array[2]);
                }
                catch
                {
                    Debug.LogError("SCENE_WANDERING|场景漫游 " + " 响应传入参数格式错误： " + para_array[2] + "，快速移动速度应为float类型！");
                    return false;
                }
            }

            // This fourth value sets both the mouse sensitivity and the turning speed of the keys.
            if (para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    var blueVar = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (blueVar.GetType() == typeof(BlueFloat))
                    {
                        _rotateSpeed = (BlueFloat)blueVar;

                    }
                    else
                    {
                        Debug.LogError("SCENE_WANDERING|场景漫游 " + " 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SCENE_WANDERING|场景漫游 " + " 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _rotateSpeed.Value = float.Parse(para_array[3]);
                }
                catch
                {
                    Debug.LogError("SCENE_WANDERING|场景漫游 " + " 响应传入参数格式错误： " + para_array[3] + "，上下旋转速度应为float类型！");
                    return false;
                }
            }

            // Sensitivity is copied into the components as a float at this point. The key turning
            // in Update instead reads _rotateSpeed.Value every frame.
            _yawRotate = _charactor.gameObject.AddComponent<SceneWanderingRotate>();
            // MouseX yaws the character body about its own vertical axis.
            _yawRotate.axes = SceneWanderingRotate.RotationAxes.MouseX;
            _yawRotate.sensitivityX = _rotateSpeed.Value;
            _yawRotate.sensitivityY = _rotateSpeed.Value;

            // Pitch goes on child 0 only, so tilting the view does not tilt the controller's body.
            if (_charactor.transform.childCount > 0)
            {
                _childTrans = _charactor.transform.GetChild(0);
                _pitchRotate = _childTrans.gameObject.AddComponent<SceneWanderingRotate>();
                _pitchRotate.axes = SceneWanderingRotate.RotationAxes.MouseY;
                _pitchRotate.sensitivityX = _rotateSpeed.Value;
                _pitchRotate.sensitivityY = _rotateSpeed.Value;
            }

            return true;
        }

       
        void Update()
        {
            if (_switch)
            {
                #region 快速移动判断
                // Runs on every switched-on frame, grounded or not. Once the timer passes 1.0 s,
                // fast mode ends and any pending first press is forgotten. Example: W pressed at 0
                // s and again at 0.5 s is too late for fast mode, and just after 1.0 s _currentKey
                // goes back to None.
                if (_startRecording)
                {
                    _timeRecorder += Time.deltaTime;
                    if (_timeRecorder > _cancelTime)
                    {
                        _isFastMode = false;
                        _timeRecorder = 0f;
                        _startRecording = false;

                        _currentKey = Key.None;
                    }
                }
                #endregion

                // Input and jumping are read only on grounded frames. In the air FastMoveJudge
                // does not run, so key presses and releases made then are not seen.
                if (_charactor.isGrounded)
                {
                    #region 快速移动判断
                    FastMoveJudge();
                    #endregion

                    #region 正常移动判断
                    // Each axis ranges from -1 to 1 and the vector is not normalized. With speed 5
                    // and W plus D held, it becomes about (5, 0, 5), a length of about 7.07.
                    moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));

                    //转换成世界坐标
                    moveDirection = _charactor.transform.TransformDirection(moveDirection);

                    //快速模式移动
                    if (_isFastMode)
                        moveDirection *= _fastMoveSpeed.Value;
                    else
                        moveDirection *= _moveSpeed.Value;

                    //Jump
                    if (Input.GetButton("Jump"))
                    {
                        // GetButton is true while the key is held, so holding jump launches again
                        // each time the controller lands. The new vector above has already reset y
                        // to 0 on grounded frames.
                        moveDirection.y = _jumpSpeed;
                    }
                    #endregion
                }                

                // Skipped while time is paused, which also avoids dividing by a zero time scale.
                // Dividing deltaTime by timeScale gives unscaled time. Example: at timeScale 0.5
                // and a 0.02 s frame, deltaTime is 0.01 and 0.01 / 0.5 = 0.02, so movement and
                // gravity ignore slow motion.
                if(Time.timeScale!=0)
                {
                    // Gravity applies on grounded frames too, so each Move on the ground still
                    // pushes down into it. That contact is what lets the controller report
                    // isGrounded.
                    moveDirection.y -= _gravaty * Time.deltaTime/Time.timeScale;

                    //Move Camera  or  Player
                    _charactor.Move(moveDirection * Time.deltaTime/Time.timeScale);
                    if (_enableRotate)
                    {
                        if (Input.GetKey(KeyCode.E))        
                        {
                            // Turns in world space about the vertical, so the yaw stays level even
                            // if the body is tilted.
                            _charactor.transform.Rotate(Vector3.up * _rotateSpeed.Value * rate,Space.World);
                        }

                        if (Input.GetKey(KeyCode.Q))
                        {
                            _charactor.transform.Rotate(-Vector3.up * _rotateSpeed.Value * rate,Space.World);
                        }                       
                      
                        if (_childTrans != null)
                        {
                            if (Input.GetKey(KeyCode.Z))
                            {
                                // eulerAngles.x is reported from 0 to 360, so Z turns only while
                                // pitch is below 90 or above 275 degrees. For example, 87 passes
                                // and 200 does not.
                                if ((_childTrans.eulerAngles.x < 90f && _childTrans.eulerAngles.x >= -1.0f) || _childTrans.eulerAngles.x>275.0f)
                                {
                                    _childTrans.Rotate(Vector3.left * _rotateSpeed.Value * rate);
                                }
                            }

                            if (Input.GetKey(KeyCode.X))
                            {
                                // X uses slightly narrower limits, below 85 or above 270, so at 87
                                // Z still turns but X does not.
                                if ((_childTrans.eulerAngles.x < 85f && _childTrans.eulerAngles.x >= -1.0f) || _childTrans.eulerAngles.x>270.0f)
                                {
                                    _childTrans.Rotate(-Vector3.left * _rotateSpeed.Value * rate);
                                }
                            }

                        }
                    }
                }               
            }
        }

        /// <summary>
        /// Handles all four directions alike, each by letter or arrow key. Outside fast mode, a
        /// press of a new direction starts the window. A second press of that same direction inside
        /// 0.2 s turns fast mode on and stops the timer. A later second press does nothing, and the
        /// 1.0 s timeout in Update clears the pending press. Releasing the last held direction
        /// while in fast mode starts the 1.0 s cancel timer.
        /// </summary>
        private void FastMoveJudge()
        {
            //W键快速移动判断
            if (Input.GetKeyDown(KeyCode.W) ||Input.GetKeyDown(KeyCode.UpArrow))
            {
                if (!_isFastMode)
                {
                    if (_currentKey != Key.W)
                    {
                        _currentKey = Key.W;
                        _timeRecorder = 0f;
                        _startRecording = true;

                    }
                    else if (_currentKey == Key.W)
                    {
                        // Example: W at 0 s and again at 0.15 s gives 0.15 <= 0.2, so fast mode
                        // turns on. _currentKey stays W until the cancel timer runs out.
                        if (_timeRecorder <= _douleClickTime)
                        {
                            _isFastMode = true;
                            _startRecording = false;
                            _timeRecorder = 0f;
                        }
                    }
                }
                else
                {
                    // Any direction press in fast mode stops a running cancel countdown, so fast
                    // mode survives a short release.
                    _timeRecorder = 0f;
                    _startRecording = false;
                }

                _wKeyDown = true;
            }

            if (Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow))
            {
                _wKeyDown = false;

                // Fast mode is kept while any other direction is still held; only the last release
                // starts the countdown.
                if (_isFastMode && !_wKeyDown && !_sKeyDown && !_aKeyDown && !_dKeyDown)
                {
                    _timeRecorder = 0f;
                    _startRecording = true;
                }
            }

            //S键快速移动判断
            if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
            {
                // Same double-press rule as W, tracked with Key.S.
                if (!_isFastMode)
                {
                    if (_currentKey != Key.S)
                    {
                        _currentKey = Key.S;
                        _timeRecorder = 0f;
                        _startRecording = true;

                    }
                    else if (_currentKey == Key.S)
                    {
                        if (_timeRecorder <= _douleClickTime)
                        {
                            _isFastMode = true;
                            _startRecording = false;
                            _timeRecorder = 0f;
                        }
                    }
                }
                else
                {
                    _timeRecorder = 0f;
                    _startRecording = false;
                }

                _sKeyDown = true;
            }

            if (Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow))
            {
                _sKeyDown = false;

                if (_isFastMode && !_wKeyDown && !_sKeyDown && !_aKeyDown && !_dKeyDown)
                {
                    _timeRecorder = 0f;
                    _startRecording = true;
                }
            }

            //A键快速移动判断
            if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
            {
                // Same double-press rule as W, tracked with Key.A.
                if (!_isFastMode)
                {
                    if (_currentKey != Key.A)
                    {
                        _currentKey = Key.A;
                        _timeRecorder = 0f;
                        _startRecording = true;

                    }
                    else if (_currentKey == Key.A)
                    {
                        if (_timeRecorder <= _douleClickTime)
                        {
                            _isFastMode = true;
                            _startRecording = false;
                            _timeRecorder = 0f;
                        }
                    }
                }
                else
                {
                    _timeRecorder = 0f;
                    _startRecording = false;
                }
                _aKeyDown = true;
            }

            if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow))
            {
                _aKeyDown = false;

                if (_isFastMode && !_wKeyDown && !_sKeyDown && !_aKeyDown && !_dKeyDown)
                {
                    _timeRecorder = 0f;
                    _startRecording = true;
                }
            }

            //D键快速移动判断
            if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
            {
                // Same double-press rule as W, tracked with Key.D.
                if (!_isFastMode)
                {
                    if (_currentKey != Key.D)
                    {
                        _currentKey = Key.D;
                        _timeRecorder = 0f;
                        _startRecording = true;

                    }
                    else if (_currentKey == Key.D)
                    {
                        if (_timeRecorder <= _douleClickTime)
                        {
                            _isFastMode = true;
                            _startRecording = false;
                            _timeRecorder = 0f;
                        }
                    }
                }
                else
                {
                    _timeRecorder = 0f;
                    _startRecording = false;
                }

                _dKeyDown = true;
            }

            if (Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow))
            {
                _dKeyDown = false;

                // Once all four directions are up, fast mode has 1.0 s for a new press before
                // Update turns it off.
                if (_isFastMode && !_wKeyDown && !_sKeyDown && !_aKeyDown && !_dKeyDown)
                {
                    _timeRecorder = 0f;
                    _startRecording = true;
                }

            }
        }
    }
}
