/*
 * Three script actions sample the mouse and write the result into shared variables that the script
 * names by parameter. Each works in the same order: ParaParser binds the action to variables that
 * already exist, then Init and Active turn the state variable into an on/off switch. The work
 * itself happens in OnUpdate for the two Y-position actions and in RayCast for the pick action.
 * The two Y actions differ only in where they measure from: one counts down from the top edge, the
 * other reports Unity's raw bottom-up value. The pick action casts a ray from a named camera
 * through the cursor and fills each of its four outputs that was not given as none.
 */
using System;
using Blueprint.framework.impl;
using Blueprint.framework.api;
using UnityEngine;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 获取鼠标Y轴坐标
    /// </summary>
    public class Blue_Action_GET_MOUSE_Y : BlueActionBehaviour
    {
        /// <summary>
        /// On/off state taken from the state variable; OnUpdate writes only while it is true.
        /// </summary>
        private bool _switch = false;
        /// <summary>
        /// Placeholder that ParaParser replaces with the shared variable; until then, writes land
        /// in this private instance, which nothing else reads.
        /// </summary>
        BlueFloat _blueFloat = new BlueFloat();

        public Blue_Action_GET_MOUSE_Y()
        {
            // Declares int and bool through AddType, the same two ExpType cases that Init and
            // Active handle.
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        /// <summary>
        /// Turns the state variable into the switch: a bool is used as is, and an int counts as on
        /// for any non-zero value (0 is off, 1 or -3 is on). Any other ExpType leaves _switch as it
        /// was. When the switch is on, the mouse is sampled once at once instead of waiting for the
        /// next update.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                // The cast unboxes the stored value, so it depends on GetValue returning the type
                // that ExpType reports.
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                if ((int)StateVar.GetValue()==0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }

            if(_switch)
            {
                OnUpdate();
            }

        }

        /// <summary>
        /// Expects exactly one argument of the form *name, where name is a variable already created
        /// as a BlueFloat; for example "*mouseY" looks up "mouseY". Every failure logs an error and
        /// returns false without changing the bound variable.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length!=1)
            {
                Debug.LogError("GET_MOUSE_Y|获取Y轴坐标 响应参数个数错误，应该为1个参数！");
                return false;
            }
            else
            {
                if (para_array[0].StartsWith("*"))
                {
                    // Substring(1) strips the leading star, so the lookup uses the bare variable
                    // name.
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        IBlueVar t1 = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        // The check compares exact runtime types, so a type derived from BlueFloat
                        // is rejected as well.
                        if (t1.GetType()==typeof(BlueFloat))
                        {
                            _blueFloat = (BlueFloat)t1;
                        }
                        else
                        {
                            Debug.LogError("GET_MOUSE_Y|获取Y轴坐标  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("GET_MOUSE_Y|获取Y轴坐标  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_MOUSE_Y|获取Y轴坐标  响应传入参数格式错误： " + para_array[0] + "，应为BlueFloat变量，请检查！");
                    return false;
                }
            }
            // Returns true only on the one path where the shared BlueFloat was bound.
            return true;
        }

        /// <summary>
        /// Reads the switch again with the same rules as Init but takes no sample here; the next
        /// OnUpdate writes the value.
        /// </summary>
        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                if ((int)StateVar.GetValue() == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
        }

        public override void OnUpdate()
        {
            if (_switch)
            {
                // Unity measures mousePosition.y upward from the bottom edge, so subtracting it
                // from Screen.height gives the distance from the top: on a 1080-pixel-high screen,
                // a cursor at y = 200 yields 880.
                _blueFloat.Value =  Screen.height-Input.mousePosition.y;
            }
        }

    }


    /// <summary>
    /// 获取鼠标INPUT的Y轴坐标
    /// </summary>
    public class Blue_Action_GET_MOUSE_Y_INPUT : BlueActionBehaviour
    {
        private bool _switch = false;
        BlueFloat _blueFloat = new BlueFloat();

        public Blue_Action_GET_MOUSE_Y_INPUT()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        /// <summary>
        /// Same switch rules as the first action; when on, the value is written at once through
        /// OnUpdate.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                if ((int)StateVar.GetValue() == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }

            if (_switch)
            {
                OnUpdate();
            }

        }

        /// <summary>
        /// Same single *name argument and exact BlueFloat check as the first action; only the log
        /// prefix differs.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 1)
            {
                Debug.LogError("GET_MOUSE_Y_INPUT|获取Y轴坐标INPUT 响应参数个数错误，应该为1个参数！");
                return false;
            }
            else
            {
                if (para_array[0].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        IBlueVar t1 = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        if (t1.GetType() == typeof(BlueFloat))
                        {
                            _blueFloat = (BlueFloat)t1;
                        }
                        else
                        {
                            Debug.LogError("GET_MOUSE_Y_INPUT|获取Y轴坐标INPUT  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("GET_MOUSE_Y_INPUT|获取Y轴坐标INPUT  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_MOUSE_Y_INPUT|获取Y轴坐标INPUT  响应传入参数格式错误： " + para_array[0] + "，应为BlueFloat变量，请检查！");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the switch again without sampling; OnUpdate picks up the change on its next call.
        /// </summary>
        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                if ((int)StateVar.GetValue() == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
        }

        public override void OnUpdate()
        {
            if (_switch)
            {
                // Raw bottom-up value with no flip: on a 1080-pixel screen a cursor at y = 200
                // stores 200, where the first action would store 880.
                _blueFloat.Value = Input.mousePosition.y;
            }
        }

    }


    /// <summary>
    /// 鼠标射线点选物体
    /// </summary>
    public class Blue_Action_MOUSE_PICK : BlueActionBehaviour
    {
        private bool _switch = false;
        BlueBool _blueBool = new BlueBool();
        BlueGameObject _blueGameObject = new BlueGameObject();
        BlueVector3 _blueVector3 = new BlueVector3();
        BlueFloat _blueFloat = new BlueFloat();

        /// <summary>
        /// Each flag records whether its output was bound in ParaParser. RayCast writes only the
        /// outputs whose flag is true, so an output given as none is never touched.
        /// </summary>
        bool _isBool = false;
        bool _isGameObject =false;
        bool _isVector3 = false;
        bool _isFloat = false;

        /// <summary>
        /// Camera whose view the ray is cast through; only ParaParser sets it.
        /// </summary>
        Camera _camera;

        public Blue_Action_MOUSE_PICK()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        /// <summary>
        /// Same switch conversion as the Y actions; when on, one pick is made at once.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                if ((int)StateVar.GetValue() == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }

            if (_switch)
            {
                RayCast();
            }

        }

        /// <summary>
        /// Takes five arguments in a fixed order: hit flag, hit object, hit point, hit distance,
        /// and the name of the camera object. Each of the first four is either *name of an existing
        /// variable of the exact matching type, or none/null to leave that output off. Checking
        /// stops at the first bad argument, which logs and returns false. Flags set by earlier
        /// arguments in the same call stay set.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 5)
            {
                Debug.LogError("MOUSE_PICK|鼠标点选 响应参数个数错误，应该为5个参数！");
                return false;
            }
            else
            {
                //BlueBool
                if (para_array[0].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        IBlueVar t1 = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        if (t1.GetType() == typeof(BlueBool))
                        {
                            _blueBool = (BlueBool)t1;
                            _isBool = true;
                        }
                        else
                        {
                            Debug.LogError("MOUSE_PICK|鼠标点选  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Bool类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("MOUSE_PICK|鼠标点选  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else if (para_array[0].ToLower()=="none"||para_array[0].ToLower()=="null")
                {
                    _isBool = false;
                }
                else
                {
                    Debug.LogError("MOUSE_PICK|鼠标点选  响应传入参数格式错误： " + para_array[0] + "，应为BlueBool变量或者None，请检查！");
                    return false;
                }

                //BlueGameObject
                if (para_array[1].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                    {
                        IBlueVar t1 = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        if (t1.GetType() == typeof(BlueGameObject))
                        {
                            _blueGameObject = (BlueGameObject)t1;
                            _isGameObject = true;
                        }
                        else
                        {
                            Debug.LogError("MOUSE_PICK|鼠标点选  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是GameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("MOUSE_PICK|鼠标点选  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else if (para_array[1].ToLower() == "none" || para_array[1].ToLower() == "null")
                {
                    _isGameObject = false;
                }
                else
                {
                    Debug.LogError("MOUSE_PICK|鼠标点选  响应传入参数格式错误： " + para_array[1] + "，应为BlueGameObject变量或者None，请检查！");
                    return false;
                }


                //BlueVector3
                if (para_array[2].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                    {
                        IBlueVar t1 = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                        if (t1.GetType() == typeof(BlueVector3))
                        {
                            _blueVector3 = (BlueVector3)t1;
                            _isVector3 = true;
                        }
                        else
                        {
                            Debug.LogError("MOUSE_PICK|鼠标点选  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Vector3类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("MOUSE_PICK|鼠标点选  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else if (para_array[2].ToLower() == "none" || para_array[2].ToLower() == "null")
                {
                    _isVector3 = false;
                }
                else
                {
                    Debug.LogError("MOUSE_PICK|鼠标点选  响应传入参数格式错误： " + para_array[2] + "，应为BlueVector3变量或者None，请检查！");
                    return false;
                }

                //BlueFloat
                if (para_array[3].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                    {
                        IBlueVar t1 = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                        if (t1.GetType() == typeof(BlueFloat))
                        {
                            _blueFloat = (BlueFloat)t1;
                            _isFloat = true;
                        }
                        else
                        {
                            Debug.LogError("MOUSE_PICK|鼠标点选  响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Float类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("MOUSE_PICK|鼠标点选  响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else if (para_array[3].ToLower() == "none" || para_array[3].ToLower() == "null")
                {
                    _isFloat = false;
                }
                else
                {
                    Debug.LogError("MOUSE_PICK|鼠标点选  响应传入参数格式错误： " + para_array[3] + "，应为BlueFloat变量或者None，请检查！");
                    return false;
                }




                // The fifth argument is an object name, not a variable; that object must exist and
                // carry a Camera component.
                GameObject t2 = GameObjectTools.FindGameObject(para_array[4]);
                // Unity's bool conversion on a GameObject is false both for null and for a
                // destroyed object.
                if(t2)
                {
                    _camera = t2.GetComponent<Camera>();
                    if (!_camera)
                    {
                        Debug.LogError("MOUSE_PICK|鼠标点选  响应传入参数格式错误： " + para_array[4] + "，该物体没有Camera摄像机组件，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("MOUSE_PICK|鼠标点选  响应传入参数格式错误： " + para_array[4] + "，该物体不存在，请检查！");
                    return false;
                }

            }
            return true;
        }

        /// <summary>
        /// Unlike the Y actions, Active here also makes the pick at once when switched on. This
        /// class defines no OnUpdate, so picks happen only in Init and Active.
        /// </summary>
        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                if ((int)StateVar.GetValue() == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }

            if (_switch)
            {
                RayCast();
            }
        }

        /// <summary>
        /// Builds a ray from the camera through the cursor and tests it against colliders with
        /// Physics.Raycast's default infinite range and default layer mask. If nothing is hit, only
        /// the hit flag is written (false); the other outputs keep their previous values.
        /// </summary>
        private void RayCast()
        {
            // ScreenPointToRay takes pixel coordinates with the origin at the bottom left, the
            // same as mousePosition, so no flip is needed here.
            Ray t1 = _camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit t2;
            if (Physics.Raycast(t1, out t2))
            {
                if (_isBool)
                {
                    // True when the hit carries a collider.
                    _blueBool.Value = (t2.collider!=null);
                }
                if (_isFloat)
                {
                    if (t2.collider!=null)
                    {
                        // Distance from the ray's origin to the hit point, in world units.
                        _blueFloat.Value = t2.distance;
                    }
                    else
                    {
                        _blueFloat.Value = 0f;
                    }
                }
                if (_isGameObject)
                {
                    if (t2.collider != null)
                    {
                        // Stores the GameObject that owns the hit collider, which may be a child
                        // of a larger object.
                        _blueGameObject.Value = t2.collider.gameObject;
                    }
                    else
                    {
                        _blueGameObject.Value = null;
                    }
                }
                if (_isVector3)
                {
                    if (t2.collider != null)
                    {
                        // World-space point where the ray met the collider's surface.
                        _blueVector3.Value = t2.point;
                    }
                    else
                    {
                        _blueVector3.Value = Vector3.zero;
                    }
                }

            }
            else if (_isBool)
            {
                _blueBool.Value = false;
            }
        }

    }



}
