/*
 * Samples two-dimensional Perlin noise at a point given by two floats and writes the sample to a
 * shared float variable each update while the action is on. Each coordinate is a literal or a "*"
 * reference to an existing float variable, and the output must be a reference. ParaParser binds
 * all three. Init and Active set the switch from the bool or int state variable, with any nonzero
 * int counting as on. Init samples once at once when already on. Because the noise depends only on
 * the coordinates, the output changes only when a bound coordinate variable changes.
 */
using System;
using Blueprint.framework.api;
using UnityEngine;
using Blueprint.framework.impl;
using DG.Tweening;

namespace Blueprint.extension.Action
{
/// <summary>
/// 柏林噪声
/// </summary>
public class Blue_Action_MATH_PERLIN_NOISE :BlueActionBehaviour
{
	private bool _switch;
	/// <summary>
	/// The x coordinate of the sample point.
	/// </summary>
	private BlueFloat _blueFloat1 = new BlueFloat();
	/// <summary>
	/// The y coordinate of the sample point.
	/// </summary>
	private BlueFloat _blueFloat2 = new BlueFloat();
	private BlueFloat _resultFloat = new BlueFloat();


	public Blue_Action_MATH_PERLIN_NOISE():base()
	{
		AddType(typeof(int));
		AddType(typeof(bool));
	}
	
	public override void Init(StateVariable state_variable)
	{
		//如果是bool型的状态变量
		if (base.StateVar.ExpType == typeof(bool))
		{
			_switch = (bool)base.StateVar.GetValue();
		}//如果是int型的状态变量
		else if (base.StateVar.ExpType == typeof(int))
		{
			int stateValue = (int)base.StateVar.GetValue();
			if (stateValue == 0)
			{
				_switch = false;
			}
			else
			{
				_switch = true;
			}
		}

		//如果开关已经打开，立即更新目标值
		if (_switch)
		{
			this.OnUpdate();
		}

	}
		
	public override bool ParaParser(string[] para_array)
	{
		// Exactly three parameters are expected, in this order: x, y, result variable.
		if (para_array.Length != 3)
		{
			Debug.LogError("MATH_PERLIN_NOISE|柏林噪声 响应参数个数错误，应该为3个参数！");
			return false;
		}
		//判断并获取响应参数1的值
		if (para_array [0].StartsWith ("*"))
		{
			string key = para_array[0].Substring(1);
			if (BlueVarManager.IsCreated(key))
			{
				IBlueVar relObject = BlueVarManager.GetBlueVar(key);
				// Only an exact BlueFloat is accepted, so an int variable cannot serve as a
				// coordinate.
				if (relObject.GetType() == typeof(BlueFloat))
				{ 
					_blueFloat1 = (BlueFloat)relObject;
				}
				else
				{
					Debug.LogError("MATH_PERLIN_NOISE|柏林噪声  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
					return false;
				}
			}
			else
			{
				Debug.LogError("MATH_PERLIN_NOISE|柏林噪声  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
				return false;
			}
		}
		else
		{
			try
			{
				// A literal coordinate is stored in the action's own BlueFloat and stays fixed.
				_blueFloat1.Value = float.Parse(para_array[0]);
			}catch
			{
				Debug.LogError("MATH_PERLIN_NOISE|柏林噪声  响应传入参数格式错误： " + para_array[0] + "，应为Float变量，请检查参数填写！");
				return false;
			}
		}
		//判断并获取响应参数2的值
		if (para_array [1].StartsWith ("*"))
		{
			string key = para_array[1].Substring(1);
			if (BlueVarManager.IsCreated(key))
			{
				IBlueVar relObject = BlueVarManager.GetBlueVar(key);
				if (relObject.GetType() == typeof(BlueFloat))
				{ 
					_blueFloat2 = (BlueFloat)relObject;
				}
				else
				{
					Debug.LogError("MATH_PERLIN_NOISE|柏林噪声  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
					return false;
				}
			}
			else
			{
				Debug.LogError("MATH_PERLIN_NOISE|柏林噪声  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
				return false;
			}
		}
		else
		{
			try
			{
				// The second literal is stored the same way. With both coordinates literal, every
				// update writes the same value.
				_blueFloat2.Value = float.Parse(para_array[1]);
			}catch
			{
				Debug.LogError("MATH_PERLIN_NOISE|柏林噪声  响应传入参数格式错误： " + para_array[1] + "，应为Float变量，请检查参数填写！");
				return false;
			}
		}
		//判断并获取响应参数3的值
		if (para_array [2].StartsWith ("*"))
		{
			string key = para_array[2].Substring(1);
			if (BlueVarManager.IsCreated(key))
			{
				IBlueVar relObject = BlueVarManager.GetBlueVar(key);
				if (relObject.GetType() == typeof(BlueFloat))
				{ 
					_resultFloat = (BlueFloat)relObject;
				}
				else
				{
					Debug.LogError("MATH_PERLIN_NOISE|柏林噪声  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Float类型！");
					return false;
				}
			}
			else
			{
				Debug.LogError("MATH_PERLIN_NOISE|柏林噪声  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
				return false;
			}
		}
		else
		{
			// There is no literal form for the output, because the sample must go into a variable
			// others read.
			Debug.LogError("MATH_PERLIN_NOISE|柏林噪声  响应传入参数格式错误： " + para_array[2] + "，应为*开头的BlueFloat变量，请检查参数填写！");
			return false;
		}
		return true;
	}
		
	public override void	Active()
	{
		//如果是bool型的状态变量
		if (base.StateVar.ExpType == typeof(bool))
		{
			_switch = (bool)base.StateVar.GetValue();
		}//如果拾int型的状态变量
		else if (base.StateVar.ExpType == typeof(int))
		{
			int stateValue = (int)base.StateVar.GetValue();
			if (stateValue == 0)
			{
				_switch = false;
			}
			else
			{
				_switch = true;
			}
		}
	}
	
	public override void	OnUpdate()
	{
		//每次OnUpdate：获取当前值传入 <变量-float>
		if(_switch)
		{
			// Nearby coordinates give nearby values, and the same pair always gives the same
			// value. Results lie roughly between 0 and 1. To animate the output, bind a coordinate
			// to a variable that changes, such as a time-driven one.
			_resultFloat.Value = Mathf.PerlinNoise(_blueFloat1.Value,_blueFloat2.Value);
		}
	}

}
}
