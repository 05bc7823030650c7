/*
 * Changes the screen resolution to a width and a height given as two parameters. Each is either a
 * literal integer or a "*name" reference to a shared BlueInt. ParaParser stores a literal in a
 * private BlueInt or binds the field to the shared variable, so a bound value is read afresh at
 * each execution and follows later changes to that variable. Init and Active reread the bool or
 * int switch and, when it is on, call Screen.SetResolution with the current full-screen state
 * passed through unchanged.
 */
using System;
using Blueprint.framework;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
    //-------------------------------------------------------------------
    //[参数]width：分辨率宽，int或者BlueInt变量
    //[参数]height：分辨率高，int或者BlueInt变量
    //-------------------------------------------------------------------
    public class Blue_Action_SET_RESOlUTION : BlueActionBehaviour
    {
        //转换开关，让结果变量是否能被赋值
        bool _switch;
        //分辨率宽
        BlueInt _blueIntWidth = new BlueInt();
        //分辨率高
        BlueInt _blueIntHeigth = new BlueInt();

        public Blue_Action_SET_RESOlUTION()
        {
            //开关为Int类型变量或者Bool类型变量
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {

            if (base.StateVar.ExpType == typeof(bool)) //开关为Bool类型时的赋值判断 事件运行状态
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (base.StateVar.ExpType == typeof(int)) //开关为Int类型时的赋值判断 事件运行状态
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
                // Init applies the resolution straight away when the switch is already on, using
                // whatever the width and height fields hold at that point.
                UnityEngine.Screen.SetResolution(_blueIntWidth.Value, _blueIntHeigth.Value, UnityEngine.Screen.fullScreen);
            }
        }
        /// <summary>
        ///  参数解析
        /// </summary>
        /// <param name="para_array"></param>
        /// <returns></returns>
        public override bool ParaParser(string[] para_array)
        {
            //数量检查
            if (para_array.Length != 2)
            {
                UnityEngine.Debug.LogError("SET_RESOlUTION|设置屏幕分辨率  响应参数个数错误，应该为2个参数！");
                return false;
            }
            //第一个参数 宽
            if (para_array[0].StartsWith("*"))
            {
                // For the width, "*W" binds to the existing BlueInt named "W", while a literal
                // such as "1280" is parsed into the private placeholder instead.
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))//是公样变量
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (var.GetType() == typeof(BlueInt))
                    {
                        _blueIntWidth = (BlueInt)var;
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("SET_RESOlUTION|设置屏幕分辨率 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueInt类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("SET_RESOlUTION|设置屏幕分辨率 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // Int32.Parse throws on text such as "12a0" or on a value beyond int range
                    // such as "3000000000". The catch turns either case into a logged error and
                    // false.
                    _blueIntWidth.Value = Int32.Parse(para_array[0]);
                }
                catch
                {
                    UnityEngine.Debug.LogError("SET_RESOlUTION|设置屏幕分辨率 响应传入参数格式错误，应为int类型，当前为： " + para_array[0] + "，请重新填写参数！");
                    return false;
                }

            }


            //第二个参数 高
            if (para_array[1].StartsWith("*"))
            {
                // Height follows the same rules as width. Width is checked first, so a bad width
                // returns false before the height is examined, and a bad height returns false with
                // the width already stored.
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))//是公样变量
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (var.GetType() == typeof(BlueInt))
                    {
                        _blueIntHeigth = (BlueInt)var;
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("SET_RESOlUTION|设置屏幕分辨率 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueInt类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("SET_RESOlUTION|设置屏幕分辨率 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _blueIntHeigth.Value = Int32.Parse(para_array[1]);
                }
                catch
                {
                    UnityEngine.Debug.LogError("SET_RESOlUTION|设置屏幕分辨率 响应传入参数格式错误，应为int类型，当前为： " + para_array[1] + "，请重新填写参数！");
                    return false;
                }
            }
            //判断都通过了
            return true;
        }

        public override void Active()
        {
            if (base.StateVar.ExpType == typeof(bool)) //开关为Bool类型时的赋值判断 事件运行状态
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (base.StateVar.ExpType == typeof(int)) //开关为Int类型时的赋值判断 事件运行状态
            {
                // An int switch is on for any nonzero value, for example 1 or 7. A state variable
                // of another type leaves the previous switch value.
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

            if (_switch)  //都检查通过了
            {
                // Each Active call with the switch on requests the resolution again. A bound
                // variable changed to 1024 since the last call is picked up here, and
                // Screen.fullScreen keeps the current mode.
                UnityEngine.Screen.SetResolution(_blueIntWidth.Value, _blueIntHeigth.Value, UnityEngine.Screen.fullScreen);
            }

        }
    }
}
