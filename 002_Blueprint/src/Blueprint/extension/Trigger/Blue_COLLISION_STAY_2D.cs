/*
 * Raises a visual-script event while a 2D contact persists on a watched object, optionally only
 * for listed object names, and stores which object touched it. ParaParser has to run before any
 * event can fire. It validates up to three table entries, builds the name filter, may bind the
 * storage slot to a shared BlueGameObject variable, and subscribes to the helper's CollisionStay2D
 * event. Each callback then goes through CollisionStay2D to SendEvent. OnDestroy destroys the
 * helper it attached.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using System.Collections.Generic;

namespace Blueprint.extension.Trigger
{
	/// <summary>
	/// 2D碰撞持续
	/// </summary>
	public class Blue_COLLISION_STAY_2D : BlueViewBehaviour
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
		/// 碰撞辅助器 2D碰撞持续时调用监听方法
		/// </summary>
		/// <param name="collision2D">2D碰撞信息</param>
		private void CollisionStay2D(Collision2D collision2D)
		{
			// With no filter names given, any reported 2D contact is accepted.
			if (_colliderGameObjectList.Count == 0)
			{
				// Assigning before SendEvent lets handlers of the event read the new object
				// straight away.
				_storeGameObject.Value = collision2D.transform.gameObject;
				SendEvent();
			}
			else
			{
				for (int i = 0; i < _colliderGameObjectList.Count; i++)
				{
					// Only names are compared. An object that was not listed still matches if it
					// shares a name with a listed one.
					if (_colliderGameObjectList[i].Value != null && collision2D.transform.name.Equals(_colliderGameObjectList[i].Value.name))
					{
						_storeGameObject.Value = collision2D.transform.gameObject;
						SendEvent();
						// Leaving the loop after the first match keeps one report to a single
						// event, even if the list has duplicates.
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
			// This stays null if ParaParser returned false or never ran.
			if (_collisionHelper != null)
			{
				//2D碰撞监听器销毁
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
			// Three shapes are accepted: [slot], [slot, filter], or [slot, filter, watched
			// object]. Index 0 is always present after this check.
			if (para_array.Length != 1 && para_array.Length != 2 && para_array.Length != 3)
			{
				Debug.LogError("COLLISION_STAY_2D|碰撞持续2D 触发传入参数需要为1个或者2个或者3个，请检查传入参数！");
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
						// Holding the registered variable's reference means CollisionStay2D
						// updates a value visible to every node that uses that variable.
						_storeGameObject = (BlueGameObject) tmp_var;
					}
					else
					{
						Debug.LogError("COLLISION_STAY_2D|碰撞持续2D 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueGameObject变量，请检查！");
						return false;
					}
				}
				else
				{
					Debug.LogError("COLLISION_STAY_2D|碰撞持续2D 触发传入参数格式错误： + " + para_array[0] + "，该BlueGameObject变量未创建，请检查公式表填写！");
					return false;
				}
			}
			else
			{
				// Anything other than a *variable, None or Null, compared case-insensitively, is
				// rejected.
				if (para_array[0].ToLower() != "none" && para_array[0].ToLower() != "null")
				{
					Debug.LogError("COLLISION_STAY_2D|碰撞持续2D 触发传入参数格式错误： + " + para_array[0] + "，应为BlueGameObject类型或者None，请检查公式表填写！");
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
					// Splitting on ',' and '，' turns "Wall,*Door" into one name lookup and one
					// variable lookup. A bad entry aborts the parse, but the objects already added
					// remain in _colliderGameObjectList.
					for (int i = 0; i < tmp_names.Length; i++)
					{
						if (tmp_names[i].StartsWith("*"))
						{
							if (BlueVarManager.IsCreated(tmp_names[i].Substring(1)))
							{
								IBlueVar tmp_var = BlueVarManager.GetBlueVar(tmp_names[i].Substring(1));
								if (tmp_var.GetType() == typeof(BlueGameObject))
								{
									if (((BlueGameObject)tmp_var).Value != null && ((BlueGameObject)tmp_var).Value.GetComponent<Collider2D>() != null)
									{
										_colliderGameObjectList.Add(tmp_var as BlueGameObject);
									}
									else
									{
										Debug.LogError("COLLISION_STAY_2D|碰撞持续2D 触发传入参数格式错误： + " + tmp_names[i] + "，该物体不存在Collider组件，请检查！");
										return false;
									}
								}
								else
								{
									Debug.LogError("COLLISION_STAY_2D|碰撞持续2D 触发传入参数格式错误： + " + tmp_names[i] + "，应为以*开头的BlueGameObject变量，请检查！");
									return false;
								}
							}
							else
							{
								Debug.LogError("COLLISION_STAY_2D|碰撞持续2D 触发传入参数格式错误： + " + tmp_names[i] + "，该BlueGameObject变量未创建，请检查公式表填写！");
								return false;
							}
						}
						else
						{
							GameObject tmp_gameobject = GameObjectTools.FindGameObject(tmp_names[i]);
							if (!tmp_gameobject)
							{
								Debug.LogError("COLLISION_STAY_2D|碰撞持续2D 触发传入参数格式错误： + " + tmp_names[i] + "，该物体不存在，请检查！");
								return false;
							}
							else
							{
								// Only objects that pass this component check can join the filter.
								if (tmp_gameobject.GetComponent<Collider2D>() != null)
								{
									BlueGameObject tmp_blue_object = new BlueGameObject();
									tmp_blue_object.Value = tmp_gameobject;
									_colliderGameObjectList.Add(tmp_blue_object);
								}
								else
								{
									Debug.LogError("COLLISION_STAY_2D|碰撞持续2D 触发传入参数格式错误： + " + tmp_names[i] + "，该物体不存在Collider组件，请检查！");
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
							// The catch catches the exception thrown when the variable is not a
							// BlueGameObject.
							tmp_game_obj = ((BlueGameObject)BlueVarManager.GetBlueVar(para_array[2].Substring(1))).Value;
						}
						catch
						{
							Debug.LogError("COLLISION_STAY_2D|碰撞持续2D 触发传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueGameObject类型！");
							return false;
						}			
					}
					else
					{
						Debug.LogError("COLLISION_STAY_2D|碰撞持续2D 触发传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");	
						return false;
					}
				}
				else
				{
					tmp_game_obj = GameObjectTools.FindGameObject(para_array[2]);
				}

				// This catches a failed name lookup as well as a variable that holds no object.
				if (tmp_game_obj == null)
				{
					Debug.LogError("COLLISION_STAY_2D|碰撞持续2D 触发中，物体" + para_array[2] + "在场景中不存在！");
					return false;
				}
			}

			//挂载碰撞辅助器
			_collisionHelper = Blue_System_Conllision_Helper.Add(tmp_game_obj);
			// Subscribing happens only after all validation, so a rejected entry never leaves a
			// live listener.
			_collisionHelper.CollisionStay2D += CollisionStay2D;
			return true;
		}
	}
}
