// Stand-in for UnityEngine.Object (the Unity engine can't be had here): base of every engine object.
// A destroyed object compares equal to null and converts to false, as in the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		/// <summary>
		/// Instance ids here count up from 1, so every object gets a positive id; in Unity, objects
		/// made at run time get negative ids.
		/// </summary>
		readonly int m_InstanceID = ++s_NextId;
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return m_InstanceID; }

		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (other != null && (object)o == null) return false;
			return this == o;
		}
		public override int GetHashCode() { return m_InstanceID; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// ---- destruction: Destroy waits until the end of the frame (or t seconds), DestroyImmediate acts now
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineLoop.ScheduleDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			// allowDestroyingAssets is ignored, so an asset is destroyed like any other object;
			// Unity refuses to destroy an asset unless that argument is true.
			obj.DestroyNow();
		}

		internal virtual void DestroyNow() { m_Destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			// scene loads destroy nothing here (SceneManager), so every object already stays
		}

		// ---- cloning
		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return original.CloneInternal(null, false);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object c = Instantiate(original);
			Transform t = TransformOf(c);
			if (t != null) { t.position = position; t.rotation = rotation; }
			return c;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			Object c = Instantiate(original, parent, false);
			Transform t = TransformOf(c);
			if (t != null) { t.position = position; t.rotation = rotation; }
			return c;
		}
		public static Object Instantiate(Object original, Transform parent) { return Instantiate(original, parent, false); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return original.CloneInternal(parent, instantiateInWorldSpace);
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent, false); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }

		static Transform TransformOf(Object o)
		{
			if (o is GameObject) return ((GameObject)o).transform;
			if (o is Component) return ((Component)o).transform;
			return null;
		}

		// plain objects (assets) are copied field by field
		internal virtual Object CloneInternal(Transform parent, bool worldPositionStays)
		{
			Object c = (Object)MemberwiseClone();
			typeof(Object).GetField("m_InstanceID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, ++s_NextId);
			Cloning.CopyAssetFields(c);
			c.name = name + "(Clone)";
			return c;
		}

		// ---- finding
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EnumerateLive(type)) return o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> r = new List<T>();
			foreach (Object o in EnumerateLive(typeof(T))) r.Add((T)o);
			return r.ToArray();
		}
		public static Object[] FindObjectsOfType(Type type) { return new List<Object>(EnumerateLive(type)).ToArray(); }

		// objects of active game objects in the scene: game objects themselves or their components
		static IEnumerable<Object> EnumerateLive(Type type)
		{
			foreach (GameObject go in GameObject.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				// Any type a GameObject fits, such as Object itself, yields only the game objects
				// here and none of their components; Unity's search for Object returns the
				// components as well.
				if (type.IsAssignableFrom(typeof(GameObject))) { yield return go; continue; }
				foreach (Component c in go.m_Components.ToArray())
					if (type.IsInstanceOfType(c) && !c.m_Destroyed) yield return c;
			}
		}
	}
}
