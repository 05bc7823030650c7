/*
 * Action bound to a bool state that calls custom trigger callbacks when the state is true.
 * ParaParser splits the parameter into trigger ids and resolves them through
 * BlueCustomTriggerManager. Callbacks that already exist are added at once. For ids that exist but
 * have no callback yet, SetAction is registered so the callback arrives later. Init arranges a
 * first firing on the next Update when the state starts true, and Active fires each time Action
 * runs while the state is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Expression.impl;
using Blueprint.framework.api;

namespace Blueprint.framework.impl
{
    public class Blue_Action_CustomTrigger : BlueActionBehaviour
    {
        private Action _customAction;
        private bool _switch;
        private bool _startToGo;

        public Blue_Action_CustomTrigger()
        {
            // Only bool state variables pass TypeCheck.
            AddType(typeof(bool));
        }

        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 1)
            {
                Debug.LogError("CUSTOM_TRIGGER|触发 自定义触发响应需要传入1个参数，多个触发ID用“（）”括号括起来，中间逗号分隔，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
            // Both ASCII and full-width commas separate ids, e.g. "T1,T2" or "T1，T2" gives T1 and
            // T2.
            string[] trigger_id_array = para_array[0].Split(new char[] { ',', '，' });
            for (int i = 0; i < trigger_id_array.Length; ++i)
            {
                trigger_id_array[i] = trigger_id_array[i].Trim();
                Action triggerEvent = BlueCustomTriggerManager.GetTriggerEvent(ProjectName, trigger_id_array[i]);
                if (triggerEvent != null)
                {
                    _customAction += triggerEvent;
                }
                else
                {
                    if (BlueCustomTriggerManager.ContainsCustomTrigger(ProjectName, trigger_id_array[i]))
                    {
                        BlueCustomTriggerManager.AddDelayAction(ProjectName, trigger_id_array[i], SetAction);
                    }
                    else
                    {
                        Debug.LogError("CUSTOM_TRIGGER|触发 自定义触发响应传入的自定义触发ID无法在系统中找到：" + trigger_id_array[i] + "，请检查为 CUSTOM|自定义 触发！");
                        // An unknown id stops parsing, but callbacks already added for earlier ids
                        // stay attached.
                        return false;
                    }
                }
            }
            return true;
        }

        public override void Init(StateVariable state_variable)
        {
            // Reads the bound state, not the argument; unboxing needs a stored bool, so null or
            // another type throws.
            _switch = (bool)StateVar.GetValue();
            if (_switch == true)
            {
                // The first firing is left to the next Update instead of happening inside Init.
                _startToGo = true;
            }
        }

        public override void Active()
        {
            _switch = (bool)StateVar.GetValue();
            if (_switch == true && _customAction != null)
            {
                _customAction();
            }
        }

        private void SetAction(Action action)
        {
            _customAction += action;
        }

        private IEnumerator InitStart()
        {
            yield return new WaitForSeconds(1);
            if (_switch == true && _customAction != null)
            {
                _customAction();
            }
        }

        /// <summary>
        /// Fires at most once after Init saw a true state, then clears the flag.
        /// </summary>
        private void Update()
        {
            if (_startToGo)
            {
                _startToGo = false;
                if (_switch == true && _customAction != null)
                {
                    _customAction();
                }
            }
        }
    }
}
