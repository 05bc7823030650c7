/*
 * The motion editor's receiver for the cursor markers that CursorEditor places: the world points of
 * a straight cursor move (start, end) or of a circular one (start, rotation centre). The points are
 * written to the log for the motion table, and the markers close.
 */
using UnityEngine;

public class MotionEditor : MonoBehaviour
{
	/// <summary>
	/// 直线鼠标移动：开始与结束位置
	/// </summary>
	public void cursorMoveBack(Vector3 start_pos, Vector3 end_pos)
	{
		Debug.Log("鼠标移动开始位置：" + Vec(start_pos) + "，结束位置：" + Vec(end_pos));
		CursorEditor.show = false;
	}

	/// <summary>
	/// 旋转鼠标移动：开始位置与旋转中心
	/// </summary>
	public void cursorMoveBack_Circle(Vector3 start_pos, Vector3 center_pos)
	{
		Debug.Log("鼠标旋转开始位置：" + Vec(start_pos) + "，旋转中心：" + Vec(center_pos));
		CursorEditor.show = false;
	}

	static string Vec(Vector3 v)
	{
		return v.x + "," + v.y + "," + v.z;
	}
}
