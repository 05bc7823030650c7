/*
 * Fires its blueprint event only when CustomEvent is called, not from any Unity callback.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.framework.impl
{
    /// <summary>
    /// 自定义
    /// </summary>
    public class Blue_Trigger_Custom:BlueViewBehaviour
    {
        public void CustomEvent()
        {
            this.SendEvent();
        }
    }
}
