/*
 * Fires this trigger's event when a 3D collision ends on a watched object, optionally only for
 * listed colliders, and saves the departing object into a shared variable. ParaParser reads one to
 * three parameters: a store variable or None, a comma list of accepted objects or None, and the
 * object to watch, defaulting to this GameObject. On success it attaches a
 * Blue_System_Conllision_Helper to the watched object and subscribes CollisionExit. The handler
 * filters by name, stores the other object, and then sends the event, so later steps find the
 * departing object already in the variable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
    public class Blue_COLLISION_EXIT : BlueViewBehaviour
    {
        /// <summary>
        /// Stays null unless ParaParser reaches its final lines; OnDestroy destroys it only when it
        /// was set.
        /// </summary>
        private Blue_System_Conllision_Helper _collisionHelper = null;
        /// <summary>
        /// Private by default. A first parameter of "*name" replaces it with the shared variable,
        /// so each exit overwrites that variable's Value.
        /// </summary>
        private BlueGameObject _storeGameObject = new BlueGameObject();
        /// <summary>
        /// Names a collision must match to fire; an empty list means any exit fires.
        /// </summary>
        private List<BlueGameObject> _colliderGameObjectList = new List<BlueGameObject>();

        public Blue_COLLISION_EXIT()
        {
        }

        public override void OnUpdate()
        {
        }

        /// <summary>
        /// The store happens before SendEvent, so the event's consumers see the object that just
        /// left.
        /// </summary>
        private void CollisionExit(Collision collision)
        {
            if (_colliderGameObjectList.Count == 0)
            {
                _storeGameObject.Value = collision.transform.gameObject;
                this.SendEvent();
            }
            else
            {
                for (int i = 0; i < _colliderGameObjectList.Count; i++)
                {
                    // Matches by name, not by instance, so a different object with a listed name
                    // also counts. The break limits each exit to one event.
                    if (_colliderGameObjectList[i].Value != null && collision.transform.name.Equals(_colliderGameObjectList[i].Value.name))
                    {
                        _storeGameObject.Value = collision.transform.gameObject;
                        this.SendEvent();
                        break;
                    }
                }
            }
        }

        void OnDestroy()
        {
            if (_collisionHelper != null)
            {
                GameObject.Destroy(_collisionHelper);
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            // Accepts one, two or three parameters; the store parameter always comes first.
            if (para_array.Length != 1 && para_array.Length != 2 && para_array.Length != 3)
            {
                Debug.LogError("COLLISION_EXIT|碰撞移出 触发传入参数需要为1个或者2个或者3个，请检查传入参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1, para_array[0].Length - 1)))
                {
                    var varObj = BlueVarManager.GetBlueVar(para_array[0].Substring(1, para_array[0].Length - 1));
                    // Requires the runtime type to be exactly BlueGameObject.
                    if (varObj.GetType() == typeof (BlueGameObject))
                    {
                        _storeGameObject = (BlueGameObject) varObj;
                    }
                    else
                    {
                        Debug.LogError("COLLISION_EXIT|碰撞移出 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueGameObject变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("COLLISION_EXIT|碰撞移出 触发传入参数格式错误： + " + para_array[0] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                    return false;
                }

            }
            else
            {
                // The case-insensitive None or null means no shared variable is used, and the
                // private holder stays in place.
                if (para_array[0].ToLower() != "none" && para_array[0].ToLower() != "null")
                {
                    Debug.LogError("COLLISION_EXIT|碰撞移出 触发传入参数格式错误： + " + para_array[0] + "，应为BlueGameObject类型或者None，请检查公式表填写！");
                    return false;
                }
            }

            if (para_array.Length > 1)
            {
                if (para_array[1].ToLower() != "none" && para_array[1].ToLower() != "null")
                {
                    // Separators are the ASCII and the full-width comma. For example, "Wall，*Door"
                    // gives Wall and *Door. Entries are not trimmed.
                    string[] filterNames = para_array[1].Split(',', '，');
                    for (int i = 0; i < filterNames.Length; i++)
                    {
                        if (filterNames[i].StartsWith("*"))
                        {
                            if (BlueVarManager.IsCreated(filterNames[i].Substring(1, filterNames[i].Length - 1)))
                            {
                                var varObj = BlueVarManager.GetBlueVar(filterNames[i].Substring(1, filterNames[i].Length - 1));
                                if (varObj.GetType() == typeof (BlueGameObject))
                                {
                                    // Every listed object needs a 3D Collider, or ParaParser
                                    // returns false for the whole set.
                                    if (((BlueGameObject) varObj).Value != null && ((BlueGameObject) varObj).Value.GetComponent<Collider>() != null)
                                    {
                                        _colliderGameObjectList.Add((BlueGameObject) varObj);
                                    }
                                    else
                                    {
                                        Debug.LogError("COLLISION_EXIT|碰撞移出 触发传入参数格式错误： + " + filterNames[i] + "，该物体不存在Collider组件，请检查！");
                                        return false;
                                    }
                                }
                                else
                                {
                                    Debug.LogError("COLLISION_EXIT|碰撞移出 触发传入参数格式错误： + " + filterNames[i] + "，应为以*开头的BlueGameObject变量，请检查！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("COLLISION_EXIT|碰撞移出 触发传入参数格式错误： + " + filterNames[i] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                                return false;
                            }

                        }
                        else
                        {
                            GameObject filterObject = GameObjectTools.FindGameObject(filterNames[i]);
                            if (!filterObject)
                            {
                                Debug.LogError("COLLISION_EXIT|碰撞移出 触发传入参数格式错误： + " + filterNames[i] + "，该物体不存在，请检查！");
                                return false;
                            }
                            if (filterObject.GetComponent<Collider>() != null)
                            {
                                // Wraps a scene object found by name in a new BlueGameObject so it
                                // matches the list's element type.
                                BlueGameObject filterEntry = new BlueGameObject();
                                filterEntry.Value = filterObject;
                                _colliderGameObjectList.Add(filterEntry);
                            }
                            else
                            {
                                Debug.LogError("COLLISION_EXIT|碰撞移出 触发传入参数格式错误： + " + filterNames[i] + "，该物体不存在Collider组件，请检查！");
                                return false;
                            }
                        }
                    }
                }
            }
            // Without a third parameter, exits on this trigger's own GameObject are watched.
            GameObject watchedObject = this.gameObject;
            if (para_array.Length > 2)
            {
                if (para_array[2].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[2].Substring(1, para_array[2].Length - 1)))
                    {
                        try
                        {
                            // The cast throws for a variable of another type, and the catch logs
                            // it and returns false.
                            watchedObject = ((BlueGameObject) BlueVarManager.GetBlueVar(para_array[2].Substring(1, para_array[2].Length - 1))).Value;
                        }
                        catch
                        {
                            Debug.LogError("COLLISION_EXIT|碰撞移出 触发传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("COLLISION_EXIT|碰撞移出 触发传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    watchedObject = GameObjectTools.FindGameObject(para_array[2]);
                }

                // Handles both a missing scene object and a variable whose Value is null.
                if (watchedObject == null)
                {
                    Debug.LogError("COLLISION_EXIT|碰撞移出 触发中，物体" + para_array[2] + "在场景中不存在！");
                    return false;
                }
            }

            // Subscribed last, so no handler exists unless every parameter is valid.
            _collisionHelper= Blue_System_Conllision_Helper.Add(watchedObject);
            _collisionHelper.CollisionExit += CollisionExit;

            return true;
        }
    }
}
