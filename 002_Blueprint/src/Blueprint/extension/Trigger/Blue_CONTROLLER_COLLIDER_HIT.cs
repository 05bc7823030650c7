/*
 * Sends a visual-script event when the character controller reports a hit on some object, either
 * for any object or only for objects named in a filter list. It also records the hit object.
 * ParaParser sets everything up in order. It checks the entry count, optionally ties the storage
 * slot to a shared BlueGameObject variable, fills the filter, picks the object to watch, and
 * subscribes ControllerColliderHit to the helper attached there. Each hit then flows through the
 * filter into SendEvent.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using System.Collections.Generic;

namespace Blueprint.extension.Trigger
{
	/// <summary>
	/// 角色碰撞触发
	/// </summary>
	public class Blue_CONTROLLER_COLLIDER_HIT : BlueViewBehaviour
	{
		// 碰撞辅助器
		private Blue_System_Conllision_Helper _collisionHelper;
		// 被碰撞的物体
		private BlueGameObject _storeGameObject = new BlueGameObject();
		// 存储碰撞检测的物体
		private List<BlueGameObject> _colliderGameObjectList = new List<BlueGameObject>();

		public override void OnUpdate()
		{}

		/// <summary>
		/// 碰撞辅助器 角色碰撞时调用监听方法
		/// </summary>
		/// <param name="controller_collider_hit">角色碰撞信息</param>
		private void ControllerColliderHit(ControllerColliderHit controller_collider_hit)
		{
			// If no filter was configured, every hit counts.
			if (_colliderGameObjectList.Count == 0)
			{
				// The hit's transform is the object the controller ran into, so that object, not
				// the controller, is stored.
				_storeGameObject.Value = controller_collider_hit.transform.gameObject;
				SendEvent();
			}
			else
			{
				for (int i = 0; i < _colliderGameObjectList.Count; i++)
				{
					// The comparison uses names only. If the list holds "Crate", every object
					// named "Crate" triggers the event, not just the listed one.
					if (_colliderGameObjectList[i].Value != null && controller_collider_hit.transform.name.Equals(_colliderGameObjectList[i].Value.name))
					{
						_storeGameObject.Value = controller_collider_hit.transform.gameObject;
						SendEvent();
						// Stopping at the first match means a name listed twice still sends only
						// one event per hit.
						break;
					}
				}
			}
		}

		/// <summary>
		/// 触发器参数
		/// </summary>
		/// <param name="para_array"></param>
		/// <returns></returns>
		public override bool ParaParser(string[] para_array)
		{
			// Valid counts are 1 to 3. The first entry is the storage slot, the second is the
			// filter, and the third is the object that gets the helper, which defaults to this
			// node's object.
			if (para_array.Length != 1 && para_array.Length != 2 && para_array.Length != 3)
			{
				Debug.LogError("CONTROLLER_COLLIDER_HIT|角色碰撞 触发传入参数需要为1个或者2个或者3个，请检查传入参数！");
				return false;
			}

			//碰撞检测指定物体
			if (para_array[0].StartsWith("*"))
			{
				if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
				{
					IBlueVar tmp_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
					if (tmp_var.GetType() == typeof(BlueGameObject))
					{
						// Because the registered variable itself is kept, each hit overwrites a
						// value that other nodes can read.
						_storeGameObject = (BlueGameObject) tmp_var;
					}
					else
					{
						Debug.LogError("CONTROLLER_COLLIDER_HIT|角色碰撞 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueGameObject变量，请检查！");
						return false;
					}
				}
				else
				{
					Debug.LogError("CONTROLLER_COLLIDER_HIT|角色碰撞 触发传入参数格式错误： + " + para_array[0] + "，该BlueGameObject变量未创建，请检查公式表填写！");
					return false;
				}
			}
			else
			{
				// The literal None or Null, in any case, leaves the slot as this node's own
				// private instance.
				if (para_array[0].ToLower() != "none" && para_array[0].ToLower() != "null")
				{
					Debug.LogError("CONTROLLER_COLLIDER_HIT|角色碰撞 触发传入参数格式错误： + " + para_array[0] + "，应为BlueGameObject类型或者None，请检查公式表填写！");
					return false;
				}
			}

			if (para_array.Length > 1)
			{
				if (para_array[1].ToLower() == "none" || para_array[1].ToLower() == "null")
				{
					//do nothing
				}
				else
				{
					//存在到 碰撞检测列表中
					string[] tmp_names = para_array[1].Split(new char[] { ',', '，' });
					// Entries are separated by either ',' or the full-width '，'. Each entry must
					// be a *BlueGameObject variable or a scene name whose object has a Collider.
					// The first failing entry returns false, and the objects already accepted stay
					// in the list.
					for (int i = 0; i < tmp_names.Length; i++)
					{
						if (tmp_names[i].StartsWith("*"))
						{
							if (BlueVarManager.IsCreated(tmp_names[i].Substring(1)))
							{
								IBlueVar tmp_var = BlueVarManager.GetBlueVar(tmp_names[i].Substring(1));
								if (tmp_var.GetType() == typeof(BlueGameObject))
								{
									if (((BlueGameObject)tmp_var).Value != null && ((BlueGameObject)tmp_var).Value.GetComponent<Collider>() != null)
									{
										_colliderGameObjectList.Add(tmp_var as BlueGameObject);
									}
									else
									{
										Debug.LogError("CONTROLLER_COLLIDER_HIT|角色碰撞 触发传入参数格式错误： + " + tmp_names[i] + "，该物体不存在Collider组件，请检查！");
										return false;
									}
								}
								else
								{
									Debug.LogError("CONTROLLER_COLLIDER_HIT|角色碰撞 触发传入参数格式错误： + " + tmp_names[i] + "，应为以*开头的BlueGameObject变量，请检查！");
									return false;
								}
							}
							else
							{
								Debug.LogError("CONTROLLER_COLLIDER_HIT|角色碰撞 触发传入参数格式错误： + " + tmp_names[i] + "，该BlueGameObject变量未创建，请检查公式表填写！");
								return false;
							}
						}
						else
						{
							GameObject tmp_gameobject = GameObjectTools.FindGameObject(tmp_names[i]);
							if (!tmp_gameobject)
							{
								Debug.LogError("CONTROLLER_COLLIDER_HIT|角色碰撞 触发传入参数格式错误： + " + tmp_names[i] + "，该物体不存在，请检查！");
								return false;
							}
							else
							{
								if (tmp_gameobject.GetComponent<Collider>() != null)
								{
									BlueGameObject tmp_blue_object = new BlueGameObject();
									tmp_blue_object.Value = tmp_gameobject;
									_colliderGameObjectList.Add(tmp_blue_object);
								}
								else
								{
									Debug.LogError("CONTROLLER_COLLIDER_HIT|角色碰撞 触发传入参数格式错误： + " + tmp_names[i] + "，该物体不存在Collider组件，请检查！");
									return false;
								}
							}
						}
					}
				}
			}

			GameObject tmp_game_obj = gameObject;
			if (para_array.Length > 2)
			{
				if (para_array[2].StartsWith("*"))
				{
					if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
					{
						try
						{
							// A variable that is not a BlueGameObject makes this cast throw, and
							// the catch reports it.
							tmp_game_obj = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[2].Substring(1))).Value;
						}
						catch
						{
							Debug.LogError("CONTROLLER_COLLIDER_HIT|角色碰撞 " + " 触发传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueGameObject类型！");
							return false;
						}
					}
					else
					{
						Debug.LogError("CONTROLLER_COLLIDER_HIT|角色碰撞 触发传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
						return false;
					}
				}
				else
				{
					tmp_game_obj = GameObjectTools.FindGameObject(para_array[2]);
				}

				// Both an unresolved name and a variable with a null Value end up here.
				if (tmp_game_obj == null)
				{
					Debug.LogError("CONTROLLER_COLLIDER_HIT|角色碰撞 触发中，物体" + para_array[2] + "在场景中不存在！");
					return false;
				}
			}

			//挂载碰撞辅助器
			_collisionHelper = Blue_System_Conllision_Helper.Add(tmp_game_obj);
			// The listener is attached only after every entry has passed.
			_collisionHelper.ControllerColliderHit += ControllerColliderHit;
			return true;
		}
	}
}
