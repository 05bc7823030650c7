/*
 * Fires the next event on every frame that a chosen mouse button is held. ParaParser maps the
 * single parameter to button index 0, 1 or 2.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
	public class Blue_GetMouseButton : BlueViewBehaviour
	{
		/// <summary>
		/// Starts at 0, so before ParaParser succeeds the trigger watches the left button.
		/// </summary>
		private int _mouseButtonIndex = 0;

		public Blue_GetMouseButton()
		{
			Record ();
		}

		public override void OnUpdate()
		{
			// 保持鼠标按下状态
			if(Input.GetMouseButton (_mouseButtonIndex))
			{
				SendEvent ();	// 向后发送事件
			}
		}

		public override bool ParaParser(string[] para_array)
		{
			if (para_array.Length != 1) {
				// 传入参数需要为1个
				Debug.LogError ("MOUSE_BUTTON|鼠标持续按下 触发传入参数需要为1个，请检查传入参数！");
				return false;
			}
			// Accepts a digit, an English word compared in lower case, or a Chinese character:
			// "Left" and "LEFT" both give 0, and anything else fails the parse.
			if (para_array [0] == "0" || para_array[0].ToLower() == "left" || para_array[0] == "左") {
				// 左键
				_mouseButtonIndex = 0;
			} else if (para_array [0] == "1" || para_array[0].ToLower() == "right" || para_array[0] == "右") {
				// 右键
				_mouseButtonIndex = 1;
			} else if (para_array [0] == "2" || para_array[0].ToLower() == "middle" || para_array[0] == "中") {
				// 中键
				_mouseButtonIndex = 2;
			} else {
				Debug.LogError ("MOUSE_BUTTON|鼠标持续按下 触发传入参数格式错误： + " + para_array [0] + "，填写0、1、2或者left、right、middle或者左、中、右，请检查！");
				return false;
			}
			return true;
		}
	}
}
