// Stand-in for UnityEngine.AudioSource (the Unity engine can't be had here): plays nothing, but a played
// clip runs for its length on the engine's (frame-stepped) clock, so isPlaying changes as in play;
// loop keeps it running until Stop.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public int priority = 128;
		public float maxDistance = 500f;

		float _volume = 1f;
		bool _playing;
		bool _paused;
		float _startedAt;
		float _pausedPosition;

		public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }

		static float Now { get { return Time.realtimeSinceStartup; } }

		float Length { get { return clip != null ? clip.length : 0f; } }

		/// Seconds played since the start (or the set position).
		float Position
		{
			get
			{
				if (_paused || !_playing) return _pausedPosition;
				return _pausedPosition + (Now - _startedAt);
			}
		}

		public bool isPlaying
		{
			get
			{
				if (!_playing || _paused) return false;
				if (loop) return true;
				if (Position < Length) return true;
				_playing = false;
				_pausedPosition = 0f;
				return false;
			}
		}

		public void Play()
		{
			if (clip == null) return;
			_playing = true;
			_paused = false;
			_pausedPosition = 0f;
			_startedAt = Now;
		}

		public void Play(ulong delay) { Play(); }

		public void Pause()
		{
			if (!_playing || _paused) return;
			_pausedPosition = Position;
			_paused = true;
		}

		public void Stop()
		{
			_playing = false;
			_paused = false;
			_pausedPosition = 0f;
		}
	}
}
