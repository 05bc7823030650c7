/*
 * Raises the inherited event when a 2D collider leaves a trigger area and stores the leaving
 * object in a BlueGameObject holder, optionally limited to objects named in a filter list.
 * ParaParser sets everything up in order: holder from [0], filter list from [1], trigger object
 * from [2], and last a subscription of TriggerExit2D to a helper component placed on that object.
 * An empty list lets every leaving object fire, while a non-empty list fires only on a name match.
 * Because the helper drives all calls, OnUpdate stays empty, and OnDestroy destroys the helper.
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
    public class Blue_TRIGGER_EXIT_2D : BlueViewBehaviour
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
        public Blue_TRIGGER_EXIT_2D()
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
        private void TriggerExit2D(Collider2D collider2D)
        {
            // 如果当前需要检测的物体
            if (_colliderGameObjectList.Count == 0)
            {
                // An empty list means no filter, so every 2D object that leaves fires and is
                // written to the holder.
                _storeGameObject.Value = collider2D.gameObject;
                // The holder is written first so that anything reacting to the event reads the
                // object that just left.
                SendEvent();
            }
            else
            {
                // 遍历当前需要检测的物体
                for (int i = 0; i < _colliderGameObjectList.Count; i++)
                {
                    // 如果触发时，名称相同
                    if (_colliderGameObjectList[i].Value && collider2D.gameObject.name.Equals(_colliderGameObjectList[i].Value.name))
                    {
                        // Objects are matched by name only; any object carrying a listed name
                        // fires, whichever instance it is.
                        _storeGameObject.Value = collider2D.gameObject;
                        SendEvent();
                        // The break limits each exit to one event, even when several list entries
                        // share the name.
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
            // Set only at the end of a successful ParaParser; a failed parse leaves it null and
            // nothing to remove.
            if (_collisionHelper != null)
            {
                // Removes the helper from the target object, which may not be this GameObject, so
                // TriggerExit2D is no longer called.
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
            // Between 1 and 3 parameters are required, for example {"none", "Ball，Box", "*zone"}:
            // no shared holder, two watched names, and the trigger on the object held by variable
            // zone.
            if (para_array.Length != 1 && para_array.Length != 2 && para_array.Length != 3)
            {
                Debug.LogError("TRIGGER_EXIT_2D|触发器移出2D 触发传入参数需要为1个或者2个或者3个，请检查传入参数！");
                return false;
            }

            #region para_array[0]
            // The * prefix marks a shared variable, and the name after it is what gets looked up.
            if (para_array[0].StartsWith("*"))     // 若为BlueGameObject引用类型
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // Only an exact BlueGameObject passes; GetType() rejects derived types.
                    if (blue_var.GetType() == typeof(BlueGameObject))
                    {
                        // The private holder is swapped for the shared variable, so each exit is
                        // visible to any other reader of that variable.
                        this._storeGameObject = (BlueGameObject)blue_var;
                    }
                    else
                    {
                        Debug.LogError("TRIGGER_EXIT_2D|触发器移出2D 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueGameObject变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("TRIGGER_EXIT_2D|触发器移出2D 触发传入参数格式错误： + " + para_array[0] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else if (para_array[0].ToLower() == "none" || para_array[0].ToLower() == "null") // 若为None
            {
                // do nothing
            }
            else
            {
                // Only a *variable or none/null (any letter case) is valid here.
                Debug.LogError("TRIGGER_EXIT_2D|触发器移出2D 触发传入参数格式错误： + " + para_array[0] + "，应为BlueGameObject类型或者None，请检查公式表填写！");
                return false;
            }
            #endregion para_array[0]

            #region para_array[1]
            // If [1] is missing or none/null, no filter is used and every exit fires.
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
                    // Entries split on both ',' and '，' and are not trimmed, so "Ball, Box" yields
                    // "Ball" and " Box" with its leading space.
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
                                    // A watched object must have a Collider2D, read from the
                                    // variable's current Value.
                                    if (((BlueGameObject)blue_var).Value != null && ((BlueGameObject)blue_var).Value.GetComponent<Collider2D>() != null)
                                    {
                                        // Storing the variable itself means later changes to its
                                        // Value change what TriggerExit2D matches against.
                                        _colliderGameObjectList.Add((BlueGameObject)blue_var);
                                    }
                                    else
                                    {
                                        Debug.LogError("TRIGGER_EXIT_2D|触发器移出2D 触发传入参数格式错误： + " + gameobject_array[i] + "，该物体不存在Collider组件，请检查！");
                                        return false;
                                    }
                                }
                                else
                                {
                                    Debug.LogError("TRIGGER_EXIT_2D|触发器移出2D 触发传入参数格式错误： + " + gameobject_array[i] + "，应为以*开头的BlueGameObject变量，请检查！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("TRIGGER_EXIT_2D|触发器移出2D 触发传入参数格式错误： + " + gameobject_array[i] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                                return false;
                            }
                        }
                        else
                        {
                            // Plain names are resolved once, here, and wrapped in a new holder, so
                            // that entry stays fixed to this object.
                            GameObject temp_gameobject = GameObjectTools.FindGameObject(gameobject_array[i]);
                            // A missing or destroyed object converts to false.
                            if (!temp_gameobject)
                            {
                                Debug.LogError("TRIGGER_EXIT_2D|触发器移出2D 触发传入参数格式错误： + " + gameobject_array[i] + "，该物体不存在，请检查！");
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
                                    Debug.LogError("TRIGGER_EXIT_2D|触发器移出2D 触发传入参数格式错误： + " + gameobject_array[i] + "，该物体不存在Collider组件，请检查！");
                                    // Returning on the first bad entry keeps earlier entries in
                                    // the list, but the helper is never added, so no exits are
                                    // handled.
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            #endregion para_array[1]

            // Defaults to this component's own GameObject when [2] is absent.
            GameObject target_gameobject = this.gameObject;
            #region para_array[2]
            if (para_array.Length > 2)
            {
                if (para_array[2].StartsWith("*"))   // 若为BlueVar引用
                {
                    if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                    {
                        // Any exception from the cast, such as a variable of another type, is
                        // caught and reported as a parse failure.
                        try { target_gameobject = ((BlueGameObject)(BlueVarManager.GetBlueVar(para_array[2].Substring(1)))).Value; }
                        catch { Debug.LogError("TRIGGER_EXIT_2D|触发器移出2D  触发传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueGameObject类型！"); return false; }
                    }
                    else
                    {
                        Debug.LogError("TRIGGER_EXIT_2D|触发器移出2D 触发传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else        // 若非BlueVar则尝试解析为GameObject
                {
                    // Anything without a * is treated as an object name.
                    target_gameobject = GameObjectTools.FindGameObject(para_array[2]);
                }
                // Unity's == also treats a destroyed object as null, and a variable with no object
                // fails here as well.
                if (target_gameobject == null)
                {
                    Debug.LogError("TRIGGER_EXIT_2D|触发器移出2D 触发中，物体" + para_array[2] + "在场景中不存在！");
                    return false;
                }
            }
            #endregion para_array[2]

            // Adding the helper only after every check passes means a failed parse attaches
            // nothing.
            _collisionHelper = Blue_System_Conllision_Helper.Add(target_gameobject);
            // The 2D exit event fits the Collider2D checks applied to the watched objects.
            _collisionHelper.TriggerExit2D += new Blue_System_Conllision_Helper.TriggerDelegate2D(TriggerExit2D);
            return true;
        }
    }
}
