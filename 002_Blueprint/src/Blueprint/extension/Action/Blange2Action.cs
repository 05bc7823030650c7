/*
 * Blueprint actions that compute 3D vector results into variables, switch fullscreen mode, or open
 * a URL, each gated by an on/off switch read from the action's state variable. Every action
 * follows the same cycle: ParaParser turns the text parameters into bound inputs and outputs and
 * logs an error and returns false on the first bad one; Init reads the switch and, for most
 * actions, applies the effect once; Active re-reads the switch; and OnUpdate does the vector work
 * only while the switch is on. A parameter starting with '*' names a variable that must already
 * exist in BlueVarManager, and its exact runtime type is checked. Text without that prefix is
 * parsed as a literal value.
 */
using UnityEngine;
using System.Collections.Generic;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using Blueprint.framework;

namespace Blueprint.@extension.Action
{
    /// <summary>
    /// Five-parameter vector operation: a first vector, a second operand that is either a vector or
    /// a float, an operation name, a vector output (or none) and a float output (or none). The
    /// operation picks which of the two outputs receives the result.
    /// </summary>
    public class Blue_Action_VECTOR3_OPERATOR : BlueActionBehaviour
    {
        /// <summary>
        /// Operation chosen by the third parameter. None is only the starting value; ParaParser
        /// never stores it, and OnUpdate has no branch for it, so nothing would be written.
        /// </summary>
        private enum OperatorType
        {
            Add,
            Angle,
            CrossProduct,
            Divide,
            Distance,
            DotProduct,
            Max,
            Min,
            Multiply,
            Project,
            Reflect,
            Substract,
            None, //啥也不是
        }

        /// <summary>
        /// Effect gate; OnUpdate computes only while this is true.
        /// </summary>
        private bool _switch = false;
        private OperatorType _currentType = OperatorType.None;
        /// <summary>
        /// Default result holders; ParaParser replaces each one with the named variable when a '*'
        /// output is given.
        /// </summary>
        private BlueVector3 _resultVec = new BlueVector3();
        private BlueFloat _resultFloat = new BlueFloat();
        /// <summary>
        /// Operand holders filled by ParaParser, either from a whole BlueVector3 variable or
        /// component by component from literals and BlueFloat variables.
        /// </summary>
        private Blue_Vector3_Float_Unit _vecUnit1 = new Blue_Vector3_Float_Unit(true);
        private Blue_Vector3_Float_Unit _vecUnit2 = new Blue_Vector3_Float_Unit(true);
        /// <summary>
        /// Scalar operand, used only by Multiply and Divide.
        /// </summary>
        private BlueFloat _float2 = new BlueFloat();
        /// <summary>
        /// True only when a vector output variable was bound; every vector-result branch in
        /// OnUpdate checks it.
        /// </summary>
        private bool _BlueVecSet = false;
        /// <summary>
        /// True only when a float output variable was bound; the Angle, Distance and DotProduct
        /// branches check it.
        /// </summary>
        private bool _BlueFloatSet = false;
        /// <summary>
        /// Records whether the second parameter was a float (true) or a vector (false); ParaParser
        /// uses it to check that the operand type suits the chosen operation.
        /// </summary>
        private bool _isFloatOp = false;
        /// <summary>
        /// Lookup from the operation name to the operation, shared by all instances and filled once
        /// by the static constructor.
        /// </summary>
        private static Dictionary<string, OperatorType> _typeDic;

