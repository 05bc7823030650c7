/*
 * Fires the event once each time a shared float variable moves beyond the approximate-equality
 * tolerance from its last recorded value, and raises a result flag for that frame. ParaParser
 * binds the watched variable, seeds the baseline from its current value and binds an optional
 * shared result flag. OnUpdate compares the live value with the baseline and moves the baseline
 * only when a change is detected.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Trigger
{
    public class Blue_FLOAT_CHANGED : BlueViewBehaviour
    {
        /// <summary>
        /// The baseline value. It moves only when a change is detected, not on every frame.
        /// </summary>
        private float _lastFloat;
        private BlueBool _resultBool = new BlueBool();
        private BlueFloat _inFloat = new BlueFloat();

        public override void OnUpdate()
        {
            // Because the baseline moves only on detection, drift smaller than the tolerance adds
            // up until it is caught. A value creeping up by 1e-7 per frame from 1.0 is reported
            // once the total gap passes about 1e-6.
            if (Mathf.Approximately(_lastFloat,_inFloat.Value))
            {
                _resultBool.Value = false;
            }
            else
            {
                _lastFloat = _inFloat.Value;
                _resultBool.Value = true;
                SendEvent();
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                UnityEngine.Debug.LogError("FLOAT_CHANGED|浮点数改变 触发传入参数需要为2个，请检查传入参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    var temp_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));

                    if (temp_var.GetType() == typeof(BlueFloat))
                    {
                        _inFloat = (BlueFloat) temp_var;
                        // Seeding here means the first frame fires only if the value has changed
                        // since the parse.
                        _lastFloat = _inFloat.Value;
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("FLOAT_CHANGED|浮点数改变 触发传入参数格式错误： + " + para_array[0] +
                                       "，应为以*开头的BlueFloat变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("FLOAT_CHANGED|浮点数改变 触发传入参数格式错误： + " + para_array[0] +
                                   "，该BlueFloat变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                // A literal is rejected because a constant could never produce a change.
                UnityEngine.Debug.LogError("FLOAT_CHANGED|浮点数改变 触发传入参数格式错误： + " + para_array[0] +
                               "，应为BlueFloat类型，请检查公式表填写！");
                return false;
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    var temp_var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));

                    // The result flag must be a BlueBool, even though the watched input is a
                    // float.
                    if (temp_var.GetType() == typeof(BlueBool))
                    {
                        _resultBool = (BlueBool) temp_var;
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("FLOAT_CHANGED|浮点数改变 触发传入参数格式错误： + " + para_array[1] +
                                       "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("FLOAT_CHANGED|浮点数改变 触发传入参数格式错误： + " + para_array[1] +
                                   "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                // None or Null, in any case, keeps the private default flag, so only the event
                // reports changes.
                if (para_array[1].ToLower() != "null" && para_array[1].ToLower() != "none")
                {
                    UnityEngine.Debug.LogError("FLOAT_CHANGED|浮点数改变 触发传入参数格式错误： + " + para_array[1] +
                                   "，应为以*开头的BlueBool变量或者None，请检查！");
                    return false;
                }
            }

            return true;
        }
    }
}
