/*
 * Six action nodes share one life cycle. The constructor passes int and bool to AddType.
 * ParaParser binds each parameter string either to a shared variable found by name after a leading
 * * or to a private value parsed from the text. Init and Active turn the state variable into the
 * _switch flag, and work runs only while that flag is on. The adders and the radian converter
 * recompute in OnUpdate, so their output follows later changes to bound inputs; the random nodes
 * draw once per Init or Active call with the switch on. Results reach a shared variable only after
 * ParaParser has bound it, and any bad parameter is logged and makes ParaParser return false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 多个浮点数加法
    /// </summary>
    public class Blue_Action_MUTIPLE_FLOAT_ADD : BlueActionBehaviour
    {
        //激活开关
        private bool _switch = false;

        //浮点数列表
        private List<BlueFloat> _blueFloatList = new List<BlueFloat>();
        //结果
        BlueFloat _resultFloat = new BlueFloat();

        /// <summary>
        /// Passes int and bool to AddType, the same two types Init and Active test ExpType against;
        /// a state variable of any other type leaves _switch at its last value, which is false at
        /// first.
        /// </summary>
        public Blue_Action_MUTIPLE_FLOAT_ADD()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        /// <summary>
        /// Sets the switch from StateVar exactly as Active does, then runs one OnUpdate right away
        /// when it is on, so the output holds the sum as soon as setup ends instead of keeping its
        /// earlier value.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                // An int switch is on for any nonzero value: 0 gives false, while 1 or -3 give
                // true.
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
        /// <summary>
        /// Expects two strings: a comma-separated list of addends and the name of the output
        /// variable. It returns false at the first bad item after logging it, and addends added to
        /// _blueFloatList before that item stay there.
        /// </summary>
        public override bool ParaParser(String[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("MUTIPLE_FLOAT_ADD|多个浮点数加法 响应参数个数错误，应该为2个参数！");
                return false;
            }

            // Both the ASCII comma and the full-width comma split items, so "1.5,*x，2" yields
            // three items. Empty items are kept, so "1,,2" or a trailing comma yield an empty
            // string that fails float.Parse below.
            string[] para_array2 = para_array[0].Split(new char[] { ',', '，' });

            for (int i = 0; i < para_array2.Length; i++)
            {
                if (para_array2[i].StartsWith("*"))
                {
                    // The * is stripped before the lookup, so "*speed" looks up the name "speed".
                    if (BlueVarManager.IsCreated(para_array2[i].Substring(1)))
                    {
                        IBlueVar bluevar = BlueVarManager.GetBlueVar(para_array2[i].Substring(1));
                        // The type check is exact, so a variable whose runtime type is anything
                        // but BlueFloat, including a subclass, is rejected.
                        if (bluevar.GetType() == typeof(BlueFloat))
                        {
                            // The shared variable itself is stored rather than its current value,
                            // so later changes to it show up in every later sum.
                            _blueFloatList.Add((BlueFloat)bluevar);
                        }
                        else
                        {
                            Debug.LogError("MUTIPLE_FLOAT_ADD|多个浮点数加法 响应传入参数格式错误： " + para_array2[i] + "，该BlueVar变量不是BlueFloat类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("MUTIPLE_FLOAT_ADD|多个浮点数加法 响应传入参数格式错误： " + para_array2[i] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        // A literal gets its own BlueFloat fixed at the parsed value, and only
                        // this list holds that instance.
                        BlueFloat _float = new BlueFloat();
                        // float.Parse follows the current culture's number format. Any exception
                        // it throws, whether format or overflow, is caught below and logged as a
                        // bad parameter.
                        _float.Value = float.Parse(para_array2[i]);
                        _blueFloatList.Add(_float);
                    }
                    catch
                    {
                        Debug.LogError("MUTIPLE_FLOAT_ADD|多个浮点数加法 响应传入参数格式错误： " + para_array2[i] + "，应为Float变量，请检查参数填写！");
                        return false;
                    }
                }
            }


            // Unlike the addends, the output must name an existing variable; a literal here would
            // leave the result with nowhere to go, so it is rejected.
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar bluevar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (bluevar.GetType() == typeof(BlueFloat))
                    {
                        // Replaces the private default result, so from now on OnUpdate writes
                        // straight into the shared variable.
                        _resultFloat = (BlueFloat)bluevar;
                    }
                    else
                    {
                        Debug.LogError("MUTIPLE_FLOAT_ADD|多个浮点数加法 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("MUTIPLE_FLOAT_ADD|多个浮点数加法 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("MUTIPLE_FLOAT_ADD|多个浮点数加法 响应传入参数格式错误： " + para_array[1] + "，应为*开头的BlueFloat变量，请检查参数填写！");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only updates the switch; the sum itself is computed in OnUpdate, so turning the switch
        /// off leaves the last result in place.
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
        /// <summary>
        /// Recomputes the total from scratch on each call while the switch is on, reading the
        /// current values of any bound variables.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                // Resetting to 0 first keeps calls from stacking: with addends 1.5 and *x = 2,
                // every call leaves 3.5 rather than 3.5, then 7, then 10.5.
                _resultFloat.Value = 0;
                for (int i = 0; i < _blueFloatList.Count; i++)
                {
                    _resultFloat.Value += _blueFloatList[i].Value;
                }
            }

        }
    }


    /// <summary>
    /// 多个整数加法
    /// </summary>
    public class Blue_Action_MUTIPLE_INT_ADD : BlueActionBehaviour
    {
        //激活开关
        private bool _switch = false;

        //整数列表
        private List<BlueInt> _blueIntList = new List<BlueInt>();
        //结果
        BlueInt _resultInt = new BlueInt();

        public Blue_Action_MUTIPLE_INT_ADD()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        /// <summary>
        /// Uses the same switch rule as the float adder; when the switch is on, an immediate
        /// OnUpdate fills the output during setup.
        /// </summary>
        public override void Init(StateVariable state_variable)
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

            if (_switch)
            {
                OnUpdate();
            }

        }
        /// <summary>
        /// Mirrors the float adder's parser with int.Parse and BlueInt. The list is never cleared,
        /// so each successful call appends its addends after those of earlier calls.
        /// </summary>
        public override bool ParaParser(String[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("MUTIPLE_INT_ADD|多个整数加法 响应参数个数错误，应该为2个参数！");
                return false;
            }

            // Splits on ASCII and full-width commas; for example "3，*count,-2" gives "3", "*count"
            // and "-2".
            string[] para_array2 = para_array[0].Split(new char[] { ',', '，' });

            for (int i = 0; i < para_array2.Length; i++)
            {
                if (para_array2[i].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array2[i].Substring(1)))
                    {
                        IBlueVar bluevar = BlueVarManager.GetBlueVar(para_array2[i].Substring(1));
                        // Only an exact BlueInt is accepted; a BlueFloat named here fails with a
                        // log message, so float and int variables cannot be mixed in one sum.
                        if (bluevar.GetType() == typeof(BlueInt))
                        {
                            _blueIntList.Add((BlueInt)bluevar);
                        }
                        else
                        {
                            Debug.LogError("MUTIPLE_INT_ADD|多个整数加法  响应传入参数格式错误： " + para_array2[i] + "，该BlueVar变量不是Int类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("MUTIPLE_INT_ADD|多个整数加法  响应传入参数格式错误： " + para_array2[i] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        BlueInt _int = new BlueInt();
                        // int.Parse rejects a decimal such as "2.5" with a FormatException and a
                        // value past the int range such as "3000000000" with an OverflowException;
                        // the catch below treats both as a bad parameter.
                        _int.Value = int.Parse(para_array2[i]);
                        _blueIntList.Add(_int);
                    }
                    catch
                    {
                        Debug.LogError("MUTIPLE_INT_ADD|多个整数加法  响应传入参数格式错误： " + para_array2[i] + "，应为Int变量，请检查参数填写！");
                        return false;
                    }
                }

            }


            // As in the float adder, the result must be a *-prefixed name of an existing BlueInt.
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar bluevar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (bluevar.GetType() == typeof(BlueInt))
                    {
                        _resultInt = (BlueInt)bluevar;
                    }
                    else
                    {
                        Debug.LogError("MUTIPLE_INT_ADD|多个整数加法  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Int类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("MUTIPLE_INT_ADD|多个整数加法  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("MUTIPLE_INT_ADD|多个整数加法  响应传入参数格式错误： " + para_array[1] + "，应为*开头的BlueInt变量，请检查参数填写！");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Refreshes the switch only; an int state of 0 pauses summing in OnUpdate, and the output
        /// keeps its last total.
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
                // Starting at 0 gives a fresh sum on each call, e.g. 3 + count (4) + -2 = 5.
                _resultInt.Value = 0;
                for (int i = 0; i < _blueIntList.Count; i++)
                {
                    // Addition runs in C#'s default unchecked context unless the build turns
                    // checking on, so a total past int.MaxValue wraps to a negative number instead
                    // of throwing.
                    _resultInt.Value += _blueIntList[i].Value;
                }
            }

        }
    }


    /// <summary>
    /// 弧度转角度
    /// </summary>
    public class Blue_Action_RADIAN_TO_DEGREE : BlueActionBehaviour
    {
        //激活开关
        private bool _switch = false;

        /// <summary>
        /// Holds the input angle in radians. It stays this private instance when the first
        /// parameter is a literal and is replaced by the shared variable when the parameter starts
        /// with *.
        /// </summary>
        BlueFloat _blueFloat = new BlueFloat();
        //结果
        BlueFloat _resultFloat = new BlueFloat();

        public Blue_Action_RADIAN_TO_DEGREE()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        /// <summary>
        /// Reads the switch as the other nodes do and, if it is on, converts right away so the
        /// output is set during setup.
        /// </summary>
        public override void Init(StateVariable state_variable)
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

            if (_switch)
            {
                OnUpdate();
            }

        }
        /// <summary>
        /// Takes exactly two parameters: the angle, as a literal or *variable, and a *-prefixed
        /// output variable. Unlike the adders there is no list, so the first parameter is never
        /// split on commas.
        /// </summary>
        public override bool ParaParser(String[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("RADIAN_TO_DEGREE|弧度转角度 响应参数个数错误，应该为2个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar bluevar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (bluevar.GetType() == typeof(BlueFloat))
                    {
                        // Binding the shared variable means each OnUpdate converts whatever value
                        // it holds at that moment.
                        _blueFloat = (BlueFloat)bluevar;
                    }
                    else
                    {
                        Debug.LogError("RADIAN_TO_DEGREE|弧度转角度  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("RADIAN_TO_DEGREE|弧度转角度  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // A literal is written into the private _blueFloat, so the angle is fixed;
                    // "3.14159" stays 3.14159 for every update.
                    _blueFloat.Value = float.Parse(para_array[0]);
                }
                catch
                {
                    Debug.LogError("RADIAN_TO_DEGREE|弧度转角度  响应传入参数格式错误： " + para_array[0] + "，应为Float变量，请检查参数填写！");
                    return false;
                }
            }

            // The output must be the name of an existing BlueFloat after a *; a plain number here
            // is rejected with a log message.
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar bluevar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (bluevar.GetType() == typeof(BlueFloat))
                    {
                        _resultFloat = (BlueFloat)bluevar;
                    }
                    else
                    {
                        Debug.LogError("RADIAN_TO_DEGREE|弧度转角度  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("RADIAN_TO_DEGREE|弧度转角度  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("RADIAN_TO_DEGREE|弧度转角度  响应传入参数格式错误： " + para_array[1] + "，应为以*开头的BlueFloat变量，请检查参数填写！");
                return false;
            }

            return true;
        }
        /// <summary>
        /// Only sets the switch; while it is off, the output keeps the last converted value.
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
        /// <summary>
        /// Recomputes on each call while the switch is on, so a bound input variable is followed as
        /// it changes.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                // 57.29578 is 180/π rounded to float precision: 1.5708 radians gives about 90
                // degrees and 3.14159 gives about 180.
                _resultFloat.Value = 57.29578F * _blueFloat.Value;
            }
        }
    }


    /// <summary>
    /// 随机布尔值
    /// </summary>
    public class Blue_Action_RANDOM_BOOL : BlueActionBehaviour
    {
        //激活开关
        private bool _switch = false;
        //Float随机数
        private float _float;

        //布尔值
        BlueBool _blueBool = new BlueBool();

        public Blue_Action_RANDOM_BOOL()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        /// <summary>
        /// This node has no OnUpdate; the draw happens here and in Active, once per call while the
        /// switch is on, so the value stays fixed until the next Init or Active.
        /// </summary>
        public override void Init(StateVariable state_variable)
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

            if (_switch)
            {
                // UnityEngine.Random.value lies in [0, 1] and comes from Unity's global generator,
                // so Random.InitState elsewhere affects the sequence drawn here.
                _float = UnityEngine.Random.value;
                // The test is strictly greater than 0.5: 0.73 gives true, while 0.5 itself and
                // 0.21 give false, which is close to an even split.
                if (_float > 0.5f)
                {
                    _blueBool.Value = true;
                }
                else
                {
                    _blueBool.Value = false;
                }
            }

        }
        /// <summary>
        /// Takes one parameter, the *-prefixed BlueBool that receives the coin flip; a literal is
        /// rejected because the result would have nowhere to go.
        /// </summary>
        public override bool ParaParser(String[] para_array)
        {
            if (para_array.Length != 1)
            {
                Debug.LogError("RANDOM_BOOL|随机布尔值 响应参数个数错误，应该为1个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar bluevar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (bluevar.GetType() == typeof(BlueBool))
                    {
                        // After this, draws write straight into the shared variable; before
                        // ParaParser succeeds, they only change the private default instance.
                        _blueBool = (BlueBool)bluevar;
                    }
                    else
                    {
                        Debug.LogError("RANDOM_BOOL|随机布尔值  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Bool类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("RANDOM_BOOL|随机布尔值  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("RANDOM_BOOL|随机布尔值  响应传入参数格式错误： " + para_array[0] + "，应为*开头的BlueBool变量，请检查参数填写！");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Re-reads the switch and, if it is on, draws a fresh value on every call; turning the
        /// switch off leaves the last value in the variable.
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

            if (_switch)
            {
                _float = UnityEngine.Random.value;
                if (_float > 0.5f)
                {
                    _blueBool.Value = true;
                }
                else
                {
                    _blueBool.Value = false;
                }
            }
        }
    }


    /// <summary>
    /// 随机浮点数值
    /// </summary>
    public class Blue_Action_RANDOM_FLOAT : BlueActionBehaviour
    {
        //激活开关
        private bool _switch = false;

        /// <summary>
        /// Lower bound. A literal is parsed into this private instance; a *name replaces it with
        /// the shared variable, so the bound tracks that variable.
        /// </summary>
        BlueFloat _blueFloat1 = new BlueFloat();
        /// <summary>
        /// Upper bound, filled the same way from the second parameter.
        /// </summary>
        BlueFloat _blueFloat2 = new BlueFloat();
        //结果
        BlueFloat _resultFloat = new BlueFloat();

        public Blue_Action_RANDOM_FLOAT()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        /// <summary>
        /// Draws one value straight away when the switch is on; with no OnUpdate, the result
        /// changes only on later Init or Active calls.
        /// </summary>
        public override void Init(StateVariable state_variable)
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

            if (_switch)
            {
                // Random.Range with float arguments includes both ends, so bounds 0 and 10 give
                // any value from 0 to 10 inclusive, and equal bounds always give that bound.
                _resultFloat.Value = UnityEngine.Random.Range(_blueFloat1.Value , _blueFloat2.Value);
            }

        }
        /// <summary>
        /// Takes three parameters: a lower bound and an upper bound, each a literal or *variable,
        /// then the *-prefixed output. Checks run left to right and stop at the first error, so
        /// bounds handled before a failing parameter stay set.
        /// </summary>
        public override bool ParaParser(String[] para_array)
        {
            if (para_array.Length != 3)
            {
                Debug.LogError("RANDOM_FLOAT|随机浮点数值 响应参数个数错误，应该为3个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar bluevar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (bluevar.GetType() == typeof(BlueFloat))
                    {
                        _blueFloat1 = (BlueFloat)bluevar;
                    }
                    else
                    {
                        Debug.LogError("RANDOM_FLOAT|随机浮点数值  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("RANDOM_FLOAT|随机浮点数值  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // The literal bound is parsed once here and does not change afterward, unlike
                    // a bound taken from a *variable.
                    _blueFloat1.Value = float.Parse(para_array[0]);
                }
                catch
                {
                    Debug.LogError("RANDOM_FLOAT|随机浮点数值  响应传入参数格式错误： " + para_array[0] + "，应为Float变量，请检查参数填写！");
                    return false;
                }
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar bluevar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (bluevar.GetType() == typeof(BlueFloat))
                    {
                        _blueFloat2 = (BlueFloat)bluevar;
                    }
                    else
                    {
                        Debug.LogError("RANDOM_FLOAT|随机浮点数值  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("RANDOM_FLOAT|随机浮点数值  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _blueFloat2.Value = float.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("RANDOM_FLOAT|随机浮点数值  响应传入参数格式错误： " + para_array[1] + "，应为Float变量，请检查参数填写！");
                    return false;
                }
            }

            // The third parameter names where each draw goes; it must be a *-prefixed existing
            // BlueFloat.
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar bluevar = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (bluevar.GetType() == typeof(BlueFloat))
                    {
                        _resultFloat = (BlueFloat)bluevar;
                    }
                    else
                    {
                        Debug.LogError("RANDOM_FLOAT|随机浮点数值  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("RANDOM_FLOAT|随机浮点数值  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("RANDOM_FLOAT|随机浮点数值  响应传入参数格式错误： " + para_array[2] + "，应为*开头的BlueFloat变量，请检查参数填写！");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each call with the switch on rolls a new value, so calls to Active, not an update loop,
        /// decide how often the output changes.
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

            if (_switch)
            {
                // Both bounds are read at the moment of the draw, so a bound variable changed
                // after ParaParser is taken into account.
                _resultFloat.Value = UnityEngine.Random.Range(_blueFloat1.Value, _blueFloat2.Value);
            }
        }
    }


    /// <summary>
    /// 随机整数值
    /// </summary>
    public class Blue_Action_RANDOM_INT : BlueActionBehaviour
    {
        //激活开关
        private bool _switch = false;

        BlueInt _blueInt1 = new BlueInt();
        BlueInt _blueInt2 = new BlueInt();
        //结果
        BlueInt _resultInt = new BlueInt();

        /// <summary>
        /// A System.Random owned by this node and reused for every draw; it is separate from
        /// UnityEngine.Random, so Unity's seed settings do not touch it.
        /// </summary>
        System.Random _random = new System.Random();

        public Blue_Action_RANDOM_INT()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        /// <summary>
        /// Draws at once when the switch is on, using the bounds the parser set.
        /// </summary>
        public override void Init(StateVariable state_variable)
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

            if (_switch)
            {
                // System.Random.Next excludes the upper bound, so 1 and 6 give 1 to 5. Equal
                // bounds return that value, and a lower bound above the upper one throws
                // ArgumentOutOfRangeException.
                _resultInt.Value = _random.Next(_blueInt1.Value, _blueInt2.Value);
            }

        }
        /// <summary>
        /// Uses the same three-parameter layout as the float node, with int.Parse and exact BlueInt
        /// checks; a decimal literal such as "2.5" is rejected.
        /// </summary>
        public override bool ParaParser(String[] para_array)
        {
            if (para_array.Length != 3)
            {
                Debug.LogError("RANDOM_INT|随机整数值 响应参数个数错误，应该为3个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar bluevar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (bluevar.GetType() == typeof(BlueInt))
                    {
                        _blueInt1 = (BlueInt)bluevar;
                    }
                    else
                    {
                        Debug.LogError("RANDOM_INT|随机整数值  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Int类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("RANDOM_INT|随机整数值  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // The literal bound is stored in this node's own BlueInt; a value outside the
                    // int range throws an OverflowException, which is caught and logged below.
                    _blueInt1.Value = int.Parse(para_array[0]);
                }
                catch
                {
                    Debug.LogError("RANDOM_INT|随机整数值  响应传入参数格式错误： " + para_array[0] + "，应为Int变量，请检查参数填写！");
                    return false;
                }
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar bluevar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (bluevar.GetType() == typeof(BlueInt))
                    {
                        _blueInt2 = (BlueInt)bluevar;
                    }
                    else
                    {
                        Debug.LogError("RANDOM_INT|随机整数值  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Int类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("RANDOM_INT|随机整数值  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _blueInt2.Value = int.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("RANDOM_INT|随机整数值  响应传入参数格式错误： " + para_array[1] + "，应为Int变量，请检查参数填写！");
                    return false;
                }
            }

            // The third parameter names where each draw goes; it must be a *-prefixed existing
            // BlueInt.
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar bluevar = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (bluevar.GetType() == typeof(BlueInt))
                    {
                        _resultInt = (BlueInt)bluevar;
                    }
                    else
                    {
                        Debug.LogError("RANDOM_INT|随机整数值  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Int类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("RANDOM_INT|随机整数值  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("RANDOM_INT|随机整数值  响应传入参数格式错误： " + para_array[2] + "，应为*开头的BlueInt变量，请检查参数填写！");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets the switch and, when it is on, draws again, so each call picks a new value in
        /// [lower, upper).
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

            if (_switch)
            {
                // Both bounds are read now, so bound BlueInt variables can shift the range between
                // draws.
                _resultInt.Value = _random.Next(_blueInt1.Value, _blueInt2.Value);
            }
        }
    }
}
