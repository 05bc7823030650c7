// Stand-in for UnityEngine.CustomYieldInstruction (the Unity engine can't be had here): a wait that lasts
// while keepWaiting is true (checked once a frame).
using System.Collections;

namespace UnityEngine
{
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
}
