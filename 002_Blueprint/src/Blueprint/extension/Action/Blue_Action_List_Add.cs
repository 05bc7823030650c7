/*
 * Adds a value to a list variable, appending it or inserting it at an index, each time the node's
 * boolean state is on. ParaParser takes the list (must be a '*' reference), the value (a reference
 * of exactly the list's element type, or literal text parsed by the list's T1 into a new element)
 * and an optional index. Init and Active read the switch and call Add, which picks BlueList.Add or
 * BlueList.Insert from the index. Both copy the value into a fresh element, so the same parsed
 * value can be added many times without the entries sharing one object.
 */
using System;
using UnityEngine;


using Blueprint.framework.api;
using Blueprint.framework.impl;
using Motion.MotionPlatform;

namespace Blueprint.@extension.Action
{
    public class Blue_Action_List_Add : BlueActionBehaviour
    {
        #region 变量定义
        BlueList _blueList;
        IBlueVar _blueValue;
        /// <summary>
        /// -1 means append; it stays -1 when only two parameters are given.
        /// </summary>
        BlueInt _blueInt = (BlueInt)(-1);
        /// <summary>
        /// 运行开关
        /// </summary>
        private bool _switch;
        #endregion

        #region 构造函数
        public Blue_Action_List_Add()
        {
            AddType(typeof(bool));
        }
        #endregion

        #region 必须实现成员
        public override void Init(StateVariable state_variable)
        {
            // The state is read only when its type is bool; otherwise _switch keeps its previous
            // value.
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }

            if (_switch)
            {
                Add();
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            // Two parameters (list, value) append; a third gives the index to insert at.
            if (para_array.Length != 3&& para_array.Length != 2)
            {
                Debug.LogError("List_Add|数组添加单元 响应参数个数错误，应该为3个参数！");
                return false;
            }
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)) == true)
                {
                    _blueList = BlueVarManager.GetBlueVar(para_array[0].Substring(1)) as BlueList;
                    if (_blueList == null)
                    {
                        Debug.LogError("List_Add|数组添加单元  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueList类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("List_Add|数组添加单元  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("List_Add|数组添加单元  响应传入参数格式错误： " + para_array[0] + "，应为BlueList变量，请检查！");
                return false;
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)) == true)
                {
                    _blueValue = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    // A referenced value must have exactly the list's element type.
                    if (_blueList.GetChildType != _blueValue.GetType())
                    {
                        Debug.LogError("List_Add|数组添加单元  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量的类型：" + _blueList.GetChildType + ",不是" + para_array[0] + "的子类型:" + _blueValue.GetType());
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("List_Add|数组添加单元  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                bool conv_succ = true;
                string errinfo = string.Empty;
                // For a literal, a fresh element of the list's child type is created and filled
                // from the text parsed according to T1, with errinfo carrying the reason on
                // failure; the list's element types must already be set when this runs.
                _blueValue = (IBlueVar)Activator.CreateInstance(_blueList.GetChildType);
                object conv_value = InputTypeConfig.InitValueGet(_blueList.T1, para_array[1], ref conv_succ, ref errinfo);
                if (!conv_succ)
                {
                    Debug.LogError("List_Add|数组添加单元  响应传入参数格式错误： " + para_array[1] + "，" + errinfo);
                    return false;
                }
                _blueValue.SetValue(conv_value);
            }
            // The index is optional; without it _blueInt keeps its -1 default.
            if (para_array.Length>2)
            {
                if (para_array[2].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[2].Substring(1)) == true)
                    {
                        _blueInt = BlueVarManager.GetBlueVar(para_array[2].Substring(1)) as BlueInt;
                        if (_blueInt == null)
                        {
                            Debug.LogError("List_Add|数组添加单元  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueInt类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("List_Add|数组添加单元  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    bool conv_succ = true;
                    // A literal index is converted once and cast to BlueInt; a '*' reference
                    // instead is read again on every Add.
                    _blueInt = (BlueInt)Motion_Compute.IntConversion(para_array[2], ref conv_succ);
                    if (!conv_succ)
                    {
                        Debug.LogError("List_Add|数组添加单元  响应传入参数格式错误： " + para_array[2] + "，该变量转化成Int变量发生错误！");
                        return false;
                    }
                }
            }
      
            return true;
        }

        /// <summary>
        /// Each activation with the switch on adds again, so repeated activations grow the list by
        /// one element each time.
        /// </summary>
        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }

            if (_switch)
            {
                Add();
            }
        }
        #endregion

        void Add()
        {
            // A negative index appends; zero or more inserts before that position, within Insert's
            // 0 to Count-1 range; for example on a 3-element list index 2 inserts before the last
            // element, while index 3 is logged and ignored.
            if (_blueInt.Value < 0)
            {
                _blueList.Add(_blueValue);
            }
            else
            {
                _blueList.Insert(_blueInt.Value, _blueValue);
            }
        }
    }
}
