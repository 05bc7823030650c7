/*
 * Copies the value of one Unity input axis into a float variable each update while the node's
 * switch is on. ParaParser must run first. It accepts one of five fixed axis names and binds the
 * "*"-prefixed BlueFloat variable. Init and Active turn the StateVar, which is either bool or int,
 * into _switch, and Init also samples once when the switch is on.
 */
namespace Blueprint.extension.Action
{
	using Blueprint.framework.api;
	using Blueprint.framework.impl;
	using System;
	using UnityEngine;
	
	public class Blue_Action_GET_AXIS : BlueActionBehaviour
	{
        private bool _switch;
        /// <summary>
        /// Set only by ParaParser, to one of the five names it accepts.
        /// </summary>
        private string _axis = string.Empty;
        private BlueFloat _blueFloat = new BlueFloat();

		public Blue_Action_GET_AXIS()
		{
			// Either type can drive the switch, because Init and Active branch on
			// StateVar.ExpType.
			this.AddType(typeof(int));
            this.AddType(typeof(bool));
		}

		public override void Init(StateVariable state_variable)
		{
            if (this.StateVar.ExpType == typeof(bool))
            {
                this._switch = (bool)this.StateVar.GetValue();
            }
            else if (this.StateVar.ExpType == typeof(int))
            {
                // Any nonzero int, such as 2 or -1, switches on; only 0 switches off. If ExpType
                // is neither type, _switch keeps its previous value.
                int stateValue = (int)this.StateVar.GetValue();
                if (stateValue == 0)
                {
                    this._switch = false;
                }
                else
                {
                    this._switch = true;
                }
            }

            if (this._switch)
            {
                this.OnUpdate();
            }
		}

		public override bool ParaParser(string[] para_array)
		{
			if (para_array.Length != 2)
			{
				Debug.LogError("GET_AXIS|获取轴 响应参数个数错误，应该为2个参数！");
				return false;
			}
            
            // Equals is ordinal and case-sensitive, so "mouse x" or "Horizontal " (with a trailing
            // space) is rejected.
            if (para_array[0].Equals("Mouse X") || para_array[0].Equals("Mouse Y") || para_array[0].Equals("Horizontal") || para_array[0].Equals("Vertical") || para_array[0].Equals("Mouse ScrollWheel"))
            {
                this._axis = para_array[0];
            }
            else
            {
                Debug.LogError("GET_AXIS|获取轴  响应传入参数格式错误： " + para_array[0] + "，请查看填写标准！");
                return false;
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    // The exact runtime type is compared, so only BlueFloat itself passes. The
                    // output must be a variable, because a literal could not receive the axis
                    // value.
                    if (temp.GetType() == typeof(BlueFloat))
                    {
                        this._blueFloat = (BlueFloat)temp;
                    }
                    else
                    {
                        Debug.LogError("GET_AXIS|获取轴  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_AXIS|获取轴  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GET_AXIS|获取轴  响应传入参数格式错误： " + para_array[1] + "，应为BlueFloat变量，请检查！");
                return false;
            }
            return true;
		}

        public override void Active()
        {
            if (this.StateVar.ExpType == typeof(bool))
            {
                this._switch = (bool)this.StateVar.GetValue();
            }
            else if (this.StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)this.StateVar.GetValue();
                if (stateValue == 0)
                {
                    this._switch = false;
                }
                else
                {
                    this._switch = true;
                }
            }
        }

		public override void OnUpdate()
		{
            if (this._switch)
            {
                // With Unity's default input settings, Horizontal and Vertical give a smoothed
                // value in -1..1. The mouse axes report movement since the last frame rather than
                // a position.
                this._blueFloat.Value = Input.GetAxis(this._axis);
            }
		}
	}
}
