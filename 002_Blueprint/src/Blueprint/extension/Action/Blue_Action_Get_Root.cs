/*
 * Finds the topmost ancestor of an object and stores it in a BlueGameObject variable. ParaParser
 * binds the source object and the result variable. Init and Active each read the bool switch and,
 * when it is on, write transform.root's GameObject. There is no OnUpdate override, so the result
 * is refreshed only then.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
    public class Blue_Action_Get_Root : BlueActionBehaviour
    {
        private bool _switch = false; //True = auto update
        private BlueGameObject _blueObj = new BlueGameObject();
        private BlueGameObject _rootObj = new BlueGameObject();

        public Blue_Action_Get_Root()
        {
            // Registers bool as the state type cast in Init and Active.
            this.AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            _switch = (bool)this.StateVar.GetValue();
            if (_switch)
            {
                // Unity's transform.root returns the object's own transform when it has no parent,
                // so for a root object the result is the object itself.
                if (_blueObj.Value.transform.root == null)
                {
                    _rootObj.Value = null;
                }
                else
                {
                    // The whole chain is climbed. For A > B > C with C as the source, the result
                    // is A.
                    _rootObj.Value = _blueObj.Value.transform.root.gameObject;
                }
            }
        }

        public override void Active()
        {
            // Each activation with the switch on repeats the lookup, so changes to the hierarchy
            // since Init are reflected.
            _switch = (bool)this.StateVar.GetValue();
            if (_switch)
            {
                if (_blueObj.Value.transform.root == null)
                {
                    _rootObj.Value = null;
                }
                else
                {
                    _rootObj.Value = _blueObj.Value.transform.root.gameObject;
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
                Debug.LogError("GET_ROOT|获取根父物体 响应需要2个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }

            //check whether the first param is legal
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        // A variable of another type makes the cast throw, and the catch logs the
                        // type error.
                        _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("GET_ROOT|获取根父物体 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_ROOT|获取根父物体 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A plain name is resolved once into the action's own _blueObj, and the null check
                // below rejects an unknown name.
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }

            if (_blueObj.Value == null)
            {
                Debug.LogError("GET_ROOT|获取根父物体 响应中，物体" + para_array[0] + "在场景中不存在！");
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
                        // write the root into it.
                        _rootObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("GET_ROOT|获取根父物体 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_ROOT|获取根父物体 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A literal second entry fails because the root must be written into a "*"
                // variable.
                Debug.LogError("GET_ROOT|获取根父物体 响应中，物体" + para_array[1] + "，该BlueVar变量不是BlueGameObject类型！");
                return false;
            }
            return true; //initialization succeeded
        }
    }
}
