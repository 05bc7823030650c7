/*
 * Fires its blueprint event once, from Unity's Start callback, before the first frame update.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.framework.impl {
    /// <summary>
    /// 开始
    /// </summary>
    public class Blue_Trigger_START:BlueViewBehaviour
    {
        private void Start()
        {
            this.SendEvent();
        }
    }
}
