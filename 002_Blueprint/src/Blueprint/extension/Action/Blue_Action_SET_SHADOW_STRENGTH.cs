/*
 * Sets the shadow strength of one Light from a float value while the node is switched on.
 * ParaParser runs first: it resolves the light from a scene object name or a '*'-prefixed shared
 * GameObject variable, and the strength from a '*'-prefixed shared float variable or a literal
 * number. Init and Active turn the node's state variable into _switch. OnUpdate writes the current
 * strength to the light only while that switch is on, so a shared float changed elsewhere is
 * picked up on the next update.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
	public class Blue_Action_SET_SHADOW_STRENGTH : BlueActionBehaviour
	{
		private bool _switch;
		private Light _light;
		private BlueFloat _strength;

		/// <summary>
		/// Registers int and bool as the state variable types this node accepts; Init and Active
		/// handle exactly these two.
		/// </summary>
		public Blue_Action_SET_SHADOW_STRENGTH()
		{
			AddType(typeof(int));
			AddType(typeof(bool));
		}

		public override void Init(StateVariable state_variable)
		{
			// A bool state is used as it is. An int state is on for any nonzero value, so 0 turns
			// the node off and 1 or -3 turn it on. A state of any other type leaves _switch
			// unchanged.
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

			// Applies the strength once, straight away, when the node starts switched on, instead
			// of waiting for the first update.
			if (_switch) OnUpdate();
		}

		public override bool ParaParser(string[] para_array)
		{
			//参数个数错误
			if (para_array.Length != 2)
			{
				Debug.LogError("SET_SHADOW_STRENGTH|设置灯光阴影强度 响应参数个数错误，应该为2个参数！");
				return false;
			}

			//灯光物体的解析
			if (para_array[0].StartsWith("*"))
			{
				//如果是变量，暂定为BlueVar中的BlueGameObject数据格式
				if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
				{
					// A leading '*' marks a shared variable name: '*Sun' looks up the variable
					// Sun, which must be a BlueGameObject whose object carries a Light.
					IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
					if (var.GetType() == typeof(BlueGameObject))
					{
						_light = ((BlueGameObject)var).Value.GetComponent<Light>();
						if (!_light)
						{
							Debug.LogError("SET_SHADOW_STRENGTH|设置灯光阴影强度 响应传入参数格式错误： " + para_array[0] +
										  "，该物体不具有Light组件！");
							return false;
						}
					}
					else
					{
						Debug.LogError("SET_SHADOW_STRENGTH|设置灯光阴影强度 响应传入参数格式错误： " + para_array[0] +
									  "，该BlueVar变量不是GameObject类型！");
						return false;
					}
				}
				else
				{
					Debug.LogError("SET_SHADOW_STRENGTH|设置灯光阴影强度 响应传入参数格式错误： " + para_array[0] +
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
					_light = gameObject.GetComponent<Light>();
				}
				else
				{
					Debug.LogError("SET_SHADOW_STRENGTH|设置灯光阴影强度 响应传入参数格式错误： " + para_array[0] +
									  "，当前场景下不存在该物体！");
					return false;
				}

				if (!_light)
				{
					Debug.LogError("SET_SHADOW_STRENGTH|设置灯光阴影强度 响应传入参数格式错误： " + para_array[0] +
									  "，该物体不具有Light组件！");
					return false;
				}
			}

			//阴影强度处理
			if (para_array[1].StartsWith("*"))
			{
				//如果是变量，暂定为BlueVar中的BlueFloat数据格式
				if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
				{
					IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
					if (var.GetType() == typeof(BlueFloat))
					{
						// Keeps a reference to the shared variable rather than copying its value,
						// so OnUpdate reads whatever it holds at that moment.
						_strength = (BlueFloat)var;
					}
					else
					{
						Debug.LogError("SET_SHADOW_STRENGTH|设置灯光阴影强度 响应传入参数格式错误： " + para_array[1] +
									  "，该BlueVar变量不是BlueFloat类型！");
						return false;
					}
				}
				else
				{
					Debug.LogError("SET_SHADOW_STRENGTH|设置灯光阴影强度 响应传入参数格式错误： " + para_array[1] +
									  "，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
			{
				try
				{
					_strength = new BlueFloat();
					_strength.Value = float.Parse(para_array[1]);
				}
				catch
				{
					Debug.LogError("SET_SHADOW_STRENGTH|设置灯光阴影强度 响应传入参数格式错误： " + para_array[1] +
									  "，应为float类型格式，请重新填写参数！");
					return false;

				}
			}

			return true;
		}
		/// <summary>
		/// Re-reads the state with the same rule as Init but does not apply the strength here; that
		/// waits for the next OnUpdate.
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
				_light.shadowStrength = _strength.Value;
			}
		}

	}
}
