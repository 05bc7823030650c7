/*
 * Raises the inherited event while a 3D collider remains inside a trigger area, writing that
 * object into a BlueGameObject holder on every call from the helper. ParaParser must succeed
 * first: it resolves the holder, an optional name filter list and the object that carries the
 * trigger, then subscribes TriggerStay to a helper component placed on that object. With no filter
 * every staying object fires; otherwise only the first matching name fires per call. All behaviour
 * comes from the helper's event, so OnUpdate is empty, and OnDestroy removes the helper.
 */
using Blueprint.extension.Trigger;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using System.Collections.Generic;

namespace Blueprint.extension.Trigger
{
    /// <summary>
    /// 触发器类
    /// </summary>
    public class Blue_TRIGGER_STAY : BlueViewBehaviour
    {
        #region fields

        /// <summary>
        /// 碰撞器辅助组件
        /// </summary>
        private Blue_System_Conllision_Helper _collisionHelper;

        /// <summary>
        /// 存储碰撞的GameObject
        /// </summary>
        private BlueGameObject _storeGameObject = new BlueGameObject(); // 存储触发的GameObject

        /// <summary>
        /// 检测的对象
        /// </summary>
        private List<BlueGameObject> _colliderGameObjectList = new List<BlueGameObject>();

        #endregion fields 

        /// <summary>
        /// 构造函数
        /// </summary>
        public Blue_TRIGGER_STAY()
        {

        }

        /// <summary>
        /// 更新函数
        /// </summary>
        public override void OnUpdate()
        {
        }

