/*
 * Copies one material of a Renderer into a shared material variable while the node is switched on.
 * ParaParser takes four parameters in order: the object, the material index, a shared-material
 * flag and the target variable. It logs and returns false at the first bad one. The index may be a
 * '*'-prefixed shared int, and its range is checked against the value it holds at parse time. Init
 * and Active set _switch from the state variable, and OnUpdate does the copy only while the switch
 * is on.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
namespace Blueprint.extension.Action
{
	public class Blue_Action_GET_MATERIAL : BlueActionBehaviour
	{
		private bool _switch;

		private Renderer _renderer;
		/// <summary>
		/// True reads Renderer.sharedMaterials, the material assets that every user of them sees.
		/// False reads Renderer.materials, which in Unity gives this renderer its own material
		/// instances.
		/// </summary>
		private bool _isSharedMaterial;
		/// <summary>
		/// Index into the renderer's material array, used each time OnUpdate copies a material.
		/// </summary>
		private BlueInt _materialNum;
		private BlueMaterial _blueMaterial;

		public Blue_Action_GET_MATERIAL()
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

			// When the node starts switched on, the material is copied at once rather than waiting
			// for the first update.
			if (_switch) OnUpdate();
		}

		public override bool ParaParser(string[] para_array)
		{
			//判断个数不匹配
			if (para_array.Length != 4)
			{
				Debug.LogError("GET_MATERIAL|获取材质球 响应参数个数错误，应该为4个参数！");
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
						_renderer = ((BlueGameObject)var).Value ? ((BlueGameObject)var).Value.GetComponent<Renderer>() : null;
						if (!_renderer)
						{
							Debug.LogError("GET_MATERIAL|获取材质球 响应传入参数格式错误： " + para_array[0] +
										  "，该物体不具有Renderer组件！");
							return false;
						}
					}
					else
					{
						Debug.LogError("GET_MATERIAL|获取材质球 响应传入参数格式错误： " + para_array[0] +
									  "，该BlueVar变量不是GameObject类型！");
						return false;
					}
				}
				else
				{
					Debug.LogError("GET_MATERIAL|获取材质球 响应传入参数格式错误： " + para_array[0] +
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
					Debug.LogError("GET_MATERIAL|获取材质球 响应传入参数格式错误： " + para_array[0] +
									  "，当前场景下不存在该物体！");
					return false;
				}

				if (!_renderer)
				{
					Debug.LogError("GET_MATERIAL|获取材质球 响应传入参数格式错误： " + para_array[0] +
									  "，该物体不具有Renderer组件！");
					return false;
				}
			}


			//材质球数组判断
			if (para_array[1].StartsWith("*"))
			{
				//如果是变量，暂定为BlueVar中的BlueInt数据格式
				if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
				{
					IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
					if (var.GetType() == typeof(BlueInt))
					{
						// Stored by reference, so a later change to the shared int moves the index
						// that OnUpdate reads.
						_materialNum = (BlueInt)var;
					}
					else
					{
						Debug.LogError("GET_MATERIAL|获取材质球 响应传入参数格式错误： " + para_array[1] +
									  "，该BlueVar变量不是BleuInt类型！");
						return false;
					}
				}
				else
				{
					Debug.LogError("GET_MATERIAL|获取材质球 响应传入参数格式错误： " + para_array[1] +
									  "，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
			{
				try
				{
					_materialNum = new BlueInt();
					_materialNum.Value = int.Parse(para_array[1]);
				}
				catch
				{
					Debug.LogError("GET_MATERIAL|获取材质球 响应传入参数格式错误,应为int类型，当前值为： " + para_array[1] +
									  "，请重新填写参数！");
					return false;

				}
			}


			// Valid indices run from 0 to Length - 1. With three materials, 0, 1 and 2 pass, while
			// 3 and -1 are rejected.
			if ((_materialNum.Value < 0 || _materialNum.Value > _renderer.sharedMaterials.Length - 1))
			{
				Debug.LogError("GET_MATERIAL|获取材质球 响应传入参数格式错误，index超出materials数组长度范围，： " + para_array[1] +
							  "，请重新填写参数！");
				return false;
			}

			// The comparison ignores case, so 'TRUE' and 'True' also count. Any other text, such
			// as '1' or 'yes', selects the per-renderer materials.
			if (para_array[2].ToLower() == "true")
			{
				_isSharedMaterial = true;
			}
			else
			{
				_isSharedMaterial = false;
			}

			if (para_array[3].StartsWith("*"))
			{
				//如果是变量，暂定为BlueVar中的BlueMaterial数据格式
				if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
				{
					IBlueVar var = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
					if (var.GetType() == typeof(BlueMaterial))
					{
						_blueMaterial = (BlueMaterial)var;
					}
					else
					{
						Debug.LogError("GET_MATERIAL|获取材质球 响应传入参数格式错误： " + para_array[3] +
									  "，该BlueVar变量不是Material类型！");
						return false;
					}
				}
				else
				{
					Debug.LogError("GET_MATERIAL|获取材质球 响应传入参数格式错误： " + para_array[3] +
								  "，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
			{
				// The target has to be a shared variable, because a literal gives the node nowhere
				// to store the material it reads.
				Debug.LogError("GET_MATERIAL|获取材质球 响应传入参数格式错误： " + para_array[3] +
							  "，应为BlueMaterial变量，请重新填写参数！");
				return false;
			}

			return true;
		}
		/// <summary>
		/// Uses the same on/off rule as Init, where a nonzero int counts as on, but does not copy
		/// here; the copy waits for the next OnUpdate.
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
					_blueMaterial.Value = _renderer.sharedMaterials[_materialNum.Value];
				}
				else
				{
					// Reading materials rather than sharedMaterials makes Unity give this renderer
					// its own material instances on first access.
					_blueMaterial.Value = _renderer.materials[_materialNum.Value];
				}
			}
		}
	}
}
