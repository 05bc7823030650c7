/*
 * Fires the inherited event when a 2D collider enters a trigger area, but only for objects named
 * in a filter list, and writes the entering object into a BlueGameObject holder. ParaParser does
 * all the setup in a fixed order: it picks the holder, builds the filter list, picks the object
 * that carries the trigger, and last subscribes TriggerEnter2D to a helper component added to that
 * object. After setup, work is driven only by the helper's event, so OnUpdate does nothing.
 * OnDestroy removes the helper so the callback is not left attached to the watched object.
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
    public class Blue_TRIGGER_ENTER_2D : BlueViewBehaviour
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
        public Blue_TRIGGER_ENTER_2D()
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
        /// <param name="collider2D"></param>
        private void TriggerEnter2D(Collider2D collider2D)
        {
            // 遍历当前需要检测的物体
            for (int i = 0; i < _colliderGameObjectList.Count; i++)
            {
                // 如果触发时，名称相同
                if (_colliderGameObjectList[i].Value != null && collider2D.gameObject.name.Equals(_colliderGameObjectList[i].Value.name))
                {
                    // Matching is by name, not by reference, so a second object named "Ball" also
                    // matches a listed "Ball". The holder is written before SendEvent so listeners
                    // reading it see the object that just entered.
                    _storeGameObject.Value = collider2D.gameObject;
                    // Only objects whose names appear in the list can fire here. The loop does not
                    // stop at a match, so each matching list entry calls SendEvent once.
                    SendEvent();
                }
            }
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        private void OnDestroy()
        {
            // Assigned only at the end of a successful ParaParser, so a component whose parsing
            // failed has no helper to remove.
            if (_collisionHelper != null)
            {
                // The helper sits on the target object, which may be a different GameObject from
                // this one. Destroying it ends the TriggerEnter2D subscription; otherwise the
                // helper would stay on the target after this component is gone.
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
            // Accepts 1 to 3 entries: [0] where to store the entering object, [1] the filter list
            // and [2] the object carrying the trigger. For example, {"*hit", "Ball"} stores into
            // variable hit and watches this GameObject for "Ball".
            if (para_array.Length != 1 && para_array.Length != 2 && para_array.Length != 3)
            {
                Debug.LogError("TRIGGER_ENTER_2D|触发器进入2D 触发传入参数需要为1个或者2个或者3个，请检查传入参数！");
                return false;
            }

            #region para_array[0]
            // A leading * names a shared variable, and Substring(1) drops it, so "*hit" looks up
            // "hit".
            if (para_array[0].StartsWith("*"))     // 若为BlueGameObject引用类型
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // GetType() is an exact type test, so a variable whose type derives from
                    // BlueGameObject is refused.
                    if (blue_var.GetType() == typeof(BlueGameObject))
                    {
                        // Once the private holder is replaced by the shared variable, every write
                        // to Value in TriggerEnter2D is visible to whatever else reads that
                        // variable. With none, the default private holder is kept and the object
                        // is stored where nothing else reads it.
                        this._storeGameObject = (BlueGameObject)blue_var;
                    }
                    else
                    {
                        Debug.LogError("TRIGGER_ENTER_2D|触发器进入2D 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueGameObject变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("TRIGGER_ENTER_2D|触发器进入2D 触发传入参数格式错误： + " + para_array[0] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else if (para_array[0].ToLower() == "none" || para_array[0].ToLower() == "null") // 若为None
            {
                // do nothing
            }
            else
            {
                // Anything other than a *variable or none/null (compared case-insensitively
                // through ToLower) fails, so a plain object name is not accepted for [0].
                Debug.LogError("TRIGGER_ENTER_2D|触发器进入2D 触发传入参数格式错误： + " + para_array[0] + "，应为BlueGameObject类型或者None，请检查公式表填写！");
                return false;
            }
            #endregion para_array[0]

            #region para_array[1]
            // [1] is optional; leaving it out or giving none/null keeps the list empty.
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
                    // Both the ASCII comma and the full-width comma separate entries, so "A,B，*C"
                    // gives "A", "B" and "*C". Entries are not trimmed, so a space after a comma
                    // becomes part of the name.
                    string[] gameobject_array = para_array[1].Split(new char[] { ',', '，' });
                    for (int i = 0; i < gameobject_array.Length; i++)
                    {
                        // Each entry is either a *variable, which is added as the shared holder
                        // itself, or an object name that is looked up once, now.
                        if (gameobject_array[i].StartsWith("*"))     // 若为BlueGameObject引用类型
                        {
                            if (BlueVarManager.IsCreated(gameobject_array[i].Substring(1)))
                            {
                                IBlueVar blue_var = BlueVarManager.GetBlueVar(gameobject_array[i].Substring(1));
                                if (blue_var.GetType() == typeof(BlueGameObject))
                                {
                                    // Each watched object must carry a Collider2D; the check reads
                                    // the variable's current Value.
                                    if (((BlueGameObject)blue_var).Value != null && ((BlueGameObject)blue_var).Value.GetComponent<Collider2D>() != null)
                                    {
                                        // The variable itself is stored, not its current object,
                                        // so TriggerEnter2D compares against whatever the variable
                                        // holds when the trigger fires.
                                        _colliderGameObjectList.Add((BlueGameObject)blue_var);
                                    }
                                    else
                                    {
                                        Debug.LogError("TRIGGER_ENTER_2D|触发器进入2D 触发传入参数格式错误： + " + gameobject_array[i] + "，该物体不存在Collider组件，请检查！");
                                        return false;
                                    }
                                }
                                else
                                {
                                    Debug.LogError("TRIGGER_ENTER_2D|触发器进入2D 触发传入参数格式错误： + " + gameobject_array[i] + "，应为以*开头的BlueGameObject变量，请检查！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("TRIGGER_ENTER_2D|触发器进入2D 触发传入参数格式错误： + " + gameobject_array[i] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                                return false;
                            }
                        }
                        else
                        {
                            // A plain entry is resolved here and wrapped in a new holder below,
                            // which fixes it to the object found now.
                            GameObject temp_gameobject = GameObjectTools.FindGameObject(gameobject_array[i]);
                            // Unity's bool conversion treats a missing or destroyed object as
                            // false.
                            if (!temp_gameobject)
                            {
                                Debug.LogError("TRIGGER_ENTER_2D|触发器进入2D 触发传入参数格式错误： + " + gameobject_array[i] + "，该物体不存在，请检查！");
                                return false;
                            }
                            else
                            {
                                if (temp_gameobject.GetComponent<Collider2D>() != null)
                                {
                                    BlueGameObject blueObj = new BlueGameObject();
                                    blueObj.Value = temp_gameobject;
                                    _colliderGameObjectList.Add(blueObj);
                                }
                                else
                                {
                                    Debug.LogError("TRIGGER_ENTER_2D|触发器进入2D 触发传入参数格式错误： + " + gameobject_array[i] + "，该物体不存在Collider组件，请检查！");
                                    // Any failing entry returns false at once. Entries already
                                    // added stay in the list, but no subscription is made, because
                                    // that happens only at the end.
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            #endregion para_array[1]

            // [2] defaults to the GameObject this component sits on.
            GameObject target_gameobject = this.gameObject;
            #region para_array[2]
            if (para_array.Length > 2)
            {
                if (para_array[2].StartsWith("*"))   // 若为BlueVar引用
                {
                    if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                    {
                        // The cast sits in try/catch rather than using the exact type test applied
                        // to [0], so a variable of another type is logged and returns false
                        // instead of throwing out of ParaParser.
                        try { target_gameobject = ((BlueGameObject)(BlueVarManager.GetBlueVar(para_array[2].Substring(1)))).Value; }
                        catch { Debug.LogError("TRIGGER_ENTER_2D|触发器进入2D 触发传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueGameObject类型！"); return false; }
                    }
                    else
                    {
                        Debug.LogError("TRIGGER_ENTER_2D|触发器进入2D 触发传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else        // 若非BlueVar则尝试解析为GameObject
                {
                    // FindGameObject can return null for an unknown name, which the check below
                    // catches.
                    target_gameobject = GameObjectTools.FindGameObject(para_array[2]);
                }
                // This also catches a BlueGameObject variable whose Value is null, and Unity's ==
                // treats destroyed objects as null too.
                if (target_gameobject == null)
                {
                    Debug.LogError("TRIGGER_ENTER_2D|触发器进入2D 触发中，物体" + para_array[2] + "在场景中不存在！");
                    return false;
                }
            }
            #endregion para_array[2]

            // Subscribing comes last, so events reach this component only after every parameter
            // has parsed.
            _collisionHelper = Blue_System_Conllision_Helper.Add(target_gameobject);
            // Only the 2D enter event is hooked up, which matches the Collider2D checks on the
            // filter entries.
            _collisionHelper.TriggerEnter2D += new Blue_System_Conllision_Helper.TriggerDelegate2D(TriggerEnter2D);

            return true;
        }
    }
}
