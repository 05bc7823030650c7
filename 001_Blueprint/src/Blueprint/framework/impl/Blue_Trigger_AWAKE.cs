/*
 * Fires its blueprint event once when the object loads: from Unity's Awake callback, or from Start
 * when the component was added to an active object (Awake then ran before its trigger ID was set).
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.framework.impl
{
    /// <summary>
    /// 脚本启动
    /// </summary>
    public class Blue_Trigger_AWAKE:BlueViewBehaviour
    {
        private bool _sent;

        private void Awake()
        {
            _sent = TriggerID != "";
            this.SendEvent();
        }

        //组件加到已激活物体上时，Awake早于触发ID的设置，此时在Start中发送
        private void Start()
        {
            if (!_sent)
            {
                this.SendEvent();
            }
        }
    }
}
