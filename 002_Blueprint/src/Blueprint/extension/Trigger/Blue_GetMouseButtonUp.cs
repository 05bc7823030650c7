/*
 * Fires the next event once, on the frame a chosen mouse button is released. The single parameter
 * picks the button index.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
	public class Blue_GetMouseButtonUp : BlueViewBehaviour
	{
		private int _mouseButtonIndex = 0;

		public Blue_GetMouseButtonUp()
		{
			Record ();
		}

		public override void OnUpdate()
		{
			// True only on the release frame; the default index 0 means the left button is watched
			// before parsing.
			if (Input.GetMouseButtonUp (_mouseButtonIndex)) {
				// 鼠标抬起
				SendEvent ();
			}
		}

		public override bool ParaParser(string[] para_array)
		{
			if (para_array.Length != 1) {
				// 传入参数需要为1个
				Debug.LogError ("MOUSE_UP|鼠标抬起 触发传入参数需要为1个，请检查传入参数！");
				return false;
			}
			// The English words are lower-cased before comparing, so "Middle" is accepted; digits
			// and Chinese characters must match exactly.
			if (para_array [0] == "0" || para_array[0].ToLower()  == "left" || para_array[0] == "左") {
				// 左键
				_mouseButtonIndex = 0;
			} else if (para_array [0] == "1" || para_array[0].ToLower() == "right" || para_array[0] == "右") {
				// 右键
				_mouseButtonIndex = 1;
			} else if (para_array [0] == "2" || para_array[0].ToLower() == "middle" || para_array[0] == "中") {
				// 中键
				_mouseButtonIndex = 2;
			} else {
				Debug.LogError ("MOUSE_UP|鼠标抬起 触发传入参数格式错误： + " + para_array [0] + "，填写0、1、2或者left、right、middle或者左、中、右，请检查！");
				return false;
			}
			return true;
		}
	}
}
