/*
 * Reads a scripted GameObject variable every frame, tests it against null and records the outcome
 * in a boolean variable, firing the node's event in one branch. ParaParser binds the object
 * variable and the optional result variable through BlueVarManager from their "*name" parameters,
 * and OnUpdate only reads what it bound.
 */
namespace Blueprint.extension.Trigger
{
    using Blueprint.framework.api;
    using Blueprint.framework.impl;
    using UnityEngine;
    public class Blue_GAMEOBJECT_IS_NULL : BlueViewBehaviour
    {
        /// <summary>
        /// Private fallback result when the second parameter is "None" or "null".
        /// </summary>
        private BlueBool _resultBool = new BlueBool();
        private BlueGameObject _inGameObject = new BlueGameObject();

        public override void OnUpdate()
        {
            // Unity overrides == for objects, so a destroyed GameObject also compares equal to
            // null here, not only a missing reference.
            if (_inGameObject.Value != null)
            {
                _resultBool.Value = false;
            }
            else
            {
                _resultBool.Value = true;
                SendEvent();
            }
        }

        /// <summary>
        /// Takes two parameters: the object variable, then a BlueBool variable or "None"/"null". It
        /// returns false after logging at the first bad one.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("GAMEOBJECT_IS_NULL|物体是否为空 触发传入参数需要为2个，请检查传入参数！");
                return false;
            }
            // A plain object name is rejected; the object must come from a created variable.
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
                        Debug.LogError("GAMEOBJECT_IS_NULL|物体是否为空 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueGameObject变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GAMEOBJECT_IS_NULL|物体是否为空 触发传入参数格式错误： + " + para_array[0] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GAMEOBJECT_IS_NULL|物体是否为空 触发传入参数格式错误： + " + para_array[0] + "，应为BlueGameObject类型，请检查公式表填写！");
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
                        Debug.LogError("GAMEOBJECT_IS_NULL|物体是否为空 触发传入参数格式错误： + " + para_array[1] + "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GAMEOBJECT_IS_NULL|物体是否为空 触发传入参数格式错误： + " + para_array[1] + "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else if (para_array[1].ToLower() != "none" && para_array[1].ToLower() != "null")
            {
                Debug.LogError("GAMEOBJECT_IS_NULL|物体是否为空 触发传入参数格式错误： + " + para_array[1] + "，应为以*开头的BlueBool变量或者None，请检查！");
                return false;
            }
            // Reached with a bound result variable or with "None"/"null" in any letter case.
            return true;
        }

    }
}
