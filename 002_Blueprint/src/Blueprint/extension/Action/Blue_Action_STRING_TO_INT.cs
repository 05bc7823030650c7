/*
 * Parses text into a whole number and writes it to a shared int variable. ParaParser resolves the
 * source and the int destination; the source is a string variable named with '*' or literal text,
 * while the destination must be named with '*'. The first failure logs and returns false. _switch
 * mirrors the node's state, is read in Init and Active, and gates the conversion in OnUpdate.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action {
    public class Blue_Action_STRING_TO_INT : BlueActionBehaviour {
        private BlueString _blueString = new BlueString();
        private BlueInt _blueInt = new BlueInt();
        /// <summary>
        /// Set only by Init and Active; ParaParser never touches it.
        /// </summary>
        private bool _switch = false;

        public Blue_Action_STRING_TO_INT() {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        /// <summary>
        /// Init both sets _switch and, when it is on, performs the first conversion, so the
        /// destination is filled as the node starts.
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
                Debug.LogError(" STRING_TO_INT|字符串转整数 响应参数个数错误，应该为2个参数！");
                return false;
            }

            do {
                // The prefix is removed before lookup, so "*count" is checked as "count".
                if (para_array[0].StartsWith("*") == true) {
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1)) == true) {
                        IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        // An existing variable of another type, such as a float, fails here rather
                        // than being converted.
                        if (blueVar.GetType() == typeof(BlueString)) {
                            _blueString = (BlueString)blueVar;
                            break;
                        } else {
                            Debug.LogError(" STRING_TO_INT|字符串转整数 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是String类型！");
                            return false;
                        }
                    } else {
                        Debug.LogError(" STRING_TO_INT|字符串转整数 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                } else {
                    _blueString.SetValue(para_array[0]);
                }
            } while (false);

            do {
                if (para_array[1].StartsWith("*") == true) {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1)) == true) {
                        IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        // The destination must be exactly BlueInt, and the converted value is
                        // written straight into this shared variable.
                        if (blueVar.GetType() == typeof(BlueInt)) {
                            _blueInt = (BlueInt)blueVar;
                            break;
                        } else {
                            Debug.LogError(" STRING_TO_INT|字符串转整数 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Int类型！");
                            return false;
                        }
                    } else {
                        Debug.LogError(" STRING_TO_INT|字符串转整数 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                } else {
                    Debug.LogError(" STRING_TO_INT|字符串转整数 响应传入参数格式错误： " + para_array[1] + "，应为BlueInt类型参数，请检查！");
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
                    // Convert.ToInt32 takes an optionally signed whole number with surrounding
                    // whitespace, so " -42 " gives -42. "4.5" or "abc" throws a format error and
                    // "3000000000" throws an overflow; both are logged while the int keeps its
                    // previous value.
                    _blueInt.Value = System.Convert.ToInt32(_blueString.Value);
                } catch {
                    Debug.LogError(" STRING_TO_INT|字符串转整数 响应传入参数格式错误，应为int类型，当前值： " + _blueString.Value + "，请检查填入数据！");
                }
            }
        }
    }
}
