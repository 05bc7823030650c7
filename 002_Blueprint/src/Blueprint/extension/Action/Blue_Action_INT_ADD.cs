/*
 * Adds two integers into a named shared result whenever the state switch is on. ParaParser binds
 * each operand either to a named BlueInt from BlueVarManager (a '*' prefix) or to a literal parsed
 * into the action's own BlueInt, and the result must be named. Init and Active turn the state
 * variable into the on/off flag. Init also computes once, and OnUpdate recomputes from the
 * operands' current values.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System;
/// <summary>
/// 行为： 整点加法
/// 描述：对两个整数的值进行求和
/// 传入参数：
/// 1. [int]第一个整数
/// 2. [int]第二个整数
/// 3. [BlueInt]保存整点结果
/// </summary>
namespace Blueprint.extension.Action
{
	public class Blue_Action_INT_ADD : BlueActionBehaviour
	{
		

		/// <summary>
		/// On/off flag taken from the state variable; OnUpdate writes nothing while it is false.
		/// </summary>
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


		
		public Blue_Action_INT_ADD ()
		{
			AddType (typeof(int));
			AddType (typeof(bool));
		}
		
		public override void Init (StateVariable state_variable)
		{
			// A bool state is used as is, and an int state is on for any nonzero value, so 0 gives
			// off and 5 or -1 give on. Any other type leaves _switch unchanged.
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
			// Computes once right away when switched on, so the result is set before the first
			// update.
			if (_switch) {
				OnUpdate ();
			}
		}
		
		//传入参数处理方法
		public override bool ParaParser (string[] para_array)
		{
			if (para_array.Length != 3) {
				Debug.LogError ("INT_ADD|整数加法 响应参数个数错误，应该为3个参数！");
				return false;
			}
			
			//第一个自然数
			if (para_array[0].StartsWith ("*")) {
				// The '*' is stripped and the field is replaced by the shared BlueInt instance
				// itself, so later reads see whatever others write to it. The type test is exact,
				// so only a BlueInt passes.
				if (BlueVarManager.IsCreated (para_array[0].Substring (1))) {
					IBlueVar var = BlueVarManager.GetBlueVar (para_array[0].Substring (1));
					if (var.GetType () == typeof(BlueInt)) {
						_blueInt = (BlueInt)var;
					} else {
						Debug.LogError ("INT_ADD|整数加法  响应传入参数格式错误： " + para_array [0] + "，该BlueVar变量不是Int类型！");
						return false;
					}
				} else {
					Debug.LogError ("INT_ADD|整数加法  响应传入参数格式错误： " + para_array [0] + "，系统中没有该BlueVar变量！");
					return false;
				}
			} else {
				// Without the prefix the text must parse as an int, with a sign and surrounding
				// spaces allowed. Text such as "abc", or a value beyond the int range, throws and
				// is reported.
				try {
					_blueInt.Value = int.Parse (para_array [0]);
				} catch {
					Debug.LogError ("INT_ADD|整数加法  响应传入参数格式错误： " + para_array [0] + "，应为Int变量，请检查参数填写！");
					return false;
				}
			}
			
			//第二个自然数
			if (para_array[1].StartsWith ("*")) {
				if (BlueVarManager.IsCreated (para_array[1].Substring (1))) {
					IBlueVar var = BlueVarManager.GetBlueVar (para_array[1].Substring (1));
					if (var.GetType () == typeof(BlueInt)) {
						_blueInt2 = (BlueInt)var;
					} else {
						Debug.LogError ("INT_ADD|整数加法  响应传入参数格式错误： " + para_array [1] + "，该BlueVar变量不是Int类型！");
						return false;
					}
				} else {
					Debug.LogError ("INT_ADD|整数加法  响应传入参数格式错误： " + para_array [1] + "，系统中没有该BlueVar变量！");
					return false;
				}
			} else {
				try {
					_blueInt2.Value = int.Parse (para_array [1]);
				} catch {
					Debug.LogError ("INT_ADD|整数加法  响应传入参数格式错误： " + para_array [1] + "，应为Int变量，请检查参数填写！");
					return false;
				}
			}
			//保存的结果自然数
			if (para_array[2].StartsWith ("*")) {
				if (BlueVarManager.IsCreated (para_array[2].Substring (1))) {
					IBlueVar var = BlueVarManager.GetBlueVar (para_array[2].Substring (1));
					if (var.GetType () == typeof(BlueInt)) {
						_resultInt = (BlueInt)var;
					} else {
						Debug.LogError ("INT_ADD|整数加法  响应传入参数格式错误： " + para_array [2] + "，该BlueVar变量不是Int类型！");
						return false;
					}
				} else {
					Debug.LogError ("INT_ADD|整数加法  响应传入参数格式错误： " + para_array [2] + "，系统中没有该BlueVar变量！");
					return false;
				}
			} else {
				Debug.LogError ("INT_ADD|整数加法  响应传入参数格式错误： " + para_array [2] + "，应为*开头的BlueInt变量，请检查参数填写！");
				return false;
			}
			return true;
		}
		
		public override void Active ()
		{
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
				// Reads both operands afresh on each call, e.g. a literal 3 and a shared variable
				// now holding 4 give 7.
				_resultInt.Value = _blueInt.Value + _blueInt2.Value;
			}
		}


	}
}
