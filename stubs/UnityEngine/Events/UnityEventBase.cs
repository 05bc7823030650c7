// Stand-in for UnityEngine.Events.UnityEventBase (the Unity engine can't be had here): listeners called in
// the order they were added; a listener may add or remove listeners while called. Listeners added by
// code belong to this event object alone, so a copied component (Instantiate) starts without them.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEventBase
	{
		static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> s_Listeners = new ConditionalWeakTable<UnityEventBase, List<Delegate>>();

		List<Delegate> Calls { get { return s_Listeners.GetOrCreateValue(this); } }

		protected void AddDelegate(Delegate d)
		{
			if (d != null) Calls.Add(d);
		}

		protected void RemoveDelegate(Delegate d)
		{
			List<Delegate> calls = Calls;
			int i = calls.IndexOf(d);
			if (i >= 0) calls.RemoveAt(i);
		}

		protected Delegate[] Listeners()
		{
			return Calls.ToArray();
		}

		public void RemoveAllListeners()
		{
			Calls.Clear();
		}

		public override string ToString()
		{
			return base.ToString() + " " + GetType().FullName;
		}
	}
}
