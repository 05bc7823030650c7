/*
 * Fires an event when a chosen GameObject becomes invisible. ParaParser chooses the object: this
 * component's own GameObject, one held by a "*name" BlueGameObject variable, or one found by name.
 * It then gets a Blue_System_Event_Helper from Blue_System_Event_Helper.Add for that object and
 * subscribes BecameInvisible to the helper's event. OnDestroy destroys the helper, so the helper
 * lasts exactly as long as this component.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
    public class Blue_BECAME_INVISIBLE : BlueViewBehaviour
    {
        Blue_System_Event_Helper _eventHelper;
        public override void OnUpdate()
        {
        }

        private void BecameInvisible()
        {
            SendEvent();
        }

        private void OnDestroy()
        {
            if (_eventHelper != null)
            {
                Destroy(_eventHelper);
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            // With no parameter, the component's own GameObject is watched.
            if (para_array.Length != 0 && para_array.Length != 1)
            {
                Debug.LogError("BECAME_INVISIBLE|变不可见 触发传入参数需要为0个或者1个，请检查传入参数！");
                return false;
            }

            GameObject go = gameObject;
            if (para_array.Length > 0)
            {
                if (para_array[0].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        try
                        {
                            // The cast throws when the variable is not a BlueGameObject, and the
                            // catch reports that case. If the variable holds no object, go becomes
                            // null, which the check below catches.
                            go = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1))).Value;
                        }
                        catch
                        {
                            Debug.LogError("BECAME_INVISIBLE|变不可见 触发传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("BECAME_INVISIBLE|变不可见 触发传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    go = GameObjectTools.FindGameObject(para_array[0]);
                }

                // This single null check covers both a failed name lookup and an empty variable.
                if (go == null)
                {
                    Debug.LogError("BECAME_INVISIBLE|变不可见 触发中，物体" + para_array[0] + "在场景中不存在！");
                    return false;
                }
            }


            // The subscription is made only after an object has been found, so a failed parse
            // attaches no handler.
            _eventHelper = Blue_System_Event_Helper.Add(go);
            _eventHelper.BecameInvisible += BecameInvisible;

            return true;
        }
    }
}
