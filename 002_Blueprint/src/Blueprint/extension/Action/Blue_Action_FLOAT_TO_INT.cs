/*
 * Converts a float, taken from a float script variable or a literal number, into an int script
 * variable. ParaParser binds both ends, Init and Active set the on/off switch from the state
 * value, and OnUpdate converts while the switch is on. A literal source is parsed once and then
 * reused on each update.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_FLOAT_TO_INT : BlueActionBehaviour
    {
        private bool _switch;
        private BlueInt _blueInt = new BlueInt();
        private BlueFloat _blueFloat = new BlueFloat();

        /// <summary>
        /// Int and bool are the state value types that the switch logic understands.
        /// </summary>
        public Blue_Action_FLOAT_TO_INT()
        {
            base.AddType(typeof(int));
            base.AddType(typeof(bool));
        }


        /// <summary>
        /// Sets the switch from base.StateVar and converts once right away when it is on.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (base.StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)(base.StateVar.GetValue());
            }
            if (base.StateVar.ExpType == typeof(int))
            {
                // 0 switches the block off and any other int switches it on. Any other state type
                // leaves the switch unchanged.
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
        /// Expects the source, then the int target, and returns false at the first entry that
        /// fails.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {

            if (para_array.Length != 2)
            {
                Debug.LogError("FLOAT_TO_INT|浮点数转整数 响应参数个数错误，应该为2个参数！");
                return false;
            }
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)) == true)
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (temp.GetType() == typeof(BlueFloat))
                    {
                        _blueFloat = (BlueFloat)temp;
                    }
                    else
                    {
                        Debug.LogError("FLOAT_TO_INT|浮点数转整数 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("FLOAT_TO_INT|浮点数转整数 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Convert.ToSingle parses using the invariant culture and throws on text that is not
                // a number. Any exception becomes a logged error and a false return.
                try
                {
                    _blueFloat.Value = System.Convert.ToSingle(para_array[0], System.Globalization.CultureInfo.InvariantCulture);
                }
                catch
                {
                    Debug.LogError("FLOAT_TO_INT|浮点数转整数 响应传入参数格式错误： " + para_array[0] + "，应为float类型参数，请检查！");
                    return false;
                }
            }

            // The target must be an existing BlueInt named after '*'; a literal is rejected.
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)) == true)
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (temp.GetType() == typeof(BlueInt))
                    {
                        _blueInt = (BlueInt)temp;
                    }
                    else
                    {
                        Debug.LogError("FLOAT_TO_INT|浮点数转整数 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Int类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("FLOAT_TO_INT|浮点数转整数 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("FLOAT_TO_INT|浮点数转整数 响应传入参数格式错误： " + para_array[1] + "，应为BlueInt类型参数，请检查！");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only sets the switch; no conversion runs here.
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
                // Convert.ToInt32 rounds to the nearest whole number and sends exact halves to the
                // even neighbour: 2.5 gives 2, 3.5 gives 4, -1.5 gives -2, and 2.7 gives 3. A
                // float outside the int range throws OverflowException here.
                _blueInt.Value = System.Convert.ToInt32(_blueFloat.Value);
            }
        }
    }
}
