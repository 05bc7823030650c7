/*
 * Reads one texture property from one material of a Renderer into a shared texture variable when
 * the node is switched on. ParaParser takes five parameters: the object, the material index, the
 * shader property name, a shared-material flag and the '*'-prefixed target variable. It checks
 * that the chosen material has the named property before accepting the parameters. Unlike the
 * other material nodes, the read happens in Init and Active. The texture is therefore fetched
 * whenever the state is set on, and a later change to the material is seen only at the next
 * Active.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
	public class Blue_Action_GET_MATERIAL_TEXTURE : BlueActionBehaviour
	{
		private bool _switch;

		private Renderer _renderer;
		/// <summary>
		/// Either a shared int variable or a holder for the literal index; selects the material
		/// inside the renderer's array.
		/// </summary>
		private BlueInt _materialNum;
		/// <summary>
		/// True reads from sharedMaterials, and false reads from the renderer's own materials
		/// instances.
		/// </summary>
		private bool _isSharedMaterial;
		/// <summary>
		/// Name of the shader property to read. It starts as '_MainTex', Unity's usual main texture
		/// name, and ParaParser replaces it with the third parameter.
		/// </summary>
		private string _textureString = "_MainTex";
		/// <summary>
		/// Shared variable that receives the texture each time the node reads it.
		/// </summary>
		private BlueTexture _blueTexture;
		public Blue_Action_GET_MATERIAL_TEXTURE()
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

			// When the node starts switched on, the texture is read once straight away, using the
			// same lookup as Active.
			if (_switch)
			{
				if (_isSharedMaterial)
				{
					_blueTexture.Value = _renderer.sharedMaterials[_materialNum.Value].GetTexture(_textureString);
				}
				else
				{
					_blueTexture.Value = _renderer.materials[_materialNum.Value].GetTexture(_textureString);
				}
			}
		}

		public override bool ParaParser(string[] para_array)
		{
			//判断个数不匹配
			if (para_array.Length != 5)
			{
				Debug.LogError("GET_MATERIAL_TEXTURE|获取材质球纹理 响应参数个数错误，应该为5个参数！");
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
						_renderer = ((BlueGameObject)var).Value.GetComponent<Renderer>();
						if (!_renderer)
						{
							Debug.LogError("GET_MATERIAL_TEXTURE|获取材质球纹理 响应传入参数格式错误： " + para_array[0] +
										  "，该物体不具有Renderer组件！");
							return false;
						}
					}
					else
					{
						Debug.LogError("GET_MATERIAL_TEXTURE|获取材质球纹理 响应传入参数格式错误： " + para_array[0] +
									  "，该BlueVar变量不是GameObject类型！");
						return false;
					}
				}
				else
				{
					Debug.LogError("GET_MATERIAL_TEXTURE|获取材质球纹理 响应传入参数格式错误： " + para_array[0] +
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
					Debug.LogError("GET_MATERIAL_TEXTURE|获取材质球纹理 响应传入参数格式错误： " + para_array[0] +
									  "，当前场景下不存在该物体！");
					return false;
				}

				if (!_renderer)
				{
					Debug.LogError("GET_MATERIAL_TEXTURE|获取材质球纹理 响应传入参数格式错误： " + para_array[0] +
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
						// Kept by reference, so the index used by later reads follows the shared
						// int's current value.
						_materialNum = (BlueInt)var;
					}
					else
					{
						Debug.LogError("GET_MATERIAL_TEXTURE|获取材质球纹理 响应传入参数格式错误： " + para_array[1] +
									  "，该BlueVar变量不是BleuInt类型！");
						return false;
					}
				}
				else
				{
					Debug.LogError("GET_MATERIAL_TEXTURE|获取材质球纹理 响应传入参数格式错误： " + para_array[1] +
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
					Debug.LogError("GET_MATERIAL_TEXTURE|获取材质球纹理 响应传入参数格式错误,应为int类型，当前值为： " + para_array[1] +
									  "，请重新填写参数！");
					return false;

				}
			}

			// Valid indices run from 0 to Length - 1. With two materials, 0 and 1 pass, while 2
			// and -1 are rejected.
			if ((_materialNum.Value < 0 || _materialNum.Value > _renderer.sharedMaterials.Length - 1))
			{
				Debug.LogError("GET_MATERIAL_TEXTURE|获取材质球纹理 响应传入参数格式错误，index超出materials数组长度范围，： " + para_array[1] +
							  "，请重新填写参数！");
				return false;
			}
			//字符串处理
			_textureString = para_array[2];
			_isSharedMaterial = para_array[3].ToLower() == "true";
			//判断字符串是否存在
			if (!HasProperty())
			{
				// Reached when the chosen material's shader has no property of the given name, for
				// example a misspelled name or one that belongs to a different shader.
				Debug.LogError("GET_MATERIAL_TEXTURE|获取材质球纹理 响应传入参数格式错误，材质名称错误， 主材质（_MainText）、凹凸贴图（_BumpTex）、立方体材质（填_Cube）等，当前参数为： " + para_array[2] +
							  "，请重新填写参数！");
				return false;
			}

			//判断材质球是否共享
			if (para_array[3].ToLower() == "true")
			{
				// The comparison ignores case. Any other text, such as '1', selects the
				// per-renderer materials.
				_isSharedMaterial = true;
			}
			else
			{
				_isSharedMaterial = false;
			}
			//贴图变量处理
			if (para_array[4].StartsWith("*"))
			{
				//如果是变量，暂定为BlueVar中的BlueTexture数据格式
				if (BlueVarManager.IsCreated(para_array[4].Substring(1)))
				{
					IBlueVar var = BlueVarManager.GetBlueVar(para_array[4].Substring(1));
					if (var.GetType() == typeof(BlueTexture))
					{
						// This fetches by the same name as above, so it returns the variable whose
						// type was just checked.
						_blueTexture = (BlueTexture)BlueVarManager.GetBlueVar(para_array[4].Substring(1));
					}
					else
					{
						Debug.LogError("GET_MATERIAL_TEXTURE|获取材质球纹理 响应传入参数格式错误： " + para_array[4] +
									  "，该BlueVar变量不是Texture类型！");
						return false;
					}
				}
				else
				{
					Debug.LogError("GET_MATERIAL_TEXTURE|获取材质球纹理 响应传入参数格式错误： " + para_array[4] +
								  "，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
			{
				// A literal cannot receive the texture, so the last parameter must name a shared
				// BlueTexture variable.
				Debug.LogError("GET_MATERIAL_TEXTURE|获取材质球纹理 响应传入参数格式错误： " + para_array[4] +
							  "，应为BlueTexture变量，请重新填写参数！");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Looks up the material at the parsed index, taking it from sharedMaterials or materials
		/// according to _isSharedMaterial's current value. It then asks Material.HasProperty
		/// whether that material's shader defines _textureString.
		/// </summary>
		private bool HasProperty()
		{
			if (_isSharedMaterial)
			{
				if (_renderer.sharedMaterials[_materialNum.Value].HasProperty(_textureString)) return true;
				else return false;
			}
			else
			{
				if (_renderer.materials[_materialNum.Value].HasProperty(_textureString)) return true;
				else return false;
			}

		}
		/// <summary>
		/// Sets _switch by the same rule as Init. When the result is on, the texture is read again
		/// at once, so each activation refreshes the shared texture.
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
			if (_switch)
			{
				if (_isSharedMaterial)
				{
					// GetTexture returns null when the property exists but no texture is assigned
					// to it, and that null is stored in the shared variable.
					_blueTexture.Value = _renderer.sharedMaterials[_materialNum.Value].GetTexture(_textureString);
				}
				else
				{
					_blueTexture.Value = _renderer.materials[_materialNum.Value].GetTexture(_textureString);
				}
			}
		}
	}
}
