/*
 * Rounds a number to a given count of decimal places on each update while switched on, and writes
 * it into a shared variable. The value and the digit count are literals or "*" references, with
 * the count bound to a BlueInt. The result must be a "*" BlueFloat reference. ParaParser binds all
 * three, Init and Active set the switch from StateVar, and Init rounds once straight away when the
 * switch is on.
 */
using System;
using UnityEngine;

using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
	/// <summary>
	/// 【MATH_ROUND】 【圆整】
	/// 
	/// 开关			| 传入开关
	/// float_num	| BlueFloat 数值
	/// int			| BlueInt   小数位数
	/// 计算后		| BlueFloat 圆整后的值
	/// </summary>
	public class Blue_Action_MATH_ROUND : BlueActionBehaviour 
	{
		private bool _switch = false;
		
		/// <summary>
		/// Private defaults that hold literal values. A "*" parameter replaces the field with the
		/// shared object, so later changes to that variable are picked up on each update.
		/// </summary>
		private BlueFloat _blueFloat = new BlueFloat();
		private BlueInt _blueInt = new BlueInt();
		private BlueFloat _resultFloat = new BlueFloat();
		
		public Blue_Action_MATH_ROUND() : base()
		{
			AddType(typeof(int));
			AddType(typeof(bool));
		}

		/// <summary>
		/// A bool switch is copied as is; an int switch is on for any non-zero value, e.g. 1 or -1.
		/// </summary>
		public override void Init(StateVariable state_variable)
		{
			if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                if ((int)StateVar.GetValue() == 0)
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
		/// Stops at the first bad parameter with a logged error and false; fields bound before it
		/// stay bound.
		/// </summary>
		public override bool ParaParser(string[] para_array)
		{
			if (para_array.Length != 3)
			{
				Debug.LogError("MATH_ROUND|圆整 响应参数个数错误，应该为3个参数！");
				return false;
			}
			
			// The text after "*" is looked up by name and must be an existing BlueFloat.
			if (para_array[0].StartsWith("*"))
			{
				if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
				{
					IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
					
					if ((blue_var.GetType() == typeof(BlueFloat)))
					{
						_blueFloat = (BlueFloat)blue_var;
					}
					else
					{
						Debug.LogError("MATH_ROUND|圆整  响应传入参数格式错误： "+para_array[0]+"，该BlueVar变量不是Float类型！");
						return false;
					}
				}
				else
				{
					Debug.LogError("MATH_ROUND|圆整  响应传入参数格式错误： "+para_array[0]+"，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
			{
				try
				{
					this._blueFloat.Value = float.Parse(para_array[0]);
				}
				catch
				{
					Debug.LogError("MATH_ROUND|圆整  响应传入参数格式错误： "+para_array[0]+"，应为Float变量，请检查参数填写！");
					return false;
				}
			}
			
			// Unlike the other two parameters, this one must be a BlueInt, so a BlueFloat holding
			// a whole number is rejected.
			if (para_array[1].StartsWith("*"))
			{
				if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
				{
					IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
					
					if ((blue_var.GetType() == typeof(BlueInt)))
					{
						this._blueInt = (BlueInt)blue_var;
					}
					else
					{
						Debug.LogError("MATH_ROUND|圆整  响应传入参数格式错误： "+para_array[1]+"，该BlueVar变量不是Int类型！");
						return false;
					}
				}
				else
				{
					Debug.LogError("MATH_ROUND|圆整  响应传入参数格式错误： "+para_array[1]+"，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
			{
				try
				{
					// int.Parse rejects a decimal such as "2.0", so the count must be written as a
					// whole number.
					this._blueInt.Value = int.Parse(para_array[1]);
				}
				catch
				{
					Debug.LogError("MATH_ROUND|圆整  响应传入参数格式错误： "+para_array[1]+"，应为Int变量，请检查参数填写！");
					return false;
				}
			}
			
			if (para_array[2].StartsWith("*"))
			{
				if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
				{
					IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
					
					if ((blue_var.GetType() == typeof(BlueFloat)))
					{
						_resultFloat = (BlueFloat)blue_var;
					}
					else
					{
						Debug.LogError("MATH_ROUND|圆整  响应传入参数格式错误： "+para_array[2]+"，该BlueVar变量不是Float类型！");
						return false;
					}
				}	
				else
				{
					Debug.LogError("MATH_ROUND|圆整  响应传入参数格式错误： "+para_array[2]+"，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
			{
				// The result must be a shared reference so other blocks can read it.
				Debug.LogError("MATH_ROUND|圆整  响应传入参数格式错误： "+para_array[2]+"，应为*开头的BlueFloat变量，请检查参数填写！");
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Re-reads the switch without rounding; the change shows on the next OnUpdate.
		/// </summary>
		public override void Active()
		{
			if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                if ((int)StateVar.GetValue() == 0)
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
				// The float widens to double, and Math.Round accepts only 0 to 15 digits, so the
				// count is clamped to that range. AwayFromZero sends halves
				// outward: 2.5 with 0 digits gives 3 and -2.5 gives -3, where the default rounding
				// would give 2 and -2. Floats are stored in binary, so an input like 2.345 is not
				// an exact midpoint.
				_resultFloat.Value = (float)Math.Round(_blueFloat.Value,Mathf.Clamp(_blueInt.Value,0,15),MidpointRounding.AwayFromZero);
			}
		}
	}
}
