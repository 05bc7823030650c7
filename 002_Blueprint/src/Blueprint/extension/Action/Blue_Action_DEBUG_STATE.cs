/*
 * Logs the text form of a chosen state variable as a log, warning or error entry. ParaParser reads
 * the level, then resolves a two-part name of the form object.state and keeps the resulting state;
 * a third argument, if given, is tried as a prefix on either part. Init and Active track _switch
 * from the node's state. OnUpdate writes the kept state to the console when one was found and _switch is on.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action {
    public class Blue_Action_DEBUG_STATE : BlueActionBehaviour {
        private bool _switch = false;
        private StateVariable _state = null;
        /// <summary>
        /// Uses the same codes as the other debug actions: 0 log, 1 warning, 2 error, and -1 when
        /// the level was not recognized.
        /// </summary>
        private int _debugMode = -1;

        public Blue_Action_DEBUG_STATE() {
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
                Debug.LogError("DEBUG_STATE|调试状态 响应参数个数错误，应该为2个或者3个参数！");
                return false;
            }

            if (para_array[0].ToLower() == "log" || para_array[0] == "调试") {
                _debugMode = 0;
            } else if (para_array[0].ToLower() == "warning" || para_array[0] == "警告") {
                _debugMode = 1;
            } else if (para_array[0].ToLower() == "error" || para_array[0] == "错误") {
                _debugMode = 2;
            } else {
                // Parsing continues after this error, so a wrong level still binds the state but
                // logs nothing later.
                Debug.LogError("DEBUG_STATE|调试状态 响应传入参数格式错误，应为Log、Warning或者Error，当前为：" + para_array[0] + "，请检查填入数据！");
            }

            string targetName = para_array[1];
            if (para_array.Length == 3) {
                string[] array = para_array[1].Split('.');
                // With a third argument, the name must split into exactly two parts, so "A.B.C" is
                // refused.
                if (array.Length != 2) {
                    Debug.LogError("DEBUG_STATE|调试状态 响应传入参数格式错误，状态值应为 对象ID.状态ID 格式，当前为：" + para_array[1] + "，请检查填入数据！");
                    return false;
                }

                // The prefix forms are tried from most to least specific. For "A.B" with prefix
                // "P", the order is "P:A.P:B", "A.P:B", "P:A.B", then "A.B", and the first
                // existing name is used.
                if (FrameworkFormula.IsCreatedStateVariable(ProjectName, para_array[2] + ":" + array[0] + "." + para_array[2] + ":" + array[1])) {
                    targetName = para_array[2] + ":" + array[0] + "." + para_array[2] + ":" + array[1];
                } else if (FrameworkFormula.IsCreatedStateVariable(ProjectName, array[0] + "." + para_array[2] + ":" + array[1])) {
                    targetName = array[0] + "." + para_array[2] + ":" + array[1];
                } else if (FrameworkFormula.IsCreatedStateVariable(ProjectName, para_array[2] + ":" + array[0] + "." + array[1])) {
                    targetName = para_array[2] + ":" + array[0] + "." + array[1];
                } else if (FrameworkFormula.IsCreatedStateVariable(ProjectName, array[0] + "." + array[1])) {
                    targetName = array[0] + "." + array[1];
                } else {
                    Debug.LogError("DEBUG_STATE|调试状态 响应变量错误，变量名：" + para_array[1] + "，该状态变量在系统中不存在！");
                    return false;
                }
            }

            // With two arguments, the name is used as given; a failed lookup is logged, but true
            // is still returned and _state is left null.
            _state = FrameworkFormula.GetStateVariable(ProjectName, targetName);
            if (_state == null) {
                Debug.LogError("DEBUG_STATE|调试状态 响应变量错误，变量名：" + para_array[1] + "，该状态变量在系统中不存在！");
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
            // A null _state from a failed lookup makes every call a no-op.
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
