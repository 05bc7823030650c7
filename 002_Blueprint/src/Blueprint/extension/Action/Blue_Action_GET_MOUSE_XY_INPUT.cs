/*
 * Copies the raw mouse pointer position, keeping Unity's bottom-left origin, into a Vector3 or
 * Vector2 variable each update while the switch is on. ParaParser binds the one "*"-prefixed
 * variable and sets _isVector3 from its exact type, so OnUpdate writes only the field that was
 * bound. Init and Active turn a bool or int StateVar into _switch, with nonzero meaning on. Init
 * also samples once immediately when the switch is on.
 */
namespace Blueprint.extension.Action
{
	using Blueprint.framework.api;
	using Blueprint.framework.impl;
	using System;
	using UnityEngine;
	
	public class Blue_Action_GET_MOUSE_XY_INPUT : BlueActionBehaviour
	{
		/// <summary>
		/// Only Init and Active change this. While it is false, OnUpdate does nothing, so the bound
		/// variable keeps its last value.
		/// </summary>
		private bool _switch;
        private BlueVector3 _blueVector3 = new BlueVector3();
        private BlueVector2 _blueVector2 = new BlueVector2();
        /// <summary>
        /// True selects _blueVector3 and false selects _blueVector2; ParaParser sets it together
        /// with the binding.
        /// </summary>
        private bool _isVector3 = true;

		public Blue_Action_GET_MOUSE_XY_INPUT()
		{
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
                // An int StateVar maps 0 to off and every other value, such as 1 or -5, to on.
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
			if (para_array.Length != 1)
			{
				Debug.LogError("GET_MOUSE_XY_INPUT|获取XY轴坐标INPUT 响应参数个数错误，应该为1个参数！");
				return false;
			}

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // GetType equality requires the exact type, so types derived from these are
                    // rejected too.
                    if (temp.GetType() == typeof(BlueVector3))
                    {
                        this._blueVector3 = (BlueVector3)temp;
                        this._isVector3 = true;
                    }
                    else if (temp.GetType() == typeof(BlueVector2))
                    {
                        this._blueVector2 = (BlueVector2)temp;
                        this._isVector3 = false;
                    }
                    else
                    {
                        Debug.LogError("GET_MOUSE_XY_INPUT|获取XY轴坐标INPUT  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Vector3及Vector2类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_MOUSE_XY_INPUT|获取XY轴坐标INPUT  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A literal cannot receive output, so only a variable name is accepted.
                Debug.LogError("GET_MOUSE_XY_INPUT|获取XY轴坐标INPUT 响应传入参数格式错误： " + para_array[0] + "，应为BlueVector3或者BlueVector2变量，请检查！");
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
                if (this._isVector3)
                {
                    // No flip is applied: y counts up from the bottom edge, so a pointer at y =
                    // 100 stays 100. The z part is always 0, because Unity's mousePosition z is
                    // always 0.
                    this._blueVector3.Value = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);
                }
                else
                {
                    // The Vector2 output keeps only x and y.
                    this._blueVector2.Value = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                }
            }
		}
	}
}
