/*
 * Registers callbacks per project and button id and fires them when ButtonSentEvent is called with
 * that pair. Several registrations for one id combine into one multicast delegate, which runs them
 * in the order they were added. Both Clear overloads are hooked into the reset system the first
 * time the class is used, dropping either every project or one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Blueprint.framework.impl {
    public class ButtonEvent {
        private static Dictionary<string, Dictionary<string, Action>> _btnEventDic;

        static ButtonEvent() {
            _btnEventDic = new Dictionary<string, Dictionary<string, Action>>();

            BlueprintReset.AddContinuous(Clear);
            //清除项目相关数据。（可以清除：变量管理器、函数管理器、按钮管理器、流程树管理器）
            BlueprintReset.AddProjectContinuous(Clear);
        }

        public static void ButtonSentEvent(string project_name,string btn_id) {
            if (_btnEventDic.ContainsKey(project_name) && _btnEventDic[project_name].ContainsKey(btn_id)) {
                // An unknown project or id does nothing; if one callback throws, the callbacks
                // after it in the chain do not run.
                _btnEventDic[project_name][btn_id]();
            }
        }

        public static bool IsCreated(string project_name,string btn_id) {
            return _btnEventDic.ContainsKey(project_name) && _btnEventDic[project_name].ContainsKey(btn_id);
        }

        public static void AddBtnEvent(string project_name ,string btn_id, Action callback) {
            if (!_btnEventDic.ContainsKey(project_name)) {
                _btnEventDic.Add(project_name, new Dictionary<string, Action>());
            }
            if (!_btnEventDic[project_name].ContainsKey(btn_id)) {
                // The first registration stores a new delegate that calls the callback; later ones
                // for the same id are appended below.
                Action action = callback.Invoke;
                _btnEventDic[project_name].Add(btn_id, action);
            } else {
                // Adding the same callback twice makes it run twice per press.
                _btnEventDic[project_name][btn_id] += callback;
            }
        }

        private static void Clear() {
            _btnEventDic.Clear();
        }

        private static void Clear(string project_name) {
            if (_btnEventDic.ContainsKey(project_name))
                _btnEventDic.Remove(project_name);
        }
    }
}
