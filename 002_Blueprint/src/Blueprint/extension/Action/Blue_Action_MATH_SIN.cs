/*
 * Computes the sine of a number on each update while switched on and writes it into a shared
 * variable. ParaParser binds two parameters: the input is a literal or a "*" reference to a
 * BlueFloat, and the result must be a "*" BlueFloat reference. Init and Active set the switch from
 * StateVar, and Init also computes once when the switch is on.
 */
using System;
using UnityEngine;

using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
	/// <summary>
	/// 【MATH_SIN】 【正弦】
	/// 
	/// 开关	| 传入开关
	/// float	| BlueFloat 角度
	/// 计算后	| BlueFloat 计算后结果
	/// </summary>
	public class Blue_Action_MATH_SIN : BlueActionBehaviour 
	{
		/// <summary>
		/// Changed only by Init and Active; while off, the result keeps its last value.
		/// </summary>
		private bool _switch = false;
		
		/// <summary>
		/// Private default for a literal input; a "*" parameter replaces it with the shared
		/// variable.
		/// </summary>
		private BlueFloat _blueFloat = new BlueFloat();
		private BlueFloat _resultFloat = new BlueFloat();
		
		public Blue_Action_MATH_SIN() : base()
		{
			AddType(typeof(int));
			AddType(typeof(bool));
		}
		
		/// <summary>
		/// A bool switch is copied as is; an int switch is on for any non-zero value.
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
		/// Stops at the first bad parameter with a logged error and false.
		/// </summary>
		public override bool ParaParser(string[] para_array)
		{
			if (para_array.Length != 2)
			{
				Debug.LogError("MATH_SIN|正弦 响应参数个数错误，应该为2个参数！");
				return false;
			}
			
			// The name after "*" must already exist as a BlueFloat.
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
						Debug.LogError("MATH_SIN|正弦  响应传入参数格式错误： "+para_array[0]+"，该BlueVar变量不是Float类型！");
						return false;
					}
				}
				else
				{
					Debug.LogError("MATH_SIN|正弦  响应传入参数格式错误： "+para_array[0]+"，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
			{
				try
				{
					// Parsed with the current culture's number format; a failure is reported as a
					// format error.
					this._blueFloat.Value = float.Parse(para_array[0]);
				}
				catch
				{
					Debug.LogError("MATH_SIN|正弦  响应传入参数格式错误： "+para_array[0]+"，应为Float变量，请检查参数填写！");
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
						_resultFloat = (BlueFloat)blue_var;
					}
					else
					{
						Debug.LogError("MATH_SIN|正弦  响应传入参数格式错误： "+para_array[1]+"，该BlueVar变量不是Float类型！");
						return false;
					}
				}	
				else
				{
					Debug.LogError("MATH_SIN|正弦  响应传入参数格式错误： "+para_array[1]+"，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
			{
				// A literal has no shared variable to write to, so it is refused.
				Debug.LogError("MATH_SIN|正弦  响应传入参数格式错误： "+para_array[1]+"，应为以*开头的BlueFloat变量，请检查参数填写！");
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Updates the switch only; the next OnUpdate applies it.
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
				// Mathf.Sin takes radians, so 1.5708 gives about 1, while 90 gives about 0.894,
				// not 1.
				_resultFloat.Value = Mathf.Sin(_blueFloat.Value);
			}
		}
	}
}
