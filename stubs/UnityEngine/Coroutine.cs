// Stand-in for UnityEngine.Coroutine (the Unity engine can't be had here): a running routine and what it waits for.
// Nested IEnumerators run as part of it; yielding another Coroutine waits until that one ends.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Phase { Update, EndOfFrame }

		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Root;
		internal readonly string m_MethodName;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		object m_Wait;
		int m_WaitFrame;
		float m_WaitUntil;
		bool m_YieldedAtEndOfFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_Owner = owner;
			m_Root = routine;
			m_MethodName = methodName;
			m_Stack.Push(routine);
		}

		internal void Stop()
		{
			m_Done = true;
			m_Stack.Clear();
			EngineLoop.s_Coroutines.Remove(this);
		}

		// is it ready to go on in this phase of the frame?
		internal bool Ready(Phase phase)
		{
			if (m_Done) return false;
			object w = m_Wait;
			if (w is WaitForEndOfFrame)
				return phase == Phase.EndOfFrame && (Time.frameCount > m_WaitFrame || !m_YieldedAtEndOfFrame);
			if (phase != Phase.Update) return false;
			if (w is WaitForSeconds) return Time.time >= m_WaitUntil && Time.frameCount > m_WaitFrame;
			if (w is Coroutine) return ((Coroutine)w).m_Done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return Time.frameCount > m_WaitFrame;
		}

		// runs until the next yield; when the routine ends it leaves the scheduler
		internal void Resume()
		{
			while (m_Stack.Count > 0 && !m_Done)
			{
				IEnumerator e = m_Stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex)
				{
					Debug.LogException(ex);
					Stop();
					return;
				}
				if (m_Done) return;
				if (!more) { m_Stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator) { m_Stack.Push((IEnumerator)y); continue; }
				m_Wait = y;
				m_WaitFrame = Time.frameCount;
				m_YieldedAtEndOfFrame = EngineLoop.s_InEndOfFrame;
				if (y is WaitForSeconds) m_WaitUntil = Time.time + ((WaitForSeconds)y).m_Seconds;
				return;
			}
			Stop();
		}
	}
}
