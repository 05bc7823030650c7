// Stand-in for UnityEngine.Screen (the Unity engine can't be had here): a screen of a settable size (default 1920x1080).
namespace UnityEngine
{
	public static class Screen
	{
		static int s_Width = 1920, s_Height = 1080;

		public static int width { get { return s_Width; } set { s_Width = value; } }
		public static int height { get { return s_Height; } set { s_Height = value; } }
		public static bool fullScreen { get; set; }
		public static Resolution currentResolution { get { return new Resolution { width = s_Width, height = s_Height, refreshRate = 60 }; } }

		public static void SetResolution(int width, int height, bool fullscreen) { s_Width = width; s_Height = height; fullScreen = fullscreen; }
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }

		internal static void Reset() { s_Width = 1920; s_Height = 1080; fullScreen = false; }
	}
}
