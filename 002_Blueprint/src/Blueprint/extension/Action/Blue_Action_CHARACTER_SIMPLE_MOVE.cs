/*
 * Moves a CharacterController through its SimpleMove call, which treats the vector as a speed and
 * applies gravity itself. ParaParser resolves the target controller, the move vector and the
 * space. Init and Active read StateVar into _switch, and each Active call makes one SimpleMove
 * when the switch is on. Init also runs OnUpdate once if the switch starts on, and OnUpdate itself
 * only checks the space-key jump.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_CHARACTER_SIMPLE_MOVE : BlueActionBehaviour
    {
        /// <summary>
        /// Gate for Move. An int state maps 0 to off and any other value to on; a state of another
        /// type keeps the prior value.
        /// </summary>
        bool _switch;
        CharacterController _characterController;
        /// <summary>
        /// True for world axes; false turns the vector by this action's transform before moving.
        /// </summary>
        bool _isWorld;
        /// <summary>
        /// Source of the move vector, filled by ParaParser either from one Vector3 variable or
        /// component by component. Move reads its Value on each call.
        /// </summary>
        Blue_Vector3_Float_Unit _vecUnit = new Blue_Vector3_Float_Unit(true);
        Vector3 _moveVector3 = Vector3.zero;

        /// <summary>
        /// Declares int and bool as the accepted state types, the two cases that Init and Active
        /// decode.
        /// </summary>
        public Blue_Action_CHARACTER_SIMPLE_MOVE()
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

            // When the action starts switched on, it runs one update right away, and that update
            // can only trigger the jump check.
            if(_switch)
            {
                OnUpdate();
            }
          

        }

        /// <summary>
        /// Needs exactly four entries and stops at the first bad one with a logged error. The
        /// controller, vector and space come from the first three.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 4)
            {
                Debug.LogError("CHARACTER_SIMPLE_MOVE|角色控制器简单移动  响应参数个数错误，应该为4个参数！");
                return false;
            }

            // A leading * names a registered GameObject variable; otherwise the text is searched
            // for as a scene object. Either way the object must carry a CharacterController.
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
                            Debug.LogError("CHARACTER_SIMPLE_MOVE|角色控制器简单移动  响应传入参数格式错误： " + para_array[0] + "，该物体不具有CharacterController组件！");
                            return false;
                        }

                    }
                    else
                    {
                        Debug.LogError("CHARACTER_SIMPLE_MOVE|角色控制器简单移动  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }

                }
                else
                {
                    Debug.LogError("CHARACTER_SIMPLE_MOVE|角色控制器简单移动  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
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
                        Debug.LogError("CHARACTER_SIMPLE_MOVE|角色控制器简单移动  响应传入参数格式错误： " + para_array[0] + "，该物体不具有CharacterController组件！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("CHARACTER_SIMPLE_MOVE|角色控制器简单移动  响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }
            }





            // A *name with no ASCII or full-width comma is read as one Vector3 variable. With
            // commas, each part is read separately.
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
                        Debug.LogError("CHARACTER_SIMPLE_MOVE|角色控制器简单移动  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }

                }
                else
                {
                    Debug.LogError("CHARACTER_SIMPLE_MOVE|角色控制器简单移动  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else
            {
                // Exactly three parts are required. 1,0,2 and 1，0，2 both split into three, while
                // an empty part such as 1,,2 reaches float.Parse and fails.
                string[] thisVec3 = para_array[1].Split(new char[] { ',', '，' });
                if (thisVec3.Length == 3)
                {
                    for (int i = 0; i < thisVec3.Length; i++)
                    {
                        // Each part may bind to its own float variable with *name or be a literal,
                        // so *speed,0,0 takes x from a variable and fixes y and z at 0.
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
                                    Debug.LogError("CHARACTER_SIMPLE_MOVE|角色控制器简单移动  响应传入参数格式错误： " + thisVec3[i] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }


                            }
                            else
                            {
                                Debug.LogError("CHARACTER_SIMPLE_MOVE|角色控制器简单移动  响应传入参数格式错误： " + thisVec3[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }


                        }
                        else
                        {
                            try
                            {
                                _vecUnit.SetFloat(i, float.Parse(thisVec3[i]));
                            }
                            catch
                            {
                                Debug.LogError("CHARACTER_SIMPLE_MOVE|角色控制器简单移动  响应传入参数格式错误： " + thisVec3[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }

                    }
                }
                else
                {
                    Debug.LogError("CHARACTER_SIMPLE_MOVE|角色控制器简单移动  响应传入参数格式错误： " + para_array[1] + "，应为Vector3格式，请检查！");
                    return false;
                }

            }

            // Only world in any letter case selects world space. The literal 世界 is not matched
            // here, so it selects local space.
            if (para_array[2].ToLower().Equals("world") )
            {
                _isWorld = true;
            }
            else
            {
                _isWorld = false;
            }



           
            return true;
        }
        /// <summary>
        /// Refreshes the switch from the state each time the action fires, then makes one
        /// SimpleMove call when the switch is on.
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

        void Move()
        {
            if (_switch)
            {
                _moveVector3 = _vecUnit.Value;
                // y is cleared before the optional rotation, so the vector is flat in world mode.
                // SimpleMove ignores y in any case and supplies gravity itself.
                _moveVector3.y = 0;
                if (!_isWorld)
                {
                    _moveVector3 = transform.TransformDirection(_moveVector3);
                }

                // SimpleMove takes a speed in units per second and scales it by frame time itself,
                // so no deltaTime factor is applied here. Example: (3, 0, 0) moves about 0.05
                // units in a 60 fps frame.
                _characterController.SimpleMove(_moveVector3);
                
            }
        }


        /// <summary>
        /// Does not check _switch and needs ParaParser to have found a controller. Nothing here
        /// pulls the controller down; downward motion comes only from the gravity SimpleMove
        /// applies when Active calls it.
        /// </summary>
        public override void OnUpdate()
        {
            if (_characterController.isGrounded && Input.GetKeyDown(KeyCode.Space))
            {
                // The jump is a single 8-unit upward Move on the frame the space key goes down,
                // and only while the controller reports grounded.
                _characterController.Move(new Vector3(0, 8, 0));
            }

           
        }
    }


}
