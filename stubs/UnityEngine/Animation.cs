// Stand-in for UnityEngine.Animation (the Unity engine can't be had here): the legacy clip player. It moves
// nothing; it keeps its clips' states (enabled, time, speed, weight) and which one plays.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> _states = new List<AnimationState>();
		AnimationClip _clip;

		public WrapMode wrapMode;

		public AnimationClip clip
		{
			get { return _clip; }
			set { _clip = value; if (value != null && Find(value.name) == null) AddClip(value, value.name); }
		}

		public AnimationState this[string name] { get { return Find(name); } }

		AnimationState Find(string name)
		{
			foreach (AnimationState s in _states)
				if (s.name == name) return s;
			return null;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			AnimationState old = Find(newName);
			if (old != null) _states.Remove(old);
			AnimationState s = new AnimationState(clip, newName);
			if (s.wrapMode == WrapMode.Default) s.wrapMode = wrapMode;
			_states.Add(s);
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = Find(name);
			return s != null ? s.clip : null;
		}

		public bool Play() { return _clip != null && Play(_clip.name); }

		/// Plays the named clip alone: the other clips stop.
		public bool Play(string animation)
		{
			AnimationState s = Find(animation);
			if (s == null) return false;
			foreach (AnimationState o in _states)
				if (o != s) o.enabled = false;
			s.enabled = true;
			s.weight = 1f;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in _states) { s.enabled = false; s.time = 0f; }
		}

		public void Stop(string name)
		{
			AnimationState s = Find(name);
			if (s != null) { s.enabled = false; s.time = 0f; }
		}

		/// Would pose the object at the states' current times; nothing is posed here.
		public void Sample() { }

		public IEnumerator GetEnumerator() { return new List<AnimationState>(_states).GetEnumerator(); }
	}
}
