/*
 * Fires this trigger's event when a watched object becomes visible. ParaParser picks the object:
 * this GameObject, a scene object found by name, or a BlueGameObject variable written as "*name".
 * It then attaches a Blue_System_Event_Helper to that object and subscribes BecomeVisible, so
 * ParaParser must succeed before any event can fire.
 */
using System;
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
    /// <summary>
    /// 变可见触发
    /// </summary>
    public class Blue_BECAME_VISIBLE : BlueViewBehaviour
    {
        /// <summary>
        /// Set only at the end of ParaParser; it stays null if parsing fails first, which OnDestroy
        /// checks.
        /// </summary>
        private Blue_System_Event_Helper _eventHelper = null;

        public Blue_BECAME_VISIBLE()
        {
        }

        public override void OnUpdate()
        {
        }

        /// <summary>
        /// Forwards every BecomeVisible notification straight to SendEvent, with no filtering.
        /// </summary>
        private void BecomeVisible()
        {
            this.SendEvent();
        }

        void OnDestroy()
        {
            if (_eventHelper != null)
            {
                GameObject.Destroy(_eventHelper);
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            // Zero parameters watches this GameObject; one parameter names another object.
            if (para_array.Length != 1 && para_array.Length != 0)
            {
                Debug.LogError("BECAME_VISIBLE|变可见 触发传入参数需要为0个或者1个，请检查传入参数！");
                return false;
            }

            GameObject go = this.gameObject;
            if (para_array.Length > 0)
            {
                
                if (para_array[0].StartsWith("*"))
                {
                    // Substring(1, Length - 1) drops the leading star, so "*Cam" looks up the
                    // variable Cam.
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1, para_array[0].Length - 1)))
                    {
                        try
                        {
                            // If the variable holds another type, the cast throws and the catch
                            // turns it into a logged error and false.
                            go = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1, para_array[0].Length - 1))).Value;
                        }
                        catch
                        {
                            Debug.LogError("BECAME_VISIBLE|变可见 触发传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("BECAME_VISIBLE|变可见 触发传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    go = GameObjectTools.FindGameObject(para_array[0]);
                }

                // Catches both a failed lookup by name and a variable whose Value is null.
                if (go == null)
                {
                    Debug.LogError("BECAME_VISIBLE|变可见 触发中，物体" + para_array[0] + "在场景中不存在！");
                    return false;
                }
            }

            _eventHelper = Blue_System_Event_Helper.Add(go);
            _eventHelper.BecomeVisible += BecomeVisible;

            return true;
        }
    }
}