        /// <summary>
        /// Registers each operation under a lowercase English key and a Chinese alias.
        /// Dictionary.Add throws on a duplicate key, so adding an existing key again would make
        /// type initialization fail.
        /// </summary>
        static Blue_Action_VECTOR3_OPERATOR()
        {
            _typeDic = new Dictionary<string, OperatorType>();
            _typeDic.Add("add",OperatorType.Add);
            _typeDic.Add("加法",OperatorType.Add);
            _typeDic.Add("angle",OperatorType.Angle);
            _typeDic.Add("计算角度",OperatorType.Angle);
            _typeDic.Add("crossproduct",OperatorType.CrossProduct);
            _typeDic.Add("叉积", OperatorType.CrossProduct);
            _typeDic.Add("divide", OperatorType.Divide);
            _typeDic.Add("除法", OperatorType.Divide);
            _typeDic.Add("distance", OperatorType.Distance);
            _typeDic.Add("距离", OperatorType.Distance);
            _typeDic.Add("dotproduct",  OperatorType.DotProduct);
            _typeDic.Add("点积", OperatorType.DotProduct);
            _typeDic.Add("max", OperatorType.Max);
            _typeDic.Add("最大值", OperatorType.Max);
            _typeDic.Add("min", OperatorType.Min);
            _typeDic.Add("最小值", OperatorType.Min);
            _typeDic.Add("multiply", OperatorType.Multiply);
            _typeDic.Add("乘法", OperatorType.Multiply);
            _typeDic.Add("project", OperatorType.Project);
            _typeDic.Add("投影", OperatorType.Project);
            _typeDic.Add("reflect", OperatorType.Reflect);
            _typeDic.Add("反射", OperatorType.Reflect);
            _typeDic.Add("substract", OperatorType.Substract);
            _typeDic.Add("减法", OperatorType.Substract);
        }

        /// <summary>
        /// Passes int and bool to AddType; these are the two state-variable types that Init and
        /// Active turn into the switch.
        /// </summary>
        public Blue_Action_VECTOR3_OPERATOR()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        /// <summary>
        /// Reads the switch from StateVar rather than from the parameter. If the expression type is
        /// neither bool nor int, _switch keeps its previous value.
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
                // Any nonzero int turns the action on; for example, both 1 and -1 give true.
                if ( stateValue== 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
            // Computes once right away, so the outputs hold a result as soon as the action starts
            // in the on state.
            if (_switch)
            {
                OnUpdate();
            }
        }

