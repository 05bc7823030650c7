/*
 * Control-point position blocks on the main object: one command per view (angle) ID, updated by
 * MotionCoroutine before each MAIN row while the control-point editor is on.
 */
using System.Collections.Generic;
using UnityEngine;

public class CPManager : MonoBehaviour
{
	/// <summary>
	/// 各视角ID的位置块命令
	/// </summary>
	public Dictionary<int, string> positionBlocks = new Dictionary<int, string>();

	public void CP_PositionBlockUpdate(int angle_id, string command)
	{
		positionBlocks[angle_id] = command;
	}
}
