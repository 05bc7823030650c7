// Stand-in for the Unity engine's player loop (the Unity engine can't be had here). The host and the tests drive it.
//
// EngineLoop.Frame() runs one frame, in this order:
//   0. pending AsyncOperations (LoadSceneAsync) complete
//   1. Start of every awake, enabled, active behaviour that hasn't started (also those made by other Starts)
//   2. physics step: collision/trigger messages (Physics.Step)
//   3. mouse messages OnMouseEnter/Over/Exit/Down/Drag/Up/UpAsButton by raycast from Camera.main at Input.mousePosition
//   4. Update; then Invoke timers; then coroutines (yield null, WaitForSeconds, Coroutine, AsyncOperation, nested IEnumerator)
//   5. LateUpdate
//   6. IMGUI: BeforeGUI(); then GUIPassCount passes of { BeforeGUIPass(pass); OnGUI of each active+enabled started behaviour }; AfterGUI()
//      (the IMGUI stand-in sets these hooks (GUIInput.cs): the host's `gui <text>` sets GUIInput.PendingClick = text and
//      an IMGUI `type` calls GUIInput.Type(key, text); GUI.Button/Toggle/TextField take them in the next OnGUI calls.
//      UGUI: the host's `ui <path>` calls EventSystems.EventSystem.Click(go), `type <path> <text>` EventSystem.Type(go, text))
//   7. WaitForEndOfFrame coroutines
//   8. objects given to Destroy whose time has come are destroyed (OnDisable, OnDestroy)
//   9. Input's one-frame states end (key "down" lasts one frame, a tapped key is "up" the next), Time advances by Time.frameStep
// Run(n) runs n frames (stops early once Quitting). Reset() destroys everything and clears every stand-in static
// that holds scene state (time, input, invokes, coroutines, scene record, log); other stand-ins add theirs to OnReset.
// Quitting is set by Application.Quit; SendApplicationQuit() sends OnApplicationQuit to the behaviours,
// SendApplicationFocus(bool)/SendApplicationPause(bool) send OnApplicationFocus/OnApplicationPause.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineLoop
	{
		// ---- hooks for the IMGUI stand-in
		public static Action BeforeGUI;
		public static Action<int> BeforeGUIPass;
		public static Action AfterGUI;
		public static int GUIPassCount = 1;
		// for the other stand-ins' statics: called by Reset
		public static event Action OnReset;

		public static bool Quitting { get; set; }
		public static bool InFrame { get; private set; }

		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static bool s_InEndOfFrame;

		class PendingInvoke { public MonoBehaviour owner; public string method; public float due; }
		static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();

		class PendingDestroy { public Object target; public float due; }
		static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();

		public static void Run(int frames)
		{
			for (int i = 0; i < frames && !Quitting; i++) Frame();
		}

		public static void Frame()
		{
			InFrame = true;
			try
			{
				AsyncOperation.RunPending();
				RunStarts();
				Physics.Step();
				Physics.MouseStep();
				CallAll("Update");
				RunInvokes();
				RunCoroutines(Coroutine.Phase.Update);
				CallAll("LateUpdate");
				RunGUI();
				s_InEndOfFrame = true;
				RunCoroutines(Coroutine.Phase.EndOfFrame);
				s_InEndOfFrame = false;
				RunDestroys(false);
				Input.EndFrame();
				Time.Advance();
			}
			finally
			{
				InFrame = false;
				s_InEndOfFrame = false;
			}
		}

		static void RunStarts()
		{
			for (int round = 0; round < 100; round++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in MonoBehaviour.s_All.ToArray())
				{
					if (mb.m_Started || !mb.m_Awoken || !mb.isActiveAndEnabled) continue;
					mb.m_Started = true;
					any = true;
					Messages.Call(mb, "Start");
				}
				if (!any) return;
			}
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in MonoBehaviour.s_All.ToArray())
				if (mb.m_Started && mb.isActiveAndEnabled) Messages.Call(mb, message);
		}

		static void RunGUI()
		{
			// the IMGUI stand-in installs its hooks when GUIInput is first touched
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(GUIInput).TypeHandle);
			List<MonoBehaviour> withGUI = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in MonoBehaviour.s_All)
				if (Messages.Has(mb, "OnGUI")) withGUI.Add(mb);
			if (BeforeGUI != null) BeforeGUI();
			for (int pass = 0; pass < GUIPassCount; pass++)
			{
				if (BeforeGUIPass != null) BeforeGUIPass(pass);
				foreach (MonoBehaviour mb in withGUI)
					if (mb.m_Started && mb.isActiveAndEnabled) Messages.Call(mb, "OnGUI");
			}
			if (AfterGUI != null) AfterGUI();
		}

		static void RunCoroutines(Coroutine.Phase phase)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done) continue;
				if (c.m_Owner == null || !c.m_Owner.gameObject.activeInHierarchy) { c.Stop(); continue; }
				if (c.Ready(phase)) c.Resume();
			}
		}

		// ---- invokes
		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			s_Invokes.Add(new PendingInvoke { owner = owner, method = method, due = Time.time + time });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_Invokes.RemoveAll(p => p.owner == (object)owner && (method == null || p.method == method));
		}
		static void RunInvokes()
		{
			foreach (PendingInvoke p in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(p)) continue;
				if (p.owner == null) { s_Invokes.Remove(p); continue; }
				if (p.due > Time.time) continue;
				s_Invokes.Remove(p);
				if (!Messages.Call(p.owner, p.method))
					Debug.LogError("Trying to Invoke method: " + p.owner.GetType().Name + "." + p.method + " couldn't be called.");
			}
		}

		// ---- destroys
		internal static void ScheduleDestroy(Object target, float t)
		{
			s_Destroys.Add(new PendingDestroy { target = target, due = Time.time + t });
		}
		static void RunDestroys(bool all)
		{
			foreach (PendingDestroy p in s_Destroys.ToArray())
			{
				if (!all && p.due > Time.time) continue;
				s_Destroys.Remove(p);
				if (p.target) p.target.DestroyNow();
			}
		}

		public static void SendApplicationQuit()
		{
			foreach (MonoBehaviour mb in MonoBehaviour.s_All.ToArray())
				if (mb) Messages.Call(mb, "OnApplicationQuit");
		}

		// the player window gaining or losing focus, and the player pausing or resuming (the host's platform reports these)
		public static void SendApplicationFocus(bool hasFocus)
		{
			foreach (MonoBehaviour mb in MonoBehaviour.s_All.ToArray())
				if (mb) Messages.Call(mb, "OnApplicationFocus", hasFocus, true);
		}

		public static void SendApplicationPause(bool pauseStatus)
		{
			foreach (MonoBehaviour mb in MonoBehaviour.s_All.ToArray())
				if (mb) Messages.Call(mb, "OnApplicationPause", pauseStatus, true);
		}

		// a fresh engine: no objects, time 0, no input, no pending work
		public static void Reset()
		{
			foreach (Transform root in Transform.s_Roots.ToArray())
			{
				try { root.gameObject.DestroyNow(); }
				catch (Exception e) { Debug.LogException(e); }
			}
			foreach (GameObject g in GameObject.s_All.ToArray()) g.DestroyNow();
			GameObject.s_All.Clear();
			Transform.s_Roots.Clear();
			MonoBehaviour.s_All.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			AsyncOperation.s_Pending.Clear();
			Quitting = false;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			Random.Reset();
			Screen.Reset();
			Cursor.Reset();
			GUIInput.Reset();
			Resources.Reset();
			PlayerPrefs.Reset();
			Application.Reset();
			SceneManagement.SceneManager.Reset();
			Debug.Reset();
			if (OnReset != null) OnReset();
		}
	}
}
