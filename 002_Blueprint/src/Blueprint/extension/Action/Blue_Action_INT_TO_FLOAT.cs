/*
 * Converts an int, taken from an int script variable or a literal whole number, into a float
 * script variable. ParaParser binds both ends, Init and Active set the on/off switch from the
 * state value, and OnUpdate writes the converted value while the switch is on. A literal source is
 * parsed once, at parse time.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_INT_TO_FLOAT : BlueActionBehaviour
    {
        private bool _switch;
        private BlueInt _blueInt = new BlueInt();
        private BlueFloat _blueFloat = new BlueFloat();

        public Blue_Action_INT_TO_FLOAT()
        {
            base.AddType(typeof(int));
            base.AddType(typeof(bool));
        }


        /// <summary>
        /// Sets the switch from base.StateVar and, when it is on, runs one conversion immediately.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (base.StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)(base.StateVar.GetValue());
            }
            if (base.StateVar.ExpType == typeof(int))
            {
                // 0 means off and any other int means on. A state type other than int or bool
                // keeps the current switch.
                int stateValue = (int)(base.StateVar.GetValue());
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
                OnUpdate();
            }
        }

        /// <summary>
        /// Needs two entries, source then float target, and stops with false at the first bad one.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {

            if (para_array.Length != 2)
            {
                Debug.LogError("INT_TO_FLOAT|整数转浮点数 响应参数个数错误，应该为2个参数！");
                return false;
            }
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)) == true)
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (temp.GetType() == typeof(BlueInt))
                    {
                        _blueInt = (BlueInt)temp;
                    }
                    else
                    {
                        Debug.LogError("INT_TO_FLOAT|整数转浮点数 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Int类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("INT_TO_FLOAT|整数转浮点数 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Convert.ToInt32 accepts only whole-number text within the int range, so '2.5' or
                // '3000000000' throw and are reported here.
                try
                {
                    _blueInt.Value = System.Convert.ToInt32(para_array[0]);
                }
                catch
                {
                    Debug.LogError("INT_TO_FLOAT|整数转浮点数 响应传入参数格式错误： " + para_array[0] + "，应为BlueInt类型参数，请检查！");
                    return false;
                }
            }

            // The float target must be '*' plus the name of an existing BlueFloat; plain text is
            // rejected.
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)) == true)
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (temp.GetType() == typeof(BlueFloat))
                    {
                        _blueFloat = (BlueFloat)temp;
                    }
                    else
                    {
                        Debug.LogError("INT_TO_FLOAT|整数转浮点数 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("INT_TO_FLOAT|整数转浮点数 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("INT_TO_FLOAT|整数转浮点数 响应传入参数格式错误： " + para_array[1] + "，应为BlueFloat类型参数，请检查！");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Changes the switch without converting.
        /// </summary>
        public override void Active()
        {
            if (base.StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)(base.StateVar.GetValue());
            }
            if (base.StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)(base.StateVar.GetValue());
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
                // Every int converts, but a float keeps about 24 bits of precision, so magnitudes
                // above 16,777,216 may round: 16,777,217 becomes 16,777,216.
                _blueFloat.Value = System.Convert.ToSingle(_blueInt.Value);
            }
        }
    }
}
