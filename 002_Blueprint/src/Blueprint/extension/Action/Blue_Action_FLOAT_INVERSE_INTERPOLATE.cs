/*
 * Computes where one value lies between two bounds, as a fraction from 0 to 1, and writes it into
 * a result variable each frame while the node's switch is on. ParaParser must run first. It takes
 * four parameters in order: lower bound, upper bound, current value and result. Each is a
 * '*'-prefixed BlueFloat name, or a float literal for all but the result. Init and Active set the
 * switch from StateVar, and OnUpdate does the work with Unity's Mathf.InverseLerp. No state is
 * carried from one frame to the next.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_FLOAT_INVERSE_INTERPOLATE : BlueActionBehaviour
    {
        /// <summary>
        /// An int StateVar counts as on when it is nonzero. A StateVar of any other type leaves
        /// this flag unchanged.
        /// </summary>
        bool _switch;                        //激活开关
        BlueFloat _startFloat = new BlueFloat();

        BlueFloat _endFloat = new BlueFloat();
        /// <summary>
        /// The value whose position between the two bounds is measured.
        /// </summary>
        BlueFloat _nowFloat = new BlueFloat();
        BlueFloat _resultFloat = new BlueFloat();
        public Blue_Action_FLOAT_INVERSE_INTERPOLATE()              //定义构造函数
        {
            // Declares int and bool as the types StateVar may have, matching the two branches that
            // Init and Active test.
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        /// <summary>
        /// When the switch is on, this calls OnUpdate straight away, so the result holds a value
        /// from the moment of initialisation.
        /// </summary>
        override public void Init(StateVariable state_variable)        //初始化函数
        {
            //类型转化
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
            if (_switch)
            {
                OnUpdate();
            }
        }

        //参数解析函数
        public override bool ParaParser(string[] para_array)
        {
            // Exactly four parameters are required, and any other count fails before anything is
            // bound.
            if (para_array.Length != 4)
            {
                Debug.LogError("FLOAT_INVERSE_INTERPOLATE|浮点数逆向插值 响应参数个数错误，应该为4个参数！");
                return false;
            }

            // A '*' prefix selects a registered BlueVar, which must be exactly a BlueFloat.
            // Without it, the text goes to float.Parse, and any failure is caught and reported. A
            // literal is kept in the BlueFloat created with the field.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)) == true)
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blueVar.GetType() == typeof(BlueFloat))
                    {
                        _startFloat = (BlueFloat)blueVar;
                    }
                    else
                    {
                        Debug.LogError("FLOAT_INVERSE_INTERPOLATE|浮点数逆向插值  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("FLOAT_INVERSE_INTERPOLATE|浮点数逆向插值  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _startFloat.Value = float.Parse(para_array[0]);
                }
                catch
                {
                    Debug.LogError("FLOAT_INVERSE_INTERPOLATE|浮点数逆向插值  响应传入参数格式错误： " + para_array[0] + "，应为Float变量，请检查参数填写！");
                    return false;
                }
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)) == true)
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (blueVar.GetType() == typeof(BlueFloat))
                    {
                        _endFloat = (BlueFloat)blueVar;
                    }
                    else
                    {
                        Debug.LogError("FLOAT_INVERSE_INTERPOLATE|浮点数逆向插值  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("FLOAT_INVERSE_INTERPOLATE|浮点数逆向插值  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _endFloat.Value = float.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("FLOAT_INVERSE_INTERPOLATE|浮点数逆向插值  响应传入参数格式错误： " + para_array[1] + "，应为Float变量，请检查参数填写！");
                    return false;
                }
            }

            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)) == true)
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (blueVar.GetType() == typeof(BlueFloat))
                    {
                        _nowFloat = (BlueFloat)blueVar;
                    }
                    else
                    {
                        Debug.LogError("FLOAT_INVERSE_INTERPOLATE|浮点数逆向插值  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("FLOAT_INVERSE_INTERPOLATE|浮点数逆向插值  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _nowFloat.Value = float.Parse(para_array[2]);
                }
                catch
                {
                    Debug.LogError("FLOAT_INVERSE_INTERPOLATE|浮点数逆向插值  响应传入参数格式错误： " + para_array[2] + "，应为Float变量，请检查参数填写！");
                    return false;
                }
            }
            // The result must be a '*' variable, because it is the node's only output.
            if (para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)) == true)
                {
                    IBlueVar blueVar = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (blueVar.GetType() == typeof(BlueFloat))
                    {
                        _resultFloat = (BlueFloat)blueVar;
                    }
                    else
                    {
                        Debug.LogError("FLOAT_INVERSE_INTERPOLATE|浮点数逆向插值  响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("FLOAT_INVERSE_INTERPOLATE|浮点数逆向插值  响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("FLOAT_INVERSE_INTERPOLATE|浮点数逆向插值  响应传入参数格式错误： " + para_array[3] + "，应为*开头的BlueFloat变量，请检查参数填写！");
                return false;
            }

            return true;
        }



        
        /// <summary>
        /// Only refreshes the switch. No value is written until the next OnUpdate.
        /// </summary>
        public override void Active()                               //判断是否激活函数
        {
            //开关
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
        /// <summary>
        /// Recomputes from the current bound and value fields every frame the switch is on, and
        /// does nothing when it is off.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
               // Example: bounds 2 and 6 with current value 3 give (3 − 2) / (6 − 2) = 0.25. Unity
               // clamps the fraction, so a value of 8 gives 1 and a value of 0 gives 0. Reversed
               // bounds of 6 and 2 give 0.75 for a value of 3. Equal bounds give 0 instead of
               // dividing by zero.
               _resultFloat.Value = Mathf.InverseLerp(_startFloat.Value,_endFloat.Value,_nowFloat.Value);
            }
        }

    }
}
