/*
 * Plays an audio clip loaded from Resources, with loop and volume taken from literals or
 * variables. ParaParser must run first: it resolves the clip name, loads the clip and stores the
 * loop and volume sources. Init reads the bool state and applies it at once, while Active only
 * updates _switch. OnUpdate adds an AudioSource to the node's own GameObject on first use, then
 * either starts playback or clears the clip.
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
	/// 声音播放
	/// 支持{" [String：音乐名称(传入BlueVar变量)], [Bool：是否循环(传入bool值或传入BlueBool变量)], [Float：0-1音量大小(传入float值或BlueFloat变量)]"}
	/// 传入参数示例："*XXX，*AAA，100"
	/// </summary>
	[DefinitionNodeAttri("声音播放", "蓝图命令/声音")]
	public class Blue_Action_AudioPlay : BlueActionBehaviour
	{
		/// <summary>
		/// Gate read straight from the bool state, the only registered type.
		/// </summary>
		private bool _switch;
 
        /// <summary>
        /// Loaded once in ParaParser, so changing the name variable afterwards does not reload the
        /// clip.
        /// </summary>
        private AudioClip _audioClip;
        /// <summary>
        /// Created on the node's GameObject by the first OnUpdate and reused after that.
        /// </summary>
        private AudioSource _audioSource;
        /// <summary>
        /// Set once Play has been called while switched on; cleared by each Active and when switched off.
        /// </summary>
        private bool _played;
        /// <summary>
        /// ParaParser either fills each of these from a literal or replaces it with a named
        /// variable.
        /// </summary>
        private BlueBool _musicLoop = new BlueBool();
        private BlueString _musicString = new BlueString();
        private BlueFloat _musicVolume = new BlueFloat();

        public Blue_Action_AudioPlay()
		{
			AddType(typeof(bool));
		}

		public override void Init(StateVariable state_variable)
		{
			// Init calls OnUpdate whether the node is on or off, so the AudioSource is created
			// here in both cases.
			_switch = (bool)StateVar.GetValue();
			OnUpdate();
		}
	   
		public override void Active()
		{
			// Only updates _switch and lets the clip play once more; playback changes on the next OnUpdate.
			_switch = (bool)StateVar.GetValue();
			_played = false;
		}

		public override void OnUpdate()
		{
			if (_switch)
			{
				// Loop, volume and clip are applied again on every update. Play is called only
				// when nothing is playing and the clip loops or has not been played since the
				// node was last activated, so repeated updates do not restart the sound.
				if(_audioSource == null)
                {
					_audioSource = gameObject.AddComponent<AudioSource>();
				}
				_audioSource.loop = _musicLoop.Value;
				_audioSource.volume = _musicVolume.Value;
				_audioSource.clip = _audioClip;
				if (!_audioSource.isPlaying && (_musicLoop.Value || !_played))
                {
					_audioSource.Play();
					_played = true;
				}				
			}
			else
			{
				// The off state still creates and keeps the source, but it detaches the clip by
				// setting it to null.
				if (_audioSource == null)
				{
					_audioSource = gameObject.AddComponent<AudioSource>();
				}
				_audioSource.loop = _musicLoop.Value;
				_audioSource.volume = _musicVolume.Value;
				_audioSource.clip = null;
				_played = false;
			}
		}

		/// <summary>
		/// 参数解释器
		///// 参数顺序：音乐名称、循环状态、声音大小
		/// </summary>
		public override bool ParaParser(string[] para_array)
		{
			// Exactly three parameters are accepted: clip name, loop flag and volume.
			if (para_array.Length != 3)
			{
				Debug.LogError("Blue_Action_AudioPlay|声音播放 响应需要3个传入参数，当前参数个数为"+ para_array.Length+ "个，请检查！");
				return false;
			}


			//参数1播放音乐：后缀为.mp3，放置在Resource目录下的文件夹当中
			if (para_array[0].StartsWith("*"))
			{
				if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
				{
					try
					{
						// A variable of any other type makes the cast throw, and the catch turns
						// that into a logged false return.
						_musicString = (BlueString)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
					}
					catch
					{
                        Debug.LogError("Blue_Action_AudioPlay|声音播放 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueString类型！");
						return false;
					}
				}
				else
				{
                    Debug.LogError("Blue_Action_AudioPlay|声音播放 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
					return false;
				}
			}
			else
            {
                bool f_Success = true;
				// Without an asterisk the text itself is the clip name.
				_musicString.Value = para_array[0];
				if (!f_Success)
				{
					Debug.LogError("Blue_Action_AudioPlay|声音播放 响应传入参数格式错误： " + para_array[0] + "，应为String类型，请检查！");
					return false;
				}
			}
            // The path is "_Blueprint/MP3/" plus the name without an extension, so the name "bgm"
            // loads "_Blueprint/MP3/bgm". A missing asset returns null and fails the parse.
            _audioClip = (AudioClip)Resources.Load("_Blueprint/MP3/" + _musicString.Value);
            if (_audioClip == null)
            {
                Debug.LogError("Blue_Action_AudioPlay|声音播放 响应传入参数格式错误： " + para_array[0] + "，该音频文件不存在！");
                return false;
            }


            //参数2循环标志：布尔值
            if (para_array[1].StartsWith("*"))
            {
                // The loop flag is either a BlueBool variable or a literal converted later by
                // Motion_Compute.BoolConversion.
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        _musicLoop = (BlueBool)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("Blue_Action_AudioPlay|声音播放 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueBool类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Blue_Action_AudioPlay|声音播放 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                bool f_Success = true;
                // The conversion reports failure through f_Success, which turns the parse into a
                // logged false return.
                _musicLoop.Value = Motion_Compute.BoolConversion(para_array[1], ref f_Success);
                if (!f_Success)
                {
                    Debug.LogError("Blue_Action_AudioPlay|声音播放 响应传入参数格式错误： " + para_array[1] + "，应为Bool类型，请检查！");
                    return false;
                }
            }


            //参数3音乐大小：0-1浮点值
            if (para_array[2].StartsWith("*"))
            {
                // The volume is either a BlueFloat variable or a literal. OnUpdate hands its Value
                // to AudioSource.volume, which works on a 0 to 1 scale.
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    try
                    {
                        _musicVolume = (BlueFloat)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("Blue_Action_AudioPlay|声音播放 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("Blue_Action_AudioPlay|声音播放 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                bool f_Success = true;
                // Literal volume text goes through Motion_Compute.FloatConversion, which reports
                // success through f_Success.
                _musicVolume.Value = Motion_Compute.FloatConversion(para_array[2], ref f_Success);
                if (!f_Success)
                {
                    Debug.LogError("Blue_Action_AudioPlay|声音播放 响应传入参数格式错误： " + para_array[2] + "，应为Float类型，请检查！");
                    return false;
                }
            }
            return true;
		}
	}
}
