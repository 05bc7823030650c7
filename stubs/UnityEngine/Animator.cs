// Stand-in for UnityEngine.Animator (the Unity engine can't be had here): poses nothing; its state is the
// controller's first clip; Update advances the recording, and recording/playback keep their start, stop and
// playback times.

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;

		bool _recording;
		bool _playback;
		float _recorded;
		float _recorderStartTime;
		float _recorderStopTime;
		float _playbackTime;

		AnimationClip StateClip
		{
			get
			{
				if (runtimeAnimatorController == null || runtimeAnimatorController.animationClips == null) return null;
				foreach (AnimationClip c in runtimeAnimatorController.animationClips)
				{
					if (c != null) return c;
				}
				return null;
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimationClip c = StateClip;
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_Length = c != null ? c.length : 0f;
			return info;
		}

		/// Back to the start pose (nothing is posed here).
		public void Rebind()
		{
		}

		public void Update(float deltaTime)
		{
			if (!_playback && _recording) _recorded += deltaTime;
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
