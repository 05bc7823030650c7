/*
 * Sends a visual-script event for every drag callback the mouse helper raises on a chosen object.
 * ParaParser resolves that object, which defaults to this node's own object or is given by scene
 * name or *BlueGameObject variable. It then adds the helper and subscribes MouseDrag. The helper
 * is destroyed again in OnDestroy.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Trigger
{
	/// <summary>
	/// 碰撞体鼠标拖拽
	/// </summary>
	public class Blue_MOUSE_DRAG : BlueViewBehaviour
	{
		// 鼠标辅助器
		private Blue_System_Mouse_Helper _mouseHelper;

		public Blue_MOUSE_DRAG()
		{
			base.Record();
		}

		public override void OnUpdate()
		{}

		/// <summary>
		/// 监听方法 碰撞体上鼠标拖拽时调用
		/// </summary>
		private void MouseDrag()
		{
			// This is called once per drag callback from the helper, so one drag can send many
			// events.
			SendEvent();
		}

		/// <summary>
		/// 当此脚本物体销毁时会调用
		/// </summary>
		private void OnDestroy()
		{
			// This is only non-null if ParaParser got as far as attaching the helper.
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
			// An empty entry list is valid and keeps the default target.
			if (para_array.Length != 0 && para_array.Length != 1)
			{
				Debug.LogError("ON_MOUSE_DRAG|碰撞体鼠标拖拽 触发传入参数需要为0个或者1个，请检查传入参数！");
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
							// The cast throws for a non-BlueGameObject variable, and the catch
							// reports it.
							tmp_game_obj = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1))).Value;
						}
						catch
						{
							Debug.LogError("ON_MOUSE_DRAG|碰撞体鼠标拖拽 触发传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
							return false;
						}			
					}
					else
					{
						Debug.LogError("ON_MOUSE_DRAG|碰撞体鼠标拖拽 触发传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");	
						return false;
					}
				}
				else
				{
					tmp_game_obj = GameObjectTools.FindGameObject(para_array[0]);
				}

				// This rejects both an unknown name and a variable whose Value is null.
				if (tmp_game_obj == null)
				{
					Debug.LogError("ON_MOUSE_DRAG|碰撞体鼠标拖拽 触发中，物体" + para_array[0] + "在场景中不存在！");
					return false;
				}
			}

			//挂载鼠标辅助器
			_mouseHelper = Blue_System_Mouse_Helper.Add(tmp_game_obj);
			// The listener is wired only after the target has been validated.
			_mouseHelper.Drag += MouseDrag;
			
			return true;
		}
	}
}
