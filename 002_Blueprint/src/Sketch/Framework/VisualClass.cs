/*
 * Editor drawing of a path: DrawPath joins the given points in order with gizmo lines in the given
 * colour (VisualUnit calls it from OnDrawGizmosSelected).
 */
using UnityEngine;

namespace Motion.MotionPlatform.Tools
{
	public class VisualClass
	{
		public static void DrawPath(Vector3[] path, Color color)
		{
			if (path == null || path.Length < 2)
			{
				return;
			}
			Gizmos.color = color;
			for (int i = 0; i < path.Length - 1; i++)
			{
				Gizmos.DrawLine(path[i], path[i + 1]);
			}
		}
	}
}
