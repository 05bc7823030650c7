/*
 * Parses text into a true/false value and stores it in a shared bool variable. ParaParser binds
 * the source and the destination: the source is either a string variable named with '*' or literal
 * text, and the destination must name a bool variable. Init and Active read the node's state into
 * _switch, and Init also converts once right away when it is on. OnUpdate converts again on each
 * call while _switch holds.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action {
    public class Blue_Action_STRING_TO_BOOL : BlueActionBehaviour {
        /// <summary>
        /// Swapped for the shared variable when the first argument names one; otherwise it keeps
        /// the literal text.
        /// </summary>
        private BlueString _blueString = new BlueString();
        private BlueBool _blueBool = new BlueBool();
        private bool _switch = false;

        public Blue_Action_STRING_TO_BOOL() {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable) {
            // A bool state is used as is, and an int state is on for any nonzero value, so 0 is
            // off and 3 is on. Other state types leave _switch unchanged.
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
                Debug.LogError("STRING_TO_BOOL|字符串转布尔值 响应参数个数错误，应该为2个参数！");
                return false;
            }

            // The do/while(false) lets break skip ahead to the second argument once the source is
            // bound, while each failure returns false at once.
            do {
                // A leading '*' marks a variable name, so "*flag" looks up "flag"; anything else
                // is the literal text to convert.
                if (para_array[0].StartsWith("*") == true) {
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1)) == true) {
                        IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        if (blueVar.GetType() == typeof(BlueString)) {
                            _blueString = (BlueString)blueVar;
                            break;
                        } else {
                            Debug.LogError("STRING_TO_BOOL|字符串转布尔值 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是String类型！");
                            return false;
                        }
                    } else {
                        Debug.LogError("STRING_TO_BOOL|字符串转布尔值 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                } else {
                    _blueString.Value = para_array[0];
                }
            } while (false);

            do {
                if (para_array[1].StartsWith("*") == true) {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1)) == true) {
                        IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        if (blueVar.GetType() == typeof(BlueBool)) {
                            _blueBool = (BlueBool)blueVar;
                            break;
                        } else {
                            Debug.LogError("STRING_TO_BOOL|字符串转布尔值 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Bool类型！");
                            return false;
                        }
                    } else {
                        Debug.LogError("STRING_TO_BOOL|字符串转布尔值 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                } else {
                    // A literal destination is refused because the result needs a variable to land
                    // in.
                    Debug.LogError("STRING_TO_BOOL|字符串转布尔值 响应传入参数格式错误： " + para_array[1] + "，应为BlueBool类型参数，请检查！");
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
                    // Convert.ToBoolean accepts only "True" or "False" in any letter case and
                    // ignores surrounding whitespace. Input such as "yes" or "1" throws, is
                    // logged, and leaves the bool variable unchanged.
                    _blueBool.Value = System.Convert.ToBoolean(_blueString.Value);
                } catch {
                    Debug.LogError("STRING_TO_BOOL|字符串转布尔值 响应传入参数格式错误： " + _blueString.Value + "，请检查填入数据！");
                }
            }
        }
    }
}
