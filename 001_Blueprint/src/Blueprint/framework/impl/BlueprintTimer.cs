/*
 * Fires one or more custom triggers after a delay each time its bool state turns true. ParaParser
 * gathers the trigger actions into one multicast delegate, then reads the delay and the "multiple"
 * flag, either as literals or as shared blueprint variables. Every true state starts a
 * BlueTimeControl, or restarts the only one when multiple is false, and a false state drops all
 * pending timers. Update checks the timers against Time.time and fires the delegate once for each
 * timer that has expired.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Blueprint.framework.api;

namespace Blueprint.framework.impl
{
    public class Blue_Action_Timer : BlueActionBehaviour
    {
        /// <summary>
        /// Multicast delegate holding every trigger action. It can grow after parsing through
        /// SetAction.
        /// </summary>
        private Action _timerAction;
        private bool _switch = false;

        /// <summary>
        /// Default true, built through BlueBool's implicit conversion. A "*name" third parameter
        /// replaces this with the shared variable.
        /// </summary>
        private BlueBool _mutiple = (BlueBool)true; //默认值为True

        /// <summary>
        /// Default delay of 2 seconds. The value is read each time a timer starts, so a bound
        /// variable's current value is the one used.
        /// </summary>
        private BlueFloat _totalTime = new BlueFloat(2f);

        /// <summary>
        /// Pending countdowns. Each entry fires the actions once and is then removed.
        /// </summary>
        private List<BlueTimeControl> _timer = new List<BlueTimeControl>();


        public Blue_Action_Timer()
        {
            AddType(typeof(bool));
        }

        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2 && para_array.Length != 3)
            {
                Debug.LogError("TIMER|定时 定时响应需要传入2个或者3个参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }

            // The trigger IDs may be split by ASCII or full-width commas. Each ID must name a
            // custom trigger in this project.
            string[] temp = para_array[0].Split(new char[] { ',', '，' });
            for (int i = 0; i < temp.Length; i++)
            {
                // If the trigger's event already exists, it is added now.
                Action action = BlueCustomTriggerManager.GetTriggerEvent(ProjectName, temp[i]);
                if (action != null)
                {
                    _timerAction += action;
                }
                else if (BlueCustomTriggerManager.ContainsCustomTrigger(ProjectName, temp[i]))
                {
                    // If the trigger is declared but has no event yet, SetAction is handed over
                    // instead, and any action it later receives is appended to _timerAction.
                    BlueCustomTriggerManager.AddDelayAction(ProjectName, temp[i], SetAction);
                }
                else
                {
                    Debug.LogError("TIMER|定时 定时响应传入的自定义触发ID无法在系统中找到：" + temp[i] + "，请检查为 CUSTOM|自定义 触发！");
                    return false;
                }
            }

            //第二个参数检验
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (var.GetType() == typeof(BlueFloat))
                    {
                        _totalTime = (BlueFloat)var;
                    }
                    else
                    {
                        Debug.LogError("TIMER|定时 传入的时间变量应为BlueFloat类型： " + para_array[1] + "，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("TIMER|定时 传入参数格式错误： " + para_array[1] + "，系统中没有该BlueFloat变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // float.Parse follows the current culture. Anything that is not a number makes
                    // ParaParser return false.
                    _totalTime.Value = float.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("TIMER|定时 定时响应传入的时间参数格式错误，应为flaot类型或者BlueFloat变量，当前为：" + para_array[1] + "，请检查！");
                    return false;
                }
            }

            //如果有第三个参数
            if (para_array.Length > 2)
            {
                if (para_array[2].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                    {
                        IBlueVar var = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                        if (var.GetType() == typeof(BlueBool))
                        {
                            _mutiple = (BlueBool)var;
                        }
                        else
                        {
                            Debug.LogError("TIMER|定时 传入的是否多重激活变量应为BlueBool类型： " + para_array[2] + "，请检查！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("TIMER|定时 传入的是否多重激活参数格式错误： " + para_array[2] + "，系统中没有该BlueBool变量！");
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        // bool.Parse accepts "true" or "false" in any case and nothing else.
                        _mutiple.Value = bool.Parse(para_array[2]);
                    }
                    catch
                    {
                        Debug.LogError("TIMER|定时 定时响应传入的多重激活参数格式错误，应为bool类型或者BlueBool变量，当前为：" + para_array[2] + "，请检查！");
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Acts the same as Active, so a state that is already true at startup starts the countdown
        /// at once.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            _switch = (bool)StateVar.GetValue();
            if (_switch)
            {
                TimeSet();
            }
            else
            {
                _timer.Clear();
            }
        }

        public override void Active()
        {
            _switch = (bool)StateVar.GetValue();
            if (_switch)
            {
                TimeSet();
            }
            else
            {
                _timer.Clear();
            }
        }

        /// <summary>
        /// When multiple is true, activations at t=0 and t=1 with a 2 s delay fire at t=2 and t=3.
        /// When it is false, the second activation restarts the one timer, so it fires only at t=3.
        /// </summary>
        private void TimeSet()
        {
            if (_mutiple.Value)
            {
                BlueTimeControl b_time = new BlueTimeControl(_totalTime.Value, Time.time);
                _timer.Add(b_time);
            }
            else
            {
                if (_timer.Count == 0)
                {
                    BlueTimeControl b_time = new BlueTimeControl(_totalTime.Value, Time.time);
                    _timer.Add(b_time);
                }
                else
                {
                    // BlueTimeControl is a struct. The list indexer returns a copy, so the reset
                    // copy must be written back into slot 0.
                    BlueTimeControl b_time = _timer[0];
                    b_time.Reset(_totalTime.Value, Time.time);
                    _timer[0] = b_time;
                }
            }
        }

        /// <summary>
        /// Each call compares every timer with Time.time and fires the whole delegate once for each
        /// expired timer.
        /// </summary>
        private void Update()
        {
            if (_timer.Count > 0)
            {
                for (int i = 0; i < _timer.Count; i++)
                {
                    if (_timer[i].IsTimesUp(Time.time))
                    {
                        TimesUp();
                        // The index is stepped back after RemoveAt so that the element moved into
                        // slot i is still checked in this pass.
                        _timer.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        private void TimesUp()
        {
            if (_timerAction != null)
            {
                _timerAction();
            }
        }

        private void SetAction(Action action)
        {
            _timerAction += action;
        }
    }


    /// <summary>
    /// Countdown held as a value type: a delay and the time it started. Whether it has expired
    /// depends only on the time passed into IsTimesUp.
    /// </summary>
    public struct BlueTimeControl
    {
        public BlueTimeControl(float time, float start_time)
        {
            // A negative delay is clamped to 0, so it counts as expired at the first check.
            if (time < 0)
            {
                time = 0;
            }
            _totalTime = time;
            _startTime = start_time;
            _timeRecorder = 0;
        }

        private float _totalTime;
        private float _startTime; //在结构体无参构造函数里面不初始化
        private float _timeRecorder;

        public bool IsTimesUp(float current_time)
        {
            // With a delay of 2 started at 10, a check at 11.5 gives false and a check at 12 gives
            // true.
            _timeRecorder = current_time - _startTime;
            if (_timeRecorder >= _totalTime) { return true; }

            return false;
        }

        /// <summary>
        /// Restarts the countdown in place with a new delay and start time, using the same clamping
        /// as the constructor.
        /// </summary>
        public void Reset(float time, float start_time)
        {
            if (time < 0)
            {
                time = 0;
            }
            _totalTime = time;
            _startTime = start_time;
            _timeRecorder = 0;
        }
    }

}
