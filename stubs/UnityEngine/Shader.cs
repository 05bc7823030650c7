// Stand-in for UnityEngine.Shader (the Unity engine can't be had here): a named shader that renders nothing.
// Find gives one shader object per name; every shader knows the main colour and texture properties.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> _byName = new Dictionary<string, Shader>();
		static readonly Dictionary<string, float> _globalFloats = new Dictionary<string, float>();
		static readonly Dictionary<string, Color> _globalColors = new Dictionary<string, Color>();

		internal readonly HashSet<string> properties = new HashSet<string> { "_Color", "_MainTex" };

		public int maximumLOD = -1;
		public bool isSupported { get { return true; } }
		public int renderQueue { get; internal set; }

		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader s;
			if (!_byName.TryGetValue(name, out s))
			{
				s = new Shader();
				s.name = name;
				s.renderQueue = name.StartsWith("Transparent") ? 3000 : 2000;
				_byName[name] = s;
			}
			return s;
		}

		public static int PropertyToID(string name) { return name == null ? 0 : name.GetHashCode(); }

		public static void SetGlobalFloat(string name, float value) { _globalFloats[name] = value; }
		public static float GetGlobalFloat(string name) { float v; return _globalFloats.TryGetValue(name, out v) ? v : 0f; }
		public static void SetGlobalColor(string name, Color value) { _globalColors[name] = value; }
		public static Color GetGlobalColor(string name) { Color v; return _globalColors.TryGetValue(name, out v) ? v : default(Color); }
	}
}
