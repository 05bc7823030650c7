/*
 * Each frame, copies the mouse position into one shared variable named by the single formula-table
 * parameter, as a Vector3 with z set to 0 or as a Vector2. ParaParser binds that variable and
 * records which kind it is, and OnUpdate then writes to it. This class sends no event, so the
 * trigger only supplies a value for other nodes to read.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
	public class Blue_GET_MOUSE_XY_INPUT : BlueViewBehaviour
	{
		private BlueVector3 _blueVector3 = new BlueVector3();
		private BlueVector2 _blueVector2 = new BlueVector2();
		/// <summary>
		/// 1 means the bound variable is a BlueVector3 and 2 means a BlueVector2; while it stays
		/// -1, OnUpdate writes into the private default BlueVector2.
		/// </summary>
		private int _type = -1;

		public override void OnUpdate()
		{
			if(_type == 1)
			{
				_blueVector3.Value = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0);
			}
			else
			{
				_blueVector2.Value = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
			}
		}

		public override bool ParaParser(string[] para_array)
		{
			if (para_array.Length != 1) {
				// 传入参数需要为1个
				Debug.LogError ("GET_MOUSE_XY_INPUT|获取鼠标XY轴坐标INPUT 触发传入参数需要为1个，请检查传入参数！");
				return false;
			}

			// The parameter must be written as *name and name a variable that already exists; the
			// leading star is stripped before the lookup.
			if (para_array [0].StartsWith ("*")) {
				if (BlueVarManager.IsCreated (para_array [0].Substring (1))) {
					IBlueVar t_iBlueVar = BlueVarManager.GetBlueVar (para_array [0].Substring (1));
					if ( t_iBlueVar.GetType () == typeof(BlueVector3)) {
						_blueVector3 = (BlueVector3)t_iBlueVar;
						_type = 1;
					} else if( t_iBlueVar.GetType () == typeof(BlueVector2)) {
						_blueVector2 = (BlueVector2)t_iBlueVar;
						_type = 2;
					} else {
						Debug.LogError ("GET_MOUSE_XY_INPUT|获取鼠标XY轴坐标INPUT 触发传入参数格式错误： + " + para_array [0] + "，应为以*开头的BlueVector3或者BlueVector2变量，请检查！");
						return false;
					}
				} else {
					Debug.LogError ("GET_MOUSE_XY_INPUT|获取鼠标XY轴坐标INPUT 触发传入参数格式错误： + " + para_array [0] + "，该BlueVar变量未创建，请检查公式表填写！");
					return false;
				}
			} else {
				Debug.LogError ("GET_MOUSE_XY_INPUT|获取鼠标XY轴坐标INPUT 触发传入参数格式错误： + " + para_array [0] + "，应为*开头的BlueVar变量，请检查！");
				return false;
			}

			return true;
		}
	}
}
