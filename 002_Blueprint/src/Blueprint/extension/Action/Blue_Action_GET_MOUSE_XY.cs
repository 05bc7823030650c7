/*
 * Stores the mouse pointer position into a Vector3 or Vector2 variable each update while the
 * switch is on, with the vertical axis flipped to count down from the top of the screen.
 * ParaParser binds the one "*"-prefixed variable and records in _isVector3 which of the two kinds
 * it is, so OnUpdate writes only that field. Init and Active derive _switch from a bool or int
 * StateVar, where any nonzero int means on.
 */
namespace Blueprint.extension.Action
{
	using Blueprint.framework.api;
	using Blueprint.framework.impl;
	using System;
	using UnityEngine;
	
	public class Blue_Action_GET_MOUSE_XY : BlueActionBehaviour
	{
        private bool _switch;
        private BlueVector3 _blueVector3 = new BlueVector3();
        private BlueVector2 _blueVector2 = new BlueVector2();
        /// <summary>
        /// Chooses the output field. ParaParser replaces only the field that matches the bound
        /// variable's type; the other keeps its private default.
        /// </summary>
        private bool _isVector3 = true;

		public Blue_Action_GET_MOUSE_XY()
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
                // Takes one sample right away when the switch starts on, so the variable holds a
                // position before the next update.
                this.OnUpdate();
            }
		}

		public override bool ParaParser(string[] para_array)
		{
			if (para_array.Length != 1)
			{
				Debug.LogError("GET_MOUSE_XY|获取XY轴坐标 响应参数个数错误，应该为1个参数！");
				return false;
			}

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // Exact runtime type checks decide between the two outputs, and any other
                    // BlueVar type is rejected.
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
                        Debug.LogError("GET_MOUSE_XY|获取XY轴坐标  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Vector3及Vector2类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_MOUSE_XY|获取XY轴坐标  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GET_MOUSE_XY|获取XY轴坐标  响应传入参数格式错误： " + para_array[0] + "，应为BlueVector3或者BlueVector2变量，请检查！");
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
                    // Unity's mousePosition counts y up from the bottom, and subtracting it from
                    // Screen.height counts it down from the top. For example, on a 1080-pixel-high
                    // screen a pointer at y = 100 is stored as 980. The z part of mousePosition is
                    // always 0.
                    this._blueVector3.Value = new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, Input.mousePosition.z);
                }
                else
                {
                    // Applies the same vertical flip for the Vector2 output, with z dropped.
                    this._blueVector2.Value = new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y);
                }
            }
		}
	}
}
