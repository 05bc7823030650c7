/*
 * Adds two float operands and writes the sum into a shared BlueFloat on each OnUpdate while an
 * on/off switch is set, optionally scaling the second operand by the frame time. ParaParser binds
 * the operands to parsed constants or shared BlueFloat variables held by reference, binds the
 * result to a shared BlueFloat, and reads an optional fourth entry into the scaling flag. Init and
 * Active set the switch from StateVar, a bool or a nonzero int, and Init computes once when the
 * switch is already on. Pointing the result and the first operand at the same variable turns the
 * node into a per-frame accumulator.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_FlOAT_ADD : BlueActionBehaviour
    {
        private bool _switch;
        /// <summary>
        /// When true, OnUpdate multiplies the second operand by Time.deltaTime. It is false unless
        /// a fourth entry sets it, and a later three-entry ParaParser call leaves its earlier value
        /// unchanged.
        /// </summary>
        private bool _isNormal;
        private BlueFloat _blueFloat1 = new BlueFloat();
        private BlueFloat _blueFloat2 = new BlueFloat();
        private BlueFloat _resultFloat = new BlueFloat();

        public Blue_Action_FlOAT_ADD()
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
            // Computes immediately when the switch is on, so the result is set before the first
            // update.
            if (_switch)
                this.OnUpdate();
        }

        /// <summary>
        /// Accepts three or four entries: first operand, second operand, result, then optionally
        /// the scaling flag. It stops with a log and false at the first bad entry, and bindings
        /// made before that entry remain.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 3 && para_array.Length != 4) {
                Debug.LogError("FlOAT_ADD|浮点数加法 响应参数个数错误，应该为3个或者4个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1))) {
                    IBlueVar param1 = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // This is an exact type match, so a BlueInt operand is rejected rather than
                    // converted.
                    if (param1.GetType() == typeof(BlueFloat)) {
                        _blueFloat1 = (BlueFloat)param1;
                    } else {
                        Debug.LogError("FlOAT_ADD|浮点数加法 " + " 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
                        return false;                        
                    }
                } else {
                    Debug.LogError("FlOAT_ADD|浮点数加法 " + " 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;                 
                }
               
            } else {
                try {
                    _blueFloat1.Value = float.Parse(para_array[0]);
                } catch {
                    Debug.LogError("FlOAT_ADD|浮点数加法 " + " 响应传入参数格式错误： " + para_array[0] + "，应为Float变量，请检查参数填写！");
                    return false;
                }
            }

            if (para_array[1].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1))) {
                    IBlueVar param2 = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (param2.GetType() == typeof(BlueFloat)) {
                        _blueFloat2 = (BlueFloat)param2;
                    } else {
                        Debug.LogError("FlOAT_ADD|浮点数加法 " + " 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
                        return false;                        
                    }
                } else {
                    Debug.LogError("FlOAT_ADD|浮点数加法 " + " 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;                   
                }
                
            } else {
                try {
                    _blueFloat2.Value = float.Parse(para_array[1]);
                } catch {
                    Debug.LogError("FlOAT_ADD|浮点数加法 " + " 响应传入参数格式错误： " + para_array[1] + "，应为Float变量，请检查参数填写！");
                    return false;
                }
            }

            // The result must be a * name of an existing BlueFloat; constants are refused here.
            if (para_array[2].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1))) {
                    IBlueVar result = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (result.GetType() == typeof(BlueFloat)) {
                        _resultFloat = (BlueFloat)result;

                    } else {
                        Debug.LogError("FlOAT_ADD|浮点数加法 " + " 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Float类型！");
                        return false;                        
                    }
                } else {
                    Debug.LogError("FlOAT_ADD|浮点数加法 " + " 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;                   
                }
            } else {
                Debug.LogError("FlOAT_ADD|浮点数加法 " + " 响应传入参数格式错误： " + para_array[2] + "，应为*开头的BlueFloat变量，请检查参数填写！");
                return false;
            }
            if (para_array.Length == 4) {

                try {
                    // bool.Parse accepts "true" or "false" in any letter case, with surrounding
                    // white space allowed. Any other text lands in the catch block.
                    _isNormal = bool.Parse(para_array[3]);
                } catch {
                    Debug.LogError("FlOAT_ADD|浮点数加法  响应传入参数格式错误： " + para_array[3] + "，应为Bool变量，请检查参数填写！");
                    return false;
                }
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

        public override void OnUpdate()
        {
            // With the switch off nothing is written, and the result keeps its last value.
            if (_switch) {
                if (_isNormal) {
                    // Only the second operand is scaled, so 10 + 5 * 0.02 = 10.1. If the result
                    // and the first operand are the same variable, it grows by 5 per second
                    // regardless of frame rate.
                    _resultFloat.Value = _blueFloat1.Value + _blueFloat2.Value * Time.deltaTime;
                } else {
                    // A plain sum, such as 1.5 + 2.25 = 3.75, recomputed from the current operand
                    // values on every call.
                    _resultFloat.Value = _blueFloat1.Value + _blueFloat2.Value;
                }
            }
        }
    }

}
