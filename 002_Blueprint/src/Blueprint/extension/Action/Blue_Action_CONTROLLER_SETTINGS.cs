/*
 * Pushes size, slope, step and collision settings onto a CharacterController. ParaParser reads
 * seven entries: the target, then radius, height, center, slope limit, step offset and collision
 * detection. Each setting may be none or null to leave that property alone, a *name bound to a
 * registered variable, or a literal. _hasToSet records which of the six settings are written, and
 * OnUpdate assigns them every time it runs while _switch is on. Init applies the settings once
 * immediately if the state starts on; Active only updates the switch.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_CONTROLLER_SETTINGS : BlueActionBehaviour
    {
        /// <summary>
        /// Gate for OnUpdate. An int state maps 0 to off and anything else to on; other state types
        /// keep the last value.
        /// </summary>
        bool _switch;
        CharacterController _characterController;
        /// <summary>
        /// Each setting field starts as its own instance for literal values and is replaced by the
        /// registered variable when the entry uses *name. OnUpdate reads its Value at apply time,
        /// not at parse time.
        /// </summary>
        BlueFloat _radius = new BlueFloat();
        BlueFloat _height = new BlueFloat();
        BlueFloat _slopeLimit = new BlueFloat();
        BlueFloat _stepOffset = new BlueFloat();
        BlueBool _detectCollisions = new BlueBool();
        /// <summary>
        /// Holds the center offset, the only setting given as a vector.
        /// </summary>
        BlueVector3 _blueVector3 = new BlueVector3();

        /// <summary>
        /// One flag per setting, in the order radius, height, center, slope limit, step offset,
        /// detect collisions. Indices 0 to 5 match para_array entries 1 to 6. All flags start
        /// false, so a property is never written unless its entry was parsed.
        /// </summary>
        bool[] _hasToSet = new bool[6];

        /// <summary>
        /// Accepts int and bool states, the two cases decoded in Init and Active.
        /// </summary>
        public Blue_Action_CONTROLLER_SETTINGS()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int thisValue = (int)StateVar.GetValue();
                if (thisValue == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }

            // Starting switched on applies the settings at once rather than waiting for the first
            // update.
            if(_switch)
            {
                OnUpdate();
            }
        }

        /// <summary>
        /// Parses left to right, logs the first bad entry and returns false. Flags and values set
        /// by earlier entries remain as they were set.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 7)
            {
                Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应参数个数错误，应该为7个参数！");
                return false;
            }

            // *name must be a registered GameObject variable; plain text is searched for in the
            // scene. Either way the object must have a CharacterController.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {

                    IBlueVar thisBlueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (thisBlueVar.GetType() == typeof(BlueGameObject))
                    {
                        _characterController = ((BlueGameObject)thisBlueVar).Value.GetComponent<CharacterController>();
                        if (!_characterController)
                        {
                            Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应传入参数格式错误： " + para_array[0] + "，该物体不具有CharacterController组件！");
                            return false;
                        }

                    }
                    else
                    {
                        Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }

                }
                else
                {
                    Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }



            }
            else
            {
                GameObject thisObj = GameObjectTools.FindGameObject(para_array[0]);
                if (thisObj)
                {
                    _characterController = thisObj.GetComponent<CharacterController>();
                    if (!_characterController)
                    {
                        Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应传入参数格式错误： " + para_array[0] + "，该物体不具有CharacterController组件！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }
            }



         


            // none or null in any letter case skips the radius. The comparison is on the whole
            // text, so " none" with a leading space goes on to float.Parse and fails.
            if (para_array[1].ToLower()=="none" || para_array[1].ToLower()=="null")
            {
                _hasToSet[0] = false;
            }else if (para_array[1].StartsWith("*"))
            {
                // The flag is set before the lookup, but any lookup failure returns false, so the
                // parse as a whole is rejected.
                _hasToSet[0] = true;

                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar thisBlueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (thisBlueVar.GetType() == typeof(BlueFloat))
                    {
                        // Uses the registered variable in place of the default instance, and
                        // OnUpdate reads its Value each time it runs.
                        _radius = (BlueFloat)thisBlueVar;
                    }
                    else
                    {
                        Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应，半径参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }

                }
                else
                {
                    Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应，半径参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else
            {
                _hasToSet[0] = true;
                try
                {
                    // Literal values are written into the field's own instance with float.Parse,
                    // which follows the current culture and throws on empty or non-numeric text.
                    // The catch turns that into a logged failure.
                    _radius.Value =float.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应，半径参数格式错误： " + para_array[1] + "，应为Float变量，请检查！");
                    return false;
                }
            }



            // Height takes the same three forms as radius: none or null to skip, *name for a float
            // variable, or a literal such as 2 or 1.8.
            if (para_array[2].ToLower() == "none" || para_array[2].ToLower() == "null")
            {

                _hasToSet[1] = false;
            }
            else if (para_array[2].StartsWith("*"))
            {

                _hasToSet[1] = true;
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar thisBlueVar = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (thisBlueVar.GetType() == typeof(BlueFloat))
                    {
                        _height = (BlueFloat)thisBlueVar;
                    }
                    else
                    {
                        Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应，高度参数格式错误： " + para_array[2] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }

                }
                else
                {
                    Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应，高度参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else
            {
                _hasToSet[1] = true;
                try
                {
                    _height.Value = float.Parse(para_array[2]);
                }
                catch
                {
                    Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应，高度参数格式错误： " + para_array[2] + "，应为Float变量，请检查！");
                    return false;
                }
            }





            // The center accepts either a Vector3 variable or three literal parts. There is no
            // *name form for a single component here.
            if (para_array[3].ToLower() == "none" || para_array[3].ToLower() == "null")
            {
                _hasToSet[2] = false;
            }
            else if (para_array[3].StartsWith("*"))
            {

                _hasToSet[2] = true;
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    IBlueVar thisBlueVar = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (thisBlueVar.GetType() == typeof(BlueVector3))
                    {
                        _blueVector3 = (BlueVector3)thisBlueVar;
                    }
                    else
                    {
                        Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应，碰撞体参数格式错误： " + para_array[3] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }

                }
                else
                {
                    Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应，碰撞体参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else
            {
                _hasToSet[2] = true;
                // Splits on ASCII and full-width commas, so 0,1,0 gives (0, 1, 0), while two or
                // four parts fail the count check.
                string[] thisVec3 = para_array[3].Split(new char[] { ',', '，' });
                if (thisVec3.Length == 3)
                {
                    try
                    {
                        // All three parts are parsed in one expression, so a single bad part, such
                        // as the x in 0,x,0, rejects the whole center.
                        _blueVector3.Value=new Vector3(float.Parse(thisVec3[0]), float.Parse(thisVec3[1]), float.Parse(thisVec3[2]));
                    }
                    catch
                    {
                        Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应，碰撞体参数格式错误： " + para_array[3] + "，应为Vector3格式，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应，碰撞体参数格式错误： " + para_array[3] + "，应为Vector3格式，请检查！");
                    return false;
                }

            }




            // Slope limit follows the same float rules, and the value is passed to slopeLimit
            // without any range check in this code.
            if (para_array[4].ToLower() == "none" || para_array[4].ToLower() == "null")
            {
                _hasToSet[3] = false;
            }
            else if (para_array[4].StartsWith("*"))
            {

                _hasToSet[3] = true;
                if (BlueVarManager.IsCreated(para_array[4].Substring(1)))
                {
                    IBlueVar thisBlueVar = BlueVarManager.GetBlueVar(para_array[4].Substring(1));
                    if (thisBlueVar.GetType() == typeof(BlueFloat))
                    {
                        _slopeLimit = (BlueFloat)thisBlueVar;
                    }
                    else
                    {
                        Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应，坡度参数格式错误： " + para_array[4] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }

                }
                else
                {
                    Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应，坡度参数格式错误： " + para_array[4] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else
            {
                _hasToSet[3] = true;
                try
                {
                    _slopeLimit.Value = float.Parse(para_array[4]);
                }
                catch
                {
                    Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应，坡度参数格式错误： " + para_array[4] + "，应为Float变量，请检查！");
                    return false;
                }
            }






            // Step offset uses the same float rules and is likewise assigned unchanged.
            if (para_array[5].ToLower() == "none" || para_array[5].ToLower() == "null")
            {
                _hasToSet[4] = false;
            }
            else if (para_array[5].StartsWith("*"))
            {

                _hasToSet[4] = true;
                if (BlueVarManager.IsCreated(para_array[5].Substring(1)))
                {
                    IBlueVar thisBlueVar = BlueVarManager.GetBlueVar(para_array[5].Substring(1));
                    if (thisBlueVar.GetType() == typeof(BlueFloat))
                    {
                        _stepOffset = (BlueFloat)thisBlueVar;
                    }
                    else
                    {
                        Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应，台阶偏移量参数格式错误： " + para_array[5] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }

                }
                else
                {
                    Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应，台阶偏移量参数格式错误： " + para_array[5] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else
            {
                _hasToSet[4] = true;
                try
                {
                    _stepOffset.Value = float.Parse(para_array[5]);
                }
                catch
                {
                    Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应，台阶偏移量参数格式错误： " + para_array[5] + "，应为Float变量，请检查！");
                    return false;
                }
            }



            // Collision detection takes none or null, a *name Bool variable, or a literal.
            if (para_array[6].ToLower() == "none" || para_array[6].ToLower() == "null")
            {
                _hasToSet[5] = false;
            }
            else if (para_array[6].StartsWith("*"))
            {

                _hasToSet[5] = true;
                if (BlueVarManager.IsCreated(para_array[6].Substring(1)))
                {
                    IBlueVar thisBlueVar = BlueVarManager.GetBlueVar(para_array[6].Substring(1));
                    if (thisBlueVar.GetType() == typeof(BlueBool))
                    {
                        _detectCollisions = (BlueBool)thisBlueVar;
                    }
                    else
                    {
                        Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应，碰撞参数格式错误： " + para_array[6] + "，该BlueVar变量不是Bool类型！");
                        return false;
                    }

                }
                else
                {
                    Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应，碰撞参数格式错误： " + para_array[6] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else
            {
                _hasToSet[5] = true;
                try
                {
                    // bool.Parse accepts true or false in any letter case, with surrounding
                    // whitespace allowed. It throws on 1, 0 or yes, and the catch reports that as
                    // an error.
                    _detectCollisions.Value = bool.Parse(para_array[6]);
                }
                catch
                {
                    Debug.LogError("CONTROLLER_SETTINGS|角色控制器设置 响应，碰撞参数格式错误： " + para_array[6] + "，应为bool变量，请检查！");
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Only refreshes _switch. The settings are written by OnUpdate, so turning the state on
        /// takes effect at the next update.
        /// </summary>
        public override void Active()
        {

            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int thisValue = (int)StateVar.GetValue();
                if (thisValue == 0)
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
        /// While switched on, writes every flagged setting on each call, so a value changed on the
        /// controller elsewhere is overwritten again. Example: radius 0.5 with height none sets the
        /// radius to 0.5 on every update and leaves the height as it is.
        /// </summary>
        public override void OnUpdate()
        {
            if(_switch)
            {
                if (_hasToSet[0])
                {
                    _characterController.radius = _radius.Value;
                }

                if (_hasToSet[1])
                {
                    _characterController.height = _height.Value;
                }

                if(_hasToSet[2])
                {
                    // The vector is assigned unchanged as the capsule's offset in the controller's
                    // local space.
                    _characterController.center = _blueVector3.Value;
                }

                if(_hasToSet[3])
                {
                    _characterController.slopeLimit = _slopeLimit.Value;
                }

                if (_hasToSet[4])
                {
                    _characterController.stepOffset = _stepOffset.Value;
                }

                if (_hasToSet[5])
                {
                    _characterController.detectCollisions = _detectCollisions.Value;
                }
            }
        }
    }




  
}
