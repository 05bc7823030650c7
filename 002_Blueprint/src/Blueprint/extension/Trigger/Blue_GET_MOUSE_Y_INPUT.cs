/*
 * Keeps a shared BlueFloat updated every frame with the cursor's distance from the top edge of the
 * screen. The variable is bound by the single parameter, and no event is fired.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
	public class Blue_GET_MOUSE_Y_INPUT : BlueViewBehaviour
	{
		private BlueFloat _blueFloat = new BlueFloat();

		public override void OnUpdate()
		{
			// This flips Unity's bottom-up mouse Y to a top-down value: with Screen.height 720 and
			// a mouse y of 700, the stored value is 20.
			_blueFloat.Value = Screen.height - Input.mousePosition.y;
		}

		public override bool ParaParser(string[] para_array)
		{
			if (para_array.Length != 1) {
				// 传入参数需要为1个
				Debug.LogError ("GET_MOUSE_Y_INPUT|获取鼠标Y轴坐标INPUT 触发传入参数需要为1个，请检查传入参数！");
				return false;
			}

			if (para_array [0].StartsWith ("*")) {

				// The star is stripped and the name must already exist in BlueVarManager and be
				// exactly a BlueFloat; any other type fails the parse.
				if (BlueVarManager.IsCreated (para_array [0].Substring (1))) {
					IBlueVar t_iBlueVar = BlueVarManager.GetBlueVar (para_array [0].Substring (1));
					if ( t_iBlueVar.GetType () == typeof(BlueFloat)) {

						_blueFloat = (BlueFloat)t_iBlueVar;

					}else {
						Debug.LogError ("GET_MOUSE_Y_INPUT|获取鼠标Y轴坐标INPUT 触发传入参数格式错误： + " + para_array [0] + "，应为以*开头的BlueFloat变量，请检查！");
						return false;
					}
				} else {
					Debug.LogError ("GET_MOUSE_Y_INPUT|获取鼠标Y轴坐标INPUT 触发传入参数格式错误： + " + para_array [0] + "，该BlueFloat变量未创建，请检查公式表填写！");
					return false;
				}
			} else {
				Debug.LogError ("GET_MOUSE_Y_INPUT|获取鼠标Y轴坐标INPUT 触发传入参数格式错误： + " + para_array [0] + "，应为*开头的BlueFloat变量，请检查！");
				return false;
			}

			return true;
		}
	}
}
