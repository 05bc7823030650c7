/*
 * Blue_UGUI_REPEAT_BUTTON calls SendEvent on every OnUpdate call while a UI object is held down.
 * ParaParser finds the object and adds a RepeatPressEventTrigger to it; OnUpdate then polls that
 * component's pressed flag.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Trigger
{
    public class Blue_UGUI_REPEAT_BUTTON : BlueViewBehaviour
    {
        RepeatPressEventTrigger _trigger;
        public Blue_UGUI_REPEAT_BUTTON()
        {
            base.Record();
        }
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 1)
            {
                Debug.LogError("REPEAT_BUTTON|按钮持续 触发传入参数需要为1个，请检查传入参数！");
                return false;
            }
            GameObject obj = UGUITools.Find(para_array[0]);
            if (obj == null)
            {
                Debug.LogError(
                    "REPEAT_BUTTON|按钮持续  响应传入参数格式错误： " + para_array[0] + "，该物体无法在场景中找到！");
                return false;
            }
            // Each successful parse adds a new component, even if the object already has one.
            _trigger = obj.AddComponent<RepeatPressEventTrigger>();
            return true;
        }
        /// <summary>
        /// Depends on ParaParser having succeeded, since _trigger is null before that.
        /// </summary>
        public override void OnUpdate()
        {
            if (_trigger.NewUpdate())
            {
                SendEvent();
            }
        }
    }
}
