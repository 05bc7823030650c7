/*
 * Subtracts a second float operand from a first and writes the difference into a shared BlueFloat
 * on each OnUpdate while an on/off switch is set. ParaParser binds each operand to either a parsed
 * constant or a shared BlueFloat held by reference, and binds the result to a shared BlueFloat.
 * Init and Active derive the switch from StateVar, a bool or a nonzero int, and Init also computes
 * once when the switch is already on. Unlike the multiply action, both operands here must be
 * BlueFloat, so BlueInt variables are rejected.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_FLOAT_SUBSTRACT : BlueActionBehaviour
    {
        /// <summary>
        /// Only OnUpdate reads this. When StateVar.ExpType is neither bool nor int, it keeps its
        /// previous value.
        /// </summary>
        private bool _switch;
        /// <summary>
        /// The minuend. It is replaced by the shared variable when the first entry starts with *;
        /// otherwise the parsed constant is written into this instance.
        /// </summary>
        private BlueFloat _blueFloat = new BlueFloat();
        private BlueFloat _blueFloat2 = new BlueFloat();
        private BlueFloat _resultFloat = new BlueFloat();

        public Blue_Action_FLOAT_SUBSTRACT()
        {
            this.AddType(typeof(int));
            this.AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            if (this.StateVar.ExpType == typeof(bool)) {
                _switch = (bool)this.StateVar.GetValue();
            } else if (this.StateVar.ExpType == typeof(int)) {
                int value = (int)this.StateVar.GetValue();
                if (value == 0) {
                    _switch = false;
                } else {
                    _switch = true;
                }
            }
            // Runs OnUpdate right away so the result holds the difference without waiting for the
            // next update.
            if (_switch)
                this.OnUpdate();

        }

        /// <summary>
        /// Needs exactly three entries, in order: minuend, subtrahend, result. It stops at the
        /// first invalid entry, logging and returning false, and leaves earlier bindings in place.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 3) {
                Debug.LogError("FLOAT_SUBSTRACT|浮点数减法 响应参数个数错误，应该为3个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1))) {
                    IBlueVar param1 = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // This is an exact type check, so a BlueInt or any type derived from BlueFloat
                    // fails here.
                    if (param1.GetType() == typeof(BlueFloat)) {
                        _blueFloat = (BlueFloat)param1;
                    } else {
                        Debug.LogError("FLOAT_SUBSTRACT|浮点数减法 " + " 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
                        return false;                        
                    }
                } else {
                    Debug.LogError("FLOAT_SUBSTRACT|浮点数减法 " + " 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;                   
                }

            } else {
                try {
                    // For example, "7.5" stores 7.5f. Any text that float.Parse rejects lands in
                    // the catch block.
                    _blueFloat.Value = float.Parse(para_array[0]);
                } catch {
                    Debug.LogError("FLOAT_SUBSTRACT|浮点数减法 " + " 响应传入参数格式错误： " + para_array[0] + "，应为Float变量，请检查参数填写！");
                    return false;
                }
            }

            if (para_array[1].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1))) {
                    IBlueVar param2 = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (param2.GetType() == typeof(BlueFloat)) {
                        _blueFloat2 = (BlueFloat)param2;
                    } else {
                        Debug.LogError("FLOAT_SUBSTRACT|浮点数减法 " + " 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
                        return false;                      
                    }
                } else {
                    Debug.LogError("FLOAT_SUBSTRACT|浮点数减法 " + " 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;                   
                }
                
            } else {
                try {
                    _blueFloat2.Value = float.Parse(para_array[1]);
                } catch {
                    Debug.LogError("FLOAT_SUBSTRACT|浮点数减法 " + " 响应传入参数格式错误： " + para_array[1] + "，应为Float变量，请检查参数填写！");
                    return false;
                }
            }

            // The result must be a * name of an existing BlueFloat. A plain number is refused
            // because there would be no shared variable to write into.
            if (para_array[2].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1))) {
                    IBlueVar result = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (result.GetType() == typeof(BlueFloat)) {
                        _resultFloat = (BlueFloat)result;
                    } else {
                        Debug.LogError("FLOAT_SUBSTRACT|浮点数减法 " + " 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                } else {
                    Debug.LogError("FLOAT_SUBSTRACT|浮点数减法 " + " 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            } else {
                Debug.LogError("FLOAT_SUBSTRACT|浮点数减法 " + " 响应传入参数格式错误： " + para_array[2] + "，应为*开头的BlueFloat变量，请检查参数填写！");
                return false;
            }


            return true;
        }

        public override void Active()
        {
            if (this.StateVar.ExpType == typeof(bool)) {
                _switch = (bool)this.StateVar.GetValue();
            } else if (this.StateVar.ExpType == typeof(int)) {
                int value = (int)this.StateVar.GetValue();
                if (value == 0) {
                    _switch = false;
                } else {
                    _switch = true;
                }
            }
        }

        /// <summary>
        /// Order matters: first minus second, so 7.5 and 2 give 5.5, while 2 and 7.5 give -5.5.
        /// Nothing is written while the switch is off.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch) {
                _resultFloat.Value = _blueFloat.Value - _blueFloat2.Value;
            }

        }
    }
}
