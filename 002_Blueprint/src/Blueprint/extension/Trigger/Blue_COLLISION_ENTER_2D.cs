/*
 * Fires this trigger's event when a 2D collision begins on a watched object, optionally only for
 * listed 2D colliders, and records the other object in a shared variable. ParaParser takes one to
 * three parameters: a store variable or None, a comma-separated accept list or None, and the
 * object to watch, which defaults to this GameObject. After validation it attaches a
 * Blue_System_Conllision_Helper to the watched object and subscribes CollisionEnter2D. The handler
 * filters by name, writes the other object into _storeGameObject, and then calls SendEvent, so
 * steps triggered by the event can read that variable.
 */
using System.Collections.Generic;
using Blueprint.framework.api;
using UnityEngine;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
    public class Blue_COLLISION_ENTER_2D : BlueViewBehaviour
    {
        /// <summary>
        /// Created only by the last lines of ParaParser; null after any earlier failure, which the
        /// OnDestroy check handles.
        /// </summary>
        private Blue_System_Conllision_Helper _collisionHelper = null;
        /// <summary>
        /// A private holder unless the first parameter is "*name". In that case it becomes the
        /// shared BlueGameObject itself, and each collision overwrites that variable's Value.
        /// </summary>
        private BlueGameObject _storeGameObject = new BlueGameObject();
        /// <summary>
        /// Accept list of objects carrying a Collider2D; when empty, every 2D collision fires the
        /// event.
        /// </summary>
        private List<BlueGameObject> _colliderGameObjectList = new List<BlueGameObject>();

        public Blue_COLLISION_ENTER_2D()
        {
        }

        public override void OnUpdate()
        {
        }

        /// <summary>
        /// Writes the other object before SendEvent, so the event's consumers see the current
        /// collision.
        /// </summary>
        private void CollisionEnter2D(Collision2D collision2D)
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
                    // Compares the other object's name with each listed object's name, so matching
                    // is by name, not identity. The break stops at the first hit, giving one event
                    // per collision.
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
            // Requires one to three parameters; the first, store variable or None, is mandatory.
            if (para_array.Length != 1 && para_array.Length != 2 && para_array.Length != 3)
            {
                Debug.LogError("COLLISION_ENTER_2D|碰撞进入2D 触发传入参数需要为1个或者2个或者3个，请检查传入参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1, para_array[0].Length - 1)))
                {
                    var varObj = BlueVarManager.GetBlueVar(para_array[0].Substring(1, para_array[0].Length - 1));
                    // Only an exact BlueGameObject type passes, since GetType is compared with
                    // typeof.
                    if (varObj.GetType() == typeof (BlueGameObject))
                    {
                        _storeGameObject = (BlueGameObject) varObj;
                    }
                    else
                    {
                        Debug.LogError("COLLISION_ENTER_2D|碰撞进入2D 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueGameObject变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("COLLISION_ENTER_2D|碰撞进入2D 触发传入参数格式错误： + " + para_array[0] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                    return false;
                }

            }
            else
            {
                // Lowercasing first makes "None", "NULL" and similar spellings all mean nothing is
                // stored.
                if (para_array[0].ToLower() != "none" && para_array[0].ToLower() != "null")
                {
                    Debug.LogError("COLLISION_ENTER_2D|碰撞进入2D 触发传入参数格式错误： + " + para_array[0] + "，应为BlueGameObject类型或者None，请检查公式表填写！");
                    return false;
                }
            }

            if (para_array.Length > 1)
            {
                if (para_array[1].ToLower() != "none" && para_array[1].ToLower() != "null")
                {
                    // Accepts ASCII and full-width commas as separators. For example, "Ball,*P"
                    // yields Ball and *P. Entries are used untrimmed.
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
                                    // A listed object without a Collider2D rejects the whole
                                    // parameter set; a 3D Collider does not count here.
                                    if (((BlueGameObject) varObj).Value != null && ((BlueGameObject) varObj).Value.GetComponent<Collider2D>() != null)
                                    {
                                        _colliderGameObjectList.Add((BlueGameObject) varObj);
                                    }
                                    else
                                    {
                                        Debug.LogError("COLLISION_ENTER_2D|碰撞进入2D 触发传入参数格式错误： + " + filterNames[i] + "，该物体不存在Collider组件，请检查！");
                                        return false;
                                    }
                                }
                                else
                                {
                                    Debug.LogError("COLLISION_ENTER_2D|碰撞进入2D 触发传入参数格式错误： + " + filterNames[i] +
                                           "，应为以*开头的BlueGameObject变量，请检查！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("COLLISION_ENTER_2D|碰撞进入2D 触发传入参数格式错误： + " + filterNames[i] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                                return false;
                            }

                        }
                        else
                        {
                            GameObject filterObject = GameObjectTools.FindGameObject(filterNames[i]);
                            if (!filterObject)
                            {
                                Debug.LogError("COLLISION_ENTER_2D|碰撞进入2D 触发传入参数格式错误： + " + filterNames[i] + "，该物体不存在，请检查！");
                                return false;
                            }
                            if (filterObject.GetComponent<Collider2D>() != null)
                            {
                                // A plain scene object is wrapped in a fresh BlueGameObject so it
                                // can sit in the same list as variables.
                                BlueGameObject filterEntry = new BlueGameObject();
                                filterEntry.Value = filterObject;
                                _colliderGameObjectList.Add(filterEntry);
                            }
                            else
                            {
                                Debug.LogError("COLLISION_ENTER_2D|碰撞进入2D 触发传入参数格式错误： + " + filterNames[i] + "，该物体不存在Collider组件，请检查！");
                                return false;
                            }
                        }
                    }
                }
            }
            // Watched object defaults to this trigger's GameObject when no third parameter is
            // given.
            GameObject watchedObject = this.gameObject;
            if (para_array.Length > 2)
            {
                if (para_array[2].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[2].Substring(1, para_array[2].Length - 1)))
                    {
                        try
                        {
                            // A non-BlueGameObject variable makes this cast throw, and the catch
                            // reports it and returns false.
                            watchedObject = ((BlueGameObject) BlueVarManager.GetBlueVar(para_array[2].Substring(1, para_array[2].Length - 1))).Value;
                        }
                        catch
                        {
                            Debug.LogError("COLLISION_ENTER_2D|碰撞进入2D 触发传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("COLLISION_ENTER_2D|碰撞进入2D 触发传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    watchedObject = GameObjectTools.FindGameObject(para_array[2]);
                }

                // Rejects both a lookup by name that found nothing and a variable whose Value is
                // null.
                if (watchedObject == null)
                {
                    Debug.LogError("COLLISION_ENTER_2D|碰撞进入2D 触发中，物体" + para_array[2] + "在场景中不存在！");
                    return false;
                }
            }

            // Hooking the event is the final step, reached only after all parameters validate.
            _collisionHelper = Blue_System_Conllision_Helper.Add(watchedObject);
            _collisionHelper.CollisionEnter2D += CollisionEnter2D;

            return true;
        }
    }
}
