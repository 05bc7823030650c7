// Stand-in for UnityEngine.ParticleSystem (the Unity engine can't be had here): emits nothing, keeps whether
// it plays and the module settings the code sets (the modules write through to their system).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public float constant;
			public float constantMin;
			public float constantMax;

			public MinMaxCurve(float constant) { this.constant = constant; constantMin = constant; constantMax = constant; }
			public MinMaxCurve(float min, float max) { constant = max; constantMin = min; constantMax = max; }

			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		public struct MainModule
		{
			readonly ParticleSystem _ps;
			internal MainModule(ParticleSystem ps) { _ps = ps; }

			public MinMaxCurve startSize { get { return _ps._startSize; } set { _ps._startSize = value; } }
			public MinMaxCurve startSpeed { get { return _ps._startSpeed; } set { _ps._startSpeed = value; } }
			public MinMaxCurve startLifetime { get { return _ps._startLifetime; } set { _ps._startLifetime = value; } }
			public MinMaxCurve gravityModifier { get { return _ps._gravityModifier; } set { _ps._gravityModifier = value; } }
			public float duration { get { return _ps._duration; } set { _ps._duration = value; } }
			public bool loop { get { return _ps._loop; } set { _ps._loop = value; } }
			public bool playOnAwake { get { return _ps._playOnAwake; } set { _ps._playOnAwake = value; } }
			public int maxParticles { get { return _ps._maxParticles; } set { _ps._maxParticles = value; } }
			public float simulationSpeed { get { return _ps._simulationSpeed; } set { _ps._simulationSpeed = value; } }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem _ps;
			internal EmissionModule(ParticleSystem ps) { _ps = ps; }

			public bool enabled { get { return _ps._emissionEnabled; } set { _ps._emissionEnabled = value; } }
			public MinMaxCurve rateOverTime { get { return _ps._rateOverTime; } set { _ps._rateOverTime = value; } }
		}

		MinMaxCurve _startSize = 1f;
		MinMaxCurve _startSpeed = 5f;
		MinMaxCurve _startLifetime = 5f;
		MinMaxCurve _gravityModifier = 0f;
		float _duration = 5f;
		bool _loop = true;
		bool _playOnAwake = true;
		int _maxParticles = 1000;
		float _simulationSpeed = 1f;
		bool _emissionEnabled = true;
		MinMaxCurve _rateOverTime = 10f;

		bool _playing;
		bool _paused;

		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }

		public bool isPlaying { get { return _playing && !_paused; } }
		public bool isPaused { get { return _paused; } }
		public bool isStopped { get { return !_playing; } }
		public bool isEmitting { get { return isPlaying && _emissionEnabled; } }
		public int particleCount { get { return 0; } }

		public void Play() { Play(true); }
		public void Play(bool withChildren) { _playing = true; _paused = false; if (withChildren) EachChild(p => p.Play(false)); }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { if (_playing) _paused = true; if (withChildren) EachChild(p => p.Pause(false)); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { _playing = false; _paused = false; if (withChildren) EachChild(p => p.Stop(false)); }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Emit(int count) { }

		void EachChild(System.Action<ParticleSystem> act)
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
				if (p != this) act(p);
		}
	}
}
