/*
 * Splits a colour into its red, green, blue and alpha floats and writes each chosen one into its
 * own float script variable. ParaParser binds the source colour, which is either a colour variable
 * or a literal turned into a Color once at parse time. It also binds four channel slots, and each
 * slot can be bound or skipped with 'null' or 'none'. The _isGetColor flags record which slots are
 * live. Init and Active set the on/off switch, and OnUpdate copies the live channels while the
 * switch is on.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using Motion.MotionPlatform;

namespace Blueprint.extension.Action
{
    public class Blue_Action_GET_COLOR_RGBA : BlueActionBehaviour
    {
        private bool _switch;
        /// <summary>
        /// Source colour. It is replaced by the bound variable when the first parameter starts with
        /// '*'; otherwise its Value holds the parsed literal.
        /// </summary>
        private BlueColor _blueColor = new BlueColor();
        /// <summary>
        /// Slot i holds the target for channel i: 0 is red, 1 green, 2 blue, 3 alpha. A slot stays
        /// null when its parameter is 'null' or 'none'.
        /// </summary>
        private BlueFloat[] _blueFloat = new BlueFloat[4];
        /// <summary>
        /// Parallel to _blueFloat and true only for slots bound to a variable, so OnUpdate never
        /// touches a null slot.
        /// </summary>
        private bool[] _isGetColor = new bool[4];
        /// <summary>
        /// Registers int and bool as the state value types that the switch logic reads.
        /// </summary>
        public Blue_Action_GET_COLOR_RGBA()
        {
            base.AddType(typeof(int));
            base.AddType(typeof(bool));
        }


        /// <summary>
        /// Sets the switch from base.StateVar and, when it is on, extracts the channels at once.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (base.StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)(base.StateVar.GetValue());
            }
            if (base.StateVar.ExpType == typeof(int))
            {
                // 0 switches the block off and any other int switches it on. With another state
                // type, the switch keeps its current value.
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
        /// Takes five entries in order: the colour, then the red, green, blue and alpha targets.
        /// Returns false on the first bad entry, and slots and flags set before that stay set.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {

            if (para_array.Length != 5)
            {
                Debug.LogError("GET_COLOR_RGBA|获取颜色通道值 响应参数个数错误，应该为5个参数！");
                return false;
            }

            // '*name' binds an existing variable whose type is exactly BlueColor.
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
                        Debug.LogError("GET_COLOR_RGBA|获取颜色通道值 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Color类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_COLOR_RGBA|获取颜色通道值 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // ColorConversion reports failure by clearing ret, which starts true so that only
                // the converter can reject the text. A literal colour is fixed here and does not
                // change at update time.
                bool ret = true;
                _blueColor.Value = Motion_Compute.ColorConversion(para_array[0], ref ret);
                if (ret == false)
                {
                    Debug.LogError("GET_COLOR_RGBA|获取颜色通道值 响应传入参数格式错误： " + para_array[0] + "，应为Color类型参数，当前参数不符合，请检查！");
                    return false;
                }
            }

            // Parameter 1 fills slot 0. The same three-way check repeats for parameters 2 to 4,
            // each filling the slot one below its own index.
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)) == true)
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (temp.GetType() == typeof(BlueFloat))
                    {
                        _blueFloat[0] = (BlueFloat)temp;
                        _isGetColor[0] = true;
                    }
                    else
                    {
                        Debug.LogError("GET_COLOR_RGBA|获取颜色通道值 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_COLOR_RGBA|获取颜色通道值 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else if (para_array[1].ToLower() == "null" || para_array[1].ToLower() == "none")
            {
                // 'null' and 'none' match in any letter case, such as 'None' or 'NULL', and leave
                // this channel unread.
                _isGetColor[0] = false;
            }
            else
            {
                // Plain text that is neither a variable nor a skip word is rejected, so a target
                // cannot be a literal number.
                Debug.LogError("GET_COLOR_RGBA|获取颜色通道值 响应传入参数格式错误： " + para_array[1] + "，应为BlueFloat类型参数或者填写“None”和“Null”，当前参数不符合，请检查！");
                return false;
            }
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)) == true)
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (temp.GetType() == typeof(BlueFloat))
                    {
                        _blueFloat[1] = (BlueFloat)temp;
                        _isGetColor[1] = true;
                    }
                    else
                    {
                        Debug.LogError("GET_COLOR_RGBA|获取颜色通道值 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_COLOR_RGBA|获取颜色通道值 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else if (para_array[2].ToLower() == "null" || para_array[2].ToLower() == "none")
            {
                _isGetColor[1] = false;
            }
            else
            {
                Debug.LogError("GET_COLOR_RGBA|获取颜色通道值 响应传入参数格式错误： " + para_array[2] + "，应为BlueFloat类型参数或者填写“None”和“Null”，当前参数不符合，请检查！");
                return false;
            }
            if (para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)) == true)
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (temp.GetType() == typeof(BlueFloat))
                    {
                        _blueFloat[2] = (BlueFloat)temp;
                        _isGetColor[2] = true;
                    }
                    else
                    {
                        Debug.LogError("GET_COLOR_RGBA|获取颜色通道值 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_COLOR_RGBA|获取颜色通道值 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else if (para_array[3].ToLower() == "null" || para_array[3].ToLower() == "none")
            {
                _isGetColor[2] = false;
            }
            else
            {
                Debug.LogError("GET_COLOR_RGBA|获取颜色通道值 响应传入参数格式错误： " + para_array[3] + "，应为BlueFloat类型参数或者填写“None”和“Null”，当前参数不符合，请检查！");
                return false;
            }
            // Parameter 4 fills slot 3, the alpha channel.
            if (para_array[4].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[4].Substring(1)) == true)
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[4].Substring(1));
                    if (temp.GetType() == typeof(BlueFloat))
                    {
                        _blueFloat[3] = (BlueFloat)temp;
                        _isGetColor[3] = true;
                    }
                    else
                    {
                        Debug.LogError("GET_COLOR_RGBA|获取颜色通道值 响应传入参数格式错误： " + para_array[4] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_COLOR_RGBA|获取颜色通道值 响应传入参数格式错误： " + para_array[4] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else if (para_array[4].ToLower() == "null" || para_array[4].ToLower() == "none")
            {
                _isGetColor[3] = false;
            }
            else
            {
                Debug.LogError("GET_COLOR_RGBA|获取颜色通道值 响应传入参数格式错误： " + para_array[4] + "，应为BlueFloat类型参数或者填写“None”和“Null”，当前参数不符合，请检查！");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Updates the switch only; the channels are next copied when OnUpdate runs.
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

        /// <summary>
        /// While the switch is on, walks the four flags and copies each live channel as stored,
        /// with no scaling. Example: colour (1, 0.5, 0, 1) with parameters '*c', '*r', 'none',
        /// 'none', '*a' sets r to 1 and a to 1, and leaves green and blue unread.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                for (int i = 0; i < _isGetColor.Length; i++)
                {
                    if (_isGetColor[i])
                    {
                        // Maps the loop index to a channel. The default case is never reached,
                        // because the loop index only runs from 0 to 3.
                        switch (i)
                        {
                            case 0:
                                _blueFloat[i].Value = _blueColor.Value.r;
                                break;
                            case 1:
                                _blueFloat[i].Value = _blueColor.Value.g;
                                break;
                            case 2:
                                _blueFloat[i].Value = _blueColor.Value.b;
                                break;
                            case 3:
                                _blueFloat[i].Value = _blueColor.Value.a;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }
    }
}
