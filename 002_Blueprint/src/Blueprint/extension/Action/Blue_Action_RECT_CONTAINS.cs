/*
 * Tests whether a point lies inside a rectangle and writes the answer into a shared boolean
 * variable. ParaParser runs first and turns three text parameters into variable references: a
 * rectangle, a point and the output. Init and Active read the controlling state variable to turn
 * the action on or off. OnUpdate does the test only while the action is on. The point can be a
 * Vector3 or Vector2 variable, or two comma-separated components that are each a literal or a
 * float variable. _currentType records which of these forms was parsed, so OnUpdate knows which
 * field to read.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using Blueprint;
namespace Blueprint.extension.Action
{
    /**
     * 判断矩形是否包含点
     * **/
    public class Blue_Action_RECT_CONTAINS :  Blueprint.framework.api.BlueActionBehaviour
    {
        /// <summary>
        /// Records which form the point parameter took during parsing, and so which point fields
        /// OnUpdate reads.
        /// </summary>
        private enum VecType
        {
            Vector3 = 0,
            Vector2 = 1,
            Float = 2
        }
        /// <summary>
        /// Registers int and bool as the state variable types that may control this action.
        /// </summary>
        public Blue_Action_RECT_CONTAINS()
            : base()
        {    //需要加添响应允许加载的状态变量类型

            this.AddType(typeof(int));
            this.AddType(typeof(bool));  //可以添加多种类型 允许多种类型的状态变量控制这个响应
        }
        /// <summary>
        /// These fields start as private placeholders. When a parameter is given as "*name",
        /// ParaParser swaps in the shared variable from BlueVarManager. Reads then see values that
        /// other actions change, and the result written to _blueBool is visible to the rest of the
        /// graph.
        /// </summary>
        private BlueRect _blueRect = new BlueRect();   //传入响应的参数要是BlueVar变量，这个是在ParaParser中转化而来的变量引用
        private BlueVector3 _blueVector3 = new BlueVector3();
        private BlueVector2 _blueVector2 = new BlueVector2();
        private BlueFloat _blueX = new BlueFloat();
        private BlueFloat _blueY = new BlueFloat();
        private BlueBool _blueBool = new BlueBool();

        /// <summary>
        /// Set only by ParaParser. Until then it holds the enum default, Vector3.
        /// </summary>
        private VecType _currentType;

        /// <summary>
        /// True while the controlling state variable is on. Only then does OnUpdate compute
        /// anything.
        /// </summary>
        bool _switch = false;
        /// <summary>
        /// 当响应初始化的时候会被调用
        /// </summary>
        /// <param name="state_variable">这个是状态数组</param>
        public override void Init(StateVariable state_variable)
        {
            // A bool state variable is used as is. An int state variable counts as on for any
            // nonzero value, so 0 means off and 2 means on. Any other type leaves the switch
            // unchanged.
            if (StateVar.ExpType == typeof(bool))
            {
                this._switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
                {
                    this._switch = false;
                }
                else
                {
                    this._switch = true;
                }
            }

            // Runs the test once at startup so the output bool is correct straight away, without
            // waiting for a change.
            if (this._switch)
            {
                this.OnUpdate();
            }
        }

        /// <summary>
        /// Scratch point filled from the two float components on each update in Float mode.
        /// </summary>
        private Vector2 _setVector2 = Vector2.zero;
        /// <summary>
        /// 当某个状态变量变化的时候会被调用
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                // The point is rebuilt from the current float values on every update, so later
                // changes to shared float variables are picked up.
                if (_currentType == VecType.Float)
                {
                    _setVector2.Set(_blueX.Value, _blueY.Value);
                    // Unity's Rect.Contains treats the minimum edges as inclusive and the maximum
                    // edges as exclusive. With rect 0,0,10,5, the point (3,2) gives true and
                    // (10,2) gives false.
                    _blueBool.Value = _blueRect.Value.Contains(_setVector2);
                }
                else if (_currentType == VecType.Vector2)
                {
                    _blueBool.Value = _blueRect.Value.Contains(_blueVector2.Value);
                }
                else if (_currentType == VecType.Vector3)
                {
                    // Rect.Contains with a Vector3 tests only x and y, so z has no effect on the
                    // result.
                    _blueBool.Value = _blueRect.Value.Contains(_blueVector3.Value);
                }
            }
        }
        /// <summary>
        /// 当状态变量激活的时候会被调用
        /// </summary>
        public override void Active()
        {
            // Only updates the switch here and does not recompute. A new result appears on the
            // next OnUpdate.
            if (StateVar.ExpType == typeof(bool))
            {
                this._switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
                {
                    this._switch = false;
                }
                else
                {
                    this._switch = true;
                }
            }
        }
        /// <summary>
        /// 解析参数字符
        /// </summary>
        /// <param name="para_array"></param>
        /// <returns></returns>
        public override bool ParaParser(string[] para_array)
        {
            // Expects exactly three parameters, in this order: rectangle, point and output bool
            // variable.
            if (para_array.Length != 3)
            {
                Debug.LogError("RECT_CONTAINS|矩形包含 响应参数个数错误，应该为3个参数！");
                return false;
            }
            // A leading "*" marks the name of an existing variable. The text after the star is the
            // name that is looked up.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar tempVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // Compares exact runtime types, so a variable of any other class is rejected
                    // even if it holds a rectangle.
                    if (tempVar.GetType() == typeof(BlueRect))
                    {
                        _blueRect = (BlueRect)tempVar;
                    }
                    else
                    {
                        Debug.LogError("RECT_CONTAINS|矩形包含  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Rect类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("RECT_CONTAINS|矩形包含  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Splits on both the ASCII comma and the full-width comma, so "0，0，10，5" is
                // accepted too. A literal rectangle is fixed at parse time in the private
                // BlueRect.
                string[] rectValue = para_array[0].Split(new char[] { ',', '，' });
                if (rectValue.Length == 4)
                {
                    try
                    {
                        // The components are taken in the order x, y, width, height. float.Parse
                        // throws on bad text, and the catch turns that into a logged parse
                        // failure.
                        _blueRect.Value = new Rect(float.Parse(rectValue[0]), float.Parse(rectValue[1]), float.Parse(rectValue[2]), float.Parse(rectValue[3]));
                    }
                    catch
                    {
                        Debug.LogError("RECT_CONTAINS|矩形包含  响应传入参数格式错误： " + para_array[0] + "，应为Rect变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("RECT_CONTAINS|矩形包含  响应传入参数格式错误： " + para_array[0] + "，应为Rect变量，请检查！");
                    return false;
                }
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar tempVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    // A Vector3 variable is checked before a Vector2 one. Any other variable type
                    // is rejected.
                    if (tempVar.GetType() == typeof(BlueVector3))
                    {
                        _blueVector3 = (BlueVector3)tempVar;
                        this._currentType = VecType.Vector3;
                    }
                    else if (tempVar.GetType() == typeof(BlueVector2))
                    {
                        _blueVector2 = (BlueVector2)tempVar;
                        this._currentType = VecType.Vector2;
                    }
                    else
                    {
                        Debug.LogError("RECT_CONTAINS|矩形包含  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("RECT_CONTAINS|矩形包含  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                string[] XVector2Value = para_array[1].Split(new char[] { ',', '，' });
                // Float mode is set before the component count is checked. If the count is wrong,
                // the method returns false anyway.
                this._currentType = VecType.Float;
                // Two or three components are allowed, but only the first two are ever read, so
                // "1,2,3" tests the point (1,2).
                if (XVector2Value.Length == 2 || XVector2Value.Length == 3)
                {
                    // Each component is handled on its own, so mixed forms such as "*px,4" are
                    // allowed.
                    if (XVector2Value[0].StartsWith("*"))
                    {
                        if (BlueVarManager.IsCreated(XVector2Value[0].Substring(1)))
                        {
                            IBlueVar tempVar = BlueVarManager.GetBlueVar(XVector2Value[0].Substring(1));
                            if (tempVar.GetType() == typeof(BlueFloat))
                            {
                                _blueX = (BlueFloat)tempVar;
                            }
                            else
                            {
                                Debug.LogError("RECT_CONTAINS|矩形包含  响应传入参数格式错误： " + XVector2Value[0] + "，该BlueVar变量不是float类型！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("RECT_CONTAINS|矩形包含  响应传入参数格式错误： " + XVector2Value[0] + "，系统中没有该BlueVar变量！");
                            return false;
                        }
                    }
                    else
                    {
                        try
                        {
                            _blueX.Value = float.Parse(XVector2Value[0]);
                        }
                        catch
                        {
                            Debug.LogError("RECT_CONTAINS|矩形包含  响应传入参数格式错误： " + XVector2Value[0] + "，应该为float变量！");
                            return false;
                        }
                    }


                    if (XVector2Value[1].StartsWith("*"))
                    {
                        if (BlueVarManager.IsCreated(XVector2Value[1].Substring(1)))
                        {
                            IBlueVar tempVar = BlueVarManager.GetBlueVar(XVector2Value[1].Substring(1));
                            if (tempVar.GetType() == typeof(BlueFloat))
                            {
                                _blueY = (BlueFloat)tempVar;
                            }
                            else
                            {
                                Debug.LogError("RECT_CONTAINS|矩形包含  响应传入参数格式错误： " + XVector2Value[1] + "，该BlueVar变量不是float类型！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("RECT_CONTAINS|矩形包含  响应传入参数格式错误： " + XVector2Value[1] + "，系统中没有该BlueVar变量！");
                            return false;
                        }
                    }
                    else
                    {
                        try
                        {
                            _blueY.Value = float.Parse(XVector2Value[1]);
                        }
                        catch
                        {
                            Debug.LogError("RECT_CONTAINS|矩形包含  响应传入参数格式错误： " + XVector2Value[1] + "，应该为float变量！");
                            return false;
                        }
                    }
                }
                else
                {
                    Debug.LogError("RECT_CONTAINS|矩形包含  响应传入参数格式错误： " + para_array[1] + "，应为Vector3或者Vector2变量！");
                    return false;
                }
            }

            // The output must be an existing BlueBool variable. A literal is rejected because the
            // result would have no shared place to be written.
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar tempVar = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (tempVar.GetType() == typeof(BlueBool))
                    {
                        _blueBool = (BlueBool)tempVar;
                    }
                    else
                    {
                        Debug.LogError("RECT_CONTAINS|矩形包含  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Bool类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("RECT_CONTAINS|矩形包含  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("RECT_CONTAINS|矩形包含  响应传入参数格式错误： " + para_array[2] + "，应为BlueBool！");
                return false;
            }

            // Reached only after all three parameters parsed without error.
            return true;
        }
    }
}
