/*
 * Sets whether the application keeps running while it lacks focus, following a bool or int switch
 * state variable. Init and Active each reread the switch and assign Application.runInBackground in
 * both cases. Turning the switch off therefore actively clears the setting rather than leaving the
 * earlier value. No parameters are taken.
 */
using Blueprint.framework.api;
using UnityEngine;

/// <summary>
/// 响应：运行时后台
/// </summary>
namespace Blueprint.extension.Action
{
    public class Blue_Action_RUN_IN_BACKGROUND : BlueActionBehaviour
    {
        //初始化执行判断开关
        bool _switch;
        public Blue_Action_RUN_IN_BACKGROUND()
        {
            //开关为Int类型变量或者Bool类型变量
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        //这里是【初始化】后，可以在编辑器下选择【状态变量】进行“主动执行设置开关”
        //按select执行响应时，变量一旦设置开启，变量对应状态为true，则触发事件
        public override void Init(StateVariable state_variable)
        {
            if (base.StateVar.ExpType == typeof(bool)) //开关为Bool类型时的赋值判断 事件运行状态
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (base.StateVar.ExpType == typeof(int)) //开关为Int类型时的赋值判断 事件运行状态
            {
                // With an int switch, 0 turns background running off and any other value, for
                // example 2, turns it on.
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

            // Init applies the setting immediately, so the flag matches the switch even before
            // Active runs.
            if (_switch)
            {
                Application.runInBackground = true;
            }
            else
            {
                Application.runInBackground = false;
            }
        }

        //这里是【参数解析。参数合法解析完成执行后，可以在编辑器下【立即执行】的执行方法，放在Active()之前，执行一次，如果这个需要执行
        public override bool ParaParser(string[] para_array)
        {
            return true;
        }

        //这里是【执行响应】方法，和【end响应】方法都可以在end行为中自动【立即执行】,默认不勾选自动，事件超时，且状态变量激活态就会循环执行
        public override void Active()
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

            // Because both branches assign, every Active call overwrites runInBackground,
            // including any change made elsewhere since the last call.
            if (_switch)
            {
                Application.runInBackground = true;
            }
            else
            {
                Application.runInBackground = false;
            }
        }
    }
}
