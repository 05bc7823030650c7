/*
 * Replaces one element of a list variable with another variable while the boolean switch is on.
 * ParaParser binds the list, an index that can be a variable or a literal integer, and a value
 * variable whose exact runtime type must equal the list's child type. Init and Active then pass
 * the current index and the value to SetUnitValue.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System;
using UnityEngine;
using Motion.MotionPlatform;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 设置数组中某个单元的值；
    /// </summary>
    public class Blue_Action_Set_List_Value : BlueActionBehaviour
    {
        private BlueList _blueList;
        /// <summary>
        /// Held as IBlueVar because its concrete type depends on the list's child type.
        /// </summary>
        private IBlueVar _blueValue;
        /// <summary>
        /// Either a shared BlueInt variable, whose Value is read on every call, or a fixed BlueInt
        /// built from a literal.
        /// </summary>
        private BlueInt _blueInt;

        //开关参数；
        private bool _switch;

        public Blue_Action_Set_List_Value()
        {
            this.AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }

            if (_switch)
            {
                // The index is read at call time, so a variable index can point at a different
                // element on each activation.
                _blueList.SetUnitValue(_blueInt.Value, _blueValue);
            }
        }



        /// <summary>
        /// 这里是参数解析器；
        /// </summary>
        /// <param name="para_array"></param>
        /// <returns></returns>
        public override bool ParaParser(string[] para_array)
        {
            //1：参数数量是否正确；
            if (para_array.Length != 3)
            {
                // Parameters are the list, then the index, then the value.
                Debug.LogError("SET_LIST_VALUE|设置数组单元的值 响应参数个数错误，应该为3个参数！");
                return false;
            }

            //2：检查第1个字符串是否是list类型；
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar tmpIBlueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));

                    if (tmpIBlueVar.GetType() == typeof(BlueList))
                    {
                        _blueList = (BlueList)tmpIBlueVar;
                    }
                    else
                    {
                        Debug.LogError("SET_LIST_VALUE|设置数组单元的值  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueList类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_LIST_VALUE|设置数组单元的值  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("SET_LIST_VALUE|设置数组单元的值  响应传入参数格式错误： " + para_array[0] + "，应为BlueList变量，请检查！");
                return false;
            }

            //3：检查第2个字符串，以及该值是否是int类型；
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar tmpIBlueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));

                    if (tmpIBlueVar.GetType() == typeof(BlueInt))
                    {
                        _blueInt = (BlueInt)tmpIBlueVar;
                    }
                    else
                    {
                        Debug.LogError("SET_LIST_VALUE|设置数组单元的值  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueInt类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_LIST_VALUE|设置数组单元的值  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // IntConversion clears parsed when the text is not an integer; for
                // example, "3" gives a fixed index of 3.
                bool parsed = true;
                _blueInt = (BlueInt)Motion_Compute.IntConversion(para_array[1], ref parsed);
                if (!parsed)
                {
                    Debug.LogError("SET_LIST_VALUE|设置数组单元的值  响应传入参数格式错误： " + para_array[1] + "，该变量转化成Int变量发生错误！");
                    return false;
                }
            }

            //3：检查第3个字符串，以及该值是否和数组的类型相同；
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    // The value must be an existing variable; a literal value is rejected further
                    // down.
                    _blueValue= BlueVarManager.GetBlueVar(para_array[2].Substring(1));

                    // GetType gives the concrete class, so only an exact match passes and a
                    // subclass of the child type is rejected.
                    if (_blueList.GetChildType != _blueValue.GetType())
                    {
                        Debug.LogError("SET_LIST_VALUE|设置数组单元的值  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量的类型："+ _blueList.GetChildType+",不是"+ para_array[0]+ "的子类型:"+ _blueValue.GetType());
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_LIST_VALUE|设置数组单元的值  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("SET_LIST_VALUE|设置数组单元的值  响应传入参数格式错误： " + para_array[2] + "，应为BlueVar变量，请检查！");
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
                // Each activation writes the value variable's current state into the chosen
                // element.
                _blueList.SetUnitValue(_blueInt.Value, _blueValue);
            }
        }
    }
}
