/*
 * Sends a visual-script event when the mouse helper reports the pointer entering a chosen object.
 * ParaParser decides which object is watched: this node's own object when no entry is given,
 * otherwise one found by name or read from a *BlueGameObject variable. It attaches the helper
 * there and subscribes MouseEnter. OnDestroy removes the helper together with this node.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Trigger
{
	/// <summary>
	/// ColliderMouseEnter : 碰撞体鼠标移入
	/// </summary>
	public class Blue_MOUSE_ENTER : BlueViewBehaviour
	{
		// 鼠标辅助器
		private Blue_System_Mouse_Helper _mouseHelper;

		/// <summary>
		/// 构造方法
		/// </summary>
		public Blue_MOUSE_ENTER()
		{
			base.Record();
		}

		public override void OnUpdate()
		{}

		/// <summary>
		/// 监听方法 碰撞体鼠标移入时调用
		/// </summary>
		private void MouseEnter()
		{
			//发出 on_mouse_enter 事件
			SendEvent();
		}

		/// <summary>
		/// 当此脚本物体销毁时会调用
		/// </summary>
		private void OnDestroy()
		{
			// The helper only exists after a successful ParaParser, so the null check covers nodes
			// that failed to parse.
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
			// At most one entry is accepted, and it names the object to watch.
			if (para_array.Length != 0 && para_array.Length != 1)
			{
				Debug.LogError("ON_MOUSE_ENTER|碰撞体鼠标移入 触发传入参数需要为0个或者1个，请检查传入参数！");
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
							// If the variable holds another type, the cast throws and the catch
							// turns it into a logged false.
							tmp_game_obj = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1))).Value;
						}
						catch
						{
							Debug.LogError("ON_MOUSE_ENTER|碰撞体鼠标移入 触发传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
							return false;
						}			
					}
					else
					{
						Debug.LogError("ON_MOUSE_ENTER|碰撞体鼠标移入 触发传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");	
						return false;
					}
				}
				else
				{
					tmp_game_obj = GameObjectTools.FindGameObject(para_array[0]);
				}

				// Both a name FindGameObject could not resolve and an empty variable fail here.
				if (tmp_game_obj == null)
				{
					Debug.LogError("ON_MOUSE_ENTER|碰撞体鼠标移入 触发中，物体" + para_array[0] + "在场景中不存在！");
					return false;
				}
			}

			//挂载鼠标辅助器
			_mouseHelper = Blue_System_Mouse_Helper.Add(tmp_game_obj);
			// Subscribing last means a rejected entry never leaves a listener behind.
			_mouseHelper.Enter += MouseEnter;
			
			return true;
		}
	}
}
