/*
 * Static registry for custom triggers, kept separately for each project. It stores the handler
 * bound to each trigger id, the Type of each custom trigger, and actions still waiting for a
 * handler. Every store is keyed first by project name and then by trigger id, and BlueprintReset
 * empties the stores either fully or for one project. AddTriggerEvent binds a handler once and
 * passes it to any waiting actions, and ButtonSentEvent invokes it.
 */
using System;
using System.Collections.Generic;
using Blueprint.framework.api;
using UnityEngine;

namespace Blueprint.framework.impl
{   
    public class BlueCustomTriggerManager
    {
        private static Dictionary<string, Dictionary<string, Action>> _actionStore;
        private static Dictionary<string, Dictionary<string, Type>> _customTrigger;
        private static Dictionary<string, Dictionary<string, List<Action<Action>>>> _delayAction;
        static BlueCustomTriggerManager()
        {
            _actionStore = new Dictionary<string, Dictionary<string, Action>>();
            _customTrigger = new Dictionary<string, Dictionary<string, Type>>();
            _delayAction = new Dictionary<string, Dictionary<string, List<Action<Action>>>>();
            // Hooks Clear into BlueprintReset twice, through AddContinuous and
            // AddProjectContinuous, so the stores are emptied on both kinds of reset.
            BlueprintReset.AddContinuous(Clear);
            BlueprintReset.AddProjectContinuous(Clear);
        }

        /// <summary>
        /// 添加触发器事件
        /// </summary>
        /// <param name="trigger_id"></param>
        /// <param name="timer_event"></param>
        public static void AddTriggerEvent(string project_name, string trigger_id, Action timer_event)
        {
            if (!_actionStore.ContainsKey(project_name))
            {
                _actionStore.Add(project_name, new Dictionary<string, Action>());
            }
            // The first handler bound to an id wins; later calls with the same id are ignored and
            // do not replace it.
            if (!_actionStore[project_name].ContainsKey(trigger_id))
            {
                _actionStore[project_name].Add(trigger_id, timer_event);
                //如果之前存在延迟添加的触发器动作，此时就开始执行
                if (_delayAction.ContainsKey(project_name) && _delayAction[project_name].ContainsKey(trigger_id))
                {
                    // The handler is stored before the waiting actions run, so they can already
                    // find it through GetTriggerEvent. The queue is then removed, so each action
                    // runs only once.
                    for (int i = 0; i < _delayAction[project_name][trigger_id].Count; i++)
                    {
                        _delayAction[project_name][trigger_id][i].Invoke(timer_event);
                    }
                    _delayAction[project_name].Remove(trigger_id);
                }
            }
        }

        public static Action GetTriggerEvent(string project_name, string trigger_id)
        {
            if (_actionStore.ContainsKey(project_name)&&_actionStore[project_name].ContainsKey(trigger_id))
            {
                return _actionStore[project_name][trigger_id];
            }
            return null;
        }

        /// <summary>
        /// 添加自定义类
        /// </summary>
        /// <param name="trigger_id"></param>
        /// <param name="trigger_type"></param>
        public static void AddCustomTrigger(string project_name, string trigger_id, Type trigger_type)
        {
            if (!_customTrigger.ContainsKey(project_name))
            {
                _customTrigger.Add(project_name, new Dictionary<string, Type>());
            }
            if (!_customTrigger[project_name].ContainsKey(trigger_id))
            {
                _customTrigger[project_name].Add(trigger_id, trigger_type);
            }
        }

        /// <summary>
        /// 是否包含自定义类
        /// </summary>
        /// <param name="project_name"></param>
        /// <param name="trigger_id"></param>
        /// <returns></returns>
        public static bool ContainsCustomTrigger(string project_name, string trigger_id)
        {
            if (_customTrigger.ContainsKey(project_name))
            {
                if (_customTrigger[project_name].ContainsKey(trigger_id))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 添加延迟响应的触发器事件，例：当发现添加触发器事件时，触发器事件尚未添加，它就会通过此方法进行添加的等待操作，当触发器事件写入时，再进行调用
        /// </summary>
        /// <param name="trigger_id"></param>
        /// <param name="action"></param>
        public static void AddDelayAction(string project_name, string trigger_id, Action<Action> action)
        {
            // Queues the action without checking whether a handler is already bound; only the
            // first AddTriggerEvent for that id empties the queue.
            if (!_delayAction.ContainsKey(project_name))
            {
                _delayAction.Add(project_name, new Dictionary<string, List<Action<Action>>>());
            }
            if (_delayAction[project_name].ContainsKey(trigger_id))
            {
                _delayAction[project_name][trigger_id].Add(action);
            }
            else
            {
                _delayAction[project_name].Add(trigger_id, new List<Action<Action>>() { action });
            }            
        }

        /// <summary>
        /// 按钮发送操作
        /// </summary>
        /// <param name="btn_id"></param>
        public static void ButtonSentEvent(string project_name, string btn_id)
        {
            // Invokes the bound handler; an unknown project or id only logs a warning.
            if (_actionStore.ContainsKey(project_name))
            {
                if (_actionStore[project_name].ContainsKey(btn_id))
                {
                    _actionStore[project_name][btn_id].Invoke();
                    return;
                }
            }
            Debug.LogWarning("项目名：" + project_name + "，“自定义”触发ID：" + btn_id + "，不存在此自定义触发！");
        }
               
        /// <summary>
        /// 清除所有动作绑定，一般在程序结束时调用
        /// </summary>
        private static void Clear()
        {
            _actionStore.Clear();
            _customTrigger.Clear();
            _delayAction.Clear();
        }

        private static void Clear(string project_name)
        {
            // Drops one project's entries from all three stores and leaves other projects
            // untouched.
            if (_actionStore.ContainsKey(project_name))
            {
                _actionStore.Remove(project_name);
            }
            if (_customTrigger.ContainsKey(project_name))
            {
                _customTrigger.Remove(project_name);
            }
            if (_delayAction.ContainsKey(project_name))
            {
                _delayAction.Remove(project_name);
            }            
        }
    }

}
