/*
 * Drives a variable from a start value to an end value over a set time while the node's switch is
 * on, using Unity's Mathf.Lerp for linear mode or Mathf.SmoothStep for smooth mode. ParaParser
 * must run first. It reads five parameters in order: mode, start, end, duration and result. Each
 * '*'-prefixed name is bound to a registered BlueFloat, and other text is parsed as a literal.
 * Init and Active read the switch from StateVar and reset the elapsed time. OnUpdate then writes
 * the interpolated value and advances the time by Time.deltaTime each frame until the progress
 * fraction passes 1.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_FLOAT_INTERPOLATE:BlueActionBehaviour
    {
 
        /// <summary>
        /// Whether the node runs, set from StateVar in Init and Active. A bool is used as it is,
        /// and an int counts as on when it is nonzero.
        /// </summary>
        bool _switch;
        BlueFloat _startFloat = new BlueFloat();
        BlueFloat _endFloat = new BlueFloat();
        /// <summary>
        /// The duration in seconds. ParaParser rejects zero because this value divides the elapsed
        /// time in OnUpdate.
        /// </summary>
        BlueFloat _timeFloat = new BlueFloat();
        BlueFloat _resultFloat = new BlueFloat();
        /// <summary>
        /// Seconds elapsed since the last reset. It only grows while the switch is on and the
        /// progress fraction is at most 1.
        /// </summary>
        float _time;
        bool _isLinear = true;
        public Blue_Action_FLOAT_INTERPOLATE()
        {
 
            // Declares int and bool as the types StateVar may have, which are exactly the two that
            // Init and Active test.
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        /// <summary>
        /// Reads the switch. If it is on, this resets the elapsed time and calls OnUpdate at once,
        /// so the start value is written now rather than a frame later. If StateVar is neither bool
        /// nor int, _switch keeps its earlier value.
        /// </summary>
        override public void Init(StateVariable state_variable)
        {
            //类型转化
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
            if (_switch)
            {
                _time = 0;
                OnUpdate();
            }
        }

        //参数解析函数

        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 5)
            {
                Debug.LogError("FLOAT_INTERPOLATE|浮点数插值 响应参数个数错误，应该为5个参数！");
                return false;
            }
            // The mode keyword is matched case-insensitively in English, or exactly in its Chinese
            // form. Anything else fails the parse.
            if (para_array[0].ToLower() == "linear" || para_array[0] == "线性")
            {
                _isLinear = true;
            }
            else if (para_array[0].ToLower() == "smooth" || para_array[0] == "圆滑")
            {
                _isLinear = false;
            }
            else
            {
                Debug.LogError("FLOAT_INTERPOLATE|浮点数插值  响应传入参数格式错误： " + para_array[0] + "请参照说明填写！");
                return false;
            }

            // A leading '*' names a registered BlueVar, which must be exactly a BlueFloat.
            // Otherwise the text goes to float.Parse, which follows the current culture's number
            // format, and any failure is caught and reported.
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)) == true)
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (blueVar.GetType() == typeof(BlueFloat))
                    {
                        _startFloat = (BlueFloat)blueVar;
                    }
                    else
                    {
                        Debug.LogError("FLOAT_INTERPOLATE|浮点数插值  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("FLOAT_INTERPOLATE|浮点数插值  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // A literal is stored in the BlueFloat created with the field.
                    _startFloat.Value = float.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("FLOAT_INTERPOLATE|浮点数插值  响应传入参数格式错误： " + para_array[1] + "，应为Float变量，请检查参数填写！");
                    return false;
                }
            }

            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)) == true)
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (blueVar.GetType() == typeof(BlueFloat))
                    {
                        _endFloat = (BlueFloat)blueVar;
                    }
                    else
                    {
                        Debug.LogError("FLOAT_INTERPOLATE|浮点数插值  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("FLOAT_INTERPOLATE|浮点数插值  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _endFloat.Value = float.Parse(para_array[2]);
                }
                catch
                {
                    Debug.LogError("FLOAT_INTERPOLATE|浮点数插值  响应传入参数格式错误： " + para_array[2] + "，应为Float变量，请检查参数填写！");
                    return false;
                }
            }

            if (para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)) == true)
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (blueVar.GetType() == typeof(BlueFloat))
                    {
                        _timeFloat = (BlueFloat)blueVar;
                        // Zero is rejected in both the variable form and the literal form, because
                        // the duration is the divisor of the progress fraction. The check only
                        // sees the value at parse time.
                        if (_timeFloat.Value == 0)
                        {
                            Debug.LogError("FLOAT_INTERPOLATE|浮点数插值  响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量的值为0，请检查！");
                            return false;
                        }
                     }
                    else
                    {
                        Debug.LogError("FLOAT_INTERPOLATE|浮点数插值  响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("FLOAT_INTERPOLATE|浮点数插值  响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _timeFloat.Value = float.Parse(para_array[3]);
                    if (_timeFloat.Value == 0)
                    {
                        Debug.LogError("FLOAT_INTERPOLATE|浮点数插值  响应传入参数格式错误： " + para_array[3] + "，该float变量的值为0，请检查！");
                        return false;
                    }
                }
                catch
                {
                    Debug.LogError("FLOAT_INTERPOLATE|浮点数插值  响应传入参数格式错误： " + para_array[3] + "，应为Float变量，请检查参数填写！");
                    return false;
                }
            }

            // The result must be a '*' variable, since a literal cannot receive the output.
            if (para_array[4].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[4].Substring(1)) == true)
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[4].Substring(1));
                    if (blueVar.GetType() == typeof(BlueFloat))
                    {
                        _resultFloat = (BlueFloat)blueVar;
                    }
                    else
                    {
                        Debug.LogError("FLOAT_INTERPOLATE|浮点数插值  响应传入参数格式错误： " + para_array[4] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("FLOAT_INTERPOLATE|浮点数插值  响应传入参数格式错误： " + para_array[4] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("FLOAT_INTERPOLATE|浮点数插值  响应传入参数格式错误： " + para_array[4] + "，应为*开头的BlueFloat变量，请检查参数填写！");
                return false;
            }
                return true;
        }

        /// <summary>
        /// Rereads the switch and always resets the elapsed time, so each activation restarts from
        /// the start value. Unlike Init, it writes nothing until the next OnUpdate.
        /// </summary>
        public override void Active()
        {
            //开关
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
            _time = 0;
        }
        public override void OnUpdate()
        {
            // The progress fraction t is _time divided by the duration. Example: start 0, end 10,
            // duration 2 and 0.5 s elapsed give t = 0.25, so Lerp writes 2.5 and SmoothStep writes
            // 10 × (3·0.25² − 2·0.25³) = 1.5625. Once t exceeds 1 nothing more is written, and the
            // result keeps the value from the last frame where t was at most 1. A negative
            // duration keeps t at or below 0, and both functions clamp it to 0, so the start value
            // is written every frame.
            if (_switch && (_time / _timeFloat.Value <= 1f)) 
            {
                if (_isLinear)
                {
                    _resultFloat.Value = Mathf.Lerp(_startFloat.Value, _endFloat.Value, _time / _timeFloat.Value);
                } 
                else
                {
                    _resultFloat.Value = Mathf.SmoothStep(_startFloat.Value, _endFloat.Value, _time / _timeFloat.Value);
                }
                // Time advances after the write, so the first write of each run always uses t = 0.
                // A step that would pass the duration stops at it, so the next call writes the end value.
                if (_time < _timeFloat.Value && _time + Time.deltaTime > _timeFloat.Value)
                    _time = _timeFloat.Value;
                else
                    _time += Time.deltaTime;
            }
        }

    }
}
