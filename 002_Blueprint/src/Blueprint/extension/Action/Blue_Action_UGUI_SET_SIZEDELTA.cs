/*
 * Sets the width, the height or the whole sizeDelta of a UI element's RectTransform from node
 * parameters. The constructor registers int and bool as the accepted state types. ParaParser must
 * run first: it resolves the target RectTransform, the axis mode and the value source, and stores
 * them in fields. Init and Active then read the state variable into _switch, and OnUpdate writes
 * the size only while _switch is true. A parameter with a leading asterisk names a variable, and
 * the node stores the variable object taken from BlueVarManager in place of a parsed literal.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using Motion.MotionPlatform;

/// <summary>
/// 系统动作行为
/// </summary>
namespace Blueprint.extension.Action
{
	/// <summary>
	/// [系统包含动作行为]
	/// 设置UGUI大小
	/// 支持{" [UGUIGameObjectPath]，[X/Y], [float(传入BlueFloat变量或填写float值)]"}
	/// 支持{" [UGUIGameObjectPath]，[Vector2], [vector2(传入BlueVector2变量或填写vector2值)]"}
	/// 传入参数示例："xxx/YYY, X, 100"、"xxx/YYY, X, *VVV"、"xxx/YYY, Y, 100"、"xxx/YYY, Y, *VVV"
	/// 传入参数示例："xxx/YYY, Vector2, *VVV"、"xxx/YYY, Vector2, 100, 200"
	/// </summary>
	[DefinitionNodeAttri("设置UGUI大小", "蓝图命令/UGUI设置")]
	public class Blue_Action_UGUI_SET_SIZEDELTA : BlueActionBehaviour
	{
		/// <summary>
		/// Gate for OnUpdate, filled from the state variable; an int state counts as true when it
		/// is nonzero.
		/// </summary>
		private bool _switch;

		/// <summary>
		/// Single-axis target for modes 0 and 1. ParaParser either replaces it with a named
		/// BlueFloat or fills it in place from a literal.
		/// </summary>
		private BlueFloat _posValue = new BlueFloat(0f);
		private BlueVector2 _posVec = new BlueVector2();
		private RectTransform _rectTransform;
		/// <summary>
		/// Mode chosen from the second parameter: 0 sets only the width, 1 sets only the height,
		/// and 2 sets the whole Vector2.
		/// </summary>
		private int _axis;

		public Blue_Action_UGUI_SET_SIZEDELTA()
		{
			// Init and Active only convert these two state types, so a state of any other type
			// leaves _switch unchanged.
			AddType(typeof(int));
			AddType(typeof(bool));
		}

		public override void Init(StateVariable state_variable)
		{
			// Turns the state into _switch. For example, an int of 3 gives true and an int of 0
			// gives false.
			if (StateVar.ExpType == typeof(bool))
			{
				_switch = (bool)StateVar.GetValue();
			}
			else if (StateVar.ExpType == typeof(int))
			{
				int stateValue = (int)StateVar.GetValue();
				if (stateValue == 0)
				{
					_switch = false;
				}
				else
				{
					_switch = true;
				}
			}

			// Applies the size at once on initialization instead of waiting for the next update.
			if (_switch)
			{
				OnUpdate();
			}
		}

		/// <summary>
		/// 参数解释器
		/// UGUIGameObjectPath,X/Y/Vector2 轴,float/vector2
		/// </summary>
		public override bool ParaParser(string[] para_array)
		{

			if (para_array.Length != 3)
			{
				Debug.LogError(" UGUI_SET_SIZEDELTA|设置UGUI大小 响应参数个数错误，应该为3个参数！");
				return false;
			}

			//首先是获取UGUI坐标组件
			if (para_array[0].StartsWith("*"))
			{
				// A leading asterisk means the target is a variable, and the asterisk is stripped
				// before lookup, so "*Panel" looks up "Panel".
				if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
				{
					IBlueVar temp = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
					// GetType is compared for an exact match, so a subclass of BlueGameObject is
					// rejected.
					if (temp.GetType() == typeof(BlueGameObject))
					{
						GameObject targetObj = ((BlueGameObject)temp).Value;
						_rectTransform = targetObj ? targetObj.GetComponent<RectTransform>() : null;
						if(!_rectTransform)
                        {
							Debug.LogError("UGUI_SET_SIZEDELTA|设置UGUI大小 响应传入参数格式错误： " + para_array[0] + "，该物体不具有RectTransform组件！");
							return false;
						}
					}
					else
					{
						Debug.LogError(" UGUI_SET_SIZEDELTA|设置UGUI大小 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
						return false;
					}
				}
				else
				{
					Debug.LogError(" UGUI_SET_SIZEDELTA|设置UGUI大小 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
			{
				// Without an asterisk the text is a scene path resolved by UGUITools.Find. A
				// missing object and an object without a RectTransform both end the parse with
				// false.
				GameObject obj = UGUITools.Find(para_array[0]);
				if(obj)
                {
					_rectTransform = obj.GetComponent<RectTransform>();
				}
				else
                {
					Debug.LogError("UGUI_SET_SIZEDELTA|设置UGUI大小 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
					return false;
				}
				if (!_rectTransform)
				{
					Debug.LogError("UGUI_SET_SIZEDELTA|设置UGUI大小 响应传入参数格式错误： " + para_array[0] + "，该物体不具有RectTransform组件！");
					return false;
				}
			} 
			
			//填写轴
			if(para_array[1].ToLower() == "x")
            {
				// The keyword is lowered before comparison, so "X" and "x" both select mode 0 and
				// "VECTOR2" selects mode 2.
				_axis = 0;
			}
			else if(para_array[1].ToLower() == "y")
            {
				_axis = 1;
			}
			else if (para_array[1].ToLower() == "vector2")
            {
				_axis = 2;
			}
			else
            {
				Debug.LogError("UGUI_SET_SIZEDELTA|设置UGUI大小 响应参数格式错误，轴参数应为x、y、z或者vector2，当前为：" + para_array[1] + "，请检查！");
				return false;
			}

			//对vector2中的逗号进行处理
			string[] strVec2 = para_array[2].Split(new char[] { ',', '，' });
			if(strVec2.Length == 2 && _axis == 2)
            {
				float[] temp = new float[2];
				for (int i = 0; i < strVec2.Length; i++)
				{
					// Inside this loop, each comma-separated part is either a *-named BlueFloat
					// whose current Value is read or a float literal, and any failure returns
					// false.
					if (strVec2[i].StartsWith("*"))
					{
						if (BlueVarManager.IsCreated(strVec2[i].Substring(1)))
						{
							IBlueVar var = BlueVarManager.GetBlueVar(strVec2[i].Substring(1));
							if (var.GetType() == typeof(BlueFloat))
							{
								temp[i] = ((BlueFloat)var).Value;
							}
							else
							{
								Debug.LogError("UGUI_SET_SIZEDELTA|设置UGUI大小 响应传入参数格式错误： " + strVec2[i] + "，该BlueVar变量不是float类型！");
								return false;
							}
						}
						else
						{
							Debug.LogError("UGUI_SET_SIZEDELTA|设置UGUI大小 响应传入参数格式错误： " + strVec2[i] + "，系统中没有该BlueVar变量！");
							return false;
						}
					}
					else
                    {
						try
						{
							temp[i] = float.Parse(strVec2[i]);
						}
						catch
						{
							Debug.LogError("UGUI_SET_SIZEDELTA|设置UGUI大小 响应参数格式错误，类型为float，当前填写为：" + strVec2[i] + "，请检查！");
							return false;
						}
					}					
					_posVec = new Vector2(temp[0], temp[1]);
				}
				return true;
			}
			

			//处理传入参数
			if (para_array[2].StartsWith("*"))
			{
				// In the variable form, modes 0 and 1 require an exact BlueFloat and mode 2
				// requires an exact BlueVector2. The variable object replaces the default field.
				if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
				{
					IBlueVar temp = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
					if (_axis != 2)
					{
						if (temp.GetType() == typeof(BlueFloat))
						{
							_posValue = (BlueFloat)temp;
						}
						else
						{
							Debug.LogError("UGUI_SET_SIZEDELTA|设置UGUI大小 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Float类型！");
							return false;
						}
					}
					else
					{
						if (temp.GetType() == typeof(BlueVector2))
						{
							_posVec = (BlueVector2)temp;
						}
						else
						{
							Debug.LogError("UGUI_SET_SIZEDELTA|设置UGUI大小 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Vector2类型！");
							return false;
						}
					}
				}
				else
				{
					Debug.LogError("UGUI_SET_SIZEDELTA|设置UGUI大小 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
            {
				if (_axis != 2)
				{
					try
					{
						// float.Parse follows the current culture, and any exception it throws
						// becomes a logged false return.
						_posValue.Value = float.Parse(para_array[2]);
					}
					catch
					{
						Debug.LogError(" UGUI_SET_SIZEDELTA|设置UGUI大小 响应传入参数格式错误： ，类型为float，当前填写为：" + para_array[2] + "，请检查！");
						return false;
					}
				}
                else
                {
					bool f_Success = true;
					// Literal Vector2 text goes through Motion_Compute.Vector2Conversion, which
					// reports success through f_Success.
					_posVec.Value = Motion_Compute.Vector2Conversion(para_array[2], ref f_Success);
					if (!f_Success)
					{
						Debug.LogError("UGUI_SET_SIZEDELTA|设置UGUI大小 响应传入参数格式错误：, 类型为Vector2，当前填写为：" + para_array[2] + "，请检查！");
						return false;
					}
				}
			}
			return true;
		}

		public override void Active()
		{
			// Only refreshes _switch; the new state takes effect on the next OnUpdate.
			if (StateVar.ExpType == typeof(bool))
			{
				_switch = (bool)StateVar.GetValue();
			}
			else if (StateVar.ExpType == typeof(int))
			{
				int stateValue = (int)StateVar.GetValue();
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

		public override void OnUpdate()
		{
			if (_switch)
			{
				// Modes 0 and 1 keep the other component of the current sizeDelta. For example,
				// (50, 80) with axis X and value 100 becomes (100, 80). Any other mode copies
				// _posVec whole.
				if (_axis == 0)
				{
					_rectTransform.sizeDelta = new Vector2(_posValue.Value, _rectTransform.sizeDelta.y);
				}
				else if (_axis == 1)
				{
					_rectTransform.sizeDelta = new Vector2(_rectTransform.sizeDelta.x, _posValue.Value);
				}
				else
                {
					_rectTransform.sizeDelta = _posVec.Value;
				}
			}
		}
	}
}
