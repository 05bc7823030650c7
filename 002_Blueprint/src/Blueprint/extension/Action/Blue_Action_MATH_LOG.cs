/*
 * Computes the log of one float in the base given by a second float and writes it to a shared
 * float variable each update while the action is on. Each input is either a literal or a "*"
 * reference to an existing float variable, and the output must be such a reference. ParaParser
 * binds all three. Init and Active set the switch from the bool or int state variable, with any
 * nonzero int counting as on. Init also computes once at once if the switch is already on.
 * OnUpdate repeats the calculation, so changes to bound inputs appear on the next update.
 */
using System;
using Blueprint.framework.api;
using UnityEngine;
using Blueprint.framework.impl;
using DG.Tweening;

namespace Blueprint.extension.Action
{
/// <summary>
/// 普通对数
/// </summary>
public class Blue_Action_MATH_LOG :BlueActionBehaviour
{
	private bool _switch;
	/// <summary>
	/// The value whose log is taken, which is the first argument to Mathf.Log.
	/// </summary>
	private BlueFloat _blueFloat1 = new BlueFloat();
	/// <summary>
	/// The base, which is the second argument to Mathf.Log.
	/// </summary>
	private BlueFloat _blueFloat2 = new BlueFloat();
	private BlueFloat _resultFloat = new BlueFloat();


	public Blue_Action_MATH_LOG():base()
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
		// Exactly three parameters are expected, in this order: value, base, result variable.
		if (para_array.Length != 3)
		{
			Debug.LogError("MATH_LOG|普通对数 响应参数个数错误，应该为3个参数！");
			return false;
		}
		//判断并获取响应参数1的值
		if (para_array [0].StartsWith ("*"))
		{
			string key = para_array[0].Substring(1);
			if (BlueVarManager.IsCreated(key))
			{
				IBlueVar relObject = BlueVarManager.GetBlueVar(key);
				// This is an exact type check, so only a BlueFloat is accepted, not an int
				// variable.
				if (relObject.GetType() == typeof(BlueFloat))
				{ 
					_blueFloat1 = (BlueFloat)relObject;
				}
				else
				{
					Debug.LogError("MATH_LOG|普通对数  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
					return false;
				}
			}
			else
			{
				Debug.LogError("MATH_LOG|普通对数  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
				return false;
			}
		}
		else
		{
			try
			{
				// A literal value goes into the action's own BlueFloat, so this input stays fixed
				// after parsing.
				_blueFloat1.Value = float.Parse(para_array[0]);
			}catch
			{
				Debug.LogError("MATH_LOG|普通对数  响应传入参数格式错误： " + para_array[0] + "，应为Float变量，请检查参数填写！");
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
					Debug.LogError("MATH_LOG|普通对数  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
					return false;
				}
			}
			else
			{
				Debug.LogError("MATH_LOG|普通对数  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
				return false;
			}
		}
		else
		{
			try
			{
				// The literal base is stored the same way, so a fixed base such as 2 needs no
				// shared variable.
				_blueFloat2.Value = float.Parse(para_array[1]);
			}catch
			{
				Debug.LogError("MATH_LOG|普通对数  响应传入参数格式错误： " + para_array[1] + "，应为Float变量，请检查参数填写！");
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
					Debug.LogError("MATH_LOG|普通对数  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Float类型！");
					return false;
				}
			}
			else
			{
				Debug.LogError("MATH_LOG|普通对数  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
				return false;
			}
		}
		else
		{
			// The result slot has no literal form, because the output must be a variable that
			// others can read.
			Debug.LogError("MATH_LOG|普通对数  响应传入参数格式错误： " + para_array[2] + "，应为*开头的BlueFloat变量，请检查参数填写！");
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
			// For example, value 8 with base 2 gives 3, and value 100 with base 10 gives 2. A base
			// of 1 or a non-positive value or base gives no finite number, and that is written
			// through unchecked.
			_resultFloat.Value = Mathf.Log(_blueFloat1.Value,_blueFloat2.Value);
		}
	}

}
}
