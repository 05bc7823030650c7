/*
 * The model's part list on the main object, filled in the scene: objs holds the parts' names and
 * slice_enable, at the same index, whether the cross-section may pick that part (ObjSelect).
 */
using UnityEngine;

public class TreeStructure : MonoBehaviour
{
	/// <summary>
	/// 零件名称
	/// </summary>
	public string[] objs = new string[0];

	/// <summary>
	/// 对应零件是否可剖切
	/// </summary>
	public bool[] slice_enable = new bool[0];
}
