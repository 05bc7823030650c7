/*
 * Sets a Light component's colour, fixed or from a variable, while the action is switched on.
 * ParaParser finds the Light from an object name or a BlueGameObject variable and resolves the
 * colour from text or a BlueColor variable; both must succeed. Init and Active read the bool or
 * int switch, and Init applies the colour once right away. OnUpdate writes the colour again on
 * every call while the switch is on.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using Motion.MotionPlatform;

namespace Blueprint.extension.Action
{
    /// <summary>
	/// 设置灯光颜色
    /// </summary>
    public class Blue_Action_SET_LIGHT_COLOR : BlueActionBehaviour
    {
        bool _switch;
        /// <summary>
        /// Found once in ParaParser. OnUpdate relies on a successful parse having set it.
        /// </summary>
        Light _light;
        /// <summary>
        /// The colour to apply: either this BlueColor filled from text, or the BlueColor variable
        /// named by a * entry.
        /// </summary>
        BlueColor _blueColor = new BlueColor();

        public Blue_Action_SET_LIGHT_COLOR() 
        {
			base.AddType(typeof(int));
			base.AddType(typeof(bool)); 
        }

		public override void Init( StateVariable state_variable ) 
		{
			//获取动作参数
			if (base.StateVar.ExpType == typeof(bool)) 
			{
				_switch = (bool)base.StateVar.GetValue();
			} 
			else if (base.StateVar.ExpType == typeof(int))
			{
				int stateValue = (int)(base.StateVar.GetValue ());
				if (stateValue == 0) 
				{
					_switch = false;
				}
				else 
				{
					_switch = true;
				}
            }
            // Applies the colour at once when the state starts switched on, instead of waiting for
            // the first OnUpdate.
            if (_switch)
            {
                OnUpdate();
            }
		}

        /// <summary>
	    /// 因为该方法耗时，所以将该方法放到参数解析中，而不放到具体动作执行中
        /// </summary>
        /// <param name="para_array">传入参数</param>
        /// <returns>bool：参数解析成功还是失败，true：成功，false：失败</returns>
        public override bool ParaParser(string[] para_array)
        {
            // Two entries: the light's object, then the colour.
            if (para_array.Length != 2)
            {
                Debug.LogError("SET_LIGHT_COLOR|设置灯光颜色 响应参数个数错误，应该为2个参数！");
                return false;
            }
            //灯光组件变量解析
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar tmp_bluevar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (tmp_bluevar.GetType() == typeof(BlueGameObject))
                    {
                        // Only a BlueGameObject is accepted here. The Light must be on that object
                        // itself, because GetComponent does not search children.
                        this._light= ((BlueGameObject)tmp_bluevar).Value.GetComponent<Light>();
                        if (!_light)
                        {
                            Debug.LogError("SET_LIGHT_COLOR|设置灯光颜色 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Light组件！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_LIGHT_COLOR|设置灯光颜色 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_LIGHT_COLOR|设置灯光颜色 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Plain text is an object name. A missing object and an object without a Light
                // fail with separate messages.
                GameObject lightObject = GameObjectTools.FindGameObject(para_array[0]);
                if (lightObject)
                {
                    this._light= lightObject.GetComponent<Light>();
                }
                else
                {
                    Debug.LogError("SET_LIGHT_COLOR|设置灯光颜色 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }
                if (!_light)
                {
                    Debug.LogError("SET_LIGHT_COLOR|设置灯光颜色 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Light组件！");
                    return false;
                }
            }
            //颜色值变量解析
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar tmp_bluevar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (tmp_bluevar.GetType() == typeof(BlueColor))
                    {
                        this._blueColor = (BlueColor)tmp_bluevar;
                    }
                    else
                    {
                        Debug.LogError("SET_LIGHT_COLOR|设置灯光颜色 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Color类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_LIGHT_COLOR|设置灯光颜色 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                bool success = true;
                // Plain colour text goes through Motion_Compute.ColorConversion, and a false
                // success flag fails the parse.
                Color value = Motion_Compute.ColorConversion(para_array[1], ref success);
                if (!success)
                {
                    Debug.LogError("SET_LIGHT_COLOR|设置灯光颜色 响应传入参数格式错误： " + para_array[1] + "，请检查相关变量！");
                    return false;
                }
                this._blueColor.Value = value;
            }
            return true;
        }

        /// <summary>
        /// Only refreshes the switch. Turning it off stops OnUpdate from writing the colour but
        /// leaves the light at its last colour.
        /// </summary>
        public override void Active()
        {
            //获取动作参数
            if (base.StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)base.StateVar.GetValue();
            }
            else if (base.StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)(base.StateVar.GetValue());
                if (stateValue == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
        }

        public override void OnUpdate ()
		{	
			if (_switch) 
			{
				// The colour is read from _blueColor on every call while on, so a change to its
				// Value reaches the light on the next update.
				_light.color = _blueColor.Value;
			}
		}
    }
}
