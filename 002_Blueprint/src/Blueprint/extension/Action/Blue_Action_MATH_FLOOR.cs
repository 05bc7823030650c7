/*
 * Turns a float into its floor and writes the result as an int to a shared int variable on every
 * update while the action is switched on. The float comes from either a literal or a shared
 * variable. ParaParser binds the input and the output variable. Init and Active turn the state
 * variable into the on/off switch: a bool is used as it is, and any nonzero int means on. OnUpdate
 * does the calculation. A "*" input binds the shared object itself, so later changes to that
 * variable are seen on each update.
 */
using System;
using Blueprint.framework.api;
using UnityEngine;
using Blueprint.framework.impl;
using DG.Tweening;

namespace Blueprint.extension.Action
{
/// <summary>
/// 地板值
/// </summary>
public class Blue_Action_MATH_FLOOR :BlueActionBehaviour
{
	/// <summary>
	/// Only OnUpdate reads this. If the state variable is neither bool nor int, Init and Active
	/// leave it as it was.
	/// </summary>
	private bool _switch;
	private BlueFloat _blueFloat = new BlueFloat();
	private BlueInt _resultInt = new BlueInt();


	public Blue_Action_MATH_FLOOR():base()
	{
		// Lists int and bool, the two state variable types that Init and Active know how to turn
		// into the switch.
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
		if (para_array.Length != 2)
		{
			Debug.LogError("MATH_FLOOR|地板值 响应参数个数错误，应该为2个参数！");
			return false;
		}
		//判断并获取响应参数1的值
		if (para_array [0].StartsWith ("*"))
		{
			// The key is everything after the leading "*", so "*speed" looks up "speed".
			string key = para_array[0].Substring(1);
			if (BlueVarManager.IsCreated(key))
			{
				IBlueVar relObject = BlueVarManager.GetBlueVar(key);
				// This is an exact type match, so a variable of any other type, even a subclass,
				// is rejected.
				if (relObject.GetType() == typeof(BlueFloat))
				{ 
					_blueFloat = (BlueFloat)relObject;
				}
				else
				{
					Debug.LogError("MATH_FLOOR|地板值  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
					return false;
				}
			}
			else
			{
				Debug.LogError("MATH_FLOOR|地板值  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
				return false;
			}
		}
		else
		{
			try
			{
				// A literal is stored in this action's own BlueFloat, so the input stays fixed
				// instead of following a shared variable.
				_blueFloat.Value = float.Parse(para_array[0]);
			}catch
			{
				Debug.LogError("MATH_FLOOR|地板值  响应传入参数格式错误： " + para_array[0] + "，应为Float变量，请检查参数填写！");
				return false;
			}
		}
		//判断并获取响应参数2的值
		if (para_array [1].StartsWith ("*")) {
			string key = para_array [1].Substring (1);
			if (BlueVarManager.IsCreated (key)) {
				IBlueVar relObject = BlueVarManager.GetBlueVar (key);
				if (relObject.GetType () == typeof(BlueInt)) { 
					_resultInt = (BlueInt)relObject;
				} else {
					Debug.LogError ("MATH_FLOOR|地板值  响应传入参数格式错误： " + para_array [1] + "，该BlueVar变量不是Int类型！");
					return false;
				}
			} else {
				Debug.LogError ("MATH_FLOOR|地板值  响应传入参数格式错误： " + para_array [1] + "，系统中没有该BlueVar变量！");
				return false;
			}
		} else {
			// The result must name an existing variable, because a literal gives OnUpdate nowhere
			// to write.
			Debug.LogError ("MATH_FLOOR|地板值  响应传入参数格式错误： " + para_array [1] + "，应为以*开头的BlueInt变量，请检查参数填写！");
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
		//每次OnUpdate：获取当前值传入 <变量-int>
		if(_switch)
		{
			// Floor rounds toward negative infinity before the cast. For example, 2.7 gives 2 and
			// -2.5 gives -3, while a plain int cast of -2.5 would give -2.
			_resultInt.Value = (int)Mathf.Floor(_blueFloat.Value);
		}
	}

}
}
