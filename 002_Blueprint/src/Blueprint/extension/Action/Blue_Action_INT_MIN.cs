/*
 * Finds the smallest of any number of integers and writes it to a named shared result while the
 * state switch is on. The first parameter is split into operands; the second must name the result.
 * Each operand is either a '*'-named BlueInt from BlueVarManager, read live, or a literal wrapped
 * in a fresh BlueInt. Init and Active derive the flag from the state variable; Init also computes
 * once, and OnUpdate takes the minimum of the current values.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System;
using System.Collections.Generic;
/// <summary>
/// 行为： 整点最小值
/// 描述：
/// 返回传入的一系列自然数当中，是最小值，起最小值操作的作用
/// 传入参数：
/// 1. [List<BlueInt>]存储操作数,用逗号分隔开，根据数量有多少来决定存储数量调用者自己决定
/// 2. [BlueInt]保存结果
/// </summary>
namespace Blueprint.extension.Action
{
	public class Blue_Action_INT_MIN : BlueActionBehaviour
	{
		
		private bool _switch = false;

		/// <summary>
		/// 存储传入的自然数的列表
		/// </summary>
		private List<BlueInt> _blueIntList = new List<BlueInt>();
		
		/// <summary>
		/// 保存的结果自然数
		/// </summary>
		private BlueInt _resultInt = new BlueInt();


		
		public Blue_Action_INT_MIN ()
		{
			AddType (typeof(int));
			AddType (typeof(bool));
		}
		
		public override void Init (StateVariable state_variable)
		{
			if (StateVar.ExpType == typeof(bool)) {
				_switch = (bool)StateVar.GetValue ();
			} else if (StateVar.ExpType == typeof(int)) {
				int switches = (int)StateVar.GetValue ();
				// An int state of 0 turns the action off; any other value turns it on.
				if (switches == 0) {
					_switch = false;
				} else {
					_switch = true;
				}
			}
			if (_switch) {
				OnUpdate ();
			}
		}
		
		//传入参数处理方法
		public override bool ParaParser (string[] para_array)
		{
			if (para_array.Length != 2) {
				Debug.LogError ("INT_MIN|整数最小值 响应参数个数错误，应该为2个参数！");
				return false;
			}
			//第一个多变的自然数们
			string[] paras = para_array[0].Split (new char[]{ ',', '，' });
			for (int i = 0; i < paras.Length; i++) {
				if (paras[i].StartsWith ("*")) {
					if (BlueVarManager.IsCreated (paras[i].Substring (1))) {
						IBlueVar var = BlueVarManager.GetBlueVar (paras[i].Substring (1));
						if (var.GetType () == typeof(BlueInt)) {
							// A named operand stays linked to the shared variable, so its later
							// value is used.
							_blueIntList.Add ((BlueInt)var);
						} else {
							Debug.LogError ("INT_MIN|整数最小值  响应传入参数格式错误： " + paras [i] + "，该BlueVar变量不是Int类型！");
							return false;
						}
					} else {
						Debug.LogError ("INT_MIN|整数最小值  响应传入参数格式错误： " + paras [i] + "，系统中没有该BlueVar变量！");
						return false;
					}
				} else {
					try {
						BlueInt temp = new BlueInt ();
						temp.Value = int.Parse (paras [i]);
						_blueIntList.Add (temp);
					} catch {
						Debug.LogError ("INT_MIN|整数最小值  响应传入参数格式错误： " + paras [i] + "，应为Int变量，请检查参数填写！");
						return false;
					}
				}
			}
			//第二个是结果
			if (para_array[1].StartsWith ("*")) {
				if (BlueVarManager.IsCreated (para_array[1].Substring (1))) {
					IBlueVar var = BlueVarManager.GetBlueVar (para_array[1].Substring (1));
					if (var.GetType () == typeof(BlueInt)) {
						_resultInt = (BlueInt)var;
					} else {
						Debug.LogError ("INT_MIN|整数最小值  响应传入参数格式错误： " + para_array [1] + "，该BlueVar变量不是Int类型！");
						return false;
					}
				} else {
					Debug.LogError ("INT_MIN|整数最小值  响应传入参数格式错误： " + para_array [1] + "，系统中没有该BlueVar变量！");
					return false;
				}
			} else {
				Debug.LogError ("INT_MIN|整数最小值  响应传入参数格式错误： " + para_array [1] + "，应为*开头的BlueInt变量，请检查参数填写！");
				return false;
			}
			return true;
		}
		
		public override void Active ()
		{
			// Updates the flag only, so a change takes effect from the next OnUpdate.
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
				// Keeps the smallest value seen, so 5, -1, 8 gives -1. At least one entry exists
				// after a successful parse.
				int min = _blueIntList [0].Value;
				for (int i = 1; i < _blueIntList.Count; i++) {
					if (_blueIntList [i].Value < min) {
						min = _blueIntList [i].Value;
					}
				}
				_resultInt.Value = min;
			}
		}


	}
}
