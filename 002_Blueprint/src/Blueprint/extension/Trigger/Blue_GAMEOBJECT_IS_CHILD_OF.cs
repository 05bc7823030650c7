/*
 * Checks on every frame whether one GameObject sits anywhere beneath another in the transform
 * hierarchy, writes the answer to a boolean variable and fires the node's event while it holds.
 * The child must be a "*name" variable. The parent may be a variable or a plain object name that
 * is looked up once while parsing. ParaParser must run before OnUpdate, which only reads the
 * fields it set.
 */
namespace Blueprint.extension.Trigger
{
    using Blueprint.framework.api;
    using Blueprint.framework.impl;
    using UnityEngine;

    public class Blue_GAMEOBJECT_IS_CHILD_OF : BlueViewBehaviour
    {
        private BlueBool _resultBool = new BlueBool();
        private BlueGameObject _inGameObject = new BlueGameObject();
        /// <summary>
        /// Either a bound variable or this private instance holding the object found by name during
        /// parsing.
        /// </summary>
        private BlueGameObject _fatherGameObject = new BlueGameObject();

        public override void OnUpdate()
        {
            // Transform.IsChildOf matches at any depth and also when both transforms are the same.
            // With A under B under C, A against C is true, and A against A is true as well. The
            // event fires on each frame the condition holds.
            if (_inGameObject.Value != null && _fatherGameObject.Value != null && _inGameObject.Value.transform.IsChildOf(_fatherGameObject.Value.transform))
            {
                _resultBool.Value = true;
                SendEvent();
            }
            else
            {
                _resultBool.Value = false;
            }
        }


        /// <summary>
        /// Takes three parameters in order: child variable, parent variable or name, result
        /// variable or "None"/"null". Any failure logs and returns false at once.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 3)
            {
                Debug.LogError("GAMEOBJECT_IS_CHILD_OF|物体是否为其他物体子物体 触发传入参数需要为3个，请检查传入参数！");
                return false;
            }
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // Exact type match required, so a subclass of BlueGameObject is rejected.
                    if (blueVar.GetType() == typeof(BlueGameObject))
                    {
                        _inGameObject = (BlueGameObject)blueVar;
                    }
                    else
                    {
                        Debug.LogError("GAMEOBJECT_IS_CHILD_OF|物体是否为其他物体子物体 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueGameObject变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GAMEOBJECT_IS_CHILD_OF|物体是否为其他物体子物体 触发传入参数格式错误： + " + para_array[0] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GAMEOBJECT_IS_CHILD_OF|物体是否为其他物体子物体 触发传入参数格式错误： + " + para_array[0] + "，应为BlueGameObject类型，请检查公式表填写！");
                return false;
            }
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (blueVar.GetType() == typeof(BlueGameObject))
                    {
                        // Replacing the field drops the private default instance, so OnUpdate
                        // reads the parent from the bound variable each frame.
                        _fatherGameObject = (BlueGameObject)blueVar;
                    }
                    else
                    {
                        Debug.LogError("GAMEOBJECT_IS_CHILD_OF|物体是否为其他物体子物体 触发传入参数格式错误： + " + para_array[1] + "，应为以*开头的BlueGameObject变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GAMEOBJECT_IS_CHILD_OF|物体是否为其他物体子物体 触发传入参数格式错误： + " + para_array[1] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                // The name is resolved only here, so an object created, renamed or destroyed later
                // is not looked up again.
                GameObject foundParent = GameObjectTools.FindGameObject(para_array[1]);

                // Unity's bool conversion treats a missing or destroyed object as false.
                if (foundParent)
                {
                    _fatherGameObject.Value = foundParent;
                }
                else
                {
                    Debug.LogError("GAMEOBJECT_IS_CHILD_OF|物体是否为其他物体子物体 触发传入参数格式错误： + " + para_array[1] + "，该物体不存在，请检查公式表填写！");
                    return false;
                }
                
            }
            // The third parameter follows the same BlueBool-or-None rule as the other triggers.
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (blueVar.GetType() == typeof(BlueBool))
                    {
                        _resultBool = (BlueBool)blueVar;
                    }
                    else
                    {
                        Debug.LogError("GAMEOBJECT_IS_CHILD_OF|物体是否为其他物体子物体 触发传入参数格式错误： + " + para_array[2] + "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GAMEOBJECT_IS_CHILD_OF|物体是否为其他物体子物体 触发传入参数格式错误： + " + para_array[2] + "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else if (para_array[2].ToLower() != "none" && para_array[2].ToLower() != "null")
            {
                Debug.LogError("GAMEOBJECT_IS_CHILD_OF|物体是否为其他物体子物体 触发传入参数格式错误： + " + para_array[2] + "，应为以*开头的BlueBool变量或者None，请检查！");
                return false;
            }
            return true;
        }

    }
}
