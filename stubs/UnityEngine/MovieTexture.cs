// Stand-in for UnityEngine.MovieTexture (the Unity engine can't be had here): shows nothing, but a played
// movie runs for its duration on the engine's (frame-stepped) clock, so isPlaying changes as in play;
// loop keeps it running until Stop.
namespace UnityEngine
{
	public class MovieTexture : Texture
	{
		public AudioClip audioClip;
		public bool loop;

		bool _playing;
		bool _paused;
		float _startedAt;
		float _position;

		public float duration { get; internal set; }

		static float Now { get { return Time.realtimeSinceStartup; } }

		public bool isPlaying
		{
			get
			{
				if (!_playing || _paused) return false;
				if (loop) return true;
				if (_position + (Now - _startedAt) < duration) return true;
				_playing = false;
				_position = 0f;
				return false;
			}
		}

		public void Play()
		{
			if (_playing && !_paused) return;
			if (!_paused) _position = 0f;
			_playing = true;
			_paused = false;
			_startedAt = Now;
		}

		public void Pause()
		{
			if (!_playing || _paused) return;
			_position += Now - _startedAt;
			_paused = true;
		}

		public void Stop()
		{
			_playing = false;
			_paused = false;
			_position = 0f;
		}
	}
}
