/*
 * Fires the event once each time a shared boolean variable flips, and raises a result flag for
 * exactly that frame. ParaParser binds the watched variable and records its current value as the
 * baseline, then binds an optional shared result flag. OnUpdate compares the live value with the
 * baseline and moves the baseline only when they differ, so one flip produces exactly one event.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Trigger
{
    public class Blue_BOOL_CHANGED : BlueViewBehaviour
    {
        /// <summary>
        /// The value seen at the last detected change, compared each frame against the live input.
        /// </summary>
        private bool _lastBool;
        private BlueBool _resultBool = new BlueBool();
        private BlueBool _inBool = new BlueBool();

        public override void OnUpdate()
        {
            // Example: with the baseline false and the input turned true, the event fires, the
            // baseline becomes true and the flag is true. On the next frame they match again and
            // the flag drops to false.
            if (_lastBool == _inBool.Value)
            {
                _resultBool.Value = false;
            }
            else
            {
                _lastBool = _inBool.Value;
                _resultBool.Value = true;
                SendEvent();
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("BOOL_CHANGED|布尔值改变 触发传入参数需要为2个，请检查传入参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    var temp_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));

                    if (temp_var.GetType() == typeof(BlueBool))
                    {
                        _inBool = (BlueBool) temp_var;
                        // Seeding the baseline here stops the first frame from firing merely
                        // because the variable already holds true.
                        _lastBool = _inBool.Value;
                    }
                    else
                    {
                        Debug.LogError("BOOL_CHANGED|布尔值改变 触发传入参数格式错误： + " + para_array[0] +
                                       "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("BOOL_CHANGED|布尔值改变 触发传入参数格式错误： + " + para_array[0] +
                                   "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                // Literals are refused because a constant input could never change.
                Debug.LogError("BOOL_CHANGED|布尔值改变 触发传入参数格式错误： + " + para_array[0] +
                               "，应为BlueBool类型，请检查公式表填写！");
                return false;
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    var temp_var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));

                    if (temp_var.GetType() == typeof(BlueBool))
                    {
                        _resultBool = (BlueBool) temp_var;
                    }
                    else
                    {
                        Debug.LogError("BOOL_CHANGED|布尔值改变 触发传入参数格式错误： + " + para_array[1] +
                                       "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("BOOL_CHANGED|布尔值改变 触发传入参数格式错误： + " + para_array[1] +
                                   "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                // None or Null, in any case, leaves the result in the private default flag.
                if (para_array[1].ToLower() != "none" && para_array[1].ToLower() != "null")
                {
                    Debug.LogError("BOOL_CHANGED|布尔值改变 触发传入参数格式错误： + " + para_array[1] +
                                   "，应为以*开头的BlueBool变量或者None，请检查！");
                    return false;
                }
            }

            return true;
        }
    }
}
