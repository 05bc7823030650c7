/*
 * Writes Unity's float pi constant into a shared BlueFloat on each OnUpdate while an on/off switch
 * is on. Init and Active set that switch from StateVar, as a bool or a nonzero int, and ParaParser
 * takes one entry naming the target variable.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System;

namespace Blueprint.extension.Action
{
    public class Blue_Action_GET_PI : BlueActionBehaviour
    {
        /// <summary>
        /// Stays unchanged when StateVar.ExpType is neither bool nor int.
        /// </summary>
        private bool _switch;      
        private BlueFloat _resultFloat = new BlueFloat();

        public Blue_Action_GET_PI()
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
            // Writes pi at once when the switch is on. Before ParaParser binds the result, this
            // write goes to the node's private BlueFloat.
            if (_switch)
                this.OnUpdate();

        }

        /// <summary>
        /// Takes exactly one entry, a * name of an existing BlueFloat. Anything else is logged and
        /// the method returns false.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 1) {
                UnityEngine.Debug.LogError("GET_PI|获取PI 响应参数个数错误，应该为1个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*")) {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1))) {
                    IBlueVar result = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // This is an exact type check, so a class derived from BlueFloat is refused.
                    if (result.GetType() == typeof(BlueFloat)) {
                        _resultFloat = (BlueFloat)result;
                    } else {
                        UnityEngine.Debug.LogError("GET_PI|获取PI " + " 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                } else {
                    UnityEngine.Debug.LogError("GET_PI|获取PI " + " 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            } else {
                UnityEngine.Debug.LogError("GET_PI|获取PI " + " 响应传入参数格式错误： " + para_array[0] + "，应为以*开头的BlueFloat变量，请检查参数填写！");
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

        public override void OnUpdate()
        {
            if (_switch) {
                // Mathf.PI is a float, about 3.1415927, and the same value is rewritten on every
                // call while the switch is on.
                _resultFloat.Value = UnityEngine.Mathf.PI;
            }

        }
    }
}
