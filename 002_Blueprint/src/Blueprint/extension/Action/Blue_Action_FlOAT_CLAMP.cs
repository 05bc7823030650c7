/*
 * Limits a float to a range and writes the limited value into a shared BlueFloat on each OnUpdate
 * while an on/off switch is set. ParaParser binds the value, the lower bound and the upper bound,
 * each either a parsed constant or a shared BlueFloat held by reference. It then binds the result,
 * which must be a shared BlueFloat. Init and Active derive the switch from StateVar, a bool or a
 * nonzero int, and Init also computes once when the switch is already on. Because shared inputs
 * are read live, changing a bound variable changes the next result without reparsing.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;


namespace Blueprint.extension.Action
{
    public class Blue_Action_FlOAT_CLAMP : BlueActionBehaviour
    {
        /// <summary>
        /// Read only by OnUpdate. It is left unchanged when StateVar.ExpType is neither bool nor
        /// int.
        /// </summary>
        private bool _switch;
        /// <summary>
        /// The value to be limited, bound from the first entry.
        /// </summary>
        private BlueFloat _oriFloat = new BlueFloat();       
        /// <summary>
        /// The lower bound, from the second entry; _blueFloat2 below is the upper bound, from the
        /// third entry.
        /// </summary>
        private BlueFloat _blueFloat1 = new BlueFloat();
        private BlueFloat _blueFloat2 = new BlueFloat();
        private BlueFloat _resultFloat = new BlueFloat();

        public Blue_Action_FlOAT_CLAMP()
        {
            this.AddType(typeof(int));
            this.AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            if (this.StateVar.ExpType == typeof(bool)) {
                _switch = (bool)this.StateVar.GetValue();
            } else if (this.StateVar.ExpType == typeof(int)) {
                // Any nonzero int turns the switch on, such as 1 or -3; only 0 turns it off.
                int value = (int)this.StateVar.GetValue();
                if (value == 0) {
                    _switch = false;
                } else {
                    _switch = true;
                }
            }
            if (_switch)
                this.OnUpdate();

        }

        /// <summary>
        /// Needs exactly four entries, in order: value, lower bound, upper bound, result. The first
        /// invalid entry is logged and the method returns false, leaving the entries before it
        /// bound.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 4) {
                Debug.LogError("FlOAT_CLAMP|浮点数限定 响应参数个数错误，应该为4个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1))) {
                    IBlueVar param1 = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // This is an exact type test, so BlueInt and derived types are refused.
                    if (param1.GetType() == typeof(BlueFloat)) {
                        _oriFloat = (BlueFloat)param1;
                    } else {
                        Debug.LogError("FlOAT_CLAMP|浮点数限定 " + " 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
                        return false;                       
                    }
                } else {
                    Debug.LogError("FlOAT_CLAMP|浮点数限定 " + " 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;                    
                }

            } else {
                try {
                    // The constant is written into this node's own BlueFloat, so it stays fixed
                    // until ParaParser runs again. For example, "12" becomes 12f.
                    _oriFloat.Value = float.Parse(para_array[0]);
                } catch {
                    Debug.LogError("FlOAT_CLAMP|浮点数限定 " + " 响应传入参数格式错误： " + para_array[0] + "，应为Float变量，请检查参数填写！");
                    return false;
                }
            }

            if (para_array[1].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1))) {
                    IBlueVar param2 = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (param2.GetType() == typeof(BlueFloat)) {
                        _blueFloat1 = (BlueFloat)param2;
                    } else {
                        Debug.LogError("FlOAT_CLAMP|浮点数限定 " + " 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
                        return false;                        
                    }
                } else {
                    Debug.LogError("FlOAT_CLAMP|浮点数限定 " + " 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;                   
                }

            } else {
                try {
                    _blueFloat1.Value = float.Parse(para_array[1]);
                } catch {
                    Debug.LogError("FlOAT_CLAMP|浮点数限定 " + " 响应传入参数格式错误： " + para_array[1] + "，应为Float变量，请检查参数填写！");
                    return false;
                }
            }

            if (para_array[2].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1))) {
                    IBlueVar param2 = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (param2.GetType() == typeof(BlueFloat)) {
                        _blueFloat2 = (BlueFloat)param2;
                    } else {
                        Debug.LogError("FlOAT_CLAMP|浮点数限定 " + " 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Float类型！");
                        return false;                        
                    }
                } else {
                    Debug.LogError("FlOAT_CLAMP|浮点数限定 " + " 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;                    
                } 

            } else {
                try {
                    _blueFloat2.Value = float.Parse(para_array[2]);
                } catch {
                    Debug.LogError("FlOAT_CLAMP|浮点数限定 " + " 响应传入参数格式错误： " + para_array[2] + "，应为Float变量，请检查参数填写！");
                    return false;
                }
            }

            // Unlike the three inputs, the result has no constant form and must be a * name of an
            // existing BlueFloat.
            if (para_array[3].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1))) {
                    IBlueVar result = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (result.GetType() == typeof(BlueFloat)) {
                        _resultFloat = (BlueFloat)result;
                    } else {
                        Debug.LogError("FlOAT_CLAMP|浮点数限定 " + " 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                } else {
                    Debug.LogError("FlOAT_CLAMP|浮点数限定 " + " 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                } 
            } else {
                Debug.LogError("FlOAT_CLAMP|浮点数限定 " + " 响应传入参数格式错误： " + para_array[3] + "，应为*开头的BlueFloat变量，请检查参数填写！");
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
        /// Mathf.Clamp takes value, min and max in that order. With bounds 0 and 10, a value of 12
        /// gives 10, a value of -4 gives 0, and a value of 6 passes through as 6. Nothing is
        /// written while the switch is off.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch) {
                _resultFloat.Value = Mathf.Clamp(_oriFloat.Value, _blueFloat1.Value, _blueFloat2.Value);
            }

        }
    }
}
