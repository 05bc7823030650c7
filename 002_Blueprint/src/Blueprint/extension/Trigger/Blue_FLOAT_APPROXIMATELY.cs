/*
 * Fires the event on every frame in which two float operands are approximately equal, and writes
 * that outcome to a result flag. Each operand is either a shared float variable, held by reference
 * so its live value is read each frame, or a literal parsed once into a default private instance.
 * The third parameter binds the result flag to a shared boolean, or leaves it private when given
 * None or Null.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System.Globalization;
using UnityEngine;

namespace Blueprint.extension.Trigger
{
    public class Blue_FLOAT_APPROXIMATELY : BlueViewBehaviour
    {
        private BlueBool _resultBool = new BlueBool();
        /// <summary>
        /// These default instances receive literal operands. When a variable is named instead, the
        /// default is replaced by that variable outright.
        /// </summary>
        private BlueFloat _blueFloat1 = new BlueFloat();
        private BlueFloat _blueFloat2 = new BlueFloat();
        public override void OnUpdate()
        {
            // Mathf.Approximately allows a difference scaled to the larger magnitude, so 1.0 and
            // 1.0000001 compare equal while 1.0 and 1.001 do not.
            if (Mathf.Approximately(_blueFloat1.Value,_blueFloat2.Value))
            {
                _resultBool.Value = true;
                SendEvent();
            }
            else
            {
                _resultBool.Value = false;
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            // The parameters are read in order as the first operand, the second operand and the
            // result flag.
            if (para_array.Length != 3)
            {
                UnityEngine.Debug.LogError("FLOAT_APPROXIMATELY|浮点数等于 触发传入参数需要为3个，请检查传入参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    var temp_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));

                    // The operand must be exactly a BlueFloat. A BlueBool or any other variable
                    // type is rejected.
                    if (temp_var.GetType() == typeof(BlueFloat))
                    {
                        _blueFloat1 = (BlueFloat) temp_var;
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("FLOAT_APPROXIMATELY|浮点数等于 触发传入参数格式错误： + " + para_array[0] +
                                       "，应为以*开头的BlueFloat变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("FLOAT_APPROXIMATELY|浮点数等于 触发传入参数格式错误： + " + para_array[0] +
                                   "，该BlueFloat变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // float.Parse reads the text with the invariant culture's number format. Text
                    // that fails to parse throws and is reported, and the parse returns false.
                    _blueFloat1.Value = float.Parse(para_array[0], CultureInfo.InvariantCulture);
                }
                catch
                {
                    UnityEngine.Debug.LogError("FLOAT_APPROXIMATELY|浮点数等于 触发传入参数格式错误： + " + para_array[0] +
                                   "，应为以Float变量，请检查！");
                    return false;
                }
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    var temp_var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));

                    if (temp_var.GetType() == typeof(BlueFloat))
                    {
                        _blueFloat2 = (BlueFloat) temp_var;
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("FLOAT_APPROXIMATELY|浮点数等于 触发传入参数格式错误： + " + para_array[1] +
                                       "，应为以*开头的BlueFloat变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("FLOAT_APPROXIMATELY|浮点数等于 触发传入参数格式错误： + " + para_array[1] +
                                   "，该BlueFloat变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // The second operand follows the same rules, so both operands may be literals
                    // and the comparison result then never changes.
                    _blueFloat2.Value = float.Parse(para_array[1], CultureInfo.InvariantCulture);
                }
                catch
                {
                    UnityEngine.Debug.LogError("FLOAT_APPROXIMATELY|浮点数等于 触发传入参数格式错误： + " + para_array[1] +
                                   "，应为以Float变量，请检查！");
                    return false;
                }
            }

            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    var temp_var = BlueVarManager.GetBlueVar(para_array[2].Substring(1));

                    if (temp_var.GetType() == typeof(BlueBool))
                    {
                        // Binding a shared BlueBool lets other code see the comparison outcome on
                        // each frame.
                        _resultBool = (BlueBool) temp_var;
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("FLOAT_APPROXIMATELY|浮点数等于 触发传入参数格式错误： + " + para_array[2] +
                                       "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("FLOAT_APPROXIMATELY|浮点数等于 触发传入参数格式错误： + " + para_array[2] +
                                   "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                // None or Null, in any case, leaves the outcome in the private default flag.
                if (para_array[2].ToLower() != "none" && para_array[2].ToLower() != "null")
                {
                    UnityEngine.Debug.LogError("FLOAT_APPROXIMATELY|浮点数等于 触发传入参数格式错误： + " + para_array[2] +
                                   "，应为以*开头的BlueBool变量或者None，请检查！");
                    return false;
                }
            }

            return true;
        } 
    }
}
