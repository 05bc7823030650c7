/*
 * Parses text into a decimal number and writes it to a shared float variable. The first argument
 * gives the source, either a string variable named with '*' or literal text, and the second must
 * name a float variable. Init sets _switch from the node's state and converts once immediately if
 * it is on. Active only refreshes _switch, and OnUpdate converts on every call while it is on.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action {
    public class Blue_Action_STRING_TO_FLOAT : BlueActionBehaviour {
        private BlueString _blueString = new BlueString();
        private BlueFloat _blueFloat = new BlueFloat();
        /// <summary>
        /// _switch starts off, so nothing converts until the state turns it on.
        /// </summary>
        private bool _switch = false;

        public Blue_Action_STRING_TO_FLOAT() {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        /// <summary>
        /// Reads the state the same way Active does: a bool is used directly and an int is on when
        /// nonzero, so -1 counts as on.
        /// </summary>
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
            if (para_array.Length != 2) {
                Debug.LogError("STRING_TO_FLOAT|字符串转浮点数 响应参数个数错误，应该为2个参数！");
                return false;
            }

            // Each do/while(false) block ends at break on success, and any error returns before
            // the destination is examined.
            do {
                if (para_array[0].StartsWith("*") == true) {
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1)) == true) {
                        IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        if (blueVar.GetType() == typeof(BlueString)) {
                            _blueString = (BlueString)blueVar;
                            break;
                        } else {
                            Debug.LogError("STRING_TO_FLOAT|字符串转浮点数 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是String类型！");
                            return false;
                        }
                    } else {
                        Debug.LogError("STRING_TO_FLOAT|字符串转浮点数 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                } else {
                    // Literal text is stored in the private string instance and parsed again on
                    // every update rather than once here.
                    _blueString.SetValue(para_array[0]);
                }
            } while (false);

            do {
                if (para_array[1].StartsWith("*") == true) {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1)) == true) {
                        IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        // Only a variable whose runtime type is exactly BlueFloat is accepted, so
                        // an int variable named here is rejected.
                        if (blueVar.GetType() == typeof(BlueFloat)) {
                            _blueFloat = (BlueFloat)blueVar;
                            break;
                        } else {
                            Debug.LogError("STRING_TO_FLOAT|字符串转浮点数 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
                            return false;
                        }
                    } else {
                        Debug.LogError("STRING_TO_FLOAT|字符串转浮点数 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                } else {
                    Debug.LogError("STRING_TO_FLOAT|字符串转浮点数 响应传入参数格式错误： " + para_array[1] + "，应为BlueFloat类型参数，请检查！");
                    return false;
                }
            } while (false);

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
            if (_switch == true) {
                try {
                    // Convert.ToSingle parses with the current culture, so "2.5" gives 2.5 where
                    // '.' is the decimal mark. "abc" or an empty string throws and is logged, and
                    // the float keeps its old value.
                    _blueFloat.Value = System.Convert.ToSingle(_blueString.Value);
                } catch {
                    Debug.LogError("STRING_TO_FLOAT|字符串转浮点数 响应传入参数格式错误，应为float类型变量，当前值： " + _blueString.Value + "，请检查填入数据！");
                }
            }
        }
    }
}
