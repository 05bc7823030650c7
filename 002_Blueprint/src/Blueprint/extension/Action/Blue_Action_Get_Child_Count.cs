/*
 * Counts an object's children into an integer script variable. ParaParser binds the object and the
 * BlueInt output. Init and Active each read the bool switch and, when it is on, write the current
 * transform.childCount. There is no OnUpdate override, so the count is refreshed only then.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
    public class Blue_Action_Get_Child_Count : BlueActionBehaviour
    {
        private bool _switch = false; //True = auto update
        private BlueGameObject _blueObj = new BlueGameObject();
        private BlueInt _count = new BlueInt();

        public Blue_Action_Get_Child_Count()
        {
            // Registers bool as the state type that Init and Active cast to.
            this.AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            _switch = (bool)this.StateVar.GetValue();
            if (_switch)
            {
                // childCount holds only direct children. Example: a parent with two children, one
                // of which has three children of its own, gives 2.
                _count.Value = _blueObj.Value.transform.childCount;
            }
        }

        public override void Active()
        {
            // Each activation with the switch on recounts, picking up children added or removed
            // since Init.
            _switch = (bool)this.StateVar.GetValue();
            if (_switch)
            {
                _count.Value = _blueObj.Value.transform.childCount;
            }
        }

        /// <summary>
        /// Takes exactly two entries, the object and the output variable. It returns false after
        /// logging at the first failure.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("GET_CHILD_COUNT|获取子物体数 响应需要2个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }

            //check whether the first param is legal
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        // A variable of another type makes the cast throw, and the catch logs it
                        // as a type error.
                        _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("GET_CHILD_COUNT|获取子物体数 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_CHILD_COUNT|获取子物体数 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A plain name is resolved once into the action's own _blueObj and checked for
                // null right after.
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }

            if (_blueObj.Value == null)
            {
                Debug.LogError("GET_CHILD_COUNT|获取子物体数 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }

            //check whether the second param is legal
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    var _blueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    {
                        // An exact BlueInt type match is required. Any other variable type fails.
                        if (_blueVar.GetType() == typeof(BlueInt)) _count = (BlueInt)_blueVar;
                        else
                        {
                            Debug.LogError("GET_CHILD_COUNT|获取子物体数 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueInt类型！");
                            return false;
                        }
                    }
                }
                else
                {
                    Debug.LogError("GET_CHILD_COUNT|获取子物体数 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // The output must be a "*" variable because a literal has nowhere to receive the
                // count.
                Debug.LogError("GET_CHILD_COUNT|获取子物体数 响应传入参数格式错误： " + para_array[1] + "，应为BlueInt类型！");
                return false;
            }

            return true; //initialization succeeded
        }
    }
}
