/*
 * Copies the display's current resolution width into a shared BlueInt variable named by the single
 * parameter. ParaParser binds _blueInt to that existing variable, so each write lands in shared
 * state that other actions can read. Init and Active both reread the int or bool switch and write
 * only when it is on. Screen.currentResolution reports the monitor's mode rather than the window
 * size, so in windowed play it can differ from Screen.width.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

//-----------------------------------------------------------------
// 响应：获取屏幕分辨率宽度
//-------------------------------------------------------------------
namespace Blueprint.extension.Action
{
    //-------------------------------------------------------------------
    //[参数]name：bluevar的名称  string
    //-------------------------------------------------------------------
    public class Blue_Action_RESOlUTION_WIDTH : BlueActionBehaviour
    {
        //转换开关，让结果变量是否能被赋值
        bool _switch;
        //转换结果解耦临时变量
        BlueInt _blueInt = new BlueInt();

        public Blue_Action_RESOlUTION_WIDTH()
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
                // Init also writes when the switch is already on, so a value is available before
                // the first Active. If ParaParser never succeeded, the value goes into the private
                // placeholder BlueInt, which no other action sees.
                _blueInt.Value = Screen.currentResolution.width;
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
            if (para_array.Length != 1)
            {
                Debug.LogError("RESOlUTION_WIDTH|获取屏幕分辨率宽度  响应参数个数错误，应该为1个参数！");
                return false;
            }

            //name检查
            if (para_array[0].StartsWith("*"))
            {
                // The parameter must be a variable name prefixed with '*'. For "*ScreenW" the name
                // looked up is "ScreenW", and a bare name or a name not yet created fails here.
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))  //是公样变量
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // The GetType comparison needs an exact BlueInt, so a variable of any other
                    // type, including a derived one, is rejected and _blueInt stays the
                    // placeholder.
                    if (var.GetType() == typeof(BlueInt))
                    {
                        _blueInt = (BlueInt)var;
                    }
                    else
                    {
                        Debug.LogError("RESOlUTION_WIDTH|获取屏幕分辨率宽度 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueInt类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("RESOlUTION_WIDTH|获取屏幕分辨率宽度 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("RESOlUTION_WIDTH|获取屏幕分辨率宽度 响应传入参数格式错误： " + para_array[0] + "，应为BlueInt变量，请重新填写参数！");
                return false;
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
                // Any nonzero int turns the switch on. A state variable of another type leaves the
                // switch at its previous value.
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
                // Each Active with the switch on reads the resolution afresh, so a display mode
                // change since the last call shows up in the shared variable.
                _blueInt.Value = Screen.currentResolution.width;
            }

        }
    }
}
