/*
 * Blue_TRIGGER_STAY_2D watches one object's 2D trigger-stay callbacks. When the touching collider
 * passes an optional name filter, it writes that collider's GameObject into a BlueGameObject and
 * calls SendEvent. ParaParser must run first: it resolves up to three table parameters, builds the
 * filter list, attaches a Blue_System_Conllision_Helper to the watched object and subscribes
 * TriggerStay2D to its event. OnDestroy destroys that helper again, so the helper's lifetime
 * follows this component.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System.Collections.Generic;
using UnityEngine;

namespace Blueprint.extension.Trigger
{
    public class Blue_TRIGGER_STAY_2D : BlueViewBehaviour
    {

        /// <summary>
        /// Attached to the watched object by ParaParser and stays null until a parse reaches its
        /// end, which is why OnDestroy checks it before destroying.
        /// </summary>
        private Blue_System_Conllision_Helper _collisionHelper;
        /// <summary>
        /// Starts as a private instance so TriggerStay2D always has somewhere to write, even when
        /// the first parameter is None. When the first parameter names a "*" variable, this is
        /// replaced by that shared variable, so the colliding object becomes readable through it.
        /// </summary>
        private BlueGameObject _storeGameObject=new BlueGameObject();
        /// <summary>
        /// Filter built from the second parameter; when it is empty, every collider counts.
        /// </summary>
        private List<BlueGameObject> _colliderGameObjectList = new List<BlueGameObject>();

        public override void OnUpdate()
        {
        }
        /// <summary>
        /// Handles one stay callback from the helper. With an empty filter any collider fires;
        /// otherwise objects are matched by name only, so a different object that merely shares a
        /// listed name also fires. Example: with a filter holding "Ball", a collider on an object
        /// named "Ball" is stored and the event fires once, while one on "Wall" does nothing.
        /// </summary>
        private void TriggerStay2D(Collider2D collider2D)
        {
            if (_colliderGameObjectList.Count == 0)
            {
                _storeGameObject.Value = collider2D.gameObject;
                SendEvent();
            }
            else
            {
                for (int i = 0; i < _colliderGameObjectList.Count; i++)
                {
                    if (_colliderGameObjectList[i].Value != null && collider2D.gameObject.name.Equals(_colliderGameObjectList[i].Value.name))
                    {
                        _storeGameObject.Value = collider2D.gameObject;
                        SendEvent();
                        // Stops at the first match so a name listed twice does not send the event
                        // twice for one callback.
                        break;
                    }
                }
            }
        }
        void OnDestroy()
        {
            if (_collisionHelper != null)
            {
                Destroy(_collisionHelper);
            }
        }

        /// <summary>
        /// Parameters: [0] is a "*var" of type BlueGameObject, or None/Null, and says where to
        /// store the collider; [1] is None/Null or a comma list of filter objects; [2] is the
        /// optional watched object, which defaults to this component's own GameObject. Any failure
        /// logs an error and returns false before the helper is attached.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 1 && para_array.Length != 2 && para_array.Length != 3)
            {
                Debug.LogError("TRIGGER_STAY_2D|触发器持续2D 触发传入参数需要为1个或者2个或者3个，请检查传入参数！");
                return false;
            }
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    // Exact type comparison, so a subclass of BlueGameObject is rejected here.
                    if (BlueVarManager.GetBlueVar(para_array[0].Substring(1)).GetType() == typeof(BlueGameObject))
                    {
                        _storeGameObject = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    else
                    {
                        Debug.LogError("TRIGGER_STAY_2D|触发器持续2D 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueGameObject变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("TRIGGER_STAY_2D|触发器持续2D 触发传入参数格式错误： + " + para_array[0] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else if (para_array[0].ToLower() == "none" || para_array[0].ToLower() == "null")
            { }
            else {
                Debug.LogError("TRIGGER_STAY_2D|触发器持续2D 触发传入参数格式错误： + " + para_array[0] + "，应为BlueGameObject类型或者None，请检查公式表填写！");
                return false;
            }
            if (para_array.Length > 1)
            {
                if (para_array[1].ToLower() == "none" || para_array[1].ToLower() == "null")
                { }
                else { 

                // Splits on both the ASCII comma and the full-width comma, so "*a,Wall，Box" gives
                // "*a", "Wall" and "Box".
                string[] gameoObj_array = para_array[1].Split(new char[] { ',', '，' }); 
                for (int i = 0; i < gameoObj_array.Length; i++)
                {
                    if (gameoObj_array[i].StartsWith("*"))
                    {
                        if (BlueVarManager.IsCreated(gameoObj_array[i].Substring(1)))
                        {
                            if (BlueVarManager.GetBlueVar(gameoObj_array[i].Substring(1)).GetType() == typeof(BlueGameObject))
                            {
                                // Each filter object must carry a Collider2D at parse time; the
                                // check is not repeated when triggers arrive.
                                if (((BlueGameObject)BlueVarManager.GetBlueVar(gameoObj_array[i].Substring(1))).Value != null && ((BlueGameObject)BlueVarManager.GetBlueVar(gameoObj_array[i].Substring(1))).Value.GetComponent<Collider2D>() != null)
                                {
                                    _colliderGameObjectList.Add((BlueGameObject)BlueVarManager.GetBlueVar(gameoObj_array[i].Substring(1)));
                                }
                                else
                                {
                                    Debug.LogError("TRIGGER_STAY_2D|触发器持续2D 触发传入参数格式错误： + " + gameoObj_array[i] + "，该物体不存在Collider组件，请检查！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("TRIGGER_STAY_2D|触发器持续2D 触发传入参数格式错误： + " + gameoObj_array[i] + "，应为以*开头的BlueGameObject变量，请检查！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("TRIGGER_STAY_2D|触发器持续2D 触发传入参数格式错误： + " + gameoObj_array[i] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                            return false;
                        }
                    }
                    else
                    {
                        GameObject obj = GameObjectTools.FindGameObject(gameoObj_array[i]);
                        if (!obj)
                        {
                            Debug.LogError("TRIGGER_STAY_2D|触发器持续2D 触发传入参数格式错误： + " + gameoObj_array[i] + "，该物体不存在，请检查！");
                            return false;
                        }
                        if (obj.GetComponent<Collider2D>() != null)
                        {
                            BlueGameObject filterEntry=new BlueGameObject();
                            filterEntry.Value = obj;
                            _colliderGameObjectList.Add(filterEntry);
                        }
                        else
                        {
                            Debug.LogError("TRIGGER_STAY_2D|触发器持续2D 触发传入参数格式错误： + " + gameoObj_array[i] + "，该物体不存在Collider组件，请检查！");
                            return false;
                        }
                    }
                }

                }
            }
            // Watched object used when no third parameter is given.
            GameObject gameObj = gameObject;
            if (para_array.Length > 2)
            {
                if (para_array[2].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                    {
                        // A variable of another type makes the cast throw, and the exception is
                        // turned into an error return.
                        try
                        {
                            gameObj = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[2].Substring(1))).Value;
                        }
                        catch
                        {
                            Debug.LogError("TRIGGER_STAY_2D|触发器持续2D  触发传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("TRIGGER_STAY_2D|触发器持续2D 触发传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    gameObj = GameObjectTools.FindGameObject(para_array[2]);
                }

                // Catches both a name not found in the scene and a BlueGameObject variable whose
                // Value is null.
                if (gameObj == null)
                {
                    Debug.LogError("TRIGGER_STAY_2D|触发器持续2D 触发中，物体" + para_array[2] + "在场景中不存在！");

                    return false;
                }
            }

            // The subscription happens only after every parameter has passed, so a failed parse
            // leaves no handler attached.
            _collisionHelper = Blue_System_Conllision_Helper.Add(gameObj);
            _collisionHelper.TriggerStay2D += TriggerStay2D;
            return true;
        }
    }
}
