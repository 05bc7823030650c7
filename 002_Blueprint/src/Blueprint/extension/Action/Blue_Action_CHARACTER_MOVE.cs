/*
 * Drives a CharacterController from the visual scripting system. ParaParser runs first and
 * resolves the target controller, the move vector (either one Vector3 variable, or three
 * components that are each a literal or a float variable), the space and the per-second flag. Init
 * and Active read StateVar into _switch, and each Active call makes one horizontal Move when the
 * switch is on. OnUpdate runs apart from the switch: it handles the space-key jump and adds a
 * small constant downward push.
 */
using System.Globalization;
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_CHARACTER_MOVE : BlueActionBehaviour
    {
        /// <summary>
        /// Gate for Move, set from StateVar in Init and Active. An int state maps 0 to off and any
        /// other value to on.
        /// </summary>
        bool _switch;
        CharacterController _characterController;
        /// <summary>
        /// True when moving along world axes; false means the vector is turned by this action's
        /// transform before the move.
        /// </summary>
        bool _isWorld;
        /// <summary>
        /// When true, Move scales the vector by Time.deltaTime so the vector reads as units per
        /// second. ParaParser clears it only for the text false.
        /// </summary>
        bool _isPerSecond = true;
        /// <summary>
        /// Source of the move vector. ParaParser fills it either as a whole Vector3 variable or
        /// component by component, and Move reads its Value on every call.
        /// </summary>
        Blue_Vector3_Float_Unit _vecUnit = new Blue_Vector3_Float_Unit(true);
        /// <summary>
        /// Vector3 is a struct, so Move works on a copy here and the y-clearing and rotation steps
        /// leave _vecUnit untouched.
        /// </summary>
        Vector3 _moveVector3 = Vector3.zero;

        /// <summary>
        /// Registers int and bool as the state types this action accepts, matching the two branches
        /// that Init and Active decode.
        /// </summary>
        public Blue_Action_CHARACTER_MOVE()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
           
            // A state of any other type leaves _switch at its previous value, which is false on
            // first use.
            if (StateVar.ExpType==typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int thisValue = (int)StateVar.GetValue();
                if(thisValue==0)
                {
                    _switch = false;
                }else
                {
                    _switch = true;
                }
            }
          
        }

        /// <summary>
        /// Expects exactly four entries: target object, move vector, space and per-second flag.
        /// Each check logs an error and returns false at the first problem, so later entries are
        /// not examined and fields already set keep their values.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length!=4)
            {
                Debug.LogError("CHARACTER_MOVE|角色控制器移动  响应参数个数错误，应该为4个参数！");
                return false;
            }

            // A leading * means the rest is the name of a registered variable, which must be a
            // GameObject carrying a CharacterController. Plain text is looked up as a scene object
            // instead.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {

                    IBlueVar thisBlueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (thisBlueVar.GetType() == typeof(BlueGameObject))
                    {
                        _characterController = ((BlueGameObject)thisBlueVar).Value.GetComponent<CharacterController>();
                        if(!_characterController)
                        {
                            Debug.LogError("CHARACTER_MOVE|角色控制器移动  响应传入参数格式错误： " + para_array[0] + "，该物体不具有CharacterController组件！");
                            return false;
                        }

                    }
                    else
                    {
                        Debug.LogError("CHARACTER_MOVE|角色控制器移动  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }

                }
                else
                {
                    Debug.LogError("CHARACTER_MOVE|角色控制器移动  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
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
                        Debug.LogError("CHARACTER_MOVE|角色控制器移动  响应传入参数格式错误： " + para_array[0] + "，该物体不具有CharacterController组件！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CHARACTER_MOVE|角色控制器移动  响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }
            }





            // A single *name with no comma of either kind is taken as one Vector3 variable.
            // Anything else goes to the component split below, so *a,*b,*c binds three float
            // variables.
            if (!para_array[1].Contains(",") && !para_array[1].Contains("，") && para_array[1].StartsWith("*"))
            {

                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar thisBlueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));

                    if (thisBlueVar.GetType() == typeof(BlueVector3))
                    {
                        _vecUnit.SetVec((BlueVector3)thisBlueVar);
                    }
                    else
                    {
                        Debug.LogError("CHARACTER_MOVE|角色控制器移动  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }

                }
                else
                {
                    Debug.LogError("CHARACTER_MOVE|角色控制器移动  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }else
            {
                // Splits on both the ASCII and the full-width comma, so 1,0,2 and 1，0，2 both give
                // three parts. Any other count, such as 1,0 or 1,0,2,3, fails, and an empty part
                // such as 1,,2 reaches float.Parse and fails there.
                string[] thisVec3 = para_array[1].Split(new char[] { ',', '，' });
                if (thisVec3.Length == 3)
                {
                    for (int i = 0; i < thisVec3.Length; i++)
                    {
                        if (thisVec3[i].StartsWith("*"))
                        {

                            if (BlueVarManager.IsCreated(thisVec3[i].Substring(1)))
                            {

                                IBlueVar thisBlueVar = BlueVarManager.GetBlueVar(thisVec3[i].Substring(1));
                                if (thisBlueVar.GetType() == typeof(BlueFloat))
                                {
                                    _vecUnit.SetFloat(i, (BlueFloat)thisBlueVar);
                                }
                                else
                                {
                                    Debug.LogError("CHARACTER_MOVE|角色控制器移动  响应传入参数格式错误： " + thisVec3[i] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }


                            }
                            else
                            {
                                Debug.LogError("CHARACTER_MOVE|角色控制器移动  响应传入参数格式错误： " + thisVec3[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }


                        }
                        else
                        {
                            try
                            {
                                // float.Parse uses the invariant culture, so the decimal separator is a point. Any
                                // parse failure is caught and reported as a format error.
                                _vecUnit.SetFloat(i, float.Parse(thisVec3[i], CultureInfo.InvariantCulture));
                            }
                            catch
                            {
                                Debug.LogError("CHARACTER_MOVE|角色控制器移动  响应传入参数格式错误： " + thisVec3[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }

                    }
                }
                else
                {
                    Debug.LogError("CHARACTER_MOVE|角色控制器移动  响应传入参数格式错误： " + para_array[1] + "，应为Vector3格式，请检查！");
                    return false;
                }

            }

            // World space is chosen by world in any letter case or by the literal 世界. Every other
            // value, including a misspelling, means local space.
            if(para_array[2].ToLower().Equals("world") || para_array[2]=="世界")
            {
                _isWorld = true;
            }else
            {
                _isWorld = false;
            }



            // Only false, in any letter case, turns off per-second scaling. true, empty text or
            // any other word leaves it on.
            if (para_array[3].ToLower()=="false")
            {
                _isPerSecond = false;
            }else
            {
                _isPerSecond = true;
            }

            return true;
        }
        /// <summary>
        /// Re-reads the state each time the action fires and then moves once, so a state of 0 or
        /// false makes this call do nothing.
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

            Move();
        }

        /// <summary>
        /// Makes one move from the current vector. The y component is always cleared, so vertical
        /// travel comes only from OnUpdate's jump and downward push.
        /// </summary>
        void Move()
        {
            if(_switch)
            {
                _moveVector3 = _vecUnit.Value;
                _moveVector3.y = 0;
                if (!_isWorld)
                {
                    // Local mode turns the flattened vector by this action's own transform rather
                    // than by the controller's. Because rotation happens after y is zeroed, a
                    // tilted transform can still produce a vertical part.
                    _moveVector3 = transform.TransformDirection(_moveVector3);
                }

                if(_isPerSecond)
                {
                    // Example: a vector of (2, 5, 0) becomes (2, 0, 0) and, in a 0.02 s frame,
                    // moves 0.04 units along x.
                    _characterController.Move(_moveVector3 * Time.deltaTime);
                }else
                {
                    _characterController.Move(_moveVector3);
                }
            }
        }

        /// <summary>
        /// Runs regardless of _switch and uses _characterController directly, so it needs
        /// ParaParser to have found a controller.
        /// </summary>
        public override void OnUpdate()
        {
            if (_characterController.isGrounded &&Input.GetKeyDown(KeyCode.Space))
            {
                // The jump is a single 8-unit upward Move on the frame the key goes down, not a
                // velocity. isGrounded reflects the contact from the previous Move call.
                _characterController.Move(new Vector3(0,8,0));
            }

            // A small downward Move on every update keeps the controller touching the ground, so
            // isGrounded stays true for the next jump check. It is not scaled by deltaTime, so the
            // pull per second depends on frame rate.
            _characterController.Move(new Vector3(0,-0.02f,0));
        }
    }

}
