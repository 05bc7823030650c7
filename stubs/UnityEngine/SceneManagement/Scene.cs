// Stand-in for UnityEngine.SceneManagement.Scene (the Unity engine can't be had here): a scene's name and index.
// Scenes aren't written: a scene is only what SceneManager recorded.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string m_Name;
		internal int m_BuildIndex;

		public string name { get { return m_Name; } set { m_Name = value; } }
		public int buildIndex { get { return m_BuildIndex; } }
		public bool isLoaded { get { return m_Name != null && SceneManager.IsLoaded(m_Name); } }
		// every scene shares the one set of objects the stand-in holds
		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> r = new List<GameObject>();
			foreach (Transform t in Transform.s_Roots) r.Add(t.gameObject);
			return r.ToArray();
		}

		public static bool operator ==(Scene a, Scene b) { return a.m_Name == b.m_Name && a.m_BuildIndex == b.m_BuildIndex; }
		public static bool operator !=(Scene a, Scene b) { return !(a == b); }
		public override bool Equals(object other) { return other is Scene && this == (Scene)other; }
		public override int GetHashCode() { return (m_Name ?? "").GetHashCode() ^ m_BuildIndex; }
	}
}
