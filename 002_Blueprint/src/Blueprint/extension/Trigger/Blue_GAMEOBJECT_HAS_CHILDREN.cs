/*
 * Checks on every frame whether a scripted GameObject variable has any direct child transforms,
 * writes the answer into a boolean variable and fires the node's event while it does. ParaParser
 * must succeed first: it resolves the "*name" parameters through BlueVarManager into the two
 * fields that OnUpdate then reads.
 */
namespace Blueprint.extension.Trigger
{
    using Blueprint.framework.api;
    using Blueprint.framework.impl;
    using UnityEngine;
    public class Blue_GAMEOBJECT_HAS_CHILDREN : BlueViewBehaviour
    {
        /// <summary>
        /// Result holder that stays this private instance when the second parameter is "None" or
        /// "null", so the answer is still computed but written nowhere else.
        /// </summary>
        private BlueBool _resultBool = new BlueBool();
        private BlueGameObject _inGameObject = new BlueGameObject();

        public override void OnUpdate()
        {
            // childCount counts only direct children, active or not, so an object whose only
            // descendant is a grandchild reads 0. The event fires on every frame the count stays
            // above zero, not just when it first becomes true.
            if (_inGameObject.Value != null && _inGameObject.Value.transform.childCount > 0)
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
        /// Returns false at the first bad parameter after logging why; fields assigned before that
        /// point keep their new values.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("GAMEOBJECT_HAS_CHILDREN|物体是否含有子物体 触发传入参数需要为2个，请检查传入参数！");
                return false;
            }
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // The type must match exactly, so a subclass of BlueGameObject is rejected.
                    if (blueVar.GetType() == typeof(BlueGameObject))
                    {
                        _inGameObject = (BlueGameObject)blueVar;
                    }
                    else
                    {
                        Debug.LogError("GAMEOBJECT_HAS_CHILDREN|物体是否含有子物体 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueGameObject变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GAMEOBJECT_HAS_CHILDREN|物体是否含有子物体 触发传入参数格式错误： + " + para_array[0] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GAMEOBJECT_HAS_CHILDREN|物体是否含有子物体 触发传入参数格式错误： + " + para_array[0] + "，应为BlueGameObject类型，请检查公式表填写！");
                return false;
            }
            //第二个参数可为*开头的BlueBool变量，或者为None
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
                        Debug.LogError("GAMEOBJECT_HAS_CHILDREN|物体是否含有子物体 触发传入参数格式错误： + " + para_array[1] + "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GAMEOBJECT_HAS_CHILDREN|物体是否含有子物体 触发传入参数格式错误： + " + para_array[1] + "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else if (para_array[1].ToLower() != "none" && para_array[1].ToLower() != "null")
            {
                Debug.LogError("GAMEOBJECT_HAS_CHILDREN|物体是否含有子物体 触发传入参数格式错误： + " + para_array[1] + "，应为以*开头的BlueBool变量或者None，请检查！");
                return false;
            }
            // Also reached when the second parameter is "None" or "null" in any letter case.
            return true;
        }

    }
}
