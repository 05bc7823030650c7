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
			public MinMaxCurve gravityModifier { get { return _ps._gravityModifier; } set { _ps._gravityModifier = value; } }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem _ps;
			internal EmissionModule(ParticleSystem ps) { _ps = ps; }

			public MinMaxCurve rateOverTime { get { return _ps._rateOverTime; } set { _ps._rateOverTime = value; } }
		}

		MinMaxCurve _startSize = 1f;
		MinMaxCurve _gravityModifier = 0f;
		MinMaxCurve _rateOverTime = 10f;

		bool _playing;
		bool _paused;

		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }

		/// <summary>
		/// Here a system stays playing until Stop or Pause; in Unity a system that does not loop
		/// stops playing on its own once its duration has run and its particles have died.
		/// </summary>
		public bool isPlaying { get { return _playing && !_paused; } }

		public void Play() { Play(true); }
		public void Play(bool withChildren) { _playing = true; _paused = false; if (withChildren) EachChild(p => p.Play(false)); }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { if (_playing) _paused = true; if (withChildren) EachChild(p => p.Pause(false)); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { _playing = false; _paused = false; if (withChildren) EachChild(p => p.Stop(false)); }

		void EachChild(System.Action<ParticleSystem> act)
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
				if (p != this) act(p);
		}
	}
}
