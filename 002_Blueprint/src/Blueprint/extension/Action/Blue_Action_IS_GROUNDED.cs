/*
 * Keeps a boolean script variable in step with whether a chosen CharacterController is on the
 * ground. ParaParser binds two things: the controller, found from a named scene object or from a
 * GameObject variable, and the target BlueBool. Init and Active turn the state value into an
 * on/off switch, and OnUpdate copies isGrounded into the bool only while that switch is on.
 * ParaParser must succeed before the switch is turned on, because OnUpdate reads the bound
 * controller without checking it.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_IS_GROUNDED : BlueActionBehaviour
    {
        /// <summary>
        /// On/off gate for OnUpdate, set from the state value by Init and Active; it is false until
        /// one of them runs.
        /// </summary>
        private bool _switch;
        private BlueBool _blueBool = new BlueBool();
        private CharacterController _characterController;

        /// <summary>
        /// Int and bool are the two state value types that Init and Active know how to read as a
        /// switch.
        /// </summary>
        public Blue_Action_IS_GROUNDED()
        {
            base.AddType(typeof(int));
            base.AddType(typeof(bool));
        }


        /// <summary>
        /// Reads the switch from base.StateVar, not from the argument, and if it is on runs one
        /// update straight away so the bool holds a value as soon as the block starts.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (base.StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)(base.StateVar.GetValue());
            }
            if (base.StateVar.ExpType == typeof(int))
            {
                // Any non-zero int turns the block on: 0 gives false, while 1 or -3 give true. A
                // state type other than int or bool leaves _switch as it was.
                int stateValue = (int)(base.StateVar.GetValue());
                if (stateValue == 0)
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
        /// Expects exactly two entries. It stops and returns false at the first bad one, and any
        /// field bound before that point stays bound.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {

            if (para_array.Length != 2)
            {
                Debug.LogError("IS_GROUNDED|角色控制器触底  响应参数个数错误，应该为2个参数！");
                return false;
            }
            // A leading '*' marks the name of a script variable, and the text after it is the name
            // looked up. The variable's type must match BlueGameObject exactly.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)) == true)
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (temp.GetType() == typeof(BlueGameObject))
                    {
                        _characterController = ((BlueGameObject)temp).Value.GetComponent<CharacterController>();
                        if (!_characterController)
                        {
                            Debug.LogError("IS_GROUNDED|角色控制器触底  响应传入参数格式错误： " + para_array[0] + "，该物体不具有CharacterController组件！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("IS_GROUNDED|角色控制器触底  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("IS_GROUNDED|角色控制器触底  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Without '*', the text is taken as the name of an object in the current scene.
                GameObject temp = GameObjectTools.FindGameObject(para_array[0]);
                if (temp)
                {
                    _characterController = temp.GetComponent<CharacterController>();
                    if (!_characterController)
                    {
                        Debug.LogError("IS_GROUNDED|角色控制器触底  响应传入参数格式错误： " + para_array[0] + "，该物体不具有CharacterController组件！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("IS_GROUNDED|角色控制器触底  响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }
            }
            // The result slot has no literal form: it must be '*' plus the name of an existing
            // BlueBool.
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)) == true)
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (temp.GetType() == typeof(BlueBool))
                    {
                        _blueBool = (BlueBool)temp;
                    }
                    else
                    {
                        Debug.LogError("IS_GROUNDED|角色控制器触底  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Bool类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("IS_GROUNDED|角色控制器触底  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("IS_GROUNDED|角色控制器触底  响应传入参数格式错误： " + para_array[1] + "，应为BlueBool变量，请检查");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only refreshes the switch; unlike Init, it does not run an update.
        /// </summary>
        public override void Active()
        {
            if (base.StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)(base.StateVar.GetValue());
            }
            if (base.StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)(base.StateVar.GetValue());
                if (stateValue == 0)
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
        /// Copies the controller's isGrounded flag on each call while the switch is on. When it is
        /// off, the bool keeps its last value.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                _blueBool.Value = _characterController.isGrounded;
            }
        }
    }
}
