/*
 * Copies the whole material array of a Renderer into a shared materials variable while the node is
 * switched on. ParaParser reads three parameters. The first is the object, given by scene name or
 * as a '*'-prefixed shared GameObject variable. The second is a shared-material flag, and the
 * third is the '*'-prefixed target variable. Parsing logs and returns false at the first bad one.
 * Init and Active derive _switch from the node's state variable, and OnUpdate repeats the copy on
 * every update while that switch is on.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
	public class Blue_Action_GET_MATERIALS : BlueActionBehaviour
	{
		private bool _switch;

		private Renderer _renderer;
		private bool _isSharedMaterial;

		private BlueMaterials _blueMaterials;

		/// <summary>
		/// Accepts an int or a bool as the state; an int state counts as on for any nonzero value.
		/// </summary>
		public Blue_Action_GET_MATERIALS()
		{
			AddType(typeof(int));
			AddType(typeof(bool));
		}

		public override void Init(StateVariable state_variable)
		{
			if (StateVar.ExpType == typeof(bool))
			{
				_switch = (bool)StateVar.GetValue();
			}
			else if (StateVar.ExpType == typeof(int))
			{
				int value = (int)StateVar.GetValue();
				if (value == 0)
				{
					_switch = false;
				}
				else
				{
					_switch = true;
				}
			}

			// Copies once straight away when the node starts switched on.
			if (_switch) OnUpdate();
		}

		public override bool ParaParser(string[] para_array)
		{
			//判断个数不匹配
			if (para_array.Length != 3)
			{
				Debug.LogError("GET_MATERIALS|获取材质球数组 响应参数个数错误，应该为3个参数！");
				return false;
			}

			//判断para1是否符合要求
			if (para_array[0].StartsWith("*"))
			{
				//如果是变量，暂定为BlueVar中的BlueGameObject数据格式
				if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
				{
					IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
					if (var.GetType() == typeof(BlueGameObject))
					{
						// A shared GameObject whose object has no Renderer fails here, just as a
						// named scene object without one fails further down.
						_renderer = ((BlueGameObject)var).Value.GetComponent<Renderer>();
						if (!_renderer)
						{
							Debug.LogError("GET_MATERIALS|获取材质球数组 响应传入参数格式错误： " + para_array[0] +
										  "，该物体不具有Renderer组件！");
							return false;
						}
					}
					else
					{
						Debug.LogError("GET_MATERIALS|获取材质球数组 响应传入参数格式错误： " + para_array[0] +
									  "，该BlueVar变量不是GameObject类型！");
						return false;
					}
				}
				else
				{
					Debug.LogError("GET_MATERIALS|获取材质球数组 响应传入参数格式错误： " + para_array[0] +
									  "，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
			{
				//如果不是变量
				GameObject gameObject = GameObjectTools.FindGameObject(para_array[0]);
				if (gameObject)
				{
					_renderer = gameObject.GetComponent<Renderer>();
				}
				else
				{
					Debug.LogError("GET_MATERIALS|获取材质球数组 响应传入参数格式错误： " + para_array[0] +
									  "，当前场景下不存在该物体！");
					return false;
				}

				if (!_renderer)
				{
					Debug.LogError("GET_MATERIALS|获取材质球数组 响应传入参数格式错误： " + para_array[0] +
									  "，该物体不具有Renderer组件！");
					return false;
				}
			}

			// Compared with 'true' ignoring case. Any other text, such as '1' or 'yes', reads
			// materials instead of sharedMaterials.
			if (para_array[1].ToLower() == "true")
			{
				_isSharedMaterial = true;
			}
			else
			{
				_isSharedMaterial = false;
			}

			if (para_array[2].StartsWith("*"))
			{
				//如果是变量，暂定为BlueVar中的BlueMaterials数据格式
				if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
				{
					IBlueVar var = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
					if (var.GetType() == typeof(BlueMaterials))
					{
						_blueMaterials = (BlueMaterials)var;
					}
					else
					{
						Debug.LogError("GET_MATERIALS|获取材质球数组 响应传入参数格式错误： " + para_array[2] +
									  "，该BlueVar变量不是BlueMaterials类型！");
						return false;
					}
				}
				else
				{
					Debug.LogError("GET_MATERIALS|获取材质球数组 响应传入参数格式错误： " + para_array[2] +
								  "，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
			{
				// A literal cannot receive the array, so the target must name a shared
				// BlueMaterials variable.
				Debug.LogError("GET_MATERIALS|获取材质球数组 响应传入参数格式错误： " + para_array[2] +
							  "，应为BlueMaterials 变量，请重新填写参数！");
				return false;
			}

			return true;
		}
		/// <summary>
		/// Refreshes _switch only. The copy itself happens in OnUpdate, so turning the node on
		/// takes effect on the next update.
		/// </summary>
		public override void Active()
		{
			if (StateVar.ExpType == typeof(bool))
			{
				_switch = (bool)StateVar.GetValue();
			}
			else if (StateVar.ExpType == typeof(int))
			{
				int value = (int)StateVar.GetValue();
				if (value == 0)
				{
					_switch = false;
				}
				else
				{
					_switch = true;
				}
			}
		}
		public override void OnUpdate()
		{
			if (_switch)
			{
				if (_isSharedMaterial)
				{
					_blueMaterials.Value = _renderer.sharedMaterials;
				}
				else
				{
					// Reading materials rather than sharedMaterials makes Unity give this renderer
					// its own material instances on first access.
					_blueMaterials.Value = _renderer.materials;
				}
			}
		}
	}
}
