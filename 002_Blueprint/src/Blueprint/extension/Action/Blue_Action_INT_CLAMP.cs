/*
 * Clamps an integer between a lower and an upper bound and writes it to a named shared result
 * while the state switch is on. The original value and both bounds are each either a '*'-named
 * BlueInt from BlueVarManager or a literal parsed into the action's own BlueInt, and the fourth
 * parameter must name the result. Init and Active set the flag from the state variable. Init also
 * clamps once, and OnUpdate clamps using the values the operands hold at that moment.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System;
/// <summary>
/// 行为： 整数限定
/// 描述：
///  将一个整数限制在一个特定的范围内，起限制最小值和最大值操作作用
/// 传入参数：
/// 1. [int]原始整数
/// 2. [int]限制最小值
/// 3. [int]限制最大值
/// 4. [BlueInt]保存结果
/// </summary>
namespace Blueprint.extension.Action
{
	public class Blue_Action_INT_CLAMP : BlueActionBehaviour
	{
		
		private bool _switch = false;

		/// <summary>
		/// 传入的原始自然数
		/// </summary>
		private BlueInt _oriInt = new BlueInt();
		
		/// <summary>
		/// 传入的限制最小值自然数
		/// </summary>
		private BlueInt _blueInt1 = new BlueInt();
		
		/// <summary>
		/// 传入的限制最大值自然数
		/// </summary>
		private BlueInt _blueInt2 = new BlueInt();
		
		/// <summary>
		/// 保存的结果自然数
		/// </summary>
		private BlueInt _resultInt = new BlueInt();


		
		public Blue_Action_INT_CLAMP ()
		{
			// int and bool are the only state types that Init and Active convert into _switch.
			AddType (typeof(int));
			AddType (typeof(bool));
		}
		
		public override void Init (StateVariable state_variable)
		{
			if (StateVar.ExpType == typeof(bool)) {
				_switch = (bool)StateVar.GetValue ();
			} else if (StateVar.ExpType == typeof(int)) {
				// For an int state, only 0 means off.
				int switches = (int)StateVar.GetValue ();
				if (switches == 0) {
					_switch = false;
				} else {
					_switch = true;
				}
			}
			// Clamps at once when switched on instead of waiting for an update.
			if (_switch) {
				OnUpdate ();
			}
		}
		
		//传入参数处理方法
		public override bool ParaParser (string[] para_array)
		{
			// Exactly four entries are required, in this order: value, minimum, maximum, result.
			if (para_array.Length != 4) {
				Debug.LogError ("INT_CLAMP|整数限定 响应参数个数错误，应该为3个参数！");
				return false;
			}
			
			//第一个自然数
			if (para_array[0].StartsWith ("*")) {
				// A named operand is shared by reference, so a bound that others change moves the
				// clamp range on the next update.
				if (BlueVarManager.IsCreated (para_array[0].Substring (1))) {
					IBlueVar var = BlueVarManager.GetBlueVar (para_array[0].Substring (1));
					if (var.GetType () == typeof(BlueInt)) {
						_oriInt = (BlueInt)var;
					} else {
						Debug.LogError ("INT_CLAMP|整数限定  响应传入参数格式错误： " + para_array [0] + "，该BlueVar变量不是Int类型！");
						return false;
					}
				} else {
					Debug.LogError ("INT_CLAMP|整数限定  响应传入参数格式错误： " + para_array [0] + "，系统中没有该BlueVar变量！");
					return false;
				}
			} else {
				try {
					_oriInt.Value = int.Parse (para_array [0]);
				} catch {
					Debug.LogError ("INT_CLAMP|整数限定  响应传入参数格式错误： " + para_array [0] + "，应为Int变量，请检查参数填写！");
					return false;
				}
			}
			
			//第二个自然数
			if (para_array[1].StartsWith ("*")) {
				if (BlueVarManager.IsCreated (para_array[1].Substring (1))) {
					IBlueVar var = BlueVarManager.GetBlueVar (para_array[1].Substring (1));
					if (var.GetType () == typeof(BlueInt)) {
						_blueInt1 = (BlueInt)var;
					} else {
						Debug.LogError ("INT_CLAMP|整数限定  响应传入参数格式错误： " + para_array [1] + "，该BlueVar变量不是Int类型！");
						return false;
					}
				} else {
					Debug.LogError ("INT_CLAMP|整数限定  响应传入参数格式错误： " + para_array [1] + "，系统中没有该BlueVar变量！");
					return false;
				}
			} else {
				try {
					_blueInt1.Value = int.Parse (para_array [1]);
				} catch {
					Debug.LogError ("INT_CLAMP|整数限定  响应传入参数格式错误： " + para_array [1] + "，应为Int变量，请检查参数填写！");
					return false;
				}
			}
			
			//第三个自然数
			if (para_array[2].StartsWith ("*")) {
				if (BlueVarManager.IsCreated (para_array[2].Substring (1))) {
					IBlueVar var = BlueVarManager.GetBlueVar (para_array[2].Substring (1));
					if (var.GetType () == typeof(BlueInt)) {
						_blueInt2 = (BlueInt)var;
					} else {
						Debug.LogError ("INT_CLAMP|整数限定  响应传入参数格式错误： " + para_array [2] + "，该BlueVar变量不是Int类型！");
						return false;
					}
				} else {
					Debug.LogError ("INT_CLAMP|整数限定  响应传入参数格式错误： " + para_array [2] + "，系统中没有该BlueVar变量！");
					return false;
				}
			} else {
				// A literal bound is fixed at parse time, and text that is not an int, such as
				// "ten", fails the parse.
				try {
					_blueInt2.Value = int.Parse (para_array [2]);
				} catch {
					Debug.LogError ("INT_CLAMP|整数限定  响应传入参数格式错误： " + para_array [2] + "，应为Int变量，请检查参数填写！");
					return false;
				}
			}
			
			//第四个的结果整数
			if (para_array[3].StartsWith ("*")) {
				if (BlueVarManager.IsCreated (para_array[3].Substring (1))) {
					IBlueVar var = BlueVarManager.GetBlueVar (para_array[3].Substring (1));
					if (var.GetType () == typeof(BlueInt)) {
						_resultInt = (BlueInt)var;
					} else {
						Debug.LogError ("INT_CLAMP|整数限定  响应传入参数格式错误： " + para_array [3] + "，该BlueVar变量不是Float类型！");
						return false;
					}
				} else {
					Debug.LogError ("INT_CLAMP|整数限定  响应传入参数格式错误： " + para_array [3] + "，系统中没有该BlueVar变量！");
					return false;
				}
			} else {
				// The result must be a named BlueInt, never a literal.
				Debug.LogError ("INT_CLAMP|整数限定  响应传入参数格式错误： " + para_array [3] + "，应为*开头的BlueInt变量，请检查参数填写！");
				return false;
			}
			return true;
		}
		
		public override void Active ()
		{
			// Only refreshes the flag; the next OnUpdate applies it.
			if (StateVar.ExpType == typeof(bool)) {
				_switch = (bool)StateVar.GetValue ();
			} else if (StateVar.ExpType == typeof(int)) {
				int switches = (int)StateVar.GetValue ();
				if (switches == 0) {
					_switch = false;
				} else {
					_switch = true;
				}
			}
		}

		public override void OnUpdate ()
		{
			if (_switch) {
				// Mathf.Clamp returns the minimum when the value is below it and the maximum when
				// the value is above it. With bounds 0 and 10, 15 gives 10, -3 gives 0 and 7 stays
				// 7.
				_resultInt.Value = Mathf.Clamp (_oriInt.Value, _blueInt1.Value, _blueInt2.Value);
			}
		}
	}
}
