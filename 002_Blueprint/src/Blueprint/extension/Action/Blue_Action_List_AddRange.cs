/*
 * Builds a third list from two lists: it parses three or four parameters into list and position
 * references, and then, while the boolean switch is on, runs the concatenation from Init and again
 * from every Active call. ParaParser must succeed before Init or Active, since both dereference
 * the fields it fills. The first list's contents are written into the result list, and the second
 * list is then appended to it or inserted into it at the given position.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System.Collections.Generic;
using System;
using UnityEngine;
using Motion.MotionPlatform;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 将一个数组和另外一个数据进行叠加
    /// </summary>
    public class Blue_Action_List_AddRange : BlueActionBehaviour
    {
        /// <summary>
        /// Source list whose contents become the starting value of the result on every run.
        /// </summary>
        private BlueList _blueList;
        /// <summary>
        /// List that is appended or inserted; ParaParser requires its child type to equal the
        /// source list's child type.
        /// </summary>
        private BlueList _blueValue;
        /// <summary>
        /// Defaults to -1, so with only three parameters the run takes the append branch, because
        /// any negative position means append.
        /// </summary>
        private BlueInt _blueInt = -1;//插入的位置；
        /// <summary>
        /// Result list; it must share the source list's child type and is overwritten on each run
        /// before the second list is added.
        /// </summary>
        private BlueList _acceptBlue;//叠加后的新数组；

        //开关参数；
        private bool _switch;

        /// <summary>
        /// Adds bool to the accepted types; Init and Active read the switch only when StateVar's
        /// ExpType is bool, otherwise _switch keeps its last value, which starts as false.
        /// </summary>
        public Blue_Action_List_AddRange()
        {
            this.AddType(typeof(bool));
        }

        /// <summary>
        /// Runs the same switch check and concatenation as Active, so an action whose switch is
        /// already true acts once at initialisation.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }

            if (_switch)
            {
                AddRange();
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
            if (para_array.Length != 3 && para_array.Length != 4)
            {
                // Three parameters means append, and four means insert at the position given by
                // the fourth.
                Debug.LogError("List_AddRange|数组叠加  响应参数个数错误，应该为3个或者4个参数！");
                return false;
            }

            //2：检查第1个字符串是否是list类型；
            if (para_array[0].StartsWith("*"))
            {
                // A parameter must be "*" followed by the name of an existing variable; the prefix
                // is stripped before lookup.
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar tmpIBlueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));

                    if (tmpIBlueVar.GetType() == typeof(BlueList))
                    {
                        _blueList = (BlueList)tmpIBlueVar;
                    }
                    else
                    {
                        Debug.LogError("List_AddRange|数组叠加  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueList类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("List_AddRange|数组叠加  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("List_AddRange|数组叠加  响应传入参数格式错误： " + para_array[0] + "，应为BlueList变量，请检查！");
                return false;
            }

            //3：检查第2个字符串，以及该值是否是第一个字符串相同的子类型；
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar tmpIBlueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));

                    if (tmpIBlueVar.GetType() == typeof(BlueList))
                    {
                        _blueValue = (BlueList)tmpIBlueVar;
                        // The child types must match exactly, so that elements from the second
                        // list fit the result list.
                        if (_blueValue.GetChildType != _blueList.GetChildType)
                        {
                            Debug.LogError("List_AddRange|数组叠加  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量子类型:" + _blueValue.GetChildType + "，和"
                                + para_array[0] + "的子类型：" + _blueList.GetChildType + "不一致！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("List_AddRange|数组叠加  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueList类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("List_AddRange|数组叠加  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("List_AddRange|数组叠加  响应传入参数格式错误： " + para_array[1] + "，应为BlueList变量，请检查！");
                return false;
            }

            //4：检查第三个字符串，以及该值是否是第一个字符串相同的子类型；
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar tmpIBlueVar = BlueVarManager.GetBlueVar(para_array[2].Substring(1));

                    if (tmpIBlueVar.GetType() == typeof(BlueList))
                    {
                        _acceptBlue = (BlueList)tmpIBlueVar;
                        if (_acceptBlue.GetChildType != _blueList.GetChildType)
                        {
                            Debug.LogError("List_AddRange|数组叠加  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量子类型:" + _acceptBlue.GetChildType + "，和"
                                + para_array[0] + "的子类型：" + _blueList.GetChildType + "不一致！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("List_AddRange|数组叠加  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueList类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("List_AddRange|数组叠加  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("List_AddRange|数组叠加  响应传入参数格式错误： " + para_array[2] + "，应为BlueList变量，请检查！");
                return false;
            }

            //从插入位置；
            if (para_array.Length > 3)
            {
                // The position may be a BlueInt variable, whose current Value is read on each run,
                // or a literal that is converted once here and stays fixed.
                if (para_array[3].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                    {
                        IBlueVar tmpIBlueVar = BlueVarManager.GetBlueVar(para_array[3].Substring(1));

                        if (tmpIBlueVar.GetType() == typeof(BlueInt))
                        {
                            _blueInt = (BlueInt)tmpIBlueVar;
                        }
                        else
                        {
                            Debug.LogError("List_AddRange|数组叠加  响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是BlueInt类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("List_AddRange|数组叠加  响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    bool parsed = true;
                    // IntConversion clears parsed when the text is not an integer, which
                    // the check below turns into a parse failure.
                    _blueInt = (BlueInt)Motion_Compute.IntConversion(para_array[3], ref parsed);
                    if (!parsed)
                    {
                        Debug.LogError("List_AddRange|数组叠加  响应传入参数格式错误： " + para_array[3] + "，该变量转化成Int变量发生错误！");
                        return false;
                    }
                }
            }


            return true;
        }


        /// <summary>
        /// Called on each activation; with the switch off, nothing changes, including the result
        /// list's old contents.
        /// </summary>
        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }

            if (_switch)
            {
                AddRange();
            }
        }

        //将一个数组和另外一个数据进行叠加，同时还可以指定叠加的起始位置；
        private void AddRange()
        {
            // Resetting the result to the source list first means repeated runs do not pile up
            // copies of the second list.
            _acceptBlue.SetValue(_blueList.Value);
            // A position of 0 is valid and takes the insert branch; only values below zero append.
            // For example, with position 2 the second list's items go through InsertRange at index
            // 2 of the copied source.
            if (_blueInt.Value < 0)
            {
                _acceptBlue.AddRange(_blueValue);
            }
            else
            {
                _acceptBlue.InsertRange(_blueInt.Value, _blueValue);
            }
        }



    }
}
