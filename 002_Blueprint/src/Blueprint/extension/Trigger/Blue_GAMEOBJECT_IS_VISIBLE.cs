/*
 * Checks on every frame whether a scripted GameObject's Renderer is currently visible, stores the
 * answer in a boolean variable and fires the node's event while it is. ParaParser binds the object
 * and result variables from "*name" parameters and requires the object to carry a Renderer, which
 * OnUpdate then reads each frame.
 */
namespace Blueprint.extension.Trigger
{
    using Blueprint.framework.api;
    using Blueprint.framework.impl;
    using UnityEngine;
    public class Blue_GAMEOBJECT_IS_VISIBLE : BlueViewBehaviour
    {
        /// <summary>
        /// Private fallback result when no result variable is given.
        /// </summary>
        private BlueBool _resultBool = new BlueBool();
        private BlueGameObject _inGameObject = new BlueGameObject();

        public override void OnUpdate()
        {
            // GetComponent looks only at this object, not its children. Renderer.isVisible is true
            // when any camera renders it, including the editor Scene view, so the event can fire
            // in the editor with no game camera facing it. It repeats every frame while visible.
            if (_inGameObject.Value != null && _inGameObject.Value.GetComponent<Renderer>().isVisible)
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
        /// Takes two parameters: the object variable, then a BlueBool variable or "None"/"null".
        /// The first failure logs and returns false.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("GAMEOBJECT_IS_VISIBLE|物体是否可见 触发传入参数需要为2个，请检查传入参数！");
                return false;
            }
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blueVar.GetType() == typeof(BlueGameObject))
                    {
                        _inGameObject = (BlueGameObject)blueVar;

                        // Checked once at parse time against the object the variable holds now.
                        // The trigger is rejected if that object has no Renderer of its own.
                        if (_inGameObject.Value == null || _inGameObject.Value.GetComponent<Renderer>() == null)
                        {
                            Debug.LogError("GAMEOBJECT_IS_VISIBLE|物体是否可见 触发传入参数格式错误： + " + para_array[0] + "，该物体不存在Renderer组件，请检查！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("GAMEOBJECT_IS_VISIBLE|物体是否可见 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueGameObject变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GAMEOBJECT_IS_VISIBLE|物体是否可见 触发传入参数格式错误： + " + para_array[0] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GAMEOBJECT_IS_VISIBLE|物体是否可见 触发传入参数格式错误： + " + para_array[0] + "，应为BlueGameObject类型，请检查公式表填写！");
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
                        Debug.LogError("GAMEOBJECT_IS_VISIBLE|物体是否可见 触发传入参数格式错误： + " + para_array[1] + "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GAMEOBJECT_IS_VISIBLE|物体是否可见 触发传入参数格式错误： + " + para_array[1] + "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else if (para_array[1].ToLower() != "none" && para_array[1].ToLower() != "null")
            {
                Debug.LogError("GAMEOBJECT_IS_VISIBLE|物体是否可见 触发传入参数格式错误： + " + para_array[1] + "，应为以*开头的BlueBool变量或者None，请检查！");
                return false;
            }
            // Reached with a bound result variable or "None"/"null" in any letter case.
            return true;
        }

    }
}
