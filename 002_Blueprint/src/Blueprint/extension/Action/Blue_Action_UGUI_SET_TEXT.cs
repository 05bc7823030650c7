/*
 * Writes text into a UI Text component from a literal, a BlueString variable or a BlueFloat
 * variable. ParaParser finds the Text component, then stores either the literal in _blueString or
 * the named variable, marking the float case by setting type to "float". Init and Active convert
 * the int or bool state into _switch, and Init applies the text once. OnUpdate renders the chosen
 * source with ToString while the node is on.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine.UI;

/// <summary>
/// 系统动作行为
/// </summary>
namespace Blueprint.extension.Action
{
	/// <summary>
	/// [系统包含动作行为]
	/// 设置UGUI文字
	/// 支持{" [UGUI物体路径]，[(传入BlueVar变量)]"}
	/// 传入参数示例："LifeLabel，Hello"、"LifeLabel，*EEE"
	/// </summary>
	[DefinitionNodeAttri("设置UGUI文字", "蓝图命令/UGUI设置")]
	public class Blue_Action_UGUI_SET_TEXT : BlueActionBehaviour
	{
		/// <summary>
		/// Gate for OnUpdate; an int state counts as true when it is nonzero.
		/// </summary>
		private bool _switch;

		/// <summary>
		/// Of these two sources, OnUpdate reads only the one selected by type.
		/// </summary>
		private BlueFloat _blueFloat = new BlueFloat();
		private BlueString _blueString = new BlueString();
		private Text _text;

		/// <summary>
		/// Holds "float" once a BlueFloat variable is bound; any other value makes OnUpdate read
		/// _blueString.
		/// </summary>
		string type = string.Empty;

		public Blue_Action_UGUI_SET_TEXT()
		{
			AddType(typeof(int));
			AddType(typeof(bool));
		}

		public override void Init(StateVariable state_variable)
		{
			// A nonzero int or a true bool turns the node on, and Init then writes the text at
			// once.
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

			if (_switch)
			{
				OnUpdate();
			}
		}

		/// <summary>
		/// 参数解释器
		/// 参数顺序：UGUI物体路径UGUIGameObjectPath，(1)BlueString/BlueFloat、(2)string
		/// </summary>
		public override bool ParaParser(string[] para_array)
		{

			// Exactly two parameters are accepted: the target and the content.
			if (para_array.Length != 2)
			{
				Debug.LogError("UGUI_SET_TEXT|设置UGUI文字 响应参数个数错误，应该为2个参数！");
				return false;
			}

			//首先是获取UGUI组件
			if (para_array[0].StartsWith("*"))
			{
				// A leading asterisk means a BlueGameObject variable, whose object must carry a
				// Text component.
				if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
				{
					IBlueVar temp = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
					if (temp.GetType() == typeof(BlueGameObject))
					{
						_text = ((BlueGameObject)temp).Value.GetComponent<Text>();
						if (!_text)
						{
							Debug.LogError("UGUI_SET_TEXT|设置UGUI文字 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Text组件！");
							return false;
						}
					}
					else
					{
						Debug.LogError(" UGUI_SET_TEXT|设置UGUI文字 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
						return false;
					}
				}
				else
				{
					Debug.LogError(" UGUI_SET_TEXT|设置UGUI文字 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
			{
				// Without an asterisk the text is a scene path; a missing object and a missing
				// Text both fail the parse.
				GameObject obj = UGUITools.Find(para_array[0]);
				if(obj)
                {
					_text = obj.GetComponent<Text>();
				}
				else
                {
					Debug.LogError("UGUI_SET_TEXT|设置UGUI文字 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
					return false;
				}
				if (!_text)
				{
					Debug.LogError("UGUI_SET_TEXT|设置UGUI文字 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Text组件！");
					return false;
				}
			}

			//处理传入参数
			if (para_array[1].StartsWith("*"))
			{
				// An exact BlueString is stored as it is, and an exact BlueFloat is stored and
				// flagged. Any other variable type fails the parse.
				if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
				{
					IBlueVar temp = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
					if (temp.GetType() == typeof(BlueString))
					{
						_blueString = (BlueString)temp;
					}
					else if (temp.GetType() == typeof(BlueFloat))
					{
						_blueFloat = (BlueFloat)temp;
						type = "float";
					}
					else
					{
						Debug.LogError(" UGUI_SET_TEXT|设置UGUI文字 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是String类型！");
						return false;
					}
				}
				else
				{
					Debug.LogError(" UGUI_SET_TEXT|设置UGUI文字 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
			{
				// Without an asterisk the whole parameter is the literal text; for example,
				// "Hello" is displayed as Hello.
				_blueString.Value = para_array[1];
			}
			return true;
		}

		public override void Active()
		{
			// Only updates _switch; the text is written again on the next OnUpdate.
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
				// Both branches call ToString on the variable object, so the displayed text is
				// whatever that method returns.
				if (type == "float")
				{
					_text.text = _blueFloat.ToString();
				}
				else
				{
					_text.text = _blueString.ToString();
				}
			}
		}
	}
}
