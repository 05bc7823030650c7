/*
 * Forwards every collision that a CharacterController on this object reports while moving to the
 * callbacks registered through AddListener.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System;
using UnityEngine;

namespace Blueprint.@extension.Action
{
    public class Blue_Action_HitControl : MonoBehaviour
    {
        private Action<ControllerColliderHit> _hitAction;

        public Blue_Action_HitControl()
        {
        }

        public void AddListener(Action<ControllerColliderHit> hit_listener)
        {
            // Listeners are chained with +=, so a callback added twice runs twice per hit.
            this._hitAction += hit_listener;
        }

        /// <summary>
        /// Unity sends this message for hits made during movement. When no listener is registered,
        /// nothing happens.
        /// </summary>
        private void OnControllerColliderHit(ControllerColliderHit hit)
        {
            if (this._hitAction != null)
            {
                this._hitAction(hit);
            }
        }
    }

}
