// Stand-in for UnityEngine.Application (the Unity engine can't be had here): a player build (isEditor false)
// whose data folder the host sets. Quit ends the host's loop; OpenURL and CaptureScreenshot are only recorded.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string s_DataPath = Path.GetFullPath("Assets").Replace('\\', '/');

		// the data folder (the host sets it from its first argument)
		public static string dataPath { get { return s_DataPath; } set { s_DataPath = Path.GetFullPath(value).Replace('\\', '/').TrimEnd('/'); } }
		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

		public static bool isEditor { get { return false; } }
		public static bool runInBackground { get; set; }

		// what OpenURL and CaptureScreenshot were asked for (nothing is opened or written)
		public static readonly List<string> OpenedURLs = new List<string>();
		public static readonly List<string> Screenshots = new List<string>();

		public static void Quit() { EngineLoop.Quitting = true; }
		public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("OpenURL " + url); }
		public static void CaptureScreenshot(string filename) { Screenshots.Add(filename); }
		public static void CaptureScreenshot(string filename, int superSize) { Screenshots.Add(filename); }
		// scenes aren't written: any named scene can be "loaded" (the load is recorded by SceneManager)
		public static bool CanStreamedLevelBeLoaded(string levelName) { return !string.IsNullOrEmpty(levelName); }
		public static bool CanStreamedLevelBeLoaded(int levelIndex) { return levelIndex >= 0; }

		internal static void Reset() { OpenedURLs.Clear(); Screenshots.Clear(); }
	}
}
