/*
 * Copies the mouse position into script variables every frame. GET_MOUSE_X writes the raw screen x
 * into a BlueFloat. GET_MOUSE_XY writes x and a flipped y into a BlueVector3 or BlueVector2. Each
 * step takes exactly one "*"-prefixed variable name, and ParaParser must bind it before OnUpdate's
 * writes reach that variable.
 */
using System;
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
	public class Blue_GET_MOUSE_X : BlueViewBehaviour
	{
		/// <summary>
		/// ParaParser replaces this with the bound BlueFloat; OnUpdate writes to whatever this
		/// holds.
		/// </summary>
		private BlueFloat _blueFloat = new BlueFloat();
		
		public override void OnUpdate()
		{
			// Input.mousePosition is in pixels, with the origin at the bottom-left of the screen.
			_blueFloat.Value = Input.mousePosition.x;
		}
		
		public override bool ParaParser(string[] para_array)
		{
			if (para_array.Length != 1)
			{
				 Debug.LogError("GET_MOUSE_X|获取鼠标X轴坐标 触发传入参数需要为1个，请检查传入参数！");
                return false;
			}
			
			// Only an existing variable whose exact type is BlueFloat is accepted.
			if (para_array[0].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        if (var.GetType() == typeof(BlueFloat))
                        {
                            _blueFloat = (BlueFloat)var;
                        }
                        else
                        {
                            Debug.LogError("GET_MOUSE_X|获取鼠标X轴坐标 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueFloat变量，请检查！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("GET_MOUSE_X|获取鼠标X轴坐标 触发传入参数格式错误： + " + para_array[0] + "，该BlueFloat变量未创建，请检查公式表填写！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_MOUSE_X|获取鼠标X轴坐标 触发传入参数格式错误： + " + para_array[0] + "，应为*开头的BlueFloat变量，请检查！");
                    return false;
                }
				
			return true;
			
		}
	}
	
	// GET_MOUSE_XY|获取鼠标XY轴坐标 触发获取鼠标XY坐标值。第1个传入参数为*开头的BlueVector3或者BlueVector2变量。
	public class Blue_GET_MOUSE_XY : BlueViewBehaviour
	{
		private BlueVector3 _blueVector3 = new BlueVector3();
		private BlueVector2 _blueVector2 = new BlueVector2();
		/// <summary>
		/// 1 means write _blueVector3 and 2 means write _blueVector2; it stays -1 until ParaParser
		/// binds a variable.
		/// </summary>
		private int _type = -1;
		
		public override void OnUpdate()
		{
			// y is flipped so that 0 is the top edge: with Screen.height 1080 and mouse y 100 the
			// stored y is 980. The Vector3 gets z 0. Any _type other than 1, including the unbound
			// -1, writes the Vector2.
			if(_type == 1)
			_blueVector3.Value = new Vector3(Input.mousePosition.x,Screen.height - Input.mousePosition.y,0);
			else
			_blueVector2.Value = new Vector2(Input.mousePosition.x,Screen.height - Input.mousePosition.y);
		}
		
		public override bool ParaParser(string[] para_array)
		{
			if (para_array.Length != 1)
			{
				 Debug.LogError("GET_MOUSE_XY|获取鼠标XY轴坐标 触发传入参数需要为1个，请检查传入参数！");
                return false;
			}
			if (para_array[0].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        // The exact variable type decides both which field is bound and the _type
                        // flag that OnUpdate branches on.
                        if (var.GetType() == typeof(BlueVector3))
                        {
                            _blueVector3 = (BlueVector3)var;
							_type = 1;
                        }
						else if(var.GetType() == typeof(BlueVector2))
						{
							_blueVector2 = (BlueVector2)var;
							_type = 2;
						}
                        else
                        {
                            Debug.LogError("GET_MOUSE_XY|获取鼠标XY轴坐标 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueVector3或者BlueVector2变量，请检查！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("GET_MOUSE_XY|获取鼠标XY轴坐标 触发传入参数格式错误： + " + para_array[0] + "，该BlueVar变量未创建，请检查公式表填写！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_MOUSE_XY|获取鼠标XY轴坐标 触发传入参数格式错误： + " + para_array[0] + "，应为*开头的BlueVar变量，请检查！");
                    return false;
                }
				
			return true;
		}
	}
}
