/*
 * Sends a visual-script event each time the mouse helper reports a press on a chosen object.
 * ParaParser picks the object: this node's own object by default, or one given by name or by a
 * *BlueGameObject variable. It attaches the helper there and subscribes MouseDown, and OnDestroy
 * destroys the helper again.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
namespace Blueprint.extension.Trigger
{
	/// <summary>
	/// 碰撞体鼠标按下
	/// </summary>
	public class Blue_MOUSE_DOWN : BlueViewBehaviour
	{
		// 鼠标辅助器
		private Blue_System_Mouse_Helper _mouseHelper;

		public Blue_MOUSE_DOWN()
		{
			base.Record();
		}

		public override void OnUpdate()
		{}

		/// <summary>
		/// 监听方法 碰撞体上鼠标按下时调用
		/// </summary>
		private void MouseDown()
		{
			SendEvent();
		}

		/// <summary>
		/// 当此脚本物体销毁时会调用
		/// </summary>
		private void OnDestroy()
		{
			// This is null unless ParaParser finished, so nothing is destroyed after a failed
			// parse.
			if (_mouseHelper != null)
			{
				//鼠标辅助器销毁
				Destroy(_mouseHelper);
			}
		}

		/// <summary>
		/// 触发器参数
		/// </summary>
		/// <param name="para_array"></param>
		/// <returns></returns>
		public override bool ParaParser(string[] para_array)
		{
			// With no entry the press is watched on this node's own object, and with one entry on
			// the named or referenced object.
			if (para_array.Length != 0 && para_array.Length != 1)
			{
				Debug.LogError("ON_MOUSE_DOWN|碰撞体鼠标按下 触发传入参数需要为0个或者1个，请检查传入参数！");
				return false;
			}

			GameObject tmp_game_obj = gameObject;
			if (para_array.Length > 0)
			{
				if (para_array[0].StartsWith("*"))
				{
					if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
					{				
						try
						{
							// A variable of the wrong type makes the cast throw, and the catch
							// reports that as a format error.
							tmp_game_obj = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1))).Value;
						}
						catch
						{
							Debug.LogError("ON_MOUSE_DOWN|碰撞体鼠标按下 触发传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
							return false;
						}			
					}
					else
					{
						Debug.LogError("ON_MOUSE_DOWN|碰撞体鼠标按下 触发传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");	
						return false;
					}
				}
				else
				{
					tmp_game_obj = GameObjectTools.FindGameObject(para_array[0]);
				}

				// This catches a name FindGameObject did not find and a variable holding no
				// object.
				if (tmp_game_obj == null)
				{
					Debug.LogError("ON_MOUSE_DOWN|碰撞体鼠标按下 触发中，物体" + para_array[0] + "在场景中不存在！");
					return false;
				}
			}

			//挂载鼠标辅助器
			_mouseHelper = Blue_System_Mouse_Helper.Add(tmp_game_obj);
			// MouseDown is subscribed only after the target object is resolved.
			_mouseHelper.Down += MouseDown;
			return true;
		}
	}
}
