/*
 * Checks on every frame whether a scripted GameObject variable is active in the scene hierarchy,
 * stores the answer in a boolean variable and fires the node's event while it is. ParaParser fills
 * both fields from "*name" parameters via BlueVarManager, and OnUpdate reads them afterwards.
 */
namespace Blueprint.extension.Trigger
{
    using Blueprint.framework.api;
    using Blueprint.framework.impl;
    using UnityEngine;

    public class Blue_GAMEOBJECT_IS_ACTIVE : BlueViewBehaviour
    {
        /// <summary>
        /// Keeps this private instance when the result parameter is "None" or "null".
        /// </summary>
        private BlueBool _resultBool = new BlueBool();
        private BlueGameObject _inGameObject = new BlueGameObject();


        public override void OnUpdate()
        {
            // activeInHierarchy is false whenever any ancestor is inactive, so an object with
            // activeSelf true under a disabled parent reads as inactive. The event repeats every
            // frame while this is true.
            if (_inGameObject.Value != null && _inGameObject.Value.activeInHierarchy)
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
        /// Expects exactly two parameters: the object variable, then a BlueBool variable or
        /// "None"/"null". It stops at the first failure and returns false after logging.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("GAMEOBJECT_IS_ACTIVE|物体是否激活 触发传入参数需要为2个，请检查传入参数！");
                return false;
            }
            // Only a "*"-prefixed variable name is accepted here. A plain object name is rejected,
            // unlike the parent parameter of GAMEOBJECT_IS_CHILD_OF.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // Exact type match, so subclasses fail.
                    if (blueVar.GetType() == typeof(BlueGameObject))
                    {
                        _inGameObject = (BlueGameObject)blueVar;
                    }
                    else
                    {
                        Debug.LogError("GAMEOBJECT_IS_ACTIVE|物体是否激活 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueGameObject变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GAMEOBJECT_IS_ACTIVE|物体是否激活 触发传入参数格式错误： + " + para_array[0] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GAMEOBJECT_IS_ACTIVE|物体是否激活 触发传入参数格式错误： + " + para_array[0] + "，应为BlueGameObject类型，请检查公式表填写！");
                return false;
            }
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (blueVar.GetType() == typeof(BlueBool))
                    {
                        _resultBool = (BlueBool)blueVar;
                    }
                    else
                    {
                        Debug.LogError("GAMEOBJECT_IS_ACTIVE|物体是否激活 触发传入参数格式错误： + " + para_array[1] + "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GAMEOBJECT_IS_ACTIVE|物体是否激活 触发传入参数格式错误： + " + para_array[1] + "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else if (para_array[1].ToLower() != "none" && para_array[1].ToLower() != "null")
            {
                Debug.LogError("GAMEOBJECT_IS_ACTIVE|物体是否激活 触发传入参数格式错误： + " + para_array[1] + "，应为以*开头的BlueBool变量或者None，请检查！");
                return false;
            }
            // Reached with a bound BlueBool or with "None"/"null" in any case, e.g. "NONE".
            return true;
        }

    }
}
