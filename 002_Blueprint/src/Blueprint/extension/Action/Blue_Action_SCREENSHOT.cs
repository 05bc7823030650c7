/*
 * Saves PNG screenshots of the game view to the user's desktop when a bool or int switch is on.
 * ParaParser stores the base file name and an optional mode flag. Init and Active both reread the
 * switch and call ScreenShot, which builds the path and passes it to
 * Application.CaptureScreenshot. The numbered mode keeps a counter per instance, so repeated
 * captures produce distinct files.
 */
using Blueprint.framework.api;
using UnityEngine;
using System;

/// <summary>
/// 响应：截屏
/// </summary>
namespace Blueprint.extension.Action
{
    public class Blue_Action_SCREENSHOT : BlueActionBehaviour
    {
        //初始化执行判断开关
        bool _switch;
        //截屏
        string _name;
        /// <summary>
        /// When _isNotOverRide is true, every capture writes the same file name; when false, the
        /// default, files are numbered.
        /// </summary>
        bool _isNotOverRide;
        /// <summary>
        /// Counts captures in numbered mode. It starts at 0 and is never reset, so numbering
        /// continues for the life of this instance.
        /// </summary>
        int _index;
        public Blue_Action_SCREENSHOT()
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
                ScreenShot(_isNotOverRide, _name);
            }
        }

        //这里是【参数解析。参数合法解析完成执行后，可以在编辑器下【立即执行】的执行方法，放在Active()之前，执行一次，如果这个需要执行
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2 && para_array.Length != 1)
            {
                Debug.LogError("SCREENSHOT|截屏 响应参数个数错误，应该为1个或者2个参数！");
                return false;
            }
            _name = para_array[0];
            // Only "true" in any letter case turns on the fixed-name mode. Any other text, or no
            // second parameter, leaves the flag as it was.
            if (para_array.Length == 2 && para_array[1].ToLower() == "true")
            {
                _isNotOverRide = true;
            }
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

            if (_switch)
            {
                ScreenShot(_isNotOverRide, _name);
            }
        }
        void ScreenShot(bool is_not_override, string name)
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            if (is_not_override)//设置覆盖则直接覆盖以_name为名的图片
            {
                Application.CaptureScreenshot(path + "\\" + name + ".png");
            }
            else//不覆盖则保存多张以_name_x为名的图片
            {
                // The counter is increased before use, so for the name "shot" the first file is
                // shot_1.png, then shot_2.png.
                _index++;
                Application.CaptureScreenshot(path + "\\" + name + "_" + _index + ".png");
            }
        }
    }
}
