// Stand-in helper (part of the Unity engine stand-in): copies component fields for Object.Instantiate.
// Scripts (types outside this assembly) get the fields the engine serializes: public,
// not [NonSerialized], of serializable kinds; the engine's own components get all their fields. References
// to objects inside the copied tree point at the copies; arrays, lists and serializable classes are copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloning
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static void CopyFields(Dictionary<Object, Object> map)
		{
			foreach (KeyValuePair<Object, Object> kv in new List<KeyValuePair<Object, Object>>(map))
			{
				if (kv.Key is Transform) { ((Transform)kv.Value).CopyLocalFrom((Transform)kv.Key); continue; }
				Component src = kv.Key as Component;
				if (src == null) continue;
				Component dst = (Component)kv.Value;
				if (src is Behaviour) ((Behaviour)dst).m_Enabled = ((Behaviour)src).m_Enabled;
				for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				{
					bool engine = t.Assembly == typeof(Cloning).Assembly;
					foreach (FieldInfo f in t.GetFields(Fields))
					{
						if (f.IsLiteral || f.IsInitOnly && !engine) continue;
						if (!engine && !Serialized(f)) continue;
						f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
					}
				}
			}
		}

		// a plain engine object (material, mesh, texture ...): its own arrays, lists and dictionaries, not the original's
		internal static void CopyAssetFields(Object copy)
		{
			Dictionary<Object, Object> none = new Dictionary<Object, Object>();
			for (Type t = copy.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (!f.IsLiteral && !f.FieldType.IsValueType && f.FieldType != typeof(string))
						f.SetValue(copy, CopyValue(f.GetValue(copy), none, 0));
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsNotSerialized) return false;
			// Only public fields pass, so a private field marked [SerializeField] keeps its
			// default in the copy, while Unity's Instantiate copies such fields like public ones.
			if (!f.IsPublic) return false;
			return SerializableType(f.FieldType);
		}

		static bool SerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
			if (t.Assembly == typeof(Cloning).Assembly && t.IsValueType) return true;
			if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
			return t.IsSerializable && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if ((object)o != null) { Object c; return map.TryGetValue(o, out c) ? c : o; }
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate || depth > 6) return v;
			if (t.IsArray)
			{
				Array a = (Array)v;
				if (a.Rank != 1) return a.Clone();
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList r = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) r.Add(CopyValue(e, map, depth + 1));
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary r = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in (IDictionary)v) r[e.Key] = CopyValue(e.Value, map, depth + 1);
				return r;
			}
			bool engine = t.Assembly == typeof(Cloning).Assembly;
			if (t.IsValueType || !(engine || t.IsSerializable) || t.IsGenericType || t.Namespace != null && t.Namespace.StartsWith("System")) return v;
			object copy = s_MemberwiseClone.Invoke(v, null);
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(Fields))
					if (!f.IsLiteral && !f.IsInitOnly && (engine || !f.IsNotSerialized))
						f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
			return copy;
		}
	}
}
