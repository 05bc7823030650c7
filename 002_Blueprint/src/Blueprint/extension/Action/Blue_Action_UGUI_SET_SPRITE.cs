/*
 * Assigns the sprite held in a BlueSprite variable to a UI Image. ParaParser resolves the Image
 * from a BlueGameObject variable or a scene path and requires the second parameter to be a
 * *-prefixed BlueSprite variable. Init and Active convert the int or bool state into _switch, Init
 * also applies the sprite at once, and OnUpdate assigns it while _switch is true.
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
	/// 设置UGUI贴图
	/// 支持{" [UGUIGameObjectPath]，[UGUI贴图(传入BlueSprite或其他格式变量或具体填写string值)]"}
	/// 传入参数示例："LifeLabel, *XXSprite"、"xx/yy/c, *3.jpg"
	/// </summary>
	[DefinitionNodeAttri("设置UGUI贴图", "蓝图命令/UGUI设置")]
	public class Blue_Action_UGUI_SET_SPRITE : BlueActionBehaviour
	{
		/// <summary>
		/// Gate for OnUpdate; an int state counts as true when it is nonzero.
		/// </summary>
		private bool _switch;


		/// <summary>
		/// ParaParser replaces this with the named BlueSprite; the default instance stays only if
		/// parsing did not get that far.
		/// </summary>
		private BlueSprite _blueSprite = new BlueSprite();
		private Image _image;
        

		public Blue_Action_UGUI_SET_SPRITE()
		{
			AddType(typeof(int));
			AddType(typeof(bool));
		}

		public override void Init(StateVariable state_variable)
		{
			// A nonzero int or a true bool turns the node on, and an on node applies the sprite
			// immediately.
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
		/// 参数顺序：UGUI物体路径UGUIGameObjectPath，UGUIGameObject物体
		/// </summary>
		public override bool ParaParser(string[] para_array)
		{
			// Exactly two parameters are accepted: the target and then the sprite variable.
			if (para_array.Length != 2)
			{
				Debug.LogError(" UGUI_SET_SPRITE|设置UGUI贴图 响应参数个数错误，应该为2个参数！");
				return false;
			}

			//首先是获取UGUI组件
			if (para_array[0].StartsWith("*"))
			{
				// A leading asterisk means the rest names a BlueGameObject variable, and its
				// object must carry an Image.
				if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
				{
					IBlueVar temp = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
					if (temp.GetType() == typeof(BlueGameObject))
					{
						_image = ((BlueGameObject)temp).Value.GetComponent<Image>();
						if (!_image)
						{
							Debug.LogError("UGUI_SET_SPRITE|设置UGUI贴图 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Image组件！");
							return false;
						}
					}
					else
					{
						Debug.LogError(" UGUI_SET_SPRITE|设置UGUI贴图 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
						return false;
					}
				}
				else
				{
					Debug.LogError(" UGUI_SET_SPRITE|设置UGUI贴图 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
			{
				// Without an asterisk the text is a scene path; a missing object and a missing
				// Image both fail the parse.
				GameObject obj = UGUITools.Find(para_array[0]);
				if(obj)
                {
					_image = obj.GetComponent<Image>();
                }
				else
                {
					Debug.LogError("UGUI_SET_SPRITE|设置UGUI贴图 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
					return false;
				}
				if (!_image)
				{
					Debug.LogError("UGUI_SET_SPRITE|设置UGUI贴图 响应传入参数格式错误： " + para_array[0] + "，该物体不具有Image组件！");
					return false;
				}
			}

			//处理传入参数
			if (para_array[1].StartsWith("*"))
			{
				// The variable's type must be exactly BlueSprite. For example, "*3.jpg" looks up a
				// variable named "3.jpg".
				if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
				{
					IBlueVar temp = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
					if (temp.GetType() == typeof(BlueSprite))
					{
						_blueSprite = (BlueSprite)temp;
					}
					else
					{
						Debug.LogError(" UGUI_SET_SPRITE|设置UGUI贴图 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Sprite类型！");
						return false;
					}
				}
				else
                {
					Debug.LogError(" UGUI_SET_SPRITE|设置UGUI贴图 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
            {
				// Text without an asterisk is always rejected, because only a variable can supply
				// the Sprite.
				Debug.LogError(" UGUI_SET_SPRITE|设置UGUI贴图 响应传入参数格式错误： " + para_array[1] + "，应为BlueSprite类型参数，请检查！");
				return false;
			}
			
			return true;
		}

		public override void Active()
		{
			// Only updates _switch; the sprite is assigned again on the next OnUpdate.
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
                // Assigns the stored BlueSprite's Value on every update while the node is on.
                _image.sprite = _blueSprite.Value;
			}
		}
	}
}
