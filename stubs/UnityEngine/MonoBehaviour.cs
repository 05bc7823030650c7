// Stand-in for UnityEngine.MonoBehaviour (the Unity engine can't be had here): a script component with the
// engine's lifecycle. Awake and OnEnable run when the object is (or becomes) active in the hierarchy; Start
// runs at the next frame before the first Update; EngineLoop.Frame calls Update, LateUpdate and OnGUI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// every behaviour attached to a scene object, in creation order (the frame loop walks it)
		internal static readonly List<MonoBehaviour> s_All = new List<MonoBehaviour>();

		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_OnEnableCalled;

		internal override void OnAttached() { if (!m_GameObject.m_IsAsset) s_All.Add(this); }

		internal override void OnBecameActive()
		{
			if (!m_Awoken)
			{
				m_Awoken = true;
				Messages.Call(this, "Awake");
				if (m_Destroyed || !m_GameObject.activeInHierarchy) return;
			}
			if (m_Enabled && !m_OnEnableCalled)
			{
				m_OnEnableCalled = true;
				Messages.Call(this, "OnEnable");
			}
		}

		internal override void OnBecameInactive()
		{
			if (m_OnEnableCalled)
			{
				m_OnEnableCalled = false;
				Messages.Call(this, "OnDisable");
			}
			StopAllCoroutines();
		}

		internal override void OnEnabledChanged()
		{
			if (m_GameObject == null || !m_Awoken || !m_GameObject.activeInHierarchy) return;
			if (m_Enabled && !m_OnEnableCalled) { m_OnEnableCalled = true; Messages.Call(this, "OnEnable"); }
			else if (!m_Enabled && m_OnEnableCalled) { m_OnEnableCalled = false; Messages.Call(this, "OnDisable"); }
		}

		internal override void OnDestroying()
		{
			StopAllCoroutines();
			CancelInvoke();
			if (m_Awoken) Messages.Call(this, "OnDestroy");
			s_All.Remove(this);
		}

		// ---- coroutines
		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutineNamed(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try { routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
			return StartCoroutineNamed(routine, methodName);
		}

		Coroutine StartCoroutineNamed(IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			EngineLoop.s_Coroutines.Add(c);
			c.Resume();
			return c;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in EngineLoop.s_Coroutines.ToArray())
				if (c.m_Owner == this && c.m_Root == routine) c.Stop();
		}
		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.m_Owner == this) routine.Stop();
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in EngineLoop.s_Coroutines.ToArray())
				if (c.m_Owner == this && c.m_MethodName == methodName) c.Stop();
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in EngineLoop.s_Coroutines.ToArray())
				if (c.m_Owner == this) c.Stop();
		}

		// ---- invokes (game time; they go on while the behaviour is disabled)
		public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time); }
		public void CancelInvoke() { EngineLoop.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }
	}
}
