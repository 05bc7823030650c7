// Stand-in for UnityEngine.Shader (the Unity engine can't be had here): a named shader that renders nothing.
// Find gives one shader object per name; every shader knows the main colour and texture properties.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> _byName = new Dictionary<string, Shader>();

		internal readonly HashSet<string> properties = new HashSet<string> { "_Color", "_MainTex" };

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
	}
}
