/*
 * Fires its blueprint event on every OnUpdate call, for as long as updates keep arriving.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.framework.impl
{
    /// <summary>
    /// 持续
    /// </summary>
    public class Blue_Trigger_Continuous : BlueViewBehaviour
    {
        public override void OnUpdate()
        {
            this.SendEvent();
        }
    }
}
