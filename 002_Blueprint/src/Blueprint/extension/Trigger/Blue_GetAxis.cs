/*
 * Each frame, reads one named input axis and stores its value in a shared BlueFloat, firing the
 * next event on every frame the axis is not zero. ParaParser checks the axis name against a fixed
 * set and then binds the float variable. OnUpdate does nothing until an axis name has been
 * accepted.
 */
using UnityEngine;
using System.Collections.Generic;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
	public class Blue_GetAxis : BlueViewBehaviour
	{
		/// <summary>
		/// Set of accepted axis names, shared by all instances and filled once by the static
		/// constructor; only the keys are used, and the true values are never read.
		/// </summary>
		private static Dictionary<string, bool> _axisStringDic;
		static Blue_GetAxis()
		{
			_axisStringDic = new Dictionary<string, bool>();
			_axisStringDic.Add("Mouse X", true);
			_axisStringDic.Add("Mouse Y", true);
			_axisStringDic.Add("Horizontal", true);
			_axisStringDic.Add("Vertical", true);
			_axisStringDic.Add("Mouse ScrollWheel", true);	
			_axisStringDic.Add("Jump", true);	
			_axisStringDic.Add("Fire1", true);	
			_axisStringDic.Add("Fire2", true);	
			_axisStringDic.Add("Fire3", true);	
			_axisStringDic.Add("Cancel", true);					
			_axisStringDic.Add("Submit", true);		
		}


		private string _axisName = string.Empty;
		private BlueFloat _blueFloat = new BlueFloat();

		public Blue_GetAxis()
		{
			Record ();
		}

		public override void OnUpdate()
		{
			if (_axisName != string.Empty) {
				// A nonzero value is written and fires the event, so a held stick fires every
				// frame; at zero the float is reset to 0 without an event, so readers see 0 rather
				// than the last reading.
				if (Input.GetAxis (_axisName) != 0) {
					_blueFloat.SetValue (Input.GetAxis (_axisName));
					SendEvent ();
				} else {
					_blueFloat.SetValue (0f);
				}
			}
		}

		public override bool ParaParser(string[] para_array)
		{
			if (para_array.Length != 2) {
				// 传入参数需要为2个
				Debug.LogError ("GET_AXIS|获取轴 触发传入参数需要为2个，请检查传入参数！");
				return false;
			}
			// The axis name must match a key exactly, including case and spaces, so "mouse x" is
			// rejected.
			if (_axisStringDic.ContainsKey (para_array [0])) {
				_axisName = para_array [0];
			} else {
				Debug.LogError ("GET_AXIS|获取轴 触发传入参数格式错误： " + para_array [0] + "，应为Mouse X、Mouse Y、Vertical、Horizontal、Mouse ScrollWheel，请检查！");
				return false;
			}

			if (para_array [1].StartsWith ("*")) {
				if (BlueVarManager.IsCreated (para_array [1].Substring(1))) {
					IBlueVar t_iBlueVar = BlueVarManager.GetBlueVar (para_array [1].Substring(1));
					if (t_iBlueVar.GetType () == typeof(BlueFloat)) {
						_blueFloat = (BlueFloat)t_iBlueVar;
					} else {
						Debug.LogError ("GET_AXIS|获取轴 触发传入参数格式错误： + " + para_array [1] + "，应为以*开头的BlueFloat变量，请检查！");
						return false;
					}
				} else {
					Debug.LogError ("GET_AXIS|获取轴 触发传入参数格式错误： + " + para_array [1] + "，该BlueFloat变量为创建，请检查公式表填写！");
					return false;
				}
			} else {
				Debug.LogError ("GET_AXIS|获取轴 触发传入参数格式错误： + " + para_array [1] + "，应为以*开头的BlueFloat变量，请检查！");
				return false;
			}

			return true;
		}
	}
}
