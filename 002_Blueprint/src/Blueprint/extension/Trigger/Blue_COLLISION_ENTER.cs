/*
 * Fires this trigger's event when a 3D collision begins on a watched object, optionally only for
 * listed colliders, and writes the other object into a shared variable. ParaParser reads up to
 * three parameters: the store variable or None, a comma list of objects to accept or None, and the
 * object to watch, which defaults to this GameObject. It then attaches a
 * Blue_System_Conllision_Helper to the watched object and subscribes CollisionEnter. Each
 * collision is filtered against the list and written to _storeGameObject, and only then is
 * SendEvent called, so later steps read the updated variable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
    public class Blue_COLLISION_ENTER : BlueViewBehaviour
    {
        /// <summary>
        /// Assigned last in ParaParser; it stays null if parsing returned false earlier, so
        /// OnDestroy then has nothing to destroy.
        /// </summary>
        private Blue_System_Conllision_Helper  _collisionHelper = null;
        /// <summary>
        /// Starts as a private instance. ParaParser swaps in the shared variable when the first
        /// parameter is a star name, so writes to its Value become visible to other steps.
        /// </summary>
        private BlueGameObject _storeGameObject = new BlueGameObject();
        /// <summary>
        /// Objects that a collision must match by name; an empty list lets every collision fire.
        /// </summary>
        private List<BlueGameObject> _colliderGameObjectList = new List<BlueGameObject>();

        public Blue_COLLISION_ENTER()
        {
        }

        public override void OnUpdate()
        {
        }

        /// <summary>
        /// Sets the stored object before calling SendEvent, so whatever the event starts already
        /// sees the other object.
        /// </summary>
        private void CollisionEnter(Collision collision)
        {
            if (_colliderGameObjectList.Count == 0)
            {
                _storeGameObject.Value = collision.gameObject;
                this.SendEvent();
            }
            else
            {
                for (int i = 0; i < _colliderGameObjectList.Count; i++)
                {
                    // The match is by name only, so any collider named like a listed object
                    // counts. The break gives one event per collision even when several entries
                    // match.
                    if (_colliderGameObjectList[i].Value != null && collision.transform.name.Equals(_colliderGameObjectList[i].Value.name))
                    {
                        _storeGameObject.Value = collision.gameObject;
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
            // One, two or three parameters; the first is always required.
            if (para_array.Length != 1 && para_array.Length != 2 && para_array.Length != 3)
            {
                Debug.LogError("COLLISION_ENTER|碰撞进入 触发传入参数需要为1个或者2个或者3个，请检查传入参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1, para_array[0].Length - 1)))
                {
                    var varObj = BlueVarManager.GetBlueVar(para_array[0].Substring(1, para_array[0].Length - 1));
                    // An exact type comparison, so only a variable whose runtime type is
                    // BlueGameObject itself passes.
                    if (varObj.GetType() == typeof (BlueGameObject))
                    {
                        _storeGameObject = (BlueGameObject) varObj;
                    }
                    else
                    {
                        Debug.LogError("COLLISION_ENTER|碰撞进入 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueGameObject变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("COLLISION_ENTER|碰撞进入 触发传入参数格式错误： + " + para_array[0] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                    return false;
                }

            }
            else
            {
                // ToLower makes the check case-insensitive, so None, NONE and null all mean no
                // store variable.
                if (para_array[0].ToLower() != "none" && para_array[0].ToLower() != "null")
                {
                    Debug.LogError("COLLISION_ENTER|碰撞进入 触发传入参数格式错误： + " + para_array[0] + "，应为BlueGameObject类型或者None，请检查公式表填写！");
                    return false;
                }
            }

            if (para_array.Length > 1)
            {
                if (para_array[1].ToLower() != "none" && para_array[1].ToLower() != "null")
                {
                    // Splits on both the ASCII and the full-width comma, so "*A，Cube" gives the
                    // entries *A and Cube. Entries are not trimmed, so a space after a comma
                    // becomes part of the name.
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
                                    // Each listed object must carry a 3D Collider, or the whole
                                    // parameter set is rejected.
                                    if (((BlueGameObject) varObj).Value != null && ((BlueGameObject) varObj).Value.GetComponent<Collider>() != null)
                                    {
                                        _colliderGameObjectList.Add((BlueGameObject) varObj);
                                    }
                                    else
                                    {
                                        Debug.LogError("COLLISION_ENTER|碰撞进入 触发传入参数格式错误： + " + filterNames[i] + "，该物体不存在Collider组件，请检查！");
                                        return false;
                                    }
                                }
                                else
                                {
                                    Debug.LogError("COLLISION_ENTER|碰撞进入 触发传入参数格式错误： + " + filterNames[i] + "，应为以*开头的BlueGameObject变量，请检查！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("COLLISION_ENTER|碰撞进入 触发传入参数格式错误： + " + filterNames[i] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                                return false;
                            }

                        }
                        else
                        {
                            GameObject filterObject = GameObjectTools.FindGameObject(filterNames[i]);
                            if (!filterObject)
                            {
                                Debug.LogError("COLLISION_ENTER|碰撞进入 触发传入参数格式错误： + " + filterNames[i] + "，该物体不存在，请检查！");
                                return false;
                            }
                            if (filterObject.GetComponent<Collider>() != null)
                            {
                                // A scene object found by name is wrapped in a new private
                                // BlueGameObject, so the list holds a single type.
                                BlueGameObject filterEntry = new BlueGameObject();
                                filterEntry.Value = filterObject;
                                _colliderGameObjectList.Add(filterEntry);
                            }
                            else
                            {
                                Debug.LogError("COLLISION_ENTER|碰撞进入 触发传入参数格式错误： + " + filterNames[i] + "，该物体不存在Collider组件，请检查！");
                                return false;
                            }
                        }
                    }
                }
            }
            // Watches this trigger's own GameObject unless a third parameter names another.
            GameObject watchedObject = this.gameObject;
            if (para_array.Length > 2)
            {

                if (para_array[2].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[2].Substring(1, para_array[2].Length - 1)))
                    {
                        try
                        {
                            // A variable of the wrong type makes the cast throw; the catch logs it
                            // and returns false.
                            watchedObject = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[2].Substring(1, para_array[2].Length - 1))).Value;
                        }
                        catch
                        {
                            Debug.LogError("COLLISION_ENTER|碰撞进入 触发传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("COLLISION_ENTER|碰撞进入 触发传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    watchedObject = GameObjectTools.FindGameObject(para_array[2]);
                }

                // Covers both a name that was not found and a variable whose Value is null.
                if (watchedObject == null)
                {
                    Debug.LogError("COLLISION_ENTER|碰撞进入 触发中，物体" + para_array[2] + "在场景中不存在！");
                    return false;
                }
            }

            // The handler is subscribed only after every check passes, so a failed parse never
            // leaves a live handler.
            _collisionHelper = Blue_System_Conllision_Helper.Add(watchedObject);
            _collisionHelper.CollisionEnter += CollisionEnter;

            return true;
        }
    }
}
