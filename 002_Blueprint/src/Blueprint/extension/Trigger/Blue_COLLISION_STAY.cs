/*
 * Fires a visual-script event each time the collision helper reports a stay contact that passes an
 * optional name filter, and stores the colliding object. ParaParser must run first. It reads up to
 * three formula-table entries, fills the filter list, may swap the storage slot for a shared
 * BlueGameObject variable, and attaches the helper to the watched object. The helper then calls
 * CollisionStay, which writes the slot and calls SendEvent. OnDestroy removes the helper.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using System.Collections.Generic;

namespace Blueprint.extension.Trigger
{
	/// <summary>
	/// 碰撞持续
	/// </summary>
	public class Blue_COLLISION_STAY : BlueViewBehaviour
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
		/// 碰撞辅助器 碰撞持续时调用监听方法
		/// </summary>
		/// <param name="collision">碰撞信息</param>
		private void CollisionStay(Collision collision)
		{
			// An empty list means the second entry was missing or None, so every contact the
			// helper reports fires the event.
			if (_colliderGameObjectList.Count == 0)
			{
				// The slot is written before SendEvent, so listeners can already read the
				// colliding object from it.
				_storeGameObject.Value = collision.transform.gameObject;
				SendEvent();
			}
			else
			{
				for (int i = 0; i < _colliderGameObjectList.Count; i++)
				{
					// Matching is by name, not by object identity. If the list holds an object
					// named Box, any other object named Box also matches.
					if (_colliderGameObjectList[i].Value != null && collision.transform.name.Equals(_colliderGameObjectList[i].Value.name))
					{
						_storeGameObject.Value = collision.transform.gameObject;
						SendEvent();
						// The break limits one helper callback to one SendEvent, even when the
						// same name is in the list twice.
						break;
					}
				}
			}
		}

		/// <summary>
		/// 当此脚本物体销毁时会调用
		/// </summary>
		private void OnDestroy()
		{
			// The helper is only set once ParaParser reaches its end, so after a failed parse
			// there is nothing to destroy.
			if (_collisionHelper != null)
			{
				//碰撞监听器销毁
				Destroy(_collisionHelper);
			}
		}

		/// <summary>
		/// 触发器参数
		/// </summary>
		/// <param name="para_array"></param>
		/// <returns></returns>
		public override bool ParaParser(string[] para_array)
		{
			// The entries are: [0] a *name BlueGameObject variable that receives the colliding
			// object, or None/Null; [1] a filter list of names or *variables, or None/Null; [2]
			// the object that gets the helper, which defaults to this node's own object.
			if (para_array.Length != 1 && para_array.Length != 2 && para_array.Length != 3)
			{
				Debug.LogError("COLLISION_STAY|碰撞持续 触发传入参数需要为1个或者2个或者3个，请检查传入参数！");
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
						// The variable itself is kept rather than its value, so later writes in
						// CollisionStay land in the shared variable that other nodes read.
						_storeGameObject = (BlueGameObject) tmp_var;
					}
					else
					{
						Debug.LogError("COLLISION_STAY|碰撞持续 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueGameObject变量，请检查！");
						return false;
					}
				}
				else
				{
					Debug.LogError("COLLISION_STAY|碰撞持续 触发传入参数格式错误： + " + para_array[0] + "，该BlueGameObject变量未创建，请检查公式表填写！");
					return false;
				}
			}
			else
			{
				// ToLower makes None, NONE and null all valid. In that case the slot stays the
				// private instance created at construction.
				if (para_array[0].ToLower() != "none" && para_array[0].ToLower() != "null")
				{
					Debug.LogError("COLLISION_STAY|碰撞持续 触发传入参数格式错误： + " + para_array[0] + "，应为BlueGameObject类型或者None，请检查公式表填写！");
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
					// Both the ASCII comma and the full-width comma separate entries, so "A,B" and
					// "A，B" each give two names. The first entry that fails returns false, and
					// entries added before it stay in the list.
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
										Debug.LogError("COLLISION_STAY|碰撞持续 触发传入参数格式错误： + " + tmp_names[i] + "，该物体不存在Collider组件，请检查！");
										return false;
									}
								}
								else
								{
									Debug.LogError("COLLISION_STAY|碰撞持续 触发传入参数格式错误： + " + tmp_names[i] + "，应为以*开头的BlueGameObject变量，请检查！");
									return false;
								}
							}
							else
							{
								Debug.LogError("COLLISION_STAY|碰撞持续 触发传入参数格式错误： + " + tmp_names[i] + "，该BlueGameObject变量未创建，请检查公式表填写！");
								return false;
							}
						}
						else
						{
							GameObject tmp_gameobject = GameObjectTools.FindGameObject(tmp_names[i]);
							if (!tmp_gameobject)
							{
								Debug.LogError("COLLISION_STAY|碰撞持续 触发传入参数格式错误： + " + tmp_names[i] + "，该物体不存在，请检查！");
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
									Debug.LogError("COLLISION_STAY|碰撞持续 触发传入参数格式错误： + " + tmp_names[i] + "，该物体不存在Collider组件，请检查！");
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
							// A variable of another type makes the cast throw, and the catch turns
							// that into a logged false.
							tmp_game_obj = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[2].Substring(1))).Value;
						}
						catch
						{
							Debug.LogError("COLLISION_STAY|碰撞持续 触发传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueGameObject类型！");
							return false;
						}
					}
					else
					{
						Debug.LogError("COLLISION_STAY|碰撞持续 触发传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
						return false;
					}
				}
				else
				{
					tmp_game_obj = GameObjectTools.FindGameObject(para_array[2]);
				}

				// This check catches both a name FindGameObject could not resolve and a variable
				// whose Value is null.
				if (tmp_game_obj == null)
				{
					Debug.LogError("COLLISION_STAY|碰撞持续 触发中，物体" + para_array[2] + "在场景中不存在！");
					return false;
				}
			}

			//挂载碰撞辅助器
			_collisionHelper = Blue_System_Conllision_Helper.Add(tmp_game_obj);
			// The event is subscribed only after every entry has passed.
			_collisionHelper.CollisionStay += CollisionStay;
			return true;
		}
	}


}
