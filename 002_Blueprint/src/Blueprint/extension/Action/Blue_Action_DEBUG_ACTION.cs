/*
 * Writes the text form of a state variable to the console at a chosen level. ParaParser sets the
 * level and finds the target state: the node's own state for "self", or a state looked up by name.
 * When a third argument is given, it is tried as a prefix in several spots of a three-part name.
 * OnUpdate then logs that state's ToString on each call, provided a target was found and the switch is on.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action {
    public class Blue_Action_DEBUG_ACTION : BlueActionBehaviour {

        private bool _switch = false;
        /// <summary>
        /// Stays null when no state with the resolved name exists, which makes OnUpdate do nothing.
        /// </summary>
        private StateVariable _state = null;
        private int _debugMode = -1;

        public Blue_Action_DEBUG_ACTION() {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable) {
            if (StateVar.ExpType == typeof(bool)) {
                _switch = (bool)StateVar.GetValue();
            } else if (StateVar.ExpType == typeof(int)) {
                int tempSwitch = (int)StateVar.GetValue();
                if (tempSwitch == 0) {
                    _switch = false;
                } else {
                    _switch = true;
                }
            }

            if (_switch == true) {
                OnUpdate();
            }
        }

        public override bool ParaParser(string[] para_array) {
            if (para_array.Length != 2 && para_array.Length != 3) {
                Debug.LogError("DEBUG_ACTION|调试响应 响应参数个数错误，应该为2个或者3个参数！");
                return false;
            }

            if (para_array[0].ToLower() == "log" || para_array[0] == "调试") {
                _debugMode = 0;
            } else if (para_array[0].ToLower() == "warning" || para_array[0] == "警告") {
                _debugMode = 1;
            } else if (para_array[0].ToLower() == "error" || para_array[0] == "错误") {
                _debugMode = 2;
            } else {
                // An unrecognized level is reported but parsing goes on, leaving _debugMode at -1,
                // so OnUpdate writes nothing.
                Debug.LogError("DEBUG_ACTION|调试响应 响应传入参数格式错误，应为Log、Warning或者Error，当前为：" + para_array[0] + "，请检查填入数据！");
            }

            // "self" in any letter case picks this node's own state.
            if (para_array[1].ToLower() == "self") {
                _state = StateVar;
            } else {
                string targetName = para_array[1];
                if (para_array.Length == 3) {
                    // With a third argument, the name must have exactly three dot-separated parts,
                    // such as "A.B.C".
                    string[] array = para_array[1].Split('.');
                    if (array.Length != 3) {
                        Debug.LogError("DEBUG_ACTION|调试响应 响应传入参数格式错误，状态值应为 #响应.对象ID.状态ID 格式，当前为：" + para_array[1] + "，请检查填入数据！");
                        return false;
                    }

                    // Candidates are tried in a fixed order, and the first that exists wins. With
                    // name "A.B.C" and third argument "P", they are "A.P:B.P:C", then "A.B.P:C",
                    // then "A.P:B.C", and finally plain "A.B.C". The first part never gets the
                    // prefix.
                    if (FrameworkFormula.IsCreatedStateVariable(ProjectName, array[0] + "." + para_array[2] + ":" + array[1] + "." + para_array[2] + ":" + array[2])) {
                        targetName = array[0] + "." + para_array[2] + ":" + array[1] + "." + para_array[2] + ":" + array[2];
                    } else if (FrameworkFormula.IsCreatedStateVariable(ProjectName, array[0] + "." + array[1] + "." + para_array[2] + ":" + array[2])) {
                        targetName = array[0] + "." + array[1] + "." + para_array[2] + ":" + array[2];
                    } else if (FrameworkFormula.IsCreatedStateVariable(ProjectName, array[0] + "." + para_array[2] + ":" + array[1] + "." + array[2])) {
                        targetName = array[0] + "." + para_array[2] + ":" + array[1] + "." + array[2];
                    } else if (FrameworkFormula.IsCreatedStateVariable(ProjectName, array[0] + "." + array[1] + "." + array[2])) {
                        targetName = array[0] + "." + array[1] + "." + array[2];
                    } else {
                        Debug.LogError("DEBUG_ACTION|调试响应 响应变量错误，变量名：" + para_array[1] + "，该状态变量在系统中不存在！");
                        return false;
                    }
                }

                // With two arguments, the name is looked up exactly as written and no prefix forms
                // are tried.
                _state = FrameworkFormula.GetStateVariable(ProjectName, targetName);
                if (_state == null) {
                    // A missing state is logged, but ParaParser still returns true.
                    Debug.LogError("DEBUG_ACTION|调试响应 响应变量错误，变量名：" + para_array[1] + "，该响应变量在系统中不存在！");
                }
            }

            return true;
        }

        public override void Active() {
            if (StateVar.ExpType == typeof(bool)) {
                _switch = (bool)StateVar.GetValue();
            } else if (StateVar.ExpType == typeof(int)) {
                int tempSwitch = (int)StateVar.GetValue();
                if (tempSwitch == 0) {
                    _switch = false;
                } else {
                    _switch = true;
                }
            }
        }

        public override void OnUpdate() {
            // _debugMode picks the console function, and each call logs the state as it is at that
            // moment.
            if (_switch && _state != null) {
                if (_debugMode == 0) {
                    Debug.Log(_state.ToString());
                } else if (_debugMode == 1) {
                    Debug.LogWarning(_state.ToString());
                } else if (_debugMode == 2) {
                    Debug.LogError(_state.ToString());
                }
            }
        }
    }
}
