/*
 * Fires this trigger's event when a 2D collision ends on a watched object, optionally only for
 * listed 2D colliders, and stores the object that left in a shared variable. ParaParser validates
 * one to three parameters: a store variable or None, a comma-separated accept list or None, and
 * the object to watch, defaulting to this GameObject. It then attaches a
 * Blue_System_Conllision_Helper to the watched object and subscribes CollisionExit2D. The handler
 * checks names against the list, writes _storeGameObject, and then calls SendEvent, so the event's
 * steps can read the stored object.
 */
using System.Collections.Generic;
using Blueprint.framework.api;
using UnityEngine;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
    public class Blue_COLLISION_EXIT_2D : BlueViewBehaviour
    {
        /// <summary>
        /// Set only when ParaParser completes; null after any early return, which OnDestroy guards
        /// against.
        /// </summary>
        private Blue_System_Conllision_Helper _collisionHelper = null;
        /// <summary>
        /// When the first parameter is a star variable, this becomes that shared BlueGameObject,
        /// and each 2D exit overwrites its Value. Otherwise it is a private holder.
        /// </summary>
        private BlueGameObject _storeGameObject = new BlueGameObject();
        /// <summary>
        /// Accepted objects, each carrying a Collider2D; an empty list lets every 2D exit fire.
        /// </summary>
        private List<BlueGameObject> _colliderGameObjectList = new List<BlueGameObject>();

        public Blue_COLLISION_EXIT_2D()
        {
        }

        public override void OnUpdate()
        {
        }

        /// <summary>
        /// Stores the departing object before firing, so downstream steps see it immediately.
        /// </summary>
        private void CollisionExit2D(Collision2D collision2D)
        {
            if (_colliderGameObjectList.Count == 0)
            {
                _storeGameObject.Value = collision2D.transform.gameObject;
                this.SendEvent();
            }
            else
            {
                for (int i = 0; i < _colliderGameObjectList.Count; i++)
                {
                    // Compares names only, so matching ignores instance identity. The break
                    // ensures one event per exit even if names repeat in the list.
                    if (_colliderGameObjectList[i].Value != null && collision2D.transform.name.Equals(_colliderGameObjectList[i].Value.name))
                    {
                        _storeGameObject.Value = collision2D.transform.gameObject;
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
            // One to three parameters are valid; the first is always present.
            if (para_array.Length != 1 && para_array.Length != 2 && para_array.Length != 3)
            {
                Debug.LogError("COLLISION_EXIT_2D|碰撞移出2D 触发传入参数需要为1个或者2个或者3个，请检查传入参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1, para_array[0].Length - 1)))
                {
                    var varObj = BlueVarManager.GetBlueVar(para_array[0].Substring(1, para_array[0].Length - 1));
                    // GetType is compared exactly with typeof(BlueGameObject), so other variable
                    // types are rejected.
                    if (varObj.GetType() == typeof (BlueGameObject))
                    {
                        _storeGameObject = (BlueGameObject) varObj;
                    }
                    else
                    {
                        Debug.LogError("COLLISION_EXIT_2D|碰撞移出2D 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueGameObject变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("COLLISION_EXIT_2D|碰撞移出2D 触发传入参数格式错误： + " + para_array[0] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                    return false;
                }

            }
            else
            {
                // ToLower makes None and null case-insensitive; either one leaves the private
                // holder in use.
                if (para_array[0].ToLower() != "none" && para_array[0].ToLower() != "null")
                {
                    Debug.LogError("COLLISION_EXIT_2D|碰撞移出2D 触发传入参数格式错误： + " + para_array[0] + "，应为BlueGameObject类型或者None，请检查公式表填写！");
                    return false;
                }
            }

            if (para_array.Length > 1)
            {
                if (para_array[1].ToLower() != "none" && para_array[1].ToLower() != "null")
                {
                    // Splits on both the ASCII and the full-width comma. For example, "*Pad,Floor"
                    // yields *Pad and Floor. Entries keep any surrounding spaces.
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
                                    // A listed object must have a Collider2D; one lacking it fails
                                    // the whole parse.
                                    if (((BlueGameObject) varObj).Value != null && ((BlueGameObject) varObj).Value.GetComponent<Collider2D>() != null)
                                    {
                                        _colliderGameObjectList.Add((BlueGameObject) varObj);
                                    }
                                    else
                                    {
                                        Debug.LogError("COLLISION_EXIT_2D|碰撞移出2D 触发传入参数格式错误： + " + filterNames[i] + "，该物体不存在Collider组件，请检查！");
                                        return false;
                                    }
                                }
                                else
                                {
                                    Debug.LogError("COLLISION_EXIT_2D|碰撞移出2D 触发传入参数格式错误： + " + filterNames[i] +
                                           "，应为以*开头的BlueGameObject变量，请检查！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("COLLISION_EXIT_2D|碰撞移出2D 触发传入参数格式错误： + " + filterNames[i] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                                return false;
                            }

                        }
                        else
                        {
                            GameObject filterObject = GameObjectTools.FindGameObject(filterNames[i]);
                            if (!filterObject)
                            {
                                Debug.LogError("COLLISION_EXIT_2D|碰撞移出2D 触发传入参数格式错误： + " + filterNames[i] + "，该物体不存在，请检查！");
                                return false;
                            }
                            if (filterObject.GetComponent<Collider2D>() != null)
                            {
                                // Scene objects found by name are wrapped in a new BlueGameObject
                                // so the list holds one element type.
                                BlueGameObject filterEntry = new BlueGameObject();
                                filterEntry.Value = filterObject;
                                _colliderGameObjectList.Add(filterEntry);
                            }
                            else
                            {
                                Debug.LogError("COLLISION_EXIT_2D|碰撞移出2D 触发传入参数格式错误： + " + filterNames[i] + "，该物体不存在Collider组件，请检查！");
                                return false;
                            }
                        }
                    }
                }
            }
            // Falls back to this trigger's GameObject when the third parameter is omitted.
            GameObject watchedObject = this.gameObject;
            if (para_array.Length > 2)
            {
                if (para_array[2].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[2].Substring(1, para_array[2].Length - 1)))
                    {
                        try
                        {
                            // A variable of another type makes the cast throw; the catch logs it
                            // and returns false.
                            watchedObject = ((BlueGameObject) BlueVarManager.GetBlueVar(para_array[2].Substring(1, para_array[2].Length - 1))).Value;
                        }
                        catch
                        {
                            Debug.LogError("COLLISION_EXIT_2D|碰撞移出2D 触发传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("COLLISION_EXIT_2D|碰撞移出2D 触发传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    watchedObject = GameObjectTools.FindGameObject(para_array[2]);
                }

                // Rejects both a name not found in the scene and a variable whose Value is null.
                if (watchedObject == null)
                {
                    Debug.LogError("COLLISION_EXIT_2D|碰撞移出2D 触发中，物体" + para_array[2] + "在场景中不存在！");
                    return false;
                }
            }

            // The handler is attached only after all validation passes.
            _collisionHelper = Blue_System_Conllision_Helper.Add(watchedObject);
            _collisionHelper.CollisionExit2D += CollisionExit2D;

            return true;
        }
    }
}
