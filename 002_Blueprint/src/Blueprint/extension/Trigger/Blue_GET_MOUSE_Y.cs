/*
 * Each frame, writes the mouse Y coordinate, measured down from the top of the screen, into a
 * BlueFloat named by the single parameter; no event is fired here.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
	public class Blue_GET_MOUSE_Y : BlueViewBehaviour
	{
		private BlueFloat _blueFloat = new BlueFloat();

		public override void OnUpdate()
		{
			// Unity measures mousePosition from the bottom-left corner, so subtracting from
			// Screen.height flips the axis: on a 1080-pixel-high screen, a y of 80 is stored as
			// 1000.
			_blueFloat.Value = Screen.height - Input.mousePosition.y;
		}

		public override bool ParaParser(string[] para_array)
		{
			if (para_array.Length != 1) {
				// 传入参数需要为1个
				Debug.LogError ("GET_MOUSE_Y|获取鼠标Y轴坐标 触发传入参数需要为1个，请检查传入参数！");
				return false;
			}

			if (para_array [0].StartsWith ("*")) {
				
				if (BlueVarManager.IsCreated (para_array [0].Substring (1))) {
					IBlueVar t_iBlueVar = BlueVarManager.GetBlueVar (para_array [0].Substring (1));
					if ( t_iBlueVar.GetType () == typeof(BlueFloat)) {

						// Until this assignment succeeds, OnUpdate writes into the private default
						// BlueFloat.
						_blueFloat = (BlueFloat)t_iBlueVar;

					}else {
						Debug.LogError ("GET_MOUSE_Y|获取鼠标Y轴坐标 触发传入参数格式错误： + " + para_array [0] + "，应为以*开头的BlueFloat变量，请检查！");
						return false;
					}
				} else {
					Debug.LogError ("GET_MOUSE_Y|获取鼠标Y轴坐标 触发传入参数格式错误： + " + para_array [0] + "，该BlueFloat变量未创建，请检查公式表填写！");
					return false;
				}
			} else {
				Debug.LogError ("GET_MOUSE_Y|获取鼠标Y轴坐标 触发传入参数格式错误： + " + para_array [0] + "，应为*开头的BlueFloat变量，请检查！");
				return false;
			}

			return true;
		}
	}
}
