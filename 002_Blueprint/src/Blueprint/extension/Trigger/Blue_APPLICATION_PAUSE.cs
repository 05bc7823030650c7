/*
 * Fires an event when the application resumes from a pause, and copies the pause state into a
 * required shared BlueBool. Unity delivers the state through the OnApplicationPause message, so
 * OnUpdate is empty. ParaParser only binds the variable that receives the state.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
    public class Blue_APPLICATION_PAUSE : BlueViewBehaviour
    {
        public Blue_APPLICATION_PAUSE()
        {
            Record();
        }
        BlueBool _blueBool = new BlueBool();

        public override void OnUpdate()
        {
        }

        /// <summary>
        /// Unity passes true when the application pauses and false when it resumes. Only the resume
        /// case, false, sends the event, and the variable is written before SendEvent so handlers
        /// see the new state.
        /// </summary>
        private void OnApplicationPause(bool bool_var)
        {
            _blueBool.Value = bool_var;
            if (!bool_var)
            {
                SendEvent();
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 1)
            {
                Debug.LogError("APPLICATION_PAUSE|程序暂停 触发传入参数需要为1个，请检查传入参数！");
                return false;
            }

            // The parameter must be a "*name" variable of exact type BlueBool. Literal text and
            // None are both rejected.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar iv = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (iv.GetType() == typeof(BlueBool))
                    {
                        _blueBool = (BlueBool)iv;
                    }
                    else
                    {
                        Debug.LogError("APPLICATION_PAUSE|程序暂停 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("APPLICATION_PAUSE|程序暂停 触发传入参数格式错误： + " + para_array[0] + "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("APPLICATION_PAUSE|程序暂停 触发传入参数格式错误： + " + para_array[0] + "，应为BlueBool类型，请检查公式表填写！");
                return false;
            }

            return true;
        }
    }
}
