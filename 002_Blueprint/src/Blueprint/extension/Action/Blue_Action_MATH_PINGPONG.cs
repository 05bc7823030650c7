/*
 * Drives a shared float variable back and forth between 0 and a length, using time that
 * accumulates only while the action is switched on. The length is a literal or a "*" float
 * variable. A bool literal decides whether switching on restarts the timer, and the output must be
 * a "*" float variable. Init and Active read the switch from the bool or int state variable. Init
 * always restarts the timer when already on, while Active restarts it only if that bool is true.
 * OnUpdate advances the timer by the frame time and writes the ping-pong value.
 */
using System;
using Blueprint.framework.api;
using UnityEngine;
using Blueprint.framework.impl;
using DG.Tweening;

namespace Blueprint.extension.Action
{
/// <summary>
/// 乒乓
/// </summary>
public class Blue_Action_MATH_PINGPONG :BlueActionBehaviour
{
	private bool _switch;
	private BlueFloat _blueFloat = new BlueFloat();
	/// <summary>
	/// Defaults to true, so the timer restarts on Active unless a parameter sets this to false.
	/// </summary>
	private bool _isClear = true;
	private BlueFloat _resultFloat = new BlueFloat();
	/// <summary>
	/// Seconds accumulated over updates while switched on. This is the time value passed to
	/// PingPong.
	/// </summary>
	private float _time;


	public Blue_Action_MATH_PINGPONG():base()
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
			// Init always starts the cycle from zero when on, whatever _isClear says.
			_time = 0;
			this.OnUpdate();
		}

	}
		
	public override bool ParaParser(string[] para_array)
	{
		if (para_array.Length != 3)
		{
			Debug.LogError("MATH_PINGPONG|乒乓 响应参数个数错误，应该为3个参数！");
			return false;
		}
		//判断并获取响应参数1的值
		if (para_array [0].StartsWith ("*"))
		{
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
					Debug.LogError("MATH_PINGPONG|乒乓  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
					return false;
				}
			}
			else
			{
				Debug.LogError("MATH_PINGPONG|乒乓  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
				return false;
			}
		}
		else
		{
			try
			{
				_blueFloat.Value = float.Parse(para_array[0]);
	    	}catch
			{
				Debug.LogError("MATH_PINGPONG|乒乓  响应传入参数格式错误： " + para_array[0] + "，应为Float变量，请检查参数填写！");
				return false;
			}
    	}
		//判断并获取响应参数2的值
		try{
			// bool.Parse accepts "true" or "false" in any letter case. Anything else fails,
			// including "1" or a "*name" reference, because this slot has no variable form.
			_isClear = bool.Parse(para_array[1]);
		}catch{
			Debug.LogError("MATH_PINGPONG|乒乓  响应传入参数格式错误： " + para_array[1] + "，应为Bool类型，请检查参数填写！");
			return false;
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
					Debug.LogError("MATH_PINGPONG|乒乓  响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Float类型！");
					return false;
				}
			}
			else
			{
				Debug.LogError("MATH_PINGPONG|乒乓  响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
				return false;
			}
		}
		else
		{
			Debug.LogError("MATH_PINGPONG|乒乓  响应传入参数格式错误： " + para_array[2] + "，应为*开头的BlueFloat变量，请检查参数填写！");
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
		//根据参数决定在启动时是否清除之前的计时
		if(_isClear)
		{
			// When _isClear is false, switching off and on again resumes the cycle where it
			// stopped, because _time only grows while the switch is on.
			_time = 0;
		}
	}
	
	public override void	OnUpdate()
	{
		//每次OnUpdate：获取当前值传入 <变量-float>
		if(_switch)
		{
			// Frame time is added before computing, so even the first update after a reset gives a
			// value just above 0.
			_time += Time.deltaTime;
			// The value climbs from 0 to the length and back. With length 2, time 1 gives 1, time
			// 3 gives 1 and time 4 gives 0.
			_resultFloat.Value = Mathf.PingPong(_time,_blueFloat.Value);
		}
	}

}
}
