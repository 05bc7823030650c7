/*
 * Finds a named child of an object and stores it in a BlueGameObject variable. ParaParser binds
 * the parent object, the child name (literal or BlueString variable) and the result variable. Init
 * and Active each read the bool switch and, when it is on, redo the lookup. The class has no
 * OnUpdate override, so the result changes only when one of these runs.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
    public class Blue_Action_Get_Child : BlueActionBehaviour
    {
        private bool _switch = false; //True = auto update
        private BlueGameObject _blueObj = new BlueGameObject();
        /// <summary>
        /// When ParaParser binds a BlueString variable here, Init and Active read its current text,
        /// so changing the string changes which child is looked up next time.
        /// </summary>
        private BlueString _name = new BlueString();
        private BlueGameObject _resultObj = new BlueGameObject();

        public Blue_Action_Get_Child()
        {
            // Registers bool as the state type read in Init and Active.
            this.AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            _switch = (bool)this.StateVar.GetValue();
            if (_switch)
            {
                // Relies on ParaParser having confirmed _blueObj.Value was non-null. The lookup
                // uses the name as it stands at this moment.
                Transform _blueObjTransChild = _blueObj.Value.transform.FindChild(_name.Value);
                if(_blueObjTransChild == null)
                {
                    // If no child matches, the result is cleared so it cannot keep a child from an
                    // earlier lookup.
                    _resultObj.Value = null;
                }
                else
                {
                    _resultObj.Value = _blueObjTransChild.gameObject;
                }
            }
        }

        public override void Active()
        {
            // Repeats Init's lookup, so each activation with the switch on refreshes the result,
            // for example after children are added or renamed.
            _switch = (bool)this.StateVar.GetValue();
            if (_switch)
            {
                Transform _blueObjTransChild = _blueObj.Value.transform.FindChild(_name.Value);
                if (_blueObjTransChild == null)
                {
                    _resultObj.Value = null;
                }
                else
                {
                    _resultObj.Value = _blueObjTransChild.gameObject;
                }
            }
        }

        /// <summary>
        /// Three entries are expected: source object, child name and result variable. It logs and
        /// returns false on the first bad one.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 3)
            {
                Debug.LogError("GET_CHILD|获取子物体 响应需要3个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }

            //check whether the first param is legal
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        // A variable of the wrong type makes the cast throw, and the catch logs
                        // the type error.
                        _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("GET_CHILD|获取子物体 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_CHILD|获取子物体 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A plain name is resolved once here into the action's own _blueObj.
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }

            if (_blueObj.Value == null)
            {
                Debug.LogError("GET_CHILD|获取子物体 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }

            //check whether the second param is legal
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    var _blueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    {
                        // This is an exact type match, so only a BlueString variable is accepted
                        // as the name source.
                        if (_blueVar.GetType() == typeof(BlueString)) _name = (BlueString)_blueVar;
                        else
                        {
                            Debug.LogError("GET_CHILD|获取子物体 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueString类型！");
                            return false;
                        }
                    }
                }
                else
                {
                    Debug.LogError("GET_CHILD|获取子物体 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A name without "*" is stored as literal text in the action's own BlueString. For
                // example, "Arm" looks up a child called Arm.
                _name.Value = para_array[1];
            }

            //check whether the third param is legal
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    try
                    {
                        // The result variable must already exist and be a BlueGameObject. Later
                        // lookups write into it.
                        _resultObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("GET_CHILD|获取子物体 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_CHILD|获取子物体 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A literal cannot receive the result, so a missing "*" fails parsing.
                Debug.LogError("GET_CHILD|获取子物体 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueGameObject类型！");
                return false;
            }

            return true; //initialization succeeded
        }
    }
}