        /// <summary>
        /// Needs exactly five parameters. Fields are set as each parameter is checked, so a failure
        /// part-way leaves the earlier operands and outputs already assigned.
        /// </summary>
        public override bool ParaParser(string[] para_array) 
        {
            if (para_array.Length != 5)
            {
                Debug.LogError("VECTOR3_OPERATOR|向量运算  响应参数个数错误，应该为5个参数！");
                return false;
            }
            // The whole parameter counts as a variable reference only when it starts with '*' and
            // has no ASCII or full-width comma. For example, "*a,1,2" goes to the per-component
            // branch instead.
            if (!para_array[0].Contains(",")&&!para_array[0].Contains("，")&&para_array[0].StartsWith("*"))
            {
                if(BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar input = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // An exact GetType comparison, so a variable whose runtime type is derived
                    // from BlueVector3 is still rejected.
                    if (input.GetType() == typeof(BlueVector3))
                    {
                        _vecUnit1.SetVec((BlueVector3)input);
                    }
                    else
                    {
                        Debug.LogError("VECTOR3_OPERATOR|向量运算  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_OPERATOR|向量运算  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Splits on both the ASCII and the full-width comma. For example, "1,*y,3" sets X
                // to 1, binds Y to the float variable y and sets Z to 3, while "1,2" yields two
                // parts and is rejected below.
                string[] arr = para_array[0].Split(',','，');
                
                if(arr.Length == 3)
                {
                    for (int i = 0; i < arr.Length; i++)
                    {
                        if (arr[i].StartsWith("*"))
                        {
                            if (BlueVarManager.IsCreated(arr[i].Substring(1)))
                            {
                                IBlueVar input = BlueVarManager.GetBlueVar(arr[i].Substring(1));
                                if (input.GetType() == typeof(BlueFloat))
                                {
                                    // The component index i selects 0 for X, 1 for Y and 2 for Z,
                                    // in the order the parts were written.
                                    _vecUnit1.SetFloat(i,(BlueFloat)input);
                                }
                                else
                                {
                                    Debug.LogError("VECTOR3_OPERATOR|向量运算  响应传入参数格式错误： " + arr[i] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("VECTOR3_OPERATOR|向量运算  响应传入参数格式错误： " + arr[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            // float.Parse throws on text that is not a number; the catch turns
                            // this into a logged error and a false return.
                            try
                            {
                                _vecUnit1.SetFloat(i,float.Parse(arr[i]));
                            }
                            catch
                            {
                                Debug.LogError("VECTOR3_OPERATOR|向量运算  响应传入参数格式错误： " + arr[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_OPERATOR|向量运算  响应传入参数格式错误： " + para_array[0] + "，应为Vector3格式，请检查！");
                    return false;
                }
            }

            // The second operand may name either a vector or a float variable, and that choice
            // sets _isFloatOp.
            if (!para_array[1].Contains(",")&&!para_array[1].Contains("，")&&para_array[1].StartsWith("*"))
            {
                if(BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar input = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (input.GetType() == typeof(BlueVector3))
                    {
                        _vecUnit2.SetVec((BlueVector3)input);
                        _isFloatOp = false;
                    }
                    else if ((input.GetType() == typeof(BlueFloat)))
                    {
                        _isFloatOp = true;
                        // A float variable replaces the default _float2 holder, so Multiply and
                        // Divide use that variable as the scalar.
                        _float2 = (BlueFloat)input;
                    }
                    else
                    {
                        Debug.LogError("VECTOR3_OPERATOR|向量运算  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_OPERATOR|向量运算  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Unprefixed text with three parts is a vector, one part is a float literal, and
                // any other count is an error. For example, "2" gives the scalar 2, and "1,2,3"
                // gives a vector.
                string[] arr = para_array[1].Split(',','，');
                if(arr.Length == 3)
                {
                    _isFloatOp = false;
                    for (int i = 0; i < arr.Length; i++)
                    {
                        if (arr[i].StartsWith("*"))
                        {
                            if (BlueVarManager.IsCreated(arr[i].Substring(1)))
                            {
                                IBlueVar input = BlueVarManager.GetBlueVar(arr[i].Substring(1));
                                if (input.GetType() == typeof(BlueFloat))
                                {
                                    _vecUnit2.SetFloat(i,(BlueFloat)input);
                                }
                                else
                                {
                                    Debug.LogError("VECTOR3_OPERATOR|向量运算  响应传入参数格式错误： " + arr[i] + "，该BlueVar变量不是Float类型！");
                                           return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("VECTOR3_OPERATOR|向量运算  响应传入参数格式错误： " + arr[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                _vecUnit2.SetFloat(i,float.Parse(arr[i]));
                            }
                            catch
                            {
                                Debug.LogError("VECTOR3_OPERATOR|向量运算  响应传入参数格式错误： " + arr[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }else if(arr.Length == 1)
                {
                    _isFloatOp = true;
                    try
                    {
                        // With only one part, parsing the whole parameter is the same as parsing
                        // arr[0].
                        _float2.Value = float.Parse(para_array[1]);
                    }
                    catch
                    {
                        Debug.LogError("VECTOR3_OPERATOR|向量运算  响应传入参数格式错误： " + para_array[1] + "，应为float格式，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_OPERATOR|向量运算  响应传入参数格式错误： " + para_array[1] + "，应为Vector3格式或者Float格式，请检查！");
                    return false;
                }
            }

            // The name is lowercased before the lookup, so "Add" and "ADD" both match "add". The
            // Chinese aliases are not changed by ToLower.
            if(_typeDic.ContainsKey(para_array[2].ToLower()))
            {
                _currentType = _typeDic[para_array[2].ToLower()];
            }
            else
            {
                Debug.LogError("VECTOR3_OPERATOR|向量运算  响应传入参数格式错误，值为： " + para_array[2] + "，系统中没有该运算方式，请查看填写是否正确！");
                return false;
            }
            // Multiply and Divide require a scalar second operand, and every other operation
            // requires a vector. For example, "1,0,0" combined with "multiply" is rejected here.
            if (_currentType == OperatorType.Divide || _currentType == OperatorType.Multiply)
            {
                if (!_isFloatOp)
                {
                    Debug.LogError("VECTOR3_OPERATOR|向量运算  响应传入参数格式错误，向量运算方式为： " + para_array[2] + "，对应的第2个参数应为float类型！");
                    return false;
                }
            }
            else
            {
                if(_isFloatOp)
                {
                    Debug.LogError("VECTOR3_OPERATOR|向量运算  响应传入参数格式错误，向量运算方式为： " + para_array[2] + "，对应的第2个参数应为Vector3类型！");
                    return false;
                }
            }

            // The vector output must be a '*' reference to a BlueVector3 variable, or the word
            // none or null (in any letter case) to disable it.
            if (para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    IBlueVar output = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (output.GetType() == typeof(BlueVector3))
                    {
                        _resultVec = (BlueVector3)output;
                        _BlueVecSet = true;
                    }
                    else
                    {
                        Debug.LogError("VECTOR3_OPERATOR|向量运算  响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_OPERATOR|向量运算  响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else if (para_array[3].ToLower() == "none" || para_array[3].ToLower() == "null")
            {
                // With no vector output, the vector-result branches in OnUpdate write nothing.
                _BlueVecSet = false;
            }
            else
            {
                Debug.LogError("VECTOR3_OPERATOR|向量运算  响应传入参数格式错误： " + para_array[3] + "，应为BlueVector3格式，请检查！");
                return false;
            }
            // The float output follows the same rules as the vector output but must be a BlueFloat
            // variable.
            if (para_array[4].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[4].Substring(1)))
                {
                    IBlueVar output = BlueVarManager.GetBlueVar(para_array[4].Substring(1));
                    if (output.GetType() == typeof(BlueFloat))
                    {
                        _resultFloat = (BlueFloat)output;
                        _BlueFloatSet = true;
                    }
                    else
                    {
                        Debug.LogError("VECTOR3_OPERATOR|向量运算  响应传入参数格式错误： " + para_array[4] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_OPERATOR|向量运算  响应传入参数格式错误： " + para_array[4] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else if (para_array[4].ToLower() == "none" || para_array[4].ToLower() == "null")
            {
                _BlueFloatSet = false;
            }
            else
            {
                Debug.LogError("VECTOR3_OPERATOR|向量运算  响应传入参数格式错误： " + para_array[4] + "，应为BlueFloat格式，请检查！");
                return false;
            }

            // Both outputs may be none, and parsing still succeeds; OnUpdate then writes nothing
            // for any operation.
            return true;
        }
        /// <summary>
        /// Refreshes the switch with the same rules as Init. Unlike Init, it does not compute a
        /// result itself; the next OnUpdate does.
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
        /// Only one branch runs, chosen by _currentType. Add, CrossProduct, Divide, Max, Min,
        /// Multiply, Project, Reflect and Substract write to the vector output, and Angle, Distance
        /// and DotProduct write to the float output. If the matching output was set to none, the
        /// branch silently does nothing.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                if (_currentType == OperatorType.Add)
                {
                    if (_BlueVecSet)
                    {
                        _resultVec.Value = _vecUnit1.Value + _vecUnit2.Value;
                    }
                }
                else if (_currentType == OperatorType.Angle)
                {
                    if (_BlueFloatSet)
                    {
                        // Vector3.Angle gives the unsigned angle in degrees, from 0 to 180. For
                        // example, (1,0,0) and (0,1,0) give 90.
                        _resultFloat.Value = Vector3.Angle(_vecUnit1.Value,_vecUnit2.Value);
                    }
                }
                else if (_currentType == OperatorType.CrossProduct)
                {
                    if (_BlueVecSet)
                    {
                        // Operand order matters: (1,0,0) cross (0,1,0) gives (0,0,1), and swapping
                        // the operands gives (0,0,-1).
                        _resultVec.Value = Vector3.Cross(_vecUnit1.Value,_vecUnit2.Value);
                    }
                }
                else if (_currentType == OperatorType.Distance)
                {
                    if (_BlueFloatSet)
                    {
                        // The straight-line distance between the two points. For example, (0,0,0)
                        // and (3,4,0) give 5.
                        _resultFloat.Value = Vector3.Distance(_vecUnit1.Value,_vecUnit2.Value);
                    }
                }
                else if (_currentType == OperatorType.Divide)
                {
                    if (_BlueVecSet)
                    {
                        // A zero divisor skips the write, so the output keeps whatever value it
                        // held before.
                        if(_float2.Value != 0)
                        {
                            // Divides every component. For example, (2,4,6) / 2 gives (1,2,3).
                            _resultVec.Value = _vecUnit1.Value / _float2.Value;
                        }
                    }
                }
                else if (_currentType == OperatorType.DotProduct)
                {
                    if (_BlueFloatSet)
                    {
                        // For example, (1,2,3) · (4,5,6) = 4 + 10 + 18 = 32.
                        _resultFloat.Value = Vector3.Dot(_vecUnit1.Value,_vecUnit2.Value);
                    }
                }
                else if (_currentType == OperatorType.Max)
                {
                    if (_BlueVecSet)
                    {
                        // Takes the larger value in each component. For example, (1,5,0) and
                        // (3,2,0) give (3,5,0).
                        _resultVec.Value = Vector3.Max(_vecUnit1.Value,_vecUnit2.Value);
                    }
                }
                else if (_currentType == OperatorType.Min)
                {
                    if (_BlueVecSet)
                    {
                        // Takes the smaller value in each component. For example, (1,5,0) and
                        // (3,2,0) give (1,2,0).
                        _resultVec.Value = Vector3.Min(_vecUnit1.Value,_vecUnit2.Value);
                    }
                }
                else if (_currentType == OperatorType.Multiply)
                {
                    if (_BlueVecSet)
                    {
                        // Scales every component. For example, (1,2,3) * 2 gives (2,4,6).
                        _resultVec.Value = _vecUnit1.Value * _float2.Value;
                    }
                }
                else if (_currentType == OperatorType.Project)
                {
                    if (_BlueVecSet)
                    {
                        // Projects the first vector onto the direction of the second. For example,
                        // (2,3,0) projected onto (1,0,0) gives (2,0,0).
                        _resultVec.Value = Vector3.Project(_vecUnit1.Value,_vecUnit2.Value);
                    }
                }
                else if (_currentType == OperatorType.Reflect)
                {
                    if (_BlueVecSet)
                    {
                        // The second vector acts as the surface normal: v - 2·Dot(v,n)·n. For
                        // example, v = (1,-1,0) and n = (0,1,0) give (1,1,0).
                        _resultVec.Value = Vector3.Reflect(_vecUnit1.Value,_vecUnit2.Value);
                    }
                }
                else if (_currentType == OperatorType.Substract)
                {
                    if (_BlueVecSet)
                    {
                        // Computes the first operand minus the second. For example, (5,5,5) -
                        // (1,2,3) gives (4,3,2).
                        _resultVec.Value = _vecUnit1.Value - _vecUnit2.Value;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Three-parameter vector subtraction into a required output. Both operands must be vectors,
    /// and there is no none option for the output.
    /// </summary>
    public class Blue_Action_VECTOR3_SUBSTRACT : BlueActionBehaviour
    {
        private bool _switch = false;
        private BlueVector3 _acceptVec = new BlueVector3();
        private Blue_Vector3_Float_Unit _vecUnit1 = new Blue_Vector3_Float_Unit(true);
        private Blue_Vector3_Float_Unit _vecUnit2 = new Blue_Vector3_Float_Unit(true);

        public Blue_Action_VECTOR3_SUBSTRACT()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        /// <summary>
        /// Same switch rules as the other actions; when the switch is on, it computes once
        /// immediately.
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
        /// Needs exactly three parameters: the first vector, the second vector and the '*' output
        /// variable.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 3)
            {
                Debug.LogError("VECTOR3_SUBSTRACT|向量减法  响应参数个数错误，应该为3个参数！");
                return false;
            }
            // A whole-vector reference must start with '*' and contain no comma; otherwise the
            // text is read as three components.
            if (!para_array[0].Contains(",")&&!para_array[0].Contains("，")&&para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar input = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (input.GetType() == typeof(BlueVector3))
                    {
                        _vecUnit1.SetVec((BlueVector3)input);
                    }
                    else
                    {
                        Debug.LogError("VECTOR3_SUBSTRACT|向量减法  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_SUBSTRACT|向量减法  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Each of the three parts is either a literal float or a '*' reference to a
                // BlueFloat variable. For example, "0,*h,0" binds only Y to h.
                string[] arr = para_array[0].Split(',','，');

                if (arr.Length == 3)
                {
                    for (int i = 0; i < arr.Length; i++)
                    {
                        if (arr[i].StartsWith("*"))
                        {
                            if (BlueVarManager.IsCreated(arr[i].Substring(1)))
                            {
                                IBlueVar input = BlueVarManager.GetBlueVar(arr[i].Substring(1));
                                if (input.GetType() == typeof(BlueFloat))
                                {
                                    _vecUnit1.SetFloat(i,(BlueFloat)input);
                                }
                                else
                                {
                                    Debug.LogError("VECTOR3_SUBSTRACT|向量减法  响应传入参数格式错误： " + arr[i] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("VECTOR3_SUBSTRACT|向量减法  响应传入参数格式错误： " + arr[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                _vecUnit1.SetFloat(i,float.Parse(arr[i]));
                            }
                            catch
                            {
                                Debug.LogError("VECTOR3_SUBSTRACT|向量减法  响应传入参数格式错误： " + arr[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_SUBSTRACT|向量减法  响应传入参数格式错误： " + para_array[0] + "，应为Vector3格式，请检查！");
                    return false;
                }
            }

            if (!para_array[1].Contains(",") && !para_array[1].Contains("，") && para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar input = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (input.GetType() == typeof(BlueVector3))
                    {
                        _vecUnit2.SetVec((BlueVector3)input);
                    }
                    else
                    {
                        Debug.LogError("VECTOR3_SUBSTRACT|向量减法  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_SUBSTRACT|向量减法  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Unlike the five-parameter action, a single number is rejected here; the second
                // operand must have three parts.
                string[] arr = para_array[1].Split(',','，');
                if (arr.Length == 3)
                {
                    for (int i = 0; i < arr.Length; i++)
                    {
                        if (arr[i].StartsWith("*"))
                        {
                            if (BlueVarManager.IsCreated(arr[i].Substring(1)))
                            {
                                IBlueVar input = BlueVarManager.GetBlueVar(arr[i].Substring(1));
                                if (input.GetType() == typeof(BlueFloat))
                                {
                                    _vecUnit2.SetFloat(i,(BlueFloat)input);
                                }
                                else
                                {
                                    Debug.LogError("VECTOR3_SUBSTRACT|向量减法  响应传入参数格式错误： " + arr[i] + "，该BlueVar变量不是Float类型！");
                                    return false;
                                }
                            }
                            else
                            {
                                Debug.LogError("VECTOR3_SUBSTRACT|向量减法  响应传入参数格式错误： " + arr[i] + "，系统中没有该BlueVar变量！");
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                _vecUnit2.SetFloat(i,float.Parse(arr[i]));
                            }
                            catch
                            {
                                Debug.LogError("VECTOR3_SUBSTRACT|向量减法  响应传入参数格式错误： " + arr[i] + "，应为float格式，请检查！");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_SUBSTRACT|向量减法  响应传入参数格式错误： " + para_array[1] + "，应为Vector3格式，请检查！");
                    return false;
                }
            }

            // The result must go to an existing BlueVector3 variable, so plain text, including
            // none, is rejected.
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar output = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (output.GetType() == typeof(BlueVector3))
                    {
                        _acceptVec = (BlueVector3)output;
                    }
                    else
                    {
                        Debug.LogError("VECTOR3_SUBSTRACT|向量减法  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VECTOR3_SUBSTRACT|向量减法  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("VECTOR3_SUBSTRACT|向量减法  响应传入参数格式错误： " + para_array[2] + "，应为BlueVector3变量，请检查！");
                return false;
            }

            return true;
        }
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
        /// Writes the first operand minus the second on every call while on. For example, (5,5,5) -
        /// (1,2,3) gives (4,3,2).
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                _acceptVec.Value = _vecUnit1.Value - _vecUnit2.Value;
            }
        }
    }
    /// <summary>
    /// Drives Screen.fullScreen directly from the switch, so an off state switches to windowed mode
    /// rather than leaving the mode unchanged.
    /// </summary>
    public class Blue_Action_FULLSCREEN : BlueActionBehaviour
    {
        private bool _switch =false;
        public Blue_Action_FULLSCREEN()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }
        /// <summary>
        /// Applies the switch to the screen mode on every Init, whether it is on or off.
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

            Screen.fullScreen =_switch;
        }

        /// <summary>
        /// Takes no settings; any parameter list is accepted.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            return true;
        }
        /// <summary>
        /// Each activation re-reads the switch and sets fullscreen to match it.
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
            Screen.fullScreen = _switch;
        }
    }

    /// <summary>
    /// Opens a URL given as a literal or as a '*' reference to a BlueString variable, whenever the
    /// action starts or is activated in the on state.
    /// </summary>
    public class Blue_Action_OPEN_URL : BlueActionBehaviour
    {
        private bool _switch = false;
        /// <summary>
        /// The default holder receives a literal URL; a '*' parameter replaces it with the named
        /// variable.
        /// </summary>
        private BlueString _URL = new BlueString();

        public Blue_Action_OPEN_URL()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        /// <summary>
        /// Opens the URL immediately if the switch starts on.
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
                Application.OpenURL(_URL.Value);
            }
        }

        /// <summary>
        /// Needs exactly one parameter, the URL text or a '*' reference to a BlueString variable.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 1)
            {
                Debug.LogError("OPEN_URL|打开网页 响应参数个数错误，应该为1个参数！");
                return false;
            }

            if(para_array[0].StartsWith("*"))
            {
                if(BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar input = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (input.GetType() == typeof(BlueString))
                    {
                        _URL = (BlueString)input;
                    }
                    else
                    {
                        Debug.LogError("OPEN_URL|打开网页 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueInt类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("OPEN_URL|打开网页 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A literal URL is stored as written, with no trimming or other changes.
                _URL.Value = para_array[0];
            }

            if (!System.Text.RegularExpressions.Regex.IsMatch(_URL.Value, @"((http|ftp|https)://)(([a-zA-Z0-9\._-]+\.[a-zA-Z]{2,6})|([0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}))(:[0-9]{1,4})*(/[a-zA-Z0-9\&%_\./-~-]*)?"))
            {
                Debug.LogError("OPEN_URL|打开网页 响应参数格式错误，请输入完整正确的URL，如“http://www.baidu.com ”，当前值为：" + _URL.Value + "！");
                return false;
            }

            return true;
        }



        /// <summary>
        /// Every activation with the switch on opens the URL again, and activating with the switch
        /// off does nothing.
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
                Application.OpenURL(_URL.Value);
            }
        }
    }
}
