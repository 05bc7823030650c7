/*
 * Fills a colour script variable with a random colour. ParaParser binds the target and reads an
 * optional flag for random alpha. Init and Active set the on/off switch from the state value, and
 * OnUpdate draws a fresh colour on every call while the switch is on.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_SET_RANDOM_COLOR : BlueActionBehaviour
    {
        private bool _switch;
        /// <summary>
        /// Random-alpha flag; it is false unless the second parameter reads 'true'.
        /// </summary>
        private bool _alpha;
        private BlueColor _blueColor = new BlueColor();
        public Blue_Action_SET_RANDOM_COLOR()
        {
            base.AddType(typeof(int));
            base.AddType(typeof(bool));
        }


        /// <summary>
        /// Reads the switch from base.StateVar and, when it is on, sets a first random colour at
        /// once.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (base.StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)(base.StateVar.GetValue());
            }
            if (base.StateVar.ExpType == typeof(int))
            {
                // A zero int switches the block off and any other int switches it on.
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
        /// Accepts one or two entries. The first must be '*' plus the name of an existing
        /// BlueColor, and a literal colour is rejected.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {

            if (para_array.Length != 1 && para_array.Length !=2)
            {
                Debug.LogError("SET_RANDOM_COLOR|设置随机颜色 响应参数个数错误，应该为1个或者2个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)) == true)
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (temp.GetType() == typeof(BlueColor))
                    {
                        _blueColor = (BlueColor)temp;
                    }
                    else
                    {
                        Debug.LogError("SET_RANDOM_COLOR|设置随机颜色 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Color类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_RANDOM_COLOR|设置随机颜色 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {

                Debug.LogError("SET_RANDOM_COLOR|设置随机颜色 响应传入参数格式错误： " + para_array[0] + "，应为BlueVar类型参数，当前参数不符合，请检查！");
                return false;
            }
            if (para_array.Length == 2)
            {
                // Compared without regard to case, so 'True' or 'TRUE' enable alpha. Any other
                // text leaves _alpha as it was.
                if (para_array[1].ToLower() == "true")
                {
                    _alpha = true;
                }

            }
            return true;
        }

        /// <summary>
        /// Sets the switch only, without drawing a colour.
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
                _blueColor.Value = SetRandomColor(_alpha);
            }
        }
        /// <summary>
        /// Each Random.value is a separate draw in the range 0 to 1 inclusive, so one call makes
        /// three or four draws. Without alpha, the three-argument Color constructor sets alpha to
        /// 1, so the colour is fully opaque.
        /// </summary>
        private Color SetRandomColor(bool is_alpha)
        {
            if (is_alpha)
            {
                return new Color(Random.value, Random.value, Random.value, Random.value);
            }
            else
            {
                return new Color(Random.value, Random.value, Random.value);
            }
            
        }
    }
}
