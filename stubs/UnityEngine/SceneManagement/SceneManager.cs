// Stand-in for UnityEngine.SceneManagement.SceneManager (the Unity engine can't be had here). Scenes aren't written:
// LoadScene records the name (LoadedScenes), makes it the active scene (Single) or adds it (Additive), restarts
// Time.timeSinceLevelLoad and raises sceneLoaded. The objects stay as they are.
// LoadSceneAsync does the same at the start of the next frame (or when allowSceneActivation turns true).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public const string FirstSceneName = "Main";

		static readonly List<Scene> s_Loaded = new List<Scene> { new Scene { m_Name = FirstSceneName, m_BuildIndex = 0 } };
		static Scene s_Active = s_Loaded[0];

		// every scene load asked for, in order: "name" or "name (Additive)"
		public static readonly List<string> LoadedScenes = new List<string>();

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static int sceneCount { get { return s_Loaded.Count; } }
		// no build settings are written and any scene name loads, so the build holds every scene
		public static int sceneCountInBuildSettings { get { return int.MaxValue; } }

		public static Scene GetActiveScene() { return s_Active; }
		public static Scene GetSceneByName(string name)
		{
			foreach (Scene s in s_Loaded) if (s.name == name) return s;
			return new Scene();
		}
		internal static bool IsLoaded(string name) { return s_Loaded.Exists(s => s.name == name); }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Load(new Scene { m_Name = sceneName, m_BuildIndex = -1 }, mode); }
		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Load(new Scene { m_Name = "Scene" + sceneBuildIndex, m_BuildIndex = sceneBuildIndex }, mode); }

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return AsyncOperation.Pending(() => LoadScene(sceneName, mode)); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return AsyncOperation.Pending(() => LoadScene(sceneBuildIndex, mode)); }

		static void Load(Scene scene, LoadSceneMode mode)
		{
			LoadedScenes.Add(mode == LoadSceneMode.Additive ? scene.name + " (Additive)" : scene.name);
			if (mode == LoadSceneMode.Single)
			{
				s_Loaded.Clear();
				s_Loaded.Add(scene);
				s_Active = scene;
				Time.s_LevelLoadTime = Time.time;
			}
			else s_Loaded.Add(scene);
			if (sceneLoaded != null) sceneLoaded(scene, mode);
		}

		internal static void Reset()
		{
			s_Loaded.Clear();
			s_Loaded.Add(new Scene { m_Name = FirstSceneName, m_BuildIndex = 0 });
			s_Active = s_Loaded[0];
			LoadedScenes.Clear();
			sceneLoaded = null;
		}
	}
}
