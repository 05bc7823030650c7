/*
 * Multiplies two operands and writes the product into a shared BlueFloat. Each operand is either a
 * constant parsed as float or a shared BlueFloat or BlueInt variable. ParaParser binds the
 * operands and the result once. Init and Active set an on/off switch from StateVar, which is a
 * bool or an int where nonzero means on. OnUpdate recomputes the product on every call while the
 * switch is on, and reads bound shared variables by reference so their current values are used.
 * Two flags record whether each operand's float field or int field holds the live value.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_FLOAT_MULTIPLY : BlueActionBehaviour
    {
        /// <summary>
        /// Read only by OnUpdate. Init and Active set it from StateVar, and it keeps its last value
        /// when ExpType is neither bool nor int.
        /// </summary>
        private bool _switch;
        private BlueFloat _blueFloat1 = new BlueFloat();
        private BlueInt _blueInt1 = new BlueInt();
        private BlueFloat _blueFloat2 = new BlueFloat();
        private BlueInt _blueInt2 = new BlueInt();
        private BlueFloat _resultFloat = new BlueFloat();
        /// <summary>
        /// When true, OnUpdate reads _blueFloat1; otherwise it reads _blueInt1. ParaParser sets
        /// this flag together with whichever field it binds, so the two must always change as a
        /// pair.
        /// </summary>
        private bool _isFloat1 = true;
        private bool _isFloat2 = true;

        /// <summary>
        /// Registers int and bool, the two StateVar.ExpType values that Init and Active turn into
        /// the switch.
        /// </summary>
        public Blue_Action_FLOAT_MULTIPLY()
        {
            this.AddType(typeof(int));
            this.AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {          
            // A bool is used as it is; for an int, 0 is off and any other value, such as -1 or 5,
            // is on.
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
            // Computes once at start when the switch is already on. If ParaParser has not yet
            // bound the result, this writes into the node's own default BlueFloat, which no other
            // node sees.
            if (_switch)
                this.OnUpdate();

        }

        /// <summary>
        /// Expects exactly three entries: first operand, second operand, result. An operand
        /// starting with * names a shared variable; any other operand is parsed as a float. The
        /// method logs and returns false at the first bad entry, but operands bound before that
        /// entry stay bound.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 3) {
                Debug.LogError("FLOAT_MULTIPLY|浮点数乘法 响应参数个数错误，应该为3个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1))) {
                    IBlueVar param1 = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // This is an exact type comparison, so a class derived from BlueFloat or
                    // BlueInt is rejected here.
                    if (param1.GetType() == typeof(BlueFloat)) {
                        _blueFloat1 = (BlueFloat)param1;
                        _isFloat1 = true;
                    } else if (param1.GetType() == typeof(BlueInt)) {
                        _blueInt1 = (BlueInt)param1;
                        _isFloat1 = false;
                    } else {
                        Debug.LogError("FLOAT_MULTIPLY|浮点数乘法 " + " 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float或者Int类型！");
                        return false;                      
                    }
                } else {
                    Debug.LogError("FLOAT_MULTIPLY|浮点数乘法 " + " 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
               
            } else {
                try {
                    // A constant is always stored as a float even when written as an integer, so
                    // "3" becomes 3f. float.Parse follows the current culture's number format. The
                    // value is stored once, so changing it needs another ParaParser call.
                    _blueFloat1.Value = float.Parse(para_array[0]);
                    _isFloat1 = true;
                } catch {
                    Debug.LogError("FLOAT_MULTIPLY|浮点数乘法 " + " 响应传入参数格式错误： " + para_array[0] + "，应为Float或者Int变量，请检查参数填写！");
                    return false;
                }
            }

            if (para_array[1].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1))) {
                    IBlueVar param2 = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (param2.GetType() == typeof(BlueFloat)) {
                        _blueFloat2 = (BlueFloat)param2;
                        _isFloat2 = true;
                    } else if (param2.GetType() == typeof(BlueInt)) {
                        _blueInt2 = (BlueInt)param2;
                        _isFloat2 = false;
                    } else {
                        Debug.LogError("FLOAT_MULTIPLY|浮点数乘法 " + " 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float或者Int类型！");
                        return false;                       
                    }
                } else {
                    Debug.LogError("FLOAT_MULTIPLY|浮点数乘法 " + " 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
                
            } else {
                try {
                    _blueFloat2.Value = float.Parse(para_array[1]);
                    _isFloat2 = true;
                } catch {
                    Debug.LogError("FLOAT_MULTIPLY|浮点数乘法 " + " 响应传入参数格式错误： " + para_array[1] + "，应为Float或者Int变量，请检查参数填写！");
                    return false;
                }
            }

            // The result has no constant form. It must be a * name of an existing BlueFloat,
            // because OnUpdate writes through this reference.
            if (para_array[2].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1))) {
                    IBlueVar result = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (result.GetType() == typeof(BlueFloat)) {
                        _resultFloat = (BlueFloat)result;
                    } else {
                        Debug.LogError("FLOAT_MULTIPLY|浮点数乘法 " + " 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Float类型！");
                        return false;                       
                    }
                } else {
                    Debug.LogError("FLOAT_MULTIPLY|浮点数乘法 " + " 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            } else {
                Debug.LogError("FLOAT_MULTIPLY|浮点数乘法 " + " 响应传入参数格式错误： " + para_array[2] + "，应为*开头的BlueFloat变量，请检查参数填写！");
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
        /// Picks one of four products from the two flags; for example, a BlueInt of 3 and a
        /// constant 2.5 give 7.5. When the switch is off nothing is written, and the result
        /// variable keeps its last value.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch) {
                if (_isFloat2) {
                    if (_isFloat1) {
                        _resultFloat.Value = _blueFloat1.Value * _blueFloat2.Value;
                    } else {
                        _resultFloat.Value = _blueInt1.Value * _blueFloat2.Value;
                    }
                } else {
                    if (_isFloat1) {
                        _resultFloat.Value = _blueFloat1.Value * _blueInt2.Value;
                    } else {
                        // Both operands come from BlueInt variables here. Their Value properties
                        // are multiplied, and the product is stored in the float result.
                        _resultFloat.Value = (long)_blueInt1.Value * _blueInt2.Value;
                    }
                }
            }
        }
    }



}
