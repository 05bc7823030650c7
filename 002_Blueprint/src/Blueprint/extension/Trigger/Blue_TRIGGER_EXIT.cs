/*
 * Raises the inherited event when a 3D collider leaves the trigger area of a chosen object, and
 * writes the leaving object into a BlueGameObject holder. ParaParser must run first: it chooses
 * the holder, collects an optional list of watched objects, picks the object that carries the
 * trigger, and finally hooks TriggerExit onto a helper component added to that object. With an
 * empty list every leaving object fires; with a list, only name matches do. Nothing runs per
 * frame, and OnDestroy removes the helper again.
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
    public class Blue_TRIGGER_EXIT : BlueViewBehaviour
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
        public Blue_TRIGGER_EXIT()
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
        private void TriggerExit(Collider collider)
        {
            // 如果当前需要检测的物体
            if (_colliderGameObjectList.Count == 0)
            {
                // With no filter given, every object that leaves fires. With params {"*last",
                // "none"}, each exit writes the leaving object into variable last.
                _storeGameObject.Value = collider.gameObject;
                // SendEvent comes after the write so listeners reading the holder get the object
                // that just left.
                SendEvent();
            }
            else
            {
                // 遍历当前需要检测的物体
                for (int i = 0; i < _colliderGameObjectList.Count; i++)
                {
                    // 如果触发时，名称相同
                    if (_colliderGameObjectList[i].Value != null && collider.gameObject.name.Equals(_colliderGameObjectList[i].Value.name))
                    {
                        // Comparison is by name, so an object that only shares a listed object's
                        // name also matches.
                        _storeGameObject.Value = collider.gameObject;
                        SendEvent();
                        // Stopping at the first match means one exit fires at most one event, even
                        // if a name is listed twice.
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
            // This is null when ParaParser failed or never ran, since the helper is assigned only
            // at its end.
            if (_collisionHelper != null)
            {
                // The helper lives on the target object, which can differ from this GameObject;
                // destroying it drops the TriggerExit subscription along with it.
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
            // Valid shapes are {store}, {store, filter} and {store, filter, target}; an empty
            // array also fails here.
            if (para_array.Length != 1 && para_array.Length != 2 && para_array.Length != 3)
            {
                Debug.LogError("TRIGGER_EXIT|触发器移出 触发传入参数需要为1个或者2个或者3个，请检查传入参数！");
                return false;
            }

            #region para_array[0]
            // *name refers to a shared variable, and the * is stripped before lookup.
            if (para_array[0].StartsWith("*"))     // 若为BlueGameObject引用类型
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // The type must match exactly, so types derived from BlueGameObject do not
                    // pass.
                    if (blue_var.GetType() == typeof(BlueGameObject))
                    {
                        // From here on the shared variable is the holder, so each exit updates it
                        // for other components. With none/null, the private default holder takes
                        // the writes.
                        this._storeGameObject = (BlueGameObject)blue_var;
                    }
                    else
                    {
                        Debug.LogError("TRIGGER_EXIT|触发器移出 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueGameObject变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("TRIGGER_EXIT|触发器移出 触发传入参数格式错误： + " + para_array[0] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else if (para_array[0].ToLower() == "none" || para_array[0].ToLower() == "null") // 若为None
            {
                // do nothing
            }
            else
            {
                // none and null match in any letter case via ToLower; a bare object name is
                // rejected for this slot.
                Debug.LogError("TRIGGER_EXIT|触发器移出 触发传入参数格式错误： + " + para_array[0] + "，应为BlueGameObject类型或者None，请检查公式表填写！");
                return false;
            }
            #endregion para_array[0]

            #region para_array[1]
            // Without [1], or with none/null, the list stays empty and every exit fires.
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
                    // ASCII and full-width commas both split entries, so "Box,*enemy" gives "Box"
                    // and "*enemy". No trimming is done, so spaces stay in names.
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
                                    // Watched objects must carry a 3D Collider; a Collider2D alone
                                    // fails this check.
                                    if (((BlueGameObject)blue_var).Value != null && ((BlueGameObject)blue_var).Value.GetComponent<Collider>() != null)
                                    {
                                        // The variable object itself goes in the list, so matching
                                        // later uses whatever object it holds at exit time.
                                        _colliderGameObjectList.Add((BlueGameObject)blue_var);
                                    }
                                    else
                                    {
                                        Debug.LogError("TRIGGER_EXIT|触发器移出 触发传入参数格式错误： + " + gameobject_array[i] + "，该物体不存在Collider组件，请检查！");
                                        return false;
                                    }
                                }
                                else
                                {
                                    Debug.LogError("TRIGGER_EXIT|触发器移出 触发传入参数格式错误： + " + gameobject_array[i] + "，应为以*开头的BlueGameObject变量，请检查！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("TRIGGER_EXIT|触发器移出 触发传入参数格式错误： + " + gameobject_array[i] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                                return false;
                            }
                        }
                        else
                        {
                            // A plain entry is looked up once here and wrapped in a fresh holder
                            // below, fixing it to the object found now.
                            GameObject temp_gameobject = GameObjectTools.FindGameObject(gameobject_array[i]);
                            // Unity's implicit bool conversion makes a null or destroyed result
                            // false.
                            if (!temp_gameobject)
                            {
                                Debug.LogError("TRIGGER_EXIT|触发器移出 触发传入参数格式错误： + " + gameobject_array[i] + "，该物体不存在，请检查！");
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
                                    Debug.LogError("TRIGGER_EXIT|触发器移出 触发传入参数格式错误： + " + gameobject_array[i] + "，该物体不存在Collider组件，请检查！");
                                    // Returning on the first bad entry leaves earlier entries in
                                    // the list but skips the subscription, so no exit is ever
                                    // handled.
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            #endregion para_array[1]

            // Without [2], the trigger is watched on this component's own GameObject.
            GameObject target_gameobject = this.gameObject;
            #region para_array[2]
            if (para_array.Length > 2)
            {
                if (para_array[2].StartsWith("*"))   // 若为BlueVar引用
                {
                    if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                    {
                        // A failed cast, or any other exception inside, lands in the catch and
                        // returns false.
                        try { target_gameobject = ((BlueGameObject)(BlueVarManager.GetBlueVar(para_array[2].Substring(1)))).Value; }
                        catch { Debug.LogError("TRIGGER_EXIT|触发器移出  触发传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueGameObject类型！"); return false; }
                    }
                    else
                    {
                        Debug.LogError("TRIGGER_EXIT|触发器移出 触发传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else        // 若非BlueVar则尝试解析为GameObject
                {
                    // A name that finds nothing yields null and is rejected just below.
                    target_gameobject = GameObjectTools.FindGameObject(para_array[2]);
                }
                // Unity's overloaded == makes a destroyed target, or a variable holding no object,
                // fail too.
                if (target_gameobject == null)
                {
                    Debug.LogError("TRIGGER_EXIT|触发器移出 触发中，物体" + para_array[2] + "在场景中不存在！");
                    return false;
                }
            }
            #endregion para_array[2]

            // Add runs only after every parameter is valid, so a failed parse leaves nothing
            // attached to the target.
            _collisionHelper = Blue_System_Conllision_Helper.Add(target_gameobject);
            // Only the 3D exit event is used, in line with the Collider (not Collider2D) checks
            // above.
            _collisionHelper.TriggerExit += new Blue_System_Conllision_Helper.TriggerDelegate(TriggerExit);

            return true;
        }
    }
}
