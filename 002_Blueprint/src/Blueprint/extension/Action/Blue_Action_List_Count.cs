/*
 * Writes the number of items in a list variable into an int variable while the boolean switch is
 * on. ParaParser binds both variables from two "*name" parameters, and Init and Active then copy
 * the count. The result reflects the list at the moment of each call and is not updated
 * afterwards.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System;
using UnityEngine;

namespace Blueprint.extension.Action
{
    public class Blue_Action_List_Count : BlueActionBehaviour
	{
        /// <summary>
        /// List that is counted; ParaParser binds it from the first parameter.
        /// </summary>
        private BlueList _blueList;
        /// <summary>
        /// Target of the count; it must be a variable because the result is written into it.
        /// </summary>
        private BlueInt _blueInt;

        //开关参数；
        private bool _switch;

        public Blue_Action_List_Count()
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
                // Counting at Init gives the target a value as soon as the state starts; an empty
                // list writes 0.
                _blueInt.Value = _blueList.Value.Count;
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
			if (para_array.Length != 2)
			{
				// Parameters are the list first, then the int variable that receives the count.
				Debug.LogError("List_Count|获取数组个数 响应参数个数错误，应该为2个参数！");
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
						Debug.LogError("List_Count|获取数组个数  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueList类型！");
						return false;
					}
				}
				else
				{
					Debug.LogError("List_Count|获取数组个数  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
			{
				Debug.LogError("List_Count|获取数组个数  响应传入参数格式错误： " + para_array[0] + "，应为BlueList变量，请检查！");
				return false;
			}

            //3：检查第2个字符串，以及该值是否是int类型；
            if (para_array[1].StartsWith("*"))
            {
                // Unlike the position in other list actions, a literal is rejected here and only a
                // BlueInt variable is accepted.
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar tmpIBlueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));

                    if (tmpIBlueVar.GetType() == typeof(BlueInt))
                    {
                        _blueInt = (BlueInt)tmpIBlueVar;
                    }
                    else
                    {
                        Debug.LogError("List_Count|获取数组个数  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueInt类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("List_Count|获取数组个数  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("List_Count|获取数组个数  响应传入参数格式错误： " + para_array[1] + "，应为BlueVar变量，请检查！");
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
                // Repeating this on every activation refreshes the count after other actions have
                // changed the list.
                _blueInt.Value = _blueList.Value.Count;
            }
		}
	}
}