        /// <summary>
        /// 触发中函数
        /// </summary>
        /// <param name="collider"></param>
        private void TriggerStay(Collider collider)
        {
            // 如果当前没有需要检测的物体
            if (_colliderGameObjectList.Count == 0)
            {
                // Without a filter, each object reported by the helper is stored and fires.
                _storeGameObject.Value = collider.gameObject;
                // Setting Value before SendEvent lets listeners read which object is staying.
                SendEvent();
            }
                // 遍历当前需要检测的物体
            else
            {
                for (int i = 0; i < _colliderGameObjectList.Count; i++)
                {
                    // 如果触发时，名称相同
                    if (_colliderGameObjectList[i].Value != null && collider.gameObject.name.Equals(_colliderGameObjectList[i].Value.name))
                    {
                        // Names are compared, not references, so same-named objects count as
                        // matches.
                        _storeGameObject.Value = collider.gameObject;
                        SendEvent();
                        // One event at most per call, even if the list holds duplicate names.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        private void OnDestroy()
        {
            // Only a successful ParaParser sets this, so nothing is destroyed after a failed
            // parse.
            if (_collisionHelper != null)
            {
                // The helper may live on another GameObject given by [2]; destroying it stops
                // TriggerStay calls for this component.
                Destroy(_collisionHelper);
            }
        }

        /// <summary>
        /// 传入参数解析
        /// </summary>
        /// <param name="para_array"></param>
        /// <returns></returns>
        public override bool ParaParser(string[] para_array)
        {
            // Takes {store}, {store, filter} or {store, filter, target}; any other count logs and
            // fails.
            if (para_array.Length != 1 && para_array.Length != 2 && para_array.Length != 3)
            {
                Debug.LogError("TRIGGER_STAY|触发器持续 触发传入参数需要为1个或者2个或者3个，请检查传入参数！");
                return false;
            }

            #region para_array[0]
            // A *-prefixed value names a shared variable; the * is removed for the lookup.
            if (para_array[0].StartsWith("*"))     // 若为BlueGameObject引用类型
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // An exact-type check, so subclasses of BlueGameObject are rejected.
                    if (blue_var.GetType() == typeof(BlueGameObject))
                    {
                        // From now on writes in TriggerStay go to the shared variable, and other
                        // components see the staying object there; none/null keeps the private
                        // holder.
                        this._storeGameObject = (BlueGameObject)blue_var;
                    }
                    else
                    {
                        Debug.LogError("TRIGGER_STAY|触发器持续 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueGameObject变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("TRIGGER_STAY|触发器持续 触发传入参数格式错误： + " + para_array[0] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else if (para_array[0].ToLower() == "none" || para_array[0].ToLower() == "null") // 若为None
            {
                // do nothing
            }
            else
            {
                // A plain object name is not valid for [0]; only *variable or none/null, in any
                // case.
                Debug.LogError("TRIGGER_STAY|触发器持续 触发传入参数格式错误： + " + para_array[0] + "，应为BlueGameObject类型或者None，请检查公式表填写！");
                return false;
            }
            #endregion para_array[0]

            #region para_array[1]
            // Absent or none/null means no filtering, so every staying object fires.
            if (para_array.Length > 1)
            {
                // 若为none
                if (para_array[1].ToLower() == "none" || para_array[1].ToLower() == "null")
                {
                    // do nothing
                }
                // 解析若干个GameObject
                else
                {
                    // Splits on ASCII and full-width commas without trimming, so "*a,Cube" gives
                    // "*a" and "Cube".
                    string[] gameobject_array = para_array[1].Split(new char[] { ',', '，' });
                    for (int i = 0; i < gameobject_array.Length; i++)
                    {
                        if (gameobject_array[i].StartsWith("*"))     // 若为BlueGameObject引用类型
                        {
                            if (BlueVarManager.IsCreated(gameobject_array[i].Substring(1)))
                            {
                                IBlueVar blue_var = BlueVarManager.GetBlueVar(gameobject_array[i].Substring(1));
                                if (blue_var.GetType() == typeof(BlueGameObject))
                                {
                                    // Each watched object needs a 3D Collider; an object with only
                                    // a Collider2D is rejected.
                                    if (((BlueGameObject)blue_var).Value != null && ((BlueGameObject)blue_var).Value.GetComponent<Collider>() != null)
                                    {
                                        // The variable is kept by reference, so matching in
                                        // TriggerStay follows its current Value.
                                        _colliderGameObjectList.Add((BlueGameObject)blue_var);
                                    }
                                    else
                                    {
                                        Debug.LogError("TRIGGER_STAY|触发器持续 触发传入参数格式错误： + " + gameobject_array[i] + "，该物体不存在Collider组件，请检查！");
                                        return false;
                                    }
                                }
                                else
                                {
                                    Debug.LogError("TRIGGER_STAY|触发器持续 触发传入参数格式错误： + " + gameobject_array[i] + "，应为以*开头的BlueGameObject变量，请检查！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("TRIGGER_STAY|触发器持续 触发传入参数格式错误： + " + gameobject_array[i] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                                return false;
                            }
                        }
                        else
                        {
                            // A name is looked up once and fixed into a new holder below.
                            GameObject temp_gameobject = GameObjectTools.FindGameObject(gameobject_array[i]);
                            // Unity's bool conversion catches both missing and destroyed objects.
                            if (!temp_gameobject)
                            {
                                Debug.LogError("TRIGGER_STAY|触发器持续 触发传入参数格式错误： + " + gameobject_array[i] + "，该物体不存在，请检查！");
                                return false;
                            }
                            else
                            {
                                if (temp_gameobject.GetComponent<Collider>() != null)
                                {
                                    BlueGameObject blueObj = new BlueGameObject();
                                    blueObj.Value = temp_gameobject;
                                    _colliderGameObjectList.Add(blueObj);
                                }
                                else
                                {
                                    Debug.LogError("TRIGGER_STAY|触发器持续 触发传入参数格式错误： + " + gameobject_array[i] + "，该物体不存在Collider组件，请检查！");
                                    // On the first bad entry parsing stops with false. Earlier
                                    // entries stay listed, but no subscription happens.
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            #endregion para_array[1]

            // Falls back to this component's own GameObject when no target is given.
            GameObject target_gameobject = this.gameObject;
            #region para_array[2]
            if (para_array.Length > 2)
            {
                if (para_array[2].StartsWith("*"))   // 若为BlueVar引用
                {
                    if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                    {
                        // A wrong variable type throws on the cast, and the catch turns that into
                        // a logged false.
                        try { target_gameobject = ((BlueGameObject)(BlueVarManager.GetBlueVar(para_array[2].Substring(1)))).Value; }
                        catch { Debug.LogError("TRIGGER_STAY|触发器持续  触发传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueGameObject类型！"); return false; }
                    }
                    else
                    {
                        Debug.LogError("TRIGGER_STAY|触发器持续 触发传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else        // 若非BlueVar则尝试解析为GameObject
                {
                    // Non-* values are looked up by name and can come back null.
                    target_gameobject = GameObjectTools.FindGameObject(para_array[2]);
                }
                // This also rejects a variable with no object, and Unity's == counts destroyed
                // objects as null.
                if (target_gameobject == null)
                {
                    Debug.LogError("TRIGGER_STAY|触发器持续 触发中，物体" + para_array[2] + "在场景中不存在！");
                    return false;
                }
            }
            #endregion para_array[2]

            // Attaching comes last, so only a fully valid parameter set ever receives stay calls.
            _collisionHelper = Blue_System_Conllision_Helper.Add(target_gameobject);
            // Only the 3D stay event is hooked, in line with the Collider checks on the watched
            // objects.
            _collisionHelper.TriggerStay += new Blue_System_Conllision_Helper.TriggerDelegate(TriggerStay);
            return true;
        }
    }
}
