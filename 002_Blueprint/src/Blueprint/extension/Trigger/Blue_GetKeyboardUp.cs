/*
 * Fires the next event once, on the frame a chosen key is released. The key comes from the single
 * parameter through BlueKeyCodeMap.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
	public class Blue_GetKeyboardUp : BlueViewBehaviour
	{
		private KeyCode _keyCode;

		public Blue_GetKeyboardUp()
		{
			Record ();
		}

		public override void OnUpdate()
		{
			// GetKeyUp is true only on the release frame; the None check keeps an unparsed trigger
			// silent.
			if (_keyCode != KeyCode.None && Input.GetKeyUp (_keyCode)) {
				// 松开键盘
				SendEvent ();
			}
		}

		public override bool ParaParser(string[] para_array)
		{
			if (para_array.Length != 1) {
				// 传入参数需要为1个
				Debug.LogError ("KEY_UP|键盘抬起 触发传入参数需要为1个，请检查传入参数！");
				return false;
			}

			_keyCode = BlueKeyCodeMap.GetKeyCode (para_array [0]);
			if (_keyCode == KeyCode.None) {
				Debug.LogError ("KEY_UP|键盘抬起 触发传入参数格式错误： + " + para_array [0] + "，请查阅键盘字符串对应表！");
				return false;
			}

			return true;
		}
	}
}
