/*
 * Computes the natural log of a float and writes it to a shared float variable on each update
 * while the action is on. The float comes from a literal or a shared variable. ParaParser binds
 * the input and the output. Init and Active derive the switch from the bool or int state variable,
 * with any nonzero int counting as on. OnUpdate reads the input anew each time, so a bound shared
 * variable is tracked as it changes.
 */
using System;
using Blueprint.framework.api;
using UnityEngine;
using Blueprint.framework.impl;
using DG.Tweening;

namespace Blueprint.extension.Action
{
/// <summary>
/// 自然对数
/// </summary>
public class Blue_Action_MATH_LN :BlueActionBehaviour
{
	private bool _switch;
	private BlueFloat _blueFloat = new BlueFloat();
	/// <summary>
	/// This is a placeholder until ParaParser replaces it with the shared variable named by the
	/// second parameter. Writes to it before then reach no one else.
	/// </summary>
	private BlueFloat _resultFloat = new BlueFloat();


	public Blue_Action_MATH_LN():base()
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
			// Writes a result at once when the switch is already on, so the output holds a value
			// before the first regular update.
			this.OnUpdate();
		}

	}
		
	public override bool ParaParser(string[] para_array)
	{
		if (para_array.Length != 2)
		{
			Debug.LogError("MATH_LN|自然对数 响应参数个数错误，应该为2个参数！");
			return false;
		}
		//判断并获取响应参数1的值
		if (para_array [0].StartsWith ("*"))
		{
			// The key is the parameter without its leading "*", and it must already exist in
			// BlueVarManager.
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
					Debug.LogError("MATH_LN|自然对数  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
					return false;
				}
			}
			else
			{
				Debug.LogError("MATH_LN|自然对数  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
				return false;
			}
		}
		else
		{
			try
			{
				// A literal value is kept in the action's own BlueFloat and never changes
				// afterwards.
				_blueFloat.Value = float.Parse(para_array[0]);
			}catch
			{
				Debug.LogError("MATH_LN|自然对数  响应传入参数格式错误： " + para_array[0] + "，应为Float变量，请检查参数填写！");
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
					Debug.LogError("MATH_LN|自然对数  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
					return false;
				}
			}
			else
			{
				Debug.LogError("MATH_LN|自然对数  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
				return false;
			}
		}
		else
		{
			// Only a "*" reference is accepted here, because the result has to land in a variable
			// that other nodes can read.
			Debug.LogError("MATH_LN|自然对数  响应传入参数格式错误： " + para_array[1] + "，应为以*开头的BlueFloat变量，请检查参数填写！");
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
			// Input 1 gives 0, and about 2.718 gives about 1. Input 0 gives negative infinity and
			// a negative input gives NaN, and both are written to the result as they are.
			_resultFloat.Value = Mathf.Log(_blueFloat.Value);
		}
	}

}
}
