/*
 * Computes the base-10 log of a float and writes it to a shared float variable each update while
 * the action is switched on. The float is a literal or a "*" reference to an existing float
 * variable, and the output must be a reference. ParaParser binds them. Init and Active turn the
 * bool or int state variable into the switch, with any nonzero int counting as on. Init computes
 * once at once when already on, and OnUpdate keeps the output current with the input.
 */
using System;
using Blueprint.framework.api;
using UnityEngine;
using Blueprint.framework.impl;
using DG.Tweening;

namespace Blueprint.extension.Action
{
/// <summary>
/// 常用对数
/// </summary>
public class Blue_Action_MATH_LOG10 :BlueActionBehaviour
{
	private bool _switch;
	private BlueFloat _blueFloat = new BlueFloat();
	private BlueFloat _resultFloat = new BlueFloat();


	/// <summary>
	/// Lists int and bool as the state variable types that Init and Active know how to read.
	/// </summary>
	public Blue_Action_MATH_LOG10():base()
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
		// Exactly two parameters are expected: the input value, then the result variable.
		if (para_array.Length != 2)
		{
			Debug.LogError("MATH_LOG10|常用对数 响应参数个数错误，应该为2个参数！");
			return false;
		}
		//判断并获取响应参数1的值
		if (para_array [0].StartsWith ("*"))
		{
			// The leading "*" marks a shared variable name, and the rest is the lookup key.
			string key = para_array[0].Substring(1);
			if (BlueVarManager.IsCreated(key))
			{
				IBlueVar relObject = BlueVarManager.GetBlueVar(key);
				if (relObject.GetType() == typeof(BlueFloat))
				{ 
					_blueFloat = (BlueFloat)relObject;
				}
				else
				{
					Debug.LogError("MATH_LOG10|常用对数  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
					return false;
				}
			}
			else
			{
				Debug.LogError("MATH_LOG10|常用对数  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
				return false;
			}
		}
		else
		{
			try
			{
				// The literal is kept in the action's own BlueFloat, so the result is the same
				// every update.
				_blueFloat.Value = float.Parse(para_array[0]);
			}catch
			{
				Debug.LogError("MATH_LOG10|常用对数  响应传入参数格式错误： " + para_array[0] + "，应为Float变量，请检查参数填写！");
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
					_resultFloat = (BlueFloat)relObject;
				}
				else
				{
					Debug.LogError("MATH_LOG10|常用对数  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
					return false;
				}
			}
			else
			{
				Debug.LogError("MATH_LOG10|常用对数  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
				return false;
			}
		}
		else
		{
			// The output must be a "*" reference, because writing to a literal would reach no one.
			Debug.LogError("MATH_LOG10|常用对数  响应传入参数格式错误： " + para_array[1] + "，应为以*开头的BlueFloat变量，请检查参数填写！");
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
			// The base-10 log is computed with the general two-argument log. For example, 100
			// gives 2 and 0.01 gives -2. Input 0 gives negative infinity and a negative input
			// gives NaN.
			_resultFloat.Value = Mathf.Log(_blueFloat.Value,10);
		}
	}

}
}
