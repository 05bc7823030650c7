/*
 * Produces a repeating timer value. While switched on, each OnUpdate adds the frame's
 * Time.deltaTime to a private clock and writes that clock, wrapped into the range from 0 up to the
 * length, into a shared result. ParaParser binds the length (a literal or a "*" reference), a
 * reset flag and the result reference. Init and Active set the switch, and the flag decides
 * whether each Active call restarts the clock.
 */
using System;
using UnityEngine;

using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
	/// <summary>
	/// 【MATH_REPEAT】 【取模重复】
	/// 
	/// 开关		| 传入开关
	/// float		| BlueFloat 长度
	/// bool		| BlueBool  是否重置
	/// 计算后		| BlueFloat 重复后的值
	/// </summary>
	public class Blue_Action_MATH_REPEAT : BlueActionBehaviour 
	{
		private bool _switch = false;
		/// <summary>
		/// Seconds counted while on. It stops growing while the switch is off and keeps its value
		/// unless Init or Active resets it.
		/// </summary>
		private float _time = 0f;
		
		private BlueFloat _blueFloat = new BlueFloat();
		/// <summary>
		/// Holds the second parameter after a successful parse and decides whether Active zeroes
		/// _time.
		/// </summary>
		private bool _isClear = true;
		private BlueFloat _resultFloat = new BlueFloat();
		
		public Blue_Action_MATH_REPEAT() : base()
		{
			AddType(typeof(int));
			AddType(typeof(bool));
		}
		
		public override void Init(StateVariable state_variable)
		{
			// A bool switch is copied as is; an int switch is on for any non-zero value.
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
			
			// Starting in the on state restarts the clock at 0, and the update that follows
			// already adds one deltaTime.
			if (_switch)
            {
				_time = 0f;
                OnUpdate();
            }
        }

		public override bool ParaParser(string[] para_array)
		{
			if (para_array.Length != 3)
			{
				Debug.LogError("MATH_REPEAT|取模重复 响应参数个数错误，应该为3个参数！");
				return false;
			}
			
			if (para_array[0].StartsWith("*"))
			{
				if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
				{
					IBlueVar blue_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
					
					if ((blue_var.GetType() == typeof(BlueFloat)))
					{
						this._blueFloat = (BlueFloat)blue_var;
						// The bound variable's current value is checked once, here, at parse time.
						if (_blueFloat.Value < 0f)
						{
							Debug.LogError("MATH_REPEAT|取模重复  响应传入参数格式错误： "+para_array[0]+"，该BlueVar变量的值不能为负数！");
							return false;
						}
					}
					else
					{
						Debug.LogError("MATH_REPEAT|取模重复  响应传入参数格式错误： "+para_array[0]+"，该BlueVar变量不是Float类型！");
						return false;
					}
				}
				else
				{
					Debug.LogError("MATH_REPEAT|取模重复  响应传入参数格式错误： "+para_array[0]+"，系统中没有该BlueVar变量！");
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
					Debug.LogError("MATH_REPEAT|取模重复  响应传入参数格式错误： "+para_array[0]+"，应为Float变量，请检查参数填写！");
					return false;
				}
			}
			
			try
			{
				// bool.Parse accepts "true" or "false" in any letter case. Anything else,
				// including a "*" reference, fails.
				this._isClear = bool.Parse(para_array[1]);
			}
			catch
			{
				Debug.LogError("MATH_REPEAT|取模重复  响应传入参数格式错误： "+para_array[1]+"，应为Bool类型，请检查参数填写！");
				return false;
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
						Debug.LogError("MATH_REPEAT|取模重复  响应传入参数格式错误： "+para_array[2]+"，该BlueVar变量不是Float类型！");
						return false;
					}
				}	
				else
				{
					Debug.LogError("MATH_REPEAT|取模重复  响应传入参数格式错误： "+para_array[2]+"，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
			{
				Debug.LogError("MATH_REPEAT|取模重复  响应传入参数格式错误： "+para_array[2]+"，应为*开头的BlueFloat变量，请检查参数填写！");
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
			
			// With the flag on, every Active call restarts the clock, whether the switch went on
			// or off. With it off, the wrap resumes from the kept time.
			if (_isClear)
			{
				_time = 0f;
			}
		}

		public override void OnUpdate()
		{
			if (_switch)
			{
				_time += Time.deltaTime;
				// For example, length 2 and 5.5 accumulated seconds give 1.5. The output climbs to
				// just under 2, drops to 0 and climbs again.
				this._resultFloat.Value = Mathf.Repeat(_time,_blueFloat.Value);
			}
		}
	}
}
