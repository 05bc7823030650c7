// Stand-in for UnityEngine.PlayerPrefs (the Unity engine can't be had here): values kept in the file
// <dataPath>/PlayerPrefs.txt (one "type<TAB>key<TAB>value" a line), written on each change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;
		static string s_LoadedFrom;

		static string FilePath { get { return Application.dataPath + "/PlayerPrefs.txt"; } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values != null && s_LoadedFrom == FilePath) return s_Values;
				s_Values = new Dictionary<string, object>();
				s_LoadedFrom = FilePath;
				if (!File.Exists(FilePath)) return s_Values;
				foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
				{
					string[] p = line.Split('\t');
					if (p.Length != 3) continue;
					string key = Unescape(p[1]), v = Unescape(p[2]);
					switch (p[0])
					{
						case "i": s_Values[key] = int.Parse(v, CultureInfo.InvariantCulture); break;
						case "f": s_Values[key] = float.Parse(v, CultureInfo.InvariantCulture); break;
						default: s_Values[key] = v; break;
					}
				}
				return s_Values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		public static void Save()
		{
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				b.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, b.ToString(), new UTF8Encoding(false));
		}

		/// <summary>
		/// Every set writes the whole file at once; Unity keeps changes in memory and writes them
		/// only on Save or when the application quits.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		// forget the cached values (the file is read again when next needed)
		internal static void Reset() { s_Values = null; s_LoadedFrom = null; }
	}
}
