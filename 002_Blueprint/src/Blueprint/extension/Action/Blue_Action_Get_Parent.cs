/*
 * Finds an object's direct parent and stores it in a BlueGameObject variable. ParaParser binds the
 * source object and the result variable. Init and Active each read the bool switch and, when it is
 * on, redo the lookup. There is no OnUpdate override, so later reparenting is picked up only on
 * the next Init or Active.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
    public class Blue_Action_Get_Parent : BlueActionBehaviour
    {
        private bool _switch = false; //True = auto update
        private BlueGameObject _blueObj = new BlueGameObject();
        private BlueGameObject _parentObj = new BlueGameObject();

        public Blue_Action_Get_Parent()
        {
            // Registers bool as the state type cast in Init and Active.
            this.AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            _switch = (bool)this.StateVar.GetValue();
            if (_switch)
            {
                if (_blueObj.Value == null)
                {
                    Debug.LogError("GET_PARENT|获取父物体 响应中，源物体在场景中不存在！");
                    return;
                }
                // An object at the top of its hierarchy has no parent. The result is then set to
                // null instead of keeping an older value.
                if (_blueObj.Value.transform.parent == null)
                {
                    _parentObj.Value = null;
                }
                else
                {
                    // Only the direct parent is taken. For A > B > C with C as the source, the
                    // result is B.
                    _parentObj.Value = _blueObj.Value.transform.parent.gameObject;
                }
            }
        }

        public override void Active()
        {
            // Repeats Init's lookup, so each activation with the switch on reflects the current
            // hierarchy.
            _switch = (bool)this.StateVar.GetValue();
            if (_switch)
            {
                if (_blueObj.Value == null)
                {
                    Debug.LogError("GET_PARENT|获取父物体 响应中，源物体在场景中不存在！");
                    return;
                }
                if (_blueObj.Value.transform.parent == null)
                {
                    _parentObj.Value = null;
                }
                else
                {
                    _parentObj.Value = _blueObj.Value.transform.parent.gameObject;
                }
            }
        }

        /// <summary>
        /// Takes exactly two entries, the source object and the result variable. It logs and
        /// returns false at the first invalid one.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("GET_PARENT|获取父物体 响应需要2个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }

            //check whether the first param is legal
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        // If the variable is not a BlueGameObject, the cast throws and the catch
                        // reports the type error.
                        _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("GET_PARENT|获取父物体 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_PARENT|获取父物体 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A plain name is looked up once here into the action's own _blueObj, then the
                // null check below rejects an unknown name.
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }

            if (_blueObj.Value == null)
            {
                Debug.LogError("GET_PARENT|获取父物体 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }

            //check whether the second param is legal
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        // The result variable must exist and be a BlueGameObject. Init and Active
                        // write the parent into it.
                        _parentObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("GET_PARENT|获取父物体 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_PARENT|获取父物体 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A literal second entry is rejected because the result needs a variable to land
                // in.
                Debug.LogError("GET_PARENT|获取父物体 响应中，物体" + para_array[1] + "，该BlueVar变量不是BlueGameObject类型！");
                return false;
            }
            return true; //initialization succeeded
        }
    }
}
