/*
 * Copies a value as text into a shared string variable. The first argument is either a variable of
 * any type named with '*' or literal text, and the second must name a string variable. ParaParser
 * records in _isBlueVar which kind of source it found. On each call while _switch is on, OnUpdate
 * uses that flag to choose between the stored variable and the stored text.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action {
    public class Blue_Action_TO_STRING : BlueActionBehaviour {
        private string _str = string.Empty;
        /// <summary>
        /// Holds the source variable only when _isBlueVar is true, and stays null for a literal
        /// source.
        /// </summary>
        private IBlueVar _iBlueVar = null;
        private BlueString _blueString = new BlueString();
        /// <summary>
        /// Tells OnUpdate which of _iBlueVar and _str to read; ParaParser sets it in the same
        /// branch that fills the matching field, so the two always agree.
        /// </summary>
        private bool _isBlueVar = false;
        private bool _switch = false;

        public Blue_Action_TO_STRING() {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        /// <summary>
        /// When the state starts on, Init writes the text once immediately rather than waiting for
        /// the first update.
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
                Debug.LogError("TO_STRING|转字符串 响应参数个数错误，应该为2个参数！");
                return false;
            }

            do {
                if (para_array[0].StartsWith("*") == true) {
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1)) == true) {
                        // Unlike the parsing actions, the source may be a variable of any type,
                        // because every object has a ToString.
                        _iBlueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        _isBlueVar = true;
                        break;
                    } else {
                        Debug.LogError("TO_STRING|转字符串 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                } else {
                    // Literal text is copied as is, so "hello" becomes exactly "hello" in the
                    // destination.
                    _str = para_array[0];
                    _isBlueVar = false;
                }
            } while (false);

            do {
                if (para_array[1].StartsWith("*") == true) {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1)) == true) {
                        IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        if (blueVar.GetType() == typeof(BlueString)) {
                            _blueString = (BlueString)blueVar;
                            break;
                        } else {
                            Debug.LogError("TO_STRING|转字符串 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是String类型！");
                            return false;
                        }
                    } else {
                        Debug.LogError("TO_STRING|转字符串 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                } else {
                    // The destination cannot be literal text, since the result must be stored in a
                    // variable.
                    Debug.LogError("TO_STRING|转字符串 响应传入参数格式错误： " + para_array[1] + "，应为BlueString类型参数，请检查！");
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
                if (_isBlueVar == true) {
                    // The source is turned into text with ToString at each update, not once during
                    // parsing.
                    _blueString.Value = _iBlueVar.ToString();
                } else {
                    _blueString.Value = _str;
                }
            }
        }
    }
}
