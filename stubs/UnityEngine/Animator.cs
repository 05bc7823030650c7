// Stand-in for UnityEngine.Animator (the Unity engine can't be had here): poses nothing, but keeps its
// parameters, the state it plays and that state's time; Update advances the time (or the recording),
// and recording/playback keep their start, stop and playback times.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		public bool applyRootMotion;

		Dictionary<string, float> _floats = new Dictionary<string, float>();
		Dictionary<string, int> _ints = new Dictionary<string, int>();
		Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		List<string> _triggers = new List<string>();

		string _state = string.Empty;
		float _time;
		bool _recording;
		bool _playback;
		float _recorded;
		float _recorderStartTime;
		float _recorderStopTime;
		float _playbackTime;

		public bool isInitialized { get { return true; } }

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in name ?? string.Empty) h = (h ^ c) * 16777619;
				return h;
			}
		}

		public void SetFloat(string name, float value) { _floats[name] = value; }
		public float GetFloat(string name) { float v; return _floats.TryGetValue(name, out v) ? v : 0f; }
		public void SetInteger(string name, int value) { _ints[name] = value; }
		public int GetInteger(string name) { int v; return _ints.TryGetValue(name, out v) ? v : 0; }
		public void SetBool(string name, bool value) { _bools[name] = value; }
		public bool GetBool(string name) { bool v; return _bools.TryGetValue(name, out v) && v; }
		public void SetTrigger(string name) { if (!_triggers.Contains(name)) _triggers.Add(name); }
		public void ResetTrigger(string name) { _triggers.Remove(name); }

		AnimationClip StateClip
		{
			get
			{
				if (runtimeAnimatorController == null || runtimeAnimatorController.animationClips == null) return null;
				AnimationClip first = null;
				foreach (AnimationClip c in runtimeAnimatorController.animationClips)
				{
					if (c == null) continue;
					if (first == null) first = c;
					if (c.name == _state) return c;
				}
				return first;
			}
		}

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			_state = stateName ?? string.Empty;
			AnimationClip c = StateClip;
			_time = c != null && !float.IsNegativeInfinity(normalizedTime) ? normalizedTime * c.length : 0f;
		}

		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimationClip c = StateClip;
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_Name = _state.Length > 0 ? _state : (c != null ? c.name : string.Empty);
			info.m_Length = c != null ? c.length : 0f;
			info.m_NormalizedTime = info.m_Length > 0f ? _time / info.m_Length : 0f;
			info.m_Speed = speed;
			info.m_Loop = c != null && c.wrapMode == WrapMode.Loop;
			return info;
		}

		/// Back to the start pose: the state's time restarts.
		public void Rebind()
		{
			_time = 0f;
		}

		public void Update(float deltaTime)
		{
			if (_playback) { _time = _playbackTime; return; }
			if (_recording) _recorded += deltaTime;
			_time += deltaTime * speed;
		}

		public void StartRecording(int frameCount)
		{
			_recording = true;
			_playback = false;
			_recorded = 0f;
		}

		public void StopRecording()
		{
			if (!_recording) return;
			_recording = false;
			_recorderStopTime = _recorderStartTime + _recorded;
		}

		public void StartPlayback()
		{
			_playback = true;
			_playbackTime = _recorderStartTime;
		}

		public void StopPlayback()
		{
			_playback = false;
		}

		public float recorderStartTime { get { return _recorderStartTime; } set { _recorderStartTime = value; } }
		public float recorderStopTime { get { return _recorderStopTime; } set { _recorderStopTime = value; } }

		public float playbackTime
		{
			get { return _playbackTime; }
			set { _playbackTime = _recorderStopTime > _recorderStartTime ? Mathf.Clamp(value, _recorderStartTime, _recorderStopTime) : value; }
		}
	}
}
