/*
 * Speaks text through WindowsVoiceControl each time the node is activated with a string state.
 * ParaParser only fetches the instance from WindowsVoiceControl.GetInstance and accepts any
 * parameters, and Init does nothing. All speech therefore happens in Active.
 */
using UnityEngine;
using Blueprint.framework.api;

/// <summary>
/// 系统动作行为
/// </summary>
namespace Blueprint.extension.Action
{
	/// <summary>
	/// [系统包含动作行为]
	/// 微软台湾语音包播放
	/// 将会在传入值后播放语音
	/// 支持{" [string:要念出来的参数（支持中文）] "}
	/// 传入参数示例： "显示屏从红色变成黄色.","infohit阶层扣除6万点血量."
	/// </summary>
	[DefinitionNodeAttri("微软台湾语音", "蓝图命令/语音")]
	public class Blue_Action_WindowsVoice : BlueActionBehaviour
	{
		private WindowsVoiceControl _instance;
		public Blue_Action_WindowsVoice()
		{
			AddType(typeof(string));
		}

		public override void Init(StateVariable state_variable)
		{

		}

		public override void Active()
		{
			if (StateVar.ExpType == typeof(string))
			{
				// The state value is converted with ToString and passed to DoVoice on every
				// activation.
				_instance.DoVoice(StateVar.GetValue().ToString());
			}
		}

		
		public override bool ParaParser(string[] para_array)
		{
			// Must run before Active, which calls DoVoice on _instance.
			_instance = WindowsVoiceControl.GetInstance();
			return true;
		}
	}
}
