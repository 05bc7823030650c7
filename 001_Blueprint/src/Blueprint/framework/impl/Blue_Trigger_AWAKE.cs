/*
 * Fires its blueprint event once, from Unity's Awake callback, when the object loads.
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
        private void Awake()
        {
            this.SendEvent();
        }
    }
}
