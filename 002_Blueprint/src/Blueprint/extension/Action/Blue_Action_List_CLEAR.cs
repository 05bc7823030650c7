/*
 * Empties a list variable named by the single "*name" parameter whenever the boolean switch is on,
 * at initialisation and again on each activation. ParaParser must run first to bind the list.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System;
using UnityEngine;

namespace Blueprint.extension.Action
{
    public class Blue_Action_List_CLEAR : BlueActionBehaviour
    {
        /// <summary>
        /// Bound by ParaParser; it stays null if parsing failed, and Init and Active would then
        /// fail when the switch is on.
        /// </summary>
        private BlueList _blueList;

        //开关参数；
        private bool _switch;

        public Blue_Action_List_CLEAR()
        {
            this.AddType(typeof(bool));
        }

        /// <summary>
        /// Reads the switch the same way as Active, but clears the underlying Value list directly
        /// instead of calling BlueList.Clear.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }

            if (_switch)
            {
                _blueList.Value.Clear();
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
            if (para_array.Length != 1)
            {
                // Exactly one parameter is accepted: the list to clear.
                Debug.LogError("List_CLEAR|数组清空 响应参数个数错误，应该为1个参数！");
                return false;
            }

            //2：检查第1个字符串是否是list类型；
            if (para_array[0].StartsWith("*"))
            {
                // Only an existing variable of exact type BlueList is accepted; a subclass fails
                // the GetType comparison.
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar tmpIBlueVar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));

                    if (tmpIBlueVar.GetType() == typeof(BlueList))
                    {
                        _blueList = (BlueList)tmpIBlueVar;
                    }
                    else
                    {
                        Debug.LogError("List_CLEAR|数组清空  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueList类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("List_CLEAR|数组清空  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("List_CLEAR|数组清空  响应传入参数格式错误： " + para_array[0] + "，应为BlueList变量，请检查！");
                return false;
            }

            return true;
        }


        /// <summary>
        /// Each activation re-reads the switch, so the list is cleared every time the switch is
        /// true, even if it is already empty.
        /// </summary>
        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }

            if (_switch)
            {
                _blueList.Clear();
            }
        }
    }
}
