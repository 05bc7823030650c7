/*
 * Plays a cached video from Resources on a scene object's first material, with its audio on an
 * AudioSource that is added to the object if it has none. A true tmpPlay starts playback. A false
 * tmpPlay stops at once when the fade time is zero; otherwise it sets a flag that Update uses to
 * lower the volume each frame and then close. The static cache is shared by all instances.
 */
using UnityEngine;
using System.Collections.Generic;

public class VedioOnOBJ : MonoBehaviour {
	public static Dictionary<string ,MovieTexture> _vedioDic = new Dictionary<string,MovieTexture> ();

	private GameObject _vedioOBJ = null;
	private bool _cuurentState = false;
	private bool _isLoop = false;

	MovieTexture _movieTexture = null;
	/// <summary>
	/// Main texture the object had before the first call; it is captured only once.
	/// </summary>
	Texture _oldTexture=null;

	bool _isPlaying = false;//表示动画开始播放了
	float _currentTime = 0;

	bool _isFadeing = false;//表示声音开始渐变了
	float _fadingTime = 0f;
	float _fadeTotalTime=0f;
	float _fadeVolume = 0;


	/// <summary>
	/// Starts the vedio on OBJ.
	/// </summary>
	/// <param name="tmpVedioOBJ">Tmp vedio OB.</param>
	/// <param name="tmpVedioName">Tmp vedio name.</param>
	/// <param name="tmpPlay">If set to <c>true</c> tmp play.</param>
	/// <param name="tmpIsLoop">If set to <c>true</c> tmp is loop.</param>
	/// <param name="tmpTime">Tmp time.渐变时长</param>
	/// <param name="tmpVolume">Tmp volume.最后的音量大小，0-1之间</param>
	public void StartVedioOnOBJ(GameObject tmpVedioOBJ,string tmpVedioName , bool tmpPlay,bool tmpIsLoop,float tmpTime=0f,float tmpVolume=1f)
	{
		_vedioOBJ = tmpVedioOBJ;

		if(_oldTexture==null)
		{
			_oldTexture = _vedioOBJ.GetComponent<Renderer>().materials[0].mainTexture;
		}


		_cuurentState = tmpPlay;
		_isLoop = tmpIsLoop;

		_fadeTotalTime = tmpTime;
		_fadeVolume = tmpVolume;

		if (_cuurentState)
		{
			_isPlaying=true;
			_isFadeing = false;
			_currentTime = 0f;

			if(!_vedioDic.ContainsKey(tmpVedioName))
			{
				_vedioDic.Add(tmpVedioName,(MovieTexture)Resources.Load("_Sketch/Vedio/"+tmpVedioName));
			}
			_movieTexture = _vedioDic[tmpVedioName];
			_movieTexture.loop = _isLoop;
			_vedioOBJ.GetComponent<Renderer>().materials[0].mainTexture = _movieTexture;

			if(_vedioOBJ.GetComponent<AudioSource>()==null)
			{
				_vedioOBJ.AddComponent<AudioSource>();
			}
			_vedioOBJ.GetComponent<AudioSource>().clip = _movieTexture.audioClip;
			if (!_movieTexture.isPlaying)
			{
				_movieTexture.Play();
				_vedioOBJ.GetComponent<AudioSource>().Play();
			}

		}
		else
		{
			_isPlaying = false;
			// A zero fade time closes at once; otherwise the fade starts only if the video is
			// still playing.
			if(_fadeTotalTime==0f)
			{
				CloseVedio();
			}
			else
			{
				if(_movieTexture!=null && _movieTexture.isPlaying)
				{
					_isFadeing = true;
					_fadingTime=0f;
				}
			}
		}

	}
	/// <summary>
	/// Stops video and audio, clears the main texture and sets the volume back to 1, so the next
	/// play starts at full volume.
	/// </summary>
	private void CloseVedio()
	{
		if(_movieTexture!=null)
		{
			_movieTexture.Stop();
		}
		_vedioOBJ.GetComponent<Renderer>().materials[0].mainTexture = null;
		if(_vedioOBJ.GetComponent<AudioSource>()!=null)
		{
			_vedioOBJ.GetComponent<AudioSource>().volume=1;
			_vedioOBJ.GetComponent<AudioSource>().Stop();
		}
	}
	void Update()
	{
		if(_movieTexture!=null)
		{
			//计算动画是否播放完成
			if(_isPlaying)
			{
				// Counts playing time until the video stops by itself, as a non-looping video does
				// at its end.
				_currentTime+=Time.deltaTime;
				if(!_movieTexture.isPlaying)
				{
					_isPlaying=false;
					_currentTime=0f;
				}
			}

			//计算音量出否已经渐变完成
			if(_isFadeing)
			{
				_fadingTime+=Time.deltaTime;
				if(_vedioOBJ.GetComponent<AudioSource>()!=null)
				{
					// The volume falls linearly from 1 to tmpVolume over tmpTime: with 0.2 and 2
					// seconds, it is 0.6 after one second.
					_vedioOBJ.GetComponent<AudioSource>().volume=1-(1-_fadeVolume)*(_fadingTime/_fadeTotalTime);
				}
				// The fade ends and the video closes when the time runs out or the video has
				// already stopped.
				if((_fadingTime>_fadeTotalTime)||(!_movieTexture.isPlaying))
				{
					_isFadeing=false;
					_fadingTime=0;
					CloseVedio();
				}
			}
		}
	}
}
