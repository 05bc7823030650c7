/*
 * Fires an event when Unity reports that the application has gained focus, and copies the focus
 * state into a required shared BlueBool on both gaining and losing focus. Unity delivers the state
 * through the OnApplicationFocus message, so OnUpdate has nothing to do. ParaParser only binds the
 * variable that receives the state.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
    public class Blue_APPLICATION_FOCUS : BlueViewBehaviour
    {
        public Blue_APPLICATION_FOCUS()
        {
            Record();
        }
        BlueBool _blueBool = new BlueBool();

        public override void OnUpdate()
        {
        }

        /// <summary>
        /// Unity passes true when focus is gained and false when it is lost, and only a gain sends
        /// the event. The variable is written before SendEvent, so anything reacting to the event
        /// already sees the new state.
        /// </summary>
        private void OnApplicationFocus(bool bool_var)
        {
            _blueBool.Value = bool_var;
            if (bool_var)
            {
                SendEvent();
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 1)
            {
                Debug.LogError("APPLICATION_FOCUS|程序激活 触发传入参数需要为1个，请检查传入参数！");
                return false;
            }

            // The parameter must be a "*name" variable of exact type BlueBool. Unlike the
            // comparison triggers, there is no None option here.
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
                        Debug.LogError("APPLICATION_FOCUS|程序激活 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("APPLICATION_FOCUS|程序激活 触发传入参数格式错误： + " + para_array[0] + "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("APPLICATION_FOCUS|程序激活 触发传入参数格式错误： + " + para_array[0] + "，应为BlueBool类型，请检查公式表填写！");
                return false;
            }

            return true;
        }
    }
}
