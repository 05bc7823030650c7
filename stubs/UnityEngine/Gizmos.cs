// Stand-in for UnityEngine.Gizmos (the Unity engine can't be had here): editor drawing that draws nothing.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
