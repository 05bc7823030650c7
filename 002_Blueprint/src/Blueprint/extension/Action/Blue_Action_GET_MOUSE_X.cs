/*
 * Writes the mouse pointer's horizontal screen position into a float variable each update while
 * the node's switch is on. ParaParser binds the single "*"-prefixed BlueFloat parameter. Init and
 * Active derive _switch from a bool or int StateVar, and Init samples once immediately when the
 * switch is on.
 */
namespace Blueprint.extension.Action
{
	using Blueprint.framework.api;
	using Blueprint.framework.impl;
	using System;
	using UnityEngine;
	
	public class Blue_Action_GET_MOUSE_X : BlueActionBehaviour
	{
        private bool _switch;
        private BlueFloat _blueFloat = new BlueFloat();

		public Blue_Action_GET_MOUSE_X()
		{
			// Both int and bool state types are allowed, and a nonzero int counts as on.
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
                // For example, a value of 3 turns the switch on and 0 turns it off. Any other
                // ExpType leaves _switch as it was.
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
                // Sampling right away gives the variable a value before the next regular update.
                this.OnUpdate();
            }
		}

		public override bool ParaParser(string[] para_array)
		{
			if (para_array.Length != 1)
			{
				Debug.LogError("GET_MOUSE_X|获取X轴坐标 响应参数个数错误，应该为1个参数！");
				return false;
			}
			
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar temp = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // The runtime type must match exactly, so only a BlueFloat variable is
                    // accepted.
                    if (temp.GetType() == typeof(BlueFloat))
                    {
                        this._blueFloat = (BlueFloat)temp;
                    }
                    else
                    {
                        Debug.LogError("GET_MOUSE_X|获取X轴坐标  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Float类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_MOUSE_X|获取X轴坐标  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A literal is refused because the result has to land in a named variable.
                Debug.LogError("GET_MOUSE_X|获取X轴坐标  响应传入参数格式错误： " + para_array[0] + "，应为BlueFloat变量，请检查！");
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
                // Gives the pixel x counted from the left edge of the screen, running from 0 up to
                // about Screen.width, not scaled to 0..1.
                this._blueFloat.Value = Input.mousePosition.x;
            }
		}
	}
}
