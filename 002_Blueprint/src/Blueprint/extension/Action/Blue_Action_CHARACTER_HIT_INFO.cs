/*
 * Records details of a CharacterController's most recent contact into up to six shared variables:
 * the touched object, contact point, surface normal, movement direction, movement length and the
 * collider's material name. ParaParser resolves the controller from the first of seven parameters.
 * It then binds each remaining parameter to a named shared variable or to nothing, and only then
 * attaches a Blue_Action_HitControl component to the controller's object (replacing one from an
 * earlier parse) and hands HitInfoListener to it through AddListener. Data arrives through HitInfoListener rather than a per-frame poll, while
 * Init and Active only set the _switch flag from the action's state value.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System;

namespace Blueprint.extension.Action
{
    public class Blue_Action_CHARACTER_HIT_INFO : BlueActionBehaviour
    {
        /// <summary>
        /// Set in Init and Active from a bool state, or from an int state where 0 means off and any
        /// other value means on.
        /// </summary>
        private bool _switch = false;

        //碰撞体
        private CharacterController _characterController;
        //碰撞物体
        Blue_Action_HitControl _hitScript;
        /// <summary>
        /// The output fields start as private placeholder instances so that HitInfoListener always
        /// has a target. ParaParser replaces each one with a shared variable when its parameter
        /// names one.
        /// </summary>
        private BlueGameObject _colliderGameObj = new BlueGameObject();
        //碰撞点
        private BlueVector3 _colliderPoint = new BlueVector3();
        //碰撞法线
        private BlueVector3 _colliderNormal = new BlueVector3();
        //碰撞方向
        private BlueVector3 _colliderDirection = new BlueVector3();
        //碰撞距离
        private BlueFloat _colliderLength = new BlueFloat();
        //碰撞体材质名称
        private BlueString _colliderMaterialStr = new BlueString();

        /// <summary>
        /// One entry per output, in parameter order: object, point, normal, direction, length,
        /// material name. An entry becomes true only when its parameter bound a shared variable of
        /// the required type.
        /// </summary>
        private bool[] _isRestore = new bool[6];

        /// <summary>
        /// Registers int and bool with AddType; the state-value mapping in Init and Active handles
        /// only these two types.
        /// </summary>
        public Blue_Action_CHARACTER_HIT_INFO()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            // A bool state is used directly. An int state of 0 means off and any other value, for
            // example 5, means on.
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
            if (_switch)
            {

            }

        }

        /// <summary>
        /// Expects exactly seven parameters, and each output slot requires its own exact type:
        /// BlueGameObject, three BlueVector3, BlueFloat, then BlueString. A type mismatch, an
        /// unknown name, or text other than 'none'/'null' returns false at that slot.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 7)
            {
                Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应参数个数错误，应该为7个参数！");
                return false;
            }

            //获取GameObject
            if (para_array[0].StartsWith("*"))
            {
                // '*name' must name an existing shared BlueGameObject; the exact GetType
                // comparison rejects derived types.
                IBlueVar blue_var;

                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    blue_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blue_var.GetType() == typeof(BlueGameObject))
                    {
                        // The controller is taken from the variable's Value, and GetComponent
                        // searches only that object, not its children.
                        _characterController = ((BlueGameObject)blue_var).Value ? ((BlueGameObject)blue_var).Value.GetComponent<CharacterController>() : null;
                        // Unity's bool conversion on components is false when the component is
                        // missing or destroyed.
                        if (!_characterController)
                        {
                            Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[0] + "，该物体不具有CharacterController组件！");
                            return false;
                        }

                    }
                    else
                    {
                        Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else
            {
                // Plain text without '*' is looked up as an object name through GameObjectTools.
                GameObject hit_gameobj = GameObjectTools.FindGameObject(para_array[0]);
                if (hit_gameobj)
                {
                    _characterController = hit_gameobj.GetComponent<CharacterController>();
                    if (!_characterController)
                    {
                        Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[0] + "，该物体不具有CharacterController组件！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }

            }


            // From here on, each output follows the same pattern. '*name' binds a shared variable
            // of the listed type and marks its _isRestore entry, 'none' or 'null' in any letter
            // case leaves it unbound, and anything else fails parsing.
            if (para_array[1].StartsWith("*"))
            {
                IBlueVar blue_var;

                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    blue_var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (blue_var.GetType() == typeof(BlueGameObject))
                    {
                        // Holding the shared instance means that values written in HitInfoListener
                        // are seen by every other user of that variable.
                        this._colliderGameObj = (BlueGameObject)blue_var;
                        _isRestore[0] = true;
                    }
                    else
                    {
                        Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else if (para_array[1].ToLower() == "none" || para_array[1].ToLower() == "null")
            {
                _isRestore[0] = false;
            }
            else
            {
                Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[1] + "，应为BlueGameObject变量或者None，请检查！");
                return false;
            }

            if (para_array[2].StartsWith("*"))
            {
                IBlueVar blue_var;

                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    blue_var = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    // Point, normal and direction all require BlueVector3, so the same variable
                    // name could be passed to more than one of them. In that case the later write
                    // in HitInfoListener wins; for point and normal, the normal would remain.
                    if (blue_var.GetType() == typeof(BlueVector3))
                    {
                        this._colliderPoint = (BlueVector3)blue_var;
                        _isRestore[1] = true;
                    }
                    else
                    {
                        Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else if (para_array[2].ToLower() == "none" || para_array[2].ToLower() == "null")
            {
                _isRestore[1] = false;
            }
            else
            {
                Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[2] + "，应为BlueVector3变量或者None，请检查！");
                return false;
            }

            if (para_array[3].StartsWith("*"))
            {
                IBlueVar blue_var;

                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    blue_var = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (blue_var.GetType() == typeof(BlueVector3))
                    {
                        this._colliderNormal = (BlueVector3)blue_var;
                        _isRestore[2] = true;
                    }
                    else
                    {
                        Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else if (para_array[3].ToLower() == "none" || para_array[3].ToLower() == "null")
            {
                _isRestore[2] = false;
            }
            else
            {
                Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[3] + "，应为BlueVector3变量或者None，请检查！");
                return false;
            }

            if (para_array[4].StartsWith("*"))
            {
                IBlueVar blue_var;

                if (BlueVarManager.IsCreated(para_array[4].Substring(1)))
                {
                    blue_var = BlueVarManager.GetBlueVar(para_array[4].Substring(1));
                    if (blue_var.GetType() == typeof(BlueVector3))
                    {
                        this._colliderDirection = (BlueVector3)blue_var;
                        _isRestore[3] = true;
                    }
                    else
                    {
                        Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[4] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[4] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else if (para_array[4].ToLower() == "none" || para_array[4].ToLower() == "null")
            {
                _isRestore[3] = false;
            }
            else
            {
                Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[4] + "，应为BlueVector3变量或者None，请检查！");
                return false;
            }

            if (para_array[5].StartsWith("*"))
            {
                IBlueVar blue_var;

                if (BlueVarManager.IsCreated(para_array[5].Substring(1)))
                {
                    blue_var = BlueVarManager.GetBlueVar(para_array[5].Substring(1));
                    // Movement length is a single float, so only a BlueFloat is accepted here.
                    if (blue_var.GetType() == typeof(BlueFloat))
                    {
                        this._colliderLength = (BlueFloat)blue_var;
                        _isRestore[4] = true;
                    }
                    else
                    {
                        Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[5] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[5] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else if (para_array[5].ToLower() == "none" || para_array[5].ToLower() == "null")
            {
                _isRestore[4] = false;
            }
            else
            {
                Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[5] + "，应为BlueFloat变量或者None，请检查！");
                return false;
            }


            if (para_array[6].StartsWith("*"))
            {
                IBlueVar blue_var;

                if (BlueVarManager.IsCreated(para_array[6].Substring(1)))
                {
                    blue_var = BlueVarManager.GetBlueVar(para_array[6].Substring(1));
                    // The material name is stored as text, so a BlueString is required.
                    if (blue_var.GetType() == typeof(BlueString))
                    {
                        this._colliderMaterialStr = (BlueString)blue_var;
                        _isRestore[5] = true;
                    }
                    else
                    {
                        Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[6] + "，该BlueVar变量不是String类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[6] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else if (para_array[6].ToLower() == "none" || para_array[6].ToLower() == "null")
            {
                _isRestore[5] = false;
            }
            else
            {
                Debug.LogError("CHARACTER_HIT_INFO|获取碰撞信息 响应传入参数格式错误： " + para_array[6] + "，应为BlueString变量或者None，请检查！");
                return false;
            }




            // The component is added and the listener registered only after every output parameter
            // has been checked; a component left by an earlier parse is removed first.
            if (_hitScript)
            {
                UnityEngine.Object.Destroy(_hitScript);
            }
            _hitScript = _characterController.gameObject.AddComponent<Blue_Action_HitControl>();
            _hitScript.AddListener(HitInfoListener);
            return true;
        }

        /// <summary>
        /// Re-reads the state value with the same mapping as Init; any type other than bool or int
        /// leaves _switch unchanged.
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
        /// On each call while _switch is on, copies every field of the contact into the six targets
        /// in a fixed order, whether or not a slot was bound. Unbound slots write into their private
        /// placeholders. While _switch is off, the contact is ignored.
        /// </summary>
        void HitInfoListener(ControllerColliderHit hit)
        {
            if (!_switch)
            {
                return;
            }
            _colliderGameObj.Value = hit.gameObject;
            // In Unity, point is the contact location in world space and normal is the surface
            // normal there. moveDirection and moveLength describe the Move call that produced the
            // contact.
            _colliderPoint.Value = hit.point;
            _colliderNormal.Value = hit.normal;
            _colliderDirection.Value = hit.moveDirection;
            _colliderLength.Value = hit.moveLength;
            // The chain goes through hit.collider to its material, so the stored text is the name
            // of the collider's physic material rather than a rendering material.
            _colliderMaterialStr.Value = hit.collider.sharedMaterial ? hit.collider.sharedMaterial.name : hit.collider.material.name;

        }
    }
}
