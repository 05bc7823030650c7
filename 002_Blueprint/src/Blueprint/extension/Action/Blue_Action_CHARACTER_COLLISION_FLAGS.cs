/*
 * Mirrors a CharacterController's contact state into up to five shared BlueBool variables on each
 * update. ParaParser runs first. It resolves the controller from the first of six parameters and
 * binds each remaining parameter either to a named shared variable or to nothing, recording the
 * choice in _isRestore. Init and Active turn the action's state value into the _switch on/off
 * flag. While _switch is set, OnUpdate copies isGrounded and tests on collisionFlags into the
 * bound variables. OnUpdate dereferences _characterController, so ParaParser must have succeeded
 * before any update runs.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System;

namespace Blueprint.extension.Action
{
    public class Blue_Action_CHARACTER_COLLISION_FLAGS : BlueActionBehaviour
    {
        /// <summary>
        /// On/off flag taken from the action's state value. While it is false, OnUpdate writes
        /// nothing and the bound variables keep their last values.
        /// </summary>
        private bool _switch = false;

        private CharacterController _characterController;
        /// <summary>
        /// These private placeholder instances keep the five outputs from ever being null.
        /// ParaParser swaps in the shared variable when a parameter names one, and only then does
        /// OnUpdate write to that output.
        /// </summary>
        private BlueBool _isGrounded = new BlueBool();
        private BlueBool _none = new BlueBool();
        private BlueBool _sides = new BlueBool();
        private BlueBool _above = new BlueBool();
        private BlueBool _below = new BlueBool();
        /// <summary>
        /// One entry per output, in parameter order: grounded, none, sides, above, below. An entry
        /// is true only when its parameter named a shared BlueBool. A false entry, whether left at
        /// the default or set after 'none'/'null', makes OnUpdate skip that output.
        /// </summary>
        private bool[] _isRestore = new bool[5];
        public Blue_Action_CHARACTER_COLLISION_FLAGS()
        {
            // Registers int and bool with AddType; Init and Active interpret only these two kinds
            // of state value.
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            // A bool state is used as is. An int state maps 0 to off and any other value, such as
            // 1 or -3, to on. Any other type leaves _switch at its prior value.
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
                {
                    this._switch = false;
                }
                else
                {
                    this._switch = true;
                }
            }
            // When the action is switched on at init, the controller is sampled once right away
            // instead of waiting for the first update.
            if (_switch)
            {
                OnUpdate();
            }

        }

        /// <summary>
        /// Expects exactly six parameters: the character, then the grounded, none, sides, above and
        /// below outputs. Validation stops at the first bad parameter and returns false, so outputs
        /// parsed before it stay bound.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 6)
            {
                Debug.LogError("CHARACTER_COLLISION_FLAGS|获取碰撞标识 响应参数个数错误，应该为6个参数！");
                return false;
            }

            //获取GameObject
            if (para_array[0].StartsWith("*"))
            {
                // A leading '*' means the rest of the string names a shared variable. That
                // variable must already exist in BlueVarManager and must be exactly a
                // BlueGameObject, because the GetType comparison rejects derived types.
                IBlueVar blue_var;

                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    blue_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blue_var.GetType() == typeof(BlueGameObject))
                    {
                        _characterController = ((BlueGameObject)blue_var).Value.GetComponent<CharacterController>();
                        // Unity's overloaded bool conversion treats a missing or destroyed
                        // component as false, so this check catches objects with no
                        // CharacterController.
                        if (!_characterController)
                        {
                            Debug.LogError("CHARACTER_COLLISION_FLAGS|获取碰撞标识 响应传入参数格式错误： " + para_array[0] + "，该物体不具有CharacterController组件！");
                            return false;
                        }

                    }
                    else
                    {
                        Debug.LogError("CHARACTER_COLLISION_FLAGS|获取碰撞标识 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CHARACTER_COLLISION_FLAGS|获取碰撞标识 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else
            {
                // Without '*', the parameter is treated as an object name and looked up through
                // GameObjectTools.
                GameObject hit_gameobj = GameObjectTools.FindGameObject(para_array[0]);
                if (hit_gameobj)
                {
                    _characterController = hit_gameobj.GetComponent<CharacterController>();
                    if (!_characterController)
                    {
                        Debug.LogError("CHARACTER_COLLISION_FLAGS|获取碰撞标识 响应传入参数格式错误： " + para_array[0] + "，该物体不具有CharacterController组件！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CHARACTER_COLLISION_FLAGS|获取碰撞标识 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }

            }

            //获取是够触地
            if (para_array[1].StartsWith("*"))
            {
                // Each output parameter takes one of three forms. '*name' binds the named shared
                // BlueBool, 'none' or 'null' in any letter case leaves the output unbound, and
                // anything else fails parsing. For example, 'NULL' is accepted while 'false' is
                // rejected.
                IBlueVar blue_var;

                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    blue_var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (blue_var.GetType() == typeof(BlueBool))
                    {
                        // Replaces the placeholder with the shared instance, so writes in OnUpdate
                        // become visible to every other action holding the same variable.
                        this._isGrounded = (BlueBool)blue_var;
                        _isRestore[0] = true;
                    }
                    else
                    {
                        Debug.LogError("CHARACTER_COLLISION_FLAGS|获取碰撞标识 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Bool类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CHARACTER_COLLISION_FLAGS|获取碰撞标识 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else if (para_array[1].ToLower() == "none" || para_array[1].ToLower() == "null")
            {
                // Setting false explicitly matters if ParaParser runs again on the same action,
                // because an earlier '*' parse may have left this entry true.
                _isRestore[0] = false;
            }
            else
            {
                Debug.LogError("CHARACTER_COLLISION_FLAGS|获取碰撞标识 响应传入参数格式错误： " + para_array[1] + "，应为BlueBool变量或者None，请检查！");
                return false;
            }

            //碰撞体不碰撞到任何其他物体
            if (para_array[2].StartsWith("*"))
            {
                IBlueVar blue_var;

                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    blue_var = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (blue_var.GetType() == typeof(BlueBool))
                    {
                        this._none = (BlueBool)blue_var;
                        _isRestore[1] = true;
                    }
                    else
                    {
                        Debug.LogError("CHARACTER_COLLISION_FLAGS|获取碰撞标识 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Bool类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CHARACTER_COLLISION_FLAGS|获取碰撞标识 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else if (para_array[2].ToLower() == "none" || para_array[2].ToLower() == "null")
            {
                _isRestore[1] = false;
            }
            else
            {
                Debug.LogError("CHARACTER_COLLISION_FLAGS|获取碰撞标识 响应传入参数格式错误： " + para_array[2] + "，应为BlueBool变量或者None，请检查！");
                return false;
            }

            //碰撞体与环境碰撞（例如与墙壁等碰撞）
            if (para_array[3].StartsWith("*"))
            {
                IBlueVar blue_var;

                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    blue_var = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (blue_var.GetType() == typeof(BlueBool))
                    {
                        this._sides = (BlueBool)blue_var;
                        _isRestore[2] = true;
                    }
                    else
                    {
                        Debug.LogError("CHARACTER_COLLISION_FLAGS|获取碰撞标识 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Bool类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CHARACTER_COLLISION_FLAGS|获取碰撞标识 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else if (para_array[3].ToLower() == "none" || para_array[3].ToLower() == "null")
            {
                _isRestore[2] = false;
            }
            else
            {
                Debug.LogError("CHARACTER_COLLISION_FLAGS|获取碰撞标识 响应传入参数格式错误： " + para_array[3] + "，应为BlueBool变量或者None，请检查！");
                return false;
            }

            //碰撞体上方与其他物体碰撞（例如头顶碰到障碍物）
            if (para_array[4].StartsWith("*"))
            {
                IBlueVar blue_var;

                if (BlueVarManager.IsCreated(para_array[4].Substring(1)))
                {
                    blue_var = BlueVarManager.GetBlueVar(para_array[4].Substring(1));
                    if (blue_var.GetType() == typeof(BlueBool))
                    {
                        this._above = (BlueBool)blue_var;
                        _isRestore[3] = true;
                    }
                    else
                    {
                        Debug.LogError("CHARACTER_COLLISION_FLAGS|获取碰撞标识 响应传入参数格式错误： " + para_array[4] + "，该BlueVar变量不是Bool类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CHARACTER_COLLISION_FLAGS|获取碰撞标识 响应传入参数格式错误： " + para_array[4] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else if (para_array[4].ToLower() == "none" || para_array[4].ToLower() == "null")
            {
                _isRestore[3] = false;
            }
            else
            {
                Debug.LogError("CHARACTER_COLLISION_FLAGS|获取碰撞标识 响应传入参数格式错误： " + para_array[4] + "，应为BlueBool变量或者None，请检查！");
                return false;
            }

            //碰撞体底部与其他物体碰撞！考虑到角色移动与重力影响不太可能
            if (para_array[5].StartsWith("*"))
            {
                IBlueVar blue_var;

                if (BlueVarManager.IsCreated(para_array[5].Substring(1)))
                {
                    blue_var = BlueVarManager.GetBlueVar(para_array[5].Substring(1));
                    if (blue_var.GetType() == typeof(BlueBool))
                    {
                        this._below = (BlueBool)blue_var;
                        _isRestore[4] = true;
                    }
                    else
                    {
                        Debug.LogError("CHARACTER_COLLISION_FLAGS|获取碰撞标识 响应传入参数格式错误： " + para_array[5] + "，该BlueVar变量不是Bool类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CHARACTER_COLLISION_FLAGS|获取碰撞标识 响应传入参数格式错误： " + para_array[5] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else if (para_array[5].ToLower() == "none" || para_array[5].ToLower() == "null")
            {
                _isRestore[4] = false;
            }
            else
            {
                Debug.LogError("CHARACTER_COLLISION_FLAGS|获取碰撞标识 响应传入参数格式错误： " + para_array[5] + "，应为BlueBool变量或者None，请检查！");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Re-reads the state value with the same mapping as Init, so the flag can be turned on or
        /// off after initialisation. Unlike Init, it does not sample the controller immediately.
        /// </summary>
        public override void Active()
        {

            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }

            else if (StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
                {
                    this._switch = false;
                }
                else
                {
                    this._switch = true;
                }
            }

        }

        /// <summary>
        /// While switched on, every bound output is rewritten on each call. isGrounded and
        /// collisionFlags describe the controller's most recent Move call, so the values reflect
        /// the last movement rather than a fresh physics query.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                if (_isRestore[0])
                {
                    _isGrounded.Value = _characterController.isGrounded; ;
                }
                if (_isRestore[1])
                {
                    // CollisionFlags.None is the zero value, so this is true only when the last
                    // move touched nothing.
                    _none.Value = (_characterController.collisionFlags == CollisionFlags.None);
                }
                if (_isRestore[2])
                {
                    // The other three tests each mask a single bit, so several of them can be true
                    // together. For example, flags of Sides|Below (value 5) give none false, sides
                    // true, above false and below true.
                    _sides.Value = ((_characterController.collisionFlags & CollisionFlags.Sides) != 0);
                }
                if (_isRestore[3])
                {
                    _above.Value = ((_characterController.collisionFlags & CollisionFlags.Above) != 0);
                }
                if (_isRestore[4])
                {
                    _below.Value = ((_characterController.collisionFlags & CollisionFlags.Below) != 0);
                }
            }

        }

    }
}
