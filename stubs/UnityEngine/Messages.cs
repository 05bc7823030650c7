// Stand-in helper (part of the Unity engine stand-in): finds and calls the engine's message methods
// (Awake, Update, OnMouseDown, SendMessage targets ...) by name through reflection, of any visibility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string, bool), MethodInfo> s_Cache = new Dictionary<(Type, string, bool), MethodInfo>();

		// the most derived method of that name with no parameters (withArg false) or one parameter
		// (withArg true: a one-parameter method, else a parameterless one)
		internal static MethodInfo Find(Type type, string name, bool withArg)
		{
			var key = (type, name, withArg);
			MethodInfo m;
			if (s_Cache.TryGetValue(key, out m)) return m;
			m = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
			{
				MethodInfo zero = null, one = null;
				foreach (MethodInfo mi in t.GetMethods(Flags))
				{
					if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
					int n = mi.GetParameters().Length;
					if (n == 0) zero = mi; else if (n == 1) one = mi;
				}
				m = withArg ? (one ?? zero) : zero;
				if (m != null) break;
			}
			s_Cache[key] = m;
			return m;
		}

		internal static bool Has(object target, string name) { return Find(target.GetType(), name, false) != null; }

		// calls the message; an exception is logged as the engine does, and the run goes on
		internal static bool Call(Component target, string name) { return Call(target, name, null, false); }
		internal static bool Call(Component target, string name, object arg, bool withArg)
		{
			MethodInfo m = Find(target.GetType(), name, withArg);
			if (m == null) return false;
			object result;
			try
			{
				result = m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return true;
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
				return true;
			}
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour mb = target as MonoBehaviour;
			if (routine != null && mb != null) mb.StartCoroutine(routine);
			return true;
		}
	}
}
