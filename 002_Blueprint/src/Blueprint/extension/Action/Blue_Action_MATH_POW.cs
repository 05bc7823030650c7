/*
 * Raises a base to an exponent on every update while switched on and writes the power into a
 * shared result variable. ParaParser runs first and binds three parameters. Base and exponent are
 * literal numbers or "*name" references to shared BlueFloat variables, and the result must be such
 * a reference. Init and Active read the switch from StateVar, and OnUpdate recomputes on each
 * call, so a bound input changed elsewhere appears in the result on the next update.
 */
using System;
using UnityEngine;

using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
	/// <summary>
	/// 【MATH_POW】 【指数】
	/// 
	/// 开关		| 传入开关
	/// float1	| BlueFloat 底数
	/// float2	| BlueFloat 指数
	/// 计算后	| BlueFloat 求幂后结果
	/// </summary>
	public class Blue_Action_MATH_POW : BlueActionBehaviour 
	{
		/// <summary>
		/// Set only by Init and Active; while false, OnUpdate skips the work and the result keeps
		/// its last value.
		/// </summary>
		private bool _switch = false;
		
		/// <summary>
		/// Private defaults that hold literal values. ParaParser swaps a field for the shared
		/// object when its parameter starts with "*", so reads and writes then go through that
		/// shared variable.
		/// </summary>
		private BlueFloat _blueFloat1 = new BlueFloat();
		private BlueFloat _blueFloat2 = new BlueFloat();
		private BlueFloat _resultFloat = new BlueFloat();
		
		public Blue_Action_MATH_POW() : base()
		{
			AddType(typeof(int));
			AddType(typeof(bool));
		}
		
		/// <summary>
		/// A bool switch is copied as is. An int switch is on for any non-zero value, so 0 is off
		/// and 1 or -1 is on. Any other expression type leaves _switch unchanged.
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

            // Computing here means the result holds a value as soon as Init returns.
            if (_switch)
            {
                OnUpdate();
            }
        }

		/// <summary>
		/// Checks the parameters in order and stops at the first bad one with a logged error and
		/// false; fields bound before that point stay bound.
		/// </summary>
		public override bool ParaParser(string[] para_array)
		{
			if (para_array.Length != 3)
			{
				Debug.LogError("MATH_POW|指数 响应参数个数错误，应该为3个参数！");
				return false;
			}
			
			// The text after the "*" is the variable name, so "*speed" looks up "speed". That
			// variable must already exist and be exactly a BlueFloat.
			if (para_array[0].StartsWith("*"))
			{
				if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
				{
					IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
					
					if ((blue_var.GetType() == typeof(BlueFloat)))
					{ 
						_blueFloat1 = (BlueFloat)blue_var;
					}
					else
					{
						Debug.LogError("MATH_POW|指数  响应传入参数格式错误： "+para_array[0]+"，该BlueVar变量不是Float类型！");
						return false;
					}
				}
				else
				{
					Debug.LogError("MATH_POW|指数  响应传入参数格式错误： "+para_array[0]+"，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
			{
				try
				{
					// Parsed with the current culture's number format; text that does not parse,
					// including an empty string, throws and is reported as a format error.
					this._blueFloat1.Value = float.Parse(para_array[0]);
				}
				catch
				{
					Debug.LogError("MATH_POW|指数  响应传入参数格式错误： "+para_array[0]+"，应为Float变量，请检查参数填写！");
					return false;
				}
			}
			
			if (para_array[1].StartsWith("*"))
			{
				if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
				{
					IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
					
					if ((blue_var.GetType() == typeof(BlueFloat)))
					{
						_blueFloat2 = (BlueFloat)blue_var;
					}
					else
					{
						Debug.LogError("MATH_POW|指数  响应传入参数格式错误： "+para_array[1]+"，该BlueVar变量不是Float类型！");
						return false;
					}
				}
				else
				{
					Debug.LogError("MATH_POW|指数  响应传入参数格式错误： "+para_array[1]+"，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
			{
				try
				{
					this._blueFloat2.Value = float.Parse(para_array[1]);
				}
				catch
				{
					Debug.LogError("MATH_POW|指数  响应传入参数格式错误： "+para_array[1]+"，应为Float变量，请检查参数填写！");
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
						Debug.LogError("MATH_POW|指数  响应传入参数格式错误： "+para_array[2]+"，该BlueVar变量不是Float类型！");
						return false;
					}
				}	
				else
				{
					Debug.LogError("MATH_POW|指数  响应传入参数格式错误： "+para_array[2]+"，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
			{
				// A literal is refused here because it gives no shared variable that other blocks
				// could read the result from.
				Debug.LogError("MATH_POW|指数  响应传入参数格式错误： "+para_array[2]+"，应为*开头的BlueFloat变量，请检查参数填写！");
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Uses the same switch rules as Init but does not compute, so the new state first takes
		/// effect on the next OnUpdate.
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
				// For example, base 2 and exponent 3 write 8, while a negative base with a
				// fractional exponent, such as -8 and 0.5, writes NaN.
				this._resultFloat.Value = Mathf.Pow(_blueFloat1.Value,_blueFloat2.Value);
			}
		}
	}
}
