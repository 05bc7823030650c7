/*
 * Scene action that removes all children from one GameObject's hierarchy when its bool state
 * variable is true. ParaParser runs first and resolves the single parameter in one of two ways: a
 * * prefix selects a shared BlueGameObject variable, and any other text is a scene object found by
 * name. Init on the trigger frame and Active then call DetachChildren on that object whenever the
 * switch reads true.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_Detach_Children : BlueActionBehaviour
    {
        private bool _switch = false;

        /// <summary>
        /// Replaced by the shared variable when the parameter starts with *, so a later change to
        /// that variable's value is seen when the action fires.
        /// </summary>
        private BlueGameObject _blueObj = new BlueGameObject();

        public Blue_Action_Detach_Children()
            : base()
        {
            // Declares bool as the state variable type whose value Init and Active cast from
            // StateVar.
            AddType(typeof(bool));
        }

        /// <summary>
        /// 响应初始化
        /// </summary>
        /// <param name="state_variable">触发时候传递状态变量到响应
        /// 注意state_variable为事件该帧产生（即第一次进入该帧时有效）
        /// </param>
        public override void Init(StateVariable state_variable)
        {
            _switch = (bool)StateVar.GetValue();
            if(_switch && _blueObj.Value != null)
            {
                _blueObj.Value.transform.DetachChildren();
            }
        }


        /// <summary>
        /// 激活
        /// </summary>
        public override void Active()
        {
            _switch = (bool)StateVar.GetValue();
            if(_switch && _blueObj.Value != null)
            {
                _blueObj.Value.transform.DetachChildren();
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            if(para_array.Length != 1)
            {
                Debug.LogError("DETACH_CHILDREN|移除父子关系 响应需要1个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
            //解析GameObject
            if(para_array[0].StartsWith("*"))
            {
                if(BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        // The cast throws when the variable is another BlueVar type, and the catch
                        // turns that into a parse error.
                        _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("DETACH_CHILDREN|移除父子关系 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("DETACH_CHILDREN|移除父子关系 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A plain name is looked up once, at parse time, and stored in this action's own
                // BlueGameObject.
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }

            if(_blueObj.Value == null)
            {
                Debug.LogError("DETACH_CHILDREN|移除父子关系 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }
            return true;
        }
    }
}
