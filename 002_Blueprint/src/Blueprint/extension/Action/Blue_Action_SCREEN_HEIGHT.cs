/*
 * Writes the window's current height in pixels into a shared BlueInt variable chosen by the single
 * "*name" parameter. Unlike the resolution actions, Active here only refreshes the int or bool
 * switch. The write happens in OnUpdate, which writes each time it is called while the switch is
 * on, and Init calls OnUpdate once directly when the switch is already on. The stored switch is
 * the state that Active and OnUpdate share.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

//-----------------------------------------------------------------
// 响应：获取屏幕高度
//-------------------------------------------------------------------
namespace Blueprint.extension.Action
{
    //-------------------------------------------------------------------
    //[参数]name：bluevar的名称  string
    //-------------------------------------------------------------------
    public class Blue_Action_SCREEN_HEIGHT : BlueActionBehaviour
    {
        //转换开关，让结果变量是否能被赋值
        bool _switch;
        //转换结果解耦临时变量
        BlueInt _blueInt = new BlueInt();

        public Blue_Action_SCREEN_HEIGHT()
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
                // Calling OnUpdate here writes a first value during initialisation instead of
                // waiting for the next update call.
                OnUpdate();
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
                Debug.LogError("SCREEN_HEIGHT|获取屏幕高度 响应参数个数错误，应该为1个参数！");
                return false;
            }

            //name检查
            if (para_array[0].StartsWith("*"))
            {
                // For "*WinH" the variable looked up is "WinH". It must already exist, and binding
                // to it makes every later write visible to other actions that use that name.
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))  //是公样变量
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // The type must match exactly, so a variable of any other type is rejected and
                    // _blueInt stays the private placeholder.
                    if (var.GetType() == typeof(BlueInt))
                    {
                        _blueInt = (BlueInt)var;
                    }
                    else
                    {
                        Debug.LogError("SCREEN_HEIGHT|获取屏幕高度 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueInt类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SCREEN_HEIGHT|获取屏幕高度 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("SCREEN_HEIGHT|获取屏幕高度 响应传入参数格式错误： " + para_array[0] + "，应为BlueInt变量，请重新填写参数！");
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
                // Nonzero, for example 3, means on. With 0, later OnUpdate calls stop writing, and
                // the last written height stays in the variable.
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
        }

        public override void OnUpdate()
        {

            if (_switch)
            {
                // Screen.height is the window's height, so in windowed mode it can be smaller than
                // the display resolution height.
                _blueInt.Value = Screen.height;
            }
        }
    }
}
