/*
 * Fires the next event once, on the frame a chosen key goes down. The key comes from the single
 * parameter through BlueKeyCodeMap.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
	public class Blue_GetKeyboardDown : BlueViewBehaviour
	{
		private KeyCode _keyCode;

		public Blue_GetKeyboardDown()
		{
			Record ();
		}

		public override void OnUpdate()
		{
			// GetKeyDown is true only on the press frame, so holding the key fires once; None
			// means nothing has parsed yet.
			if (_keyCode != KeyCode.None && Input.GetKeyDown (_keyCode)) {
				// 键盘按下
				SendEvent ();
			}
		}

		public override bool ParaParser(string[] para_array)
		{
			if (para_array.Length != 1) {
				// 传入参数需要为1个
				Debug.LogError ("KEY_DOWN|键盘按下 触发传入参数需要为1个，请检查传入参数！");
				return false;
			}

			_keyCode = BlueKeyCodeMap.GetKeyCode (para_array [0]);
			if (_keyCode == KeyCode.None) {
				Debug.LogError ("KEY_DOWN|键盘按下 触发传入参数格式错误： + " + para_array [0] + "，请查阅键盘字符串对应表！");
				return false;
			}

			return true;
		}
	}
}
