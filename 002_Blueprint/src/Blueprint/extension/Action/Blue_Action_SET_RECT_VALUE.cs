/*
 * Sets a shared rectangle variable from another rectangle, or from four components that are each a
 * literal or a float variable. ParaParser resolves the source and the destination variable. Init
 * and Active turn the action on or off from the controlling state variable. OnUpdate copies the
 * value while the action is on. _currentType chooses between copying a whole rectangle and
 * building one from the four floats.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using Blueprint;
namespace Blueprint.extension.Action
{
    /**
     * 设置矩形值
     * **/
    public class Blue_Action_SET_RECT_VALUE :  Blueprint.framework.api.BlueActionBehaviour
    {
        /// <summary>
        /// Rect copies a whole rectangle variable, and Float builds the rectangle from four
        /// components. The enum default is Rect until parsing sets it.
        /// </summary>
        private enum VecType
        {
            Rect = 0,
            Float = 1
        }
        /// <summary>
        /// Registers int and bool as the state variable types that may control this action.
        /// </summary>
        public Blue_Action_SET_RECT_VALUE()
            : base()
        {    //需要加添响应允许加载的状态变量类型

            this.AddType(typeof(int));
            this.AddType(typeof(bool));  //可以添加多种类型 允许多种类型的状态变量控制这个响应
        }
        /// <summary>
        /// The entries stay null until ParaParser fills all four in Float mode. A literal component
        /// gets its own BlueFloat, while a "*name" component shares the named variable.
        /// </summary>
        private BlueFloat[] _blueFloatArray = new BlueFloat[4];   //传入响应的参数要是BlueVar变量，这个是在ParaParser中转化而来的变量引用
        private BlueRect _blueRect = new BlueRect();
        /// <summary>
        /// The destination. ParaParser always replaces it with a shared BlueRect when parsing
        /// succeeds.
        /// </summary>
        private BlueRect _AcceptRect = new BlueRect();

        private VecType _currentType;

        bool _switch = false;
        /// <summary>
        /// 当响应初始化的时候会被调用
        /// </summary>
        /// <param name="state_variable">这个是状态数组</param>
        public override void Init(StateVariable state_variable)
        {
            // A bool state variable is used as is, and an int is on when nonzero.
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

            // Writes the destination once at startup if the action is already on.
            if (this._switch)
            {
                this.OnUpdate();
            }
        }
        /// <summary>
        /// 当某个状态变量变化的时候会被调用
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                // The four current float values are read at each update in the order x, y, width,
                // height. For example, "0,0,*w,5" with w holding 8 gives Rect(0,0,8,5).
                if (_currentType == VecType.Float)
                {
                    _AcceptRect.Value = new Rect( _blueFloatArray[0].Value,_blueFloatArray[1].Value,_blueFloatArray[2].Value,_blueFloatArray[3].Value);
                }
                else
                {
                    // Rect is a value type, so this copies it. Later changes to the source appear
                    // only after the next OnUpdate.
                    _AcceptRect.Value = _blueRect.Value;
                }
            }
        }
        /// <summary>
        /// 当状态变量激活的时候会被调用
        /// </summary>
        public override void Active()
        {
            // Only updates the switch. The copy happens on the next OnUpdate.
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
            // Expects exactly two parameters: the source rectangle and the destination variable.
            if (para_array.Length != 2)
            {
                Debug.LogError("SET_RECT_VALUE|设置矩形值 响应参数个数错误，应该为2个参数！");
                return false;
            }
            if (para_array[0].StartsWith("*"))
            {
                // The mode is chosen from the leading "*" before the lookup, so a failed lookup
                // still leaves Rect mode set.
                this._currentType = VecType.Rect;
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar tempVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (tempVar.GetType() == typeof(BlueRect))
                    {
                        _blueRect = (BlueRect)tempVar;
                    }
                    else
                    {
                        Debug.LogError("SET_RECT_VALUE|设置矩形值  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Rect类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_RECT_VALUE|设置矩形值  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                this._currentType = VecType.Float;
                // Splits on both ASCII and full-width commas and needs exactly four parts.
                string[] rectValue = para_array[0].Split(new char[] { ',', '，' });
                if (rectValue.Length == 4)
                {
 
                    // Each of the four components is resolved on its own, so literals and float
                    // variables can be mixed.
                    for (int i = 0; i < 4; i++)
                    {
                           if (rectValue[i].StartsWith("*"))
                            {
                                if (BlueVarManager.IsCreated(rectValue[i].Substring(1)))
                                {
                                    IBlueVar tempVar = BlueVarManager.GetBlueVar(rectValue[i].Substring(1));
                                    // Requires exactly BlueFloat for a component variable.
                                    if (tempVar.GetType() == typeof(BlueFloat))
                                    {
                                        _blueFloatArray[i] = (BlueFloat)tempVar;
                                    }
                                    else
                                    {
                                        Debug.LogError("SET_RECT_VALUE|设置矩形值  响应传入参数格式错误： " + rectValue[i] + "，该BlueVar变量不是Rect类型！");
                                        return false;
                                    }
                                }
                                else
                                {
                                    Debug.LogError("SET_RECT_VALUE|设置矩形值  响应传入参数格式错误： " + rectValue[i] + "，系统中没有该BlueVar变量！");
                                    return false;
                                }
                            }
                            else
                            {
                                try
                                {
                                    // A new BlueFloat is made for each literal, so a shared
                                    // variable stored in that slot by an earlier parse is never
                                    // overwritten.
                                    _blueFloatArray[i] = new BlueFloat();
                                    _blueFloatArray[i].Value = float.Parse(rectValue[i]);
                                }
                                catch
                                {
                                    Debug.LogError("SET_RECT_VALUE|设置矩形值  响应传入参数格式错误： " + rectValue[i] + "，应为float变量，请检查！");
                                    return false;
                                }
                            }
                        
                    }  
                }
                else
                {
                    Debug.LogError("SET_RECT_VALUE|设置矩形值  响应传入参数格式错误： " + para_array[0] + "，应为Rect变量，请检查！");
                    return false;
                }
            }

            // The destination must be an existing BlueRect variable. A literal is rejected.
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar tempVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (tempVar.GetType() == typeof(BlueRect))
                    {
                        _AcceptRect = (BlueRect)tempVar;
                    }
                    else
                    {
                        Debug.LogError("SET_RECT_VALUE|设置矩形值  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Rect类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_RECT_VALUE|设置矩形值  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("SET_RECT_VALUE|设置矩形值  响应传入参数格式错误： " + para_array[1] + "，应为BlueRect变量，请检查！");
                return false;
            }

            return true;
        }
        }
    }
