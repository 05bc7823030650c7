/*
 * Copies one of Unity's clock values into a shared float variable. ParaParser takes the required
 * "*" output variable and a time-kind name in English or Chinese, which the static table maps to
 * one canonical key. OnUpdate switches on that key to read Time.time, realtimeSinceStartup,
 * timeSinceLevelLoad, deltaTime or timeScale. Init and Active set an on/off switch from a bool or
 * int state value, and Init also reads once immediately when the switch is on.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 获取时间
    /// </summary>
    public class Blue_Action_GET_TIME : BlueActionBehaviour
    {

        private bool _switch;
        /// <summary>
        /// Has no default instance; ParaParser must assign it before OnUpdate runs with the switch
        /// on.
        /// </summary>
        private BlueFloat _blueFloat;
        /// <summary>
        /// Holds the canonical key that ParaParser chose; it stays empty until then.
        /// </summary>
        private string _string = string.Empty;

        public Blue_Action_GET_TIME()
            : base()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }


        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int value = (int)StateVar.GetValue();
                if (value == 0)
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
                OnUpdate();
            }
        }
        /// <summary>
        /// Gets the type of the time.
        /// </summary>
        private static Dictionary<string, string> _timeType;
        /// <summary>
        /// Fills the alias table once for the type. The keys are lower-case English words and their
        /// Chinese equivalents, and each maps to one English key that OnUpdate recognises.
        /// </summary>
        static Blue_Action_GET_TIME()
        {
            _timeType = new Dictionary<string, string>();
            _timeType.Add("time", "time");
            _timeType.Add("时间", "time");
            _timeType.Add("realtime", "realtime");
            _timeType.Add("真实时间", "realtime");
            _timeType.Add("leveltime", "leveltime");
            _timeType.Add("场景时间", "leveltime");
            _timeType.Add("deltatime", "deltatime");
            _timeType.Add("每帧时间", "deltatime");
            _timeType.Add("timescale", "timescale");
            _timeType.Add("时间标度", "timescale");
        }


        public override bool ParaParser(string[] para_array)
        {

            if (para_array.Length != 2)
            {
                Debug.LogError("GET_TIME|获取时间 响应参数个数错误，应该为2个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    var blue_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blue_var.GetType() == typeof(BlueFloat))
                    {
                        _blueFloat = (BlueFloat)blue_var;
                    }
                    else
                    {
                        Debug.LogError("GET_TIME|获取时间 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_TIME|获取时间 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GET_TIME|获取时间 响应传入参数格式错误： " + para_array[0] + "，请重新填写参数！");
                return false;
            }

            // The input is lower-cased before the lookup, so "DeltaTime" maps to "deltatime"; the
            // Chinese aliases are unaffected by this.
            if (_timeType.ContainsKey(para_array[1].ToLower()))
            {
                _string = _timeType[para_array[1].ToLower()];
            }
            else
            {
                Debug.LogError("GET_TIME|获取时间 响应传入参数格式错误： " + para_array[1] + "，，时间类型填写错误，请重新填写参数！");
                return false;
            }

            return true;
        }

        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int value = (int)StateVar.GetValue();
                if (value == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
        }

        public override void OnUpdate()
        {
            if (_switch)
            {
                // ParaParser stores only keys from the table, and each has a case here. The
                // default branch covers the empty key and leaves the variable untouched.
                switch (_string)
                {
                    case "time":
                        // Scaled seconds since the game started; they stop advancing while the
                        // time scale is 0.
                        _blueFloat.Value = Time.time;
                        break;
                    case "realtime":
                        // Unscaled seconds since startup, unaffected by timeScale.
                        _blueFloat.Value = Time.realtimeSinceStartup;
                        break;
                    case "leveltime":
                        // Scaled seconds since the last scene load.
                        _blueFloat.Value = Time.timeSinceLevelLoad;
                        break;
                    case "deltatime":
                        // Length of the last frame in scaled seconds.
                        _blueFloat.Value = Time.deltaTime;
                        break;
                    case "timescale":
                        // Reads the same global value that SET_TIMESCALE writes.
                        _blueFloat.Value = Time.timeScale;
                        break;
                    default:
                        break;
                }
            }
        }

    }
}
