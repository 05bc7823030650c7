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

		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public bool animatePhysics;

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

		public void RemoveClip(string clipName)
		{
			AnimationState s = Find(clipName);
			if (s != null) _states.Remove(s);
		}

		public void RemoveClip(AnimationClip clip) { _states.RemoveAll(s => s.clip == clip); }

		public int GetClipCount() { return _states.Count; }

		public AnimationClip GetClip(string name)
		{
			AnimationState s = Find(name);
			return s != null ? s.clip : null;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in _states)
					if (s.enabled) return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = Find(name);
			return s != null && s.enabled;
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

		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void Stop()
		{
			foreach (AnimationState s in _states) { s.enabled = false; s.time = 0f; }
		}

		public void Stop(string name)
		{
			AnimationState s = Find(name);
			if (s != null) { s.enabled = false; s.time = 0f; }
		}

		public void Rewind()
		{
			foreach (AnimationState s in _states) s.time = 0f;
		}

		public void Rewind(string name)
		{
			AnimationState s = Find(name);
			if (s != null) s.time = 0f;
		}

		/// Would pose the object at the states' current times; nothing is posed here.
		public void Sample() { }

		public IEnumerator GetEnumerator() { return new List<AnimationState>(_states).GetEnumerator(); }
	}
}
