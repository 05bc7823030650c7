/*
 * Divides one integer by another and stores the whole-number quotient in a named shared result
 * while the state switch is on. Each operand is a '*'-named BlueInt from BlueVarManager or a
 * literal parsed into the action's own BlueInt, and the result must be named. A zero divisor is
 * refused both when parsing and before each division, because a shared divisor can change after it
 * is bound. Init and Active set the flag, and Init also divides once.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System;
/// <summary>
/// 行为： 整数除法
/// 描述：对两个整数的值进行除法操作
/// 传入参数：
/// 1. [int]第一个整数
/// 2. [int]第二个整数
/// 3. [BlueInt]保存整点结果（保留整数结果）
/// </summary>
namespace Blueprint.extension.Action
{
	public class Blue_Action_INT_DIVIDE : BlueActionBehaviour
	{
		
		private bool _switch = false;

		/// <summary>
		/// 传入的第一个整点数
		/// </summary>
		private BlueInt _blueInt  = new BlueInt();
		
		/// <summary>
		/// 传入的第二个整点数
		/// </summary>
		private BlueInt _blueInt2 = new BlueInt();
		
		/// <summary>
		/// 保存的结果整点数
		/// </summary>
		private BlueInt _resultInt = new BlueInt();


		
		public Blue_Action_INT_DIVIDE ()
		{
			// Registers the two state types the switch logic accepts.
			AddType (typeof(int));
			AddType (typeof(bool));
		}
		
		public override void Init (StateVariable state_variable)
		{
			if (StateVar.ExpType == typeof(bool)) {
				_switch = (bool)StateVar.GetValue ();
			} else if (StateVar.ExpType == typeof(int)) {
				// A nonzero int means on, and zero means off.
				int switches = (int)StateVar.GetValue ();
				if (switches == 0) {
					_switch = false;
				} else {
					_switch = true;
				}
			}
			// Performs the division immediately when switched on.
			if (_switch) {
				OnUpdate ();
			}
		}
		
		//传入参数处理方法
		public override bool ParaParser (string[] para_array)
		{
			if (para_array.Length != 3) {
				Debug.LogError ("INT_DIVIDE|整数除法 响应参数个数错误，应该为3个参数！");
				return false;
			}
			
			//第一个整点数
			if (para_array[0].StartsWith ("*")) {
				if (BlueVarManager.IsCreated (para_array[0].Substring (1))) {
					IBlueVar var = BlueVarManager.GetBlueVar (para_array[0].Substring (1));
					if (var.GetType () == typeof(BlueInt)) {
						_blueInt = (BlueInt)var;
					} else {
						Debug.LogError ("INT_DIVIDE|整数除法  响应传入参数格式错误： " + para_array [0] + "，该BlueVar变量不是Int类型！");
						return false;
					}
				} else {
					Debug.LogError ("INT_DIVIDE|整数除法  响应传入参数格式错误： " + para_array [0] + "，系统中没有该BlueVar变量！");
					return false;
				}
			} else {
				try {
					_blueInt.Value = int.Parse (para_array [0]);
				} catch {
					Debug.LogError ("INT_DIVIDE|整数除法  响应传入参数格式错误： " + para_array [0] + "，应为Int变量，请检查参数填写！");
					return false;
				}
			}
			
			//第二个整点数
			if (para_array[1].StartsWith ("*")) {
				if (BlueVarManager.IsCreated (para_array[1].Substring (1))) {
					IBlueVar var = BlueVarManager.GetBlueVar (para_array[1].Substring (1));
					if (var.GetType () == typeof(BlueInt)) {
						_blueInt2 = (BlueInt)var;
						// This only checks the value at bind time; the variable may still become 0
						// later, which OnUpdate catches.
						if (_blueInt2.Value == 0) {
							Debug.LogError ("INT_DIVIDE|整数除法  响应传入参数格式错误： " + para_array [1] + "，被除数不能为0，该BlueVar变量的值为0，请检查！");
							return false;
						}
					} else {
						Debug.LogError ("INT_DIVIDE|整数除法  响应传入参数格式错误： " + para_array [1] + "，该BlueVar变量不是Int类型！");
						return false;
					}
				} else {
					Debug.LogError ("INT_DIVIDE|整数除法  响应传入参数格式错误： " + para_array [1] + "，系统中没有该BlueVar变量！");
					return false;
				}
			} else {
				try {
					_blueInt2.Value = int.Parse (para_array [1]);
					// This return false sits inside the try and leaves normally, so only parse
					// failures reach the catch.
					if (_blueInt2.Value == 0) {
						Debug.LogError ("INT_DIVIDE|整数除法  响应传入参数格式错误： " + para_array [1] + "，被除数不能为0，该变量的值为0，请检查！");
						return false;
					}
				} catch {
					Debug.LogError ("INT_DIVIDE|整数除法  响应传入参数格式错误： " + para_array [1] + "，应为Int变量，请检查参数填写！");
					return false;
				}
			}
			
			//第三个的结果整点数
			if (para_array[2].StartsWith ("*")) {
				if (BlueVarManager.IsCreated (para_array[2].Substring (1))) {
					IBlueVar var = BlueVarManager.GetBlueVar (para_array[2].Substring (1));
					if (var.GetType () == typeof(BlueInt)) {
						_resultInt = (BlueInt)var;
					} else {
						Debug.LogError ("INT_DIVIDE|整数除法  响应传入参数格式错误： " + para_array [2] + "，该BlueVar变量不是Int类型！");
						return false;
					}
				} else {
					Debug.LogError ("INT_DIVIDE|整数除法  响应传入参数格式错误： " + para_array [2] + "，系统中没有该BlueVar变量！");
					return false;
				}
			} else {
				// The quotient needs a named target, so a literal here is rejected.
				Debug.LogError ("INT_DIVIDE|整数除法  响应传入参数格式错误： " + para_array [2] + "，应为*开头的BlueInt变量，请检查参数填写！");
				return false;
			}
			return true;
		}
		
		public override void Active ()
		{
			// Refreshes the flag only; no division happens here.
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
				// Guards against a shared divisor set to 0 after parsing. The call logs the
				// problem and keeps the previous result instead of throwing.
				if (_blueInt2.Value == 0) {
					Debug.LogError ("INT_DIVIDE|整数除法，被除数不能为0，请检查！");
					return;
				}
				//整点除法
				_resultInt.Value = _blueInt.Value / _blueInt2.Value;
			}
		}


	}
}
