/*
 * Converts an angle in degrees to radians and stores it in a shared float variable. ParaParser
 * binds the input, a literal or a "*" BlueFloat reference, and the output, which must be a
 * reference. Init recalculates the trigger and converts immediately when it is on, and Active only
 * refreshes the trigger. OnUpdate does the conversion from the input's current value whenever the
 * trigger is on.
 */
using System;
using UnityEngine;
using Blueprint.framework.api;

using Blueprint.framework.impl;


namespace Blueprint.extension.Action
{
    /// <summary>
    /// 角度转弧度
    /// 计算公式：angle_radian= PI/180 * angle_degree
    /// </summary>
    public class Blue_Action_DEGREE_TO_RADIAN : BlueActionBehaviour
    {
        bool _switch;


        
        /// <summary>
        /// A literal input is stored in this private holder. A "*" input replaces it with the
        /// shared variable, so later changes to that variable are picked up.
        /// </summary>
        BlueFloat _blueFloat = new BlueFloat();
        BlueFloat _resultFloat = new BlueFloat();
        public Blue_Action_DEGREE_TO_RADIAN()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        public override void Init(StateVariable state_variable)
        {

            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                // Nonzero int states count as on, zero as off.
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
                OnUpdate();
            }
            
        }
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("DEGREE_TO_RADIAN|角度转弧度 响应参数个数错误，应该为2个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {

                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));

                    // Only an exact BlueFloat passes; a BlueInt is rejected rather than converted.
                    if (var.GetType() == typeof(BlueFloat))
                    {

                        _blueFloat = (BlueFloat)var;
                    }
                    else
                    {
                        Debug.LogError("DEGREE_TO_RADIAN|角度转弧度  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("DEGREE_TO_RADIAN|角度转弧度  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // float.Parse uses the current culture's number format and throws on text it
                    // cannot read, which the catch turns into a logged error.
                    _blueFloat.Value = float.Parse(para_array[0]);
                }
                catch
                {
                    Debug.LogError("DEGREE_TO_RADIAN|角度转弧度  响应传入参数格式错误： " + para_array[0] + "，应为Float变量，请检查参数填写！");
                    return false;
                }

            }

            if (para_array[1].StartsWith("*"))
            {

                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));

                    if (var.GetType() == typeof(BlueFloat))
                    {

                        _resultFloat = (BlueFloat)var;

                    }
                    else
                    {
                        Debug.LogError("DEGREE_TO_RADIAN|角度转弧度  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("DEGREE_TO_RADIAN|角度转弧度  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // The output must be a shared variable so other nodes can read the converted
                // angle.
                Debug.LogError("DEGREE_TO_RADIAN|角度转弧度  响应传入参数格式错误： " + para_array[1] + "，应为以*开头的BlueFloat变量，请检查参数填写！");
                return false;
            }


            return true;
        }

        /// <summary>
        /// Refreshes the switch without converting, so the result is updated only when OnUpdate or
        /// Init runs with the switch on.
        /// </summary>
        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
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

        }

        public override void OnUpdate()
        {
            if (_switch)
            {
                // Mathf.Deg2Rad is PI/180 as a float; for example 180 gives about 3.14159 and 90
                // about 1.5708. Negative angles and angles above 360 are scaled the same way,
                // without wrapping.
                _resultFloat.Value = Mathf.Deg2Rad * _blueFloat.Value;
            }
        }
        

    }
}
