// Stand-in for UnityEngine.Cursor (the Unity engine can't be had here): the cursor's state is kept, nothing is shown.
namespace UnityEngine
{
	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }
		public static Texture2D texture { get; private set; }
		public static Vector2 hotspot { get; private set; }

		internal static void Reset() { visible = true; lockState = CursorLockMode.None; texture = null; hotspot = Vector2.zero; }
	}
}
