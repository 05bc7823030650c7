/*
 * Formats the current local date and time into a shared string variable. ParaParser takes the
 * required "*" output variable and an optional .NET date format. Init and Active switch the node
 * on or off from a bool or int state value. OnUpdate writes the formatted time only while the node
 * is on, and Init also writes once immediately when it starts on.
 */
using System;
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 获取系统时间
    /// </summary>
    public class Blue_Action_GET_SYSTEM_DATA_TIME : BlueActionBehaviour
    {
        private bool _switch;
        /// <summary>
        /// Has no default instance and is assigned only by ParaParser, so OnUpdate needs a
        /// successful parse first.
        /// </summary>
        private BlueString _blueString;
        /// <summary>
        /// Empty means the built-in pattern is used; a second parameter replaces it.
        /// </summary>
        private string _string = string.Empty;

        public Blue_Action_GET_SYSTEM_DATA_TIME()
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

        public override bool ParaParser(string[] para_array)
        {

            // One parameter gives the output with the default format; a second parameter adds a
            // custom format.
            if (para_array.Length != 2 && para_array.Length != 1)
            {
                Debug.LogError("GET_SYSTEM_DATA_TIME|获取系统时间 响应参数个数错误，应该为1个或者2个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    var blue_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blue_var.GetType() == typeof(BlueString))
                    {
                        _blueString = (BlueString)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    else
                    {
                        Debug.LogError("GET_SYSTEM_DATA_TIME|获取系统时间 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueString类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_SYSTEM_DATA_TIME|获取系统时间 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GET_SYSTEM_DATA_TIME|获取系统时间 响应传入参数格式错误： " + para_array[0] + "，请重新填写参数！");
                return false;
            }

            if (para_array.Length == 2)
            {
                // Stored without any check; a bad format shows up only when OnUpdate formats the
                // time.
                _string = para_array[1];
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
                if (_string == string.Empty)
                {
                    // The default gives month/day/four-digit year and a 24-hour hour:minute,
                    // without seconds.
                    _blueString.Value = string.Format("{0:MM/dd/yyyy HH:mm}", System.DateTime.Now);
                }
                else
                {
                    try
                    {
                        // The custom text is spliced into a composite format item, so "yyyy-MM-dd"
                        // becomes "{0:yyyy-MM-dd}". A stray brace in the text makes string.Format
                        // throw; the catch logs it and the string variable keeps its previous
                        // value.
                        _blueString.Value = string.Format("{0:" + _string + "}", System.DateTime.Now);
                    }
                    catch
                    {
                        Debug.LogError("GET_SYSTEM_DATA_TIME传入参数格式错误： " + _string + "，请填写正确的时间格式！");
                    }
                }
            }
        }

    }

}
