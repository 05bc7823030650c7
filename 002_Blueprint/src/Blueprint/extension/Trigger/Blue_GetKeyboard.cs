/*
 * Fires the next event on every frame that a chosen key is held. ParaParser turns the single
 * parameter into a KeyCode through BlueKeyCodeMap and rejects strings that map to KeyCode.None.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
	public class Blue_GetKeyboard : BlueViewBehaviour
	{
		private KeyCode _keyCode;

		public Blue_GetKeyboard()
		{
			Record ();
		}

		public override void OnUpdate()
		{
			// The field starts as KeyCode.None, so this check keeps the trigger silent until a key
			// has parsed.
			if (_keyCode != KeyCode.None && Input.GetKey (_keyCode)) {
				SendEvent ();
			}
		}

		public override bool ParaParser(string[] para_array)
		{
			if (para_array.Length != 1) {
				// 传入参数需要为1个
				Debug.LogError ("KEY_BUTTON|键盘持续按下 触发传入参数需要为1个，请检查传入参数！");
				return false;
			}

			_keyCode = BlueKeyCodeMap.GetKeyCode (para_array [0]);
			if (_keyCode == KeyCode.None) {
				Debug.LogError ("KEY_BUTTON|键盘持续按下 触发传入参数格式错误： + " + para_array [0] + "，请查阅键盘字符串对应表！");
				return false;
			}

			return true;
		}
	}
}
