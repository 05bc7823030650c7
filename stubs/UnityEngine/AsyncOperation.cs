// Stand-in for UnityEngine.AsyncOperation (the Unity engine can't be had here): work that finishes at the start of
// the next frame (scene loads wait there at progress 0.9 while allowSceneActivation is false).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal static readonly List<AsyncOperation> s_Pending = new List<AsyncOperation>();

		Action m_Work;
		public bool isDone { get; private set; }
		public float progress { get; private set; }
		public bool allowSceneActivation { get; set; } = true;
		internal static AsyncOperation Pending(Action work)
		{
			AsyncOperation op = new AsyncOperation { m_Work = work };
			s_Pending.Add(op);
			return op;
		}

		internal static void RunPending()
		{
			foreach (AsyncOperation op in s_Pending.ToArray())
			{
				if (!op.allowSceneActivation) { op.progress = 0.9f; continue; }
				s_Pending.Remove(op);
				if (op.m_Work != null) op.m_Work();
				op.progress = 1f;
				op.isDone = true;
			}
		}
	}
}
