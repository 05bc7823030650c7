/*
 * Reads one element of a list variable into a target variable, switched by the node's boolean
 * state. ParaParser resolves the list (must be a '*' reference), the index (reference or literal
 * int) and the target (a '*' reference whose type equals the list's element type). When the switch
 * is on, Init and Active call BlueList.GetValue, which copies the element's value into the target
 * and puts the target into that slot. When Active sees the switch off it calls Restore, which
 * copies the target's value back into the original element and returns it to the list.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using Motion.MotionPlatform;

namespace Blueprint.@extension.Action
{
    public class Blue_Action_Get_List_Value : BlueActionBehaviour
    {
        /// <summary>
        /// Bound once at parse time; because BlueInt is a reference type, an index given as '*'
        /// variable is read at each activation, so changing that variable selects a different slot.
        /// </summary>
        BlueList _blueList;
        IBlueVar _blueValue;
        BlueInt _blueInt;
        /// <summary>
        /// 运行开关
        /// </summary>
        private bool _switch;

        public Blue_Action_Get_List_Value()
        {
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            // The state is read only when its type is bool; otherwise _switch keeps its previous
            // value, false at first.
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }

            // Init binds at once when on but, unlike Active, does nothing when off.
            if (_switch)
            {
                _blueList.GetValue(_blueInt.Value, _blueValue);
            }
        }

        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 3)
            {
                Debug.LogError("GET_LIST_VALUE|获取数组单元的值 响应参数个数错误，应该为3个参数！");
                return false;
            }
            // The list must be a variable reference; literal text is rejected.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)) == true)
                {
                    _blueList = BlueVarManager.GetBlueVar(para_array[0].Substring(1)) as BlueList;
                    if (_blueList == null)
                    {
                        Debug.LogError("GET_LIST_VALUE|获取数组单元的值  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueList类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_LIST_VALUE|获取数组单元的值  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GET_LIST_VALUE|获取数组单元的值  响应传入参数格式错误： " + para_array[0] + "，应为BlueList变量，请检查！");
                return false;
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)) == true)
                {
                    _blueInt = BlueVarManager.GetBlueVar(para_array[1].Substring(1)) as BlueInt;
                    if (_blueInt == null)
                    {
                        Debug.LogError("GET_LIST_VALUE|获取数组单元的值  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueInt类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_LIST_VALUE|获取数组单元的值  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                bool conv_succ = true;
                // A literal index is converted once and cast to BlueInt, so it stays fixed for the
                // node's life.
                _blueInt = (BlueInt)Motion_Compute.IntConversion(para_array[1], ref conv_succ);
                if (!conv_succ)
                {
                    Debug.LogError("GET_LIST_VALUE|获取数组单元的值  响应传入参数格式错误： " + para_array[1] + "，该变量转化成Int变量发生错误！");
                    return false;
                }
            }

            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)) == true)
                {
                    _blueValue = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    // The target's type must equal the list's element type exactly; a list whose
                    // element type was never set fails this check.
                    if (_blueList.GetChildType != _blueValue.GetType())
                    {
                        Debug.LogError("GET_LIST_VALUE|获取数组单元的值  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量的类型：" + _blueList.GetChildType + ",不是" + para_array[0] + "的子类型:" + _blueValue.GetType());
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_LIST_VALUE|获取数组单元的值  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GET_LIST_VALUE|获取数组单元的值  响应传入参数格式错误： " + para_array[2] + "，应为BlueVar变量，请检查！");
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

            if (_switch)
            {
                _blueList.GetValue(_blueInt.Value, _blueValue);
            }
            else
            {
                // Switching off releases any binding, so the list gets its original element back
                // carrying the target's current value.
                _blueList.Restore();
            }
        }
    }
}
