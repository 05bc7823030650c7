/*
 * The panel buttons a lesson registers (Motion_Panel_Only writes each one into the task's
 * FunctionManager.xls and into BtnDic). PanelManager lets a button fire only when Allow says so:
 * a registered button fires while its entry is true; buttons no lesson registered are not held back.
 */
using System.Collections.Generic;

public class BtnFunction
{
	/// <summary>
	/// 按钮ID（窗口名_组件名，大写）及其是否可用
	/// </summary>
	public static Dictionary<string, bool> BtnDic = new Dictionary<string, bool>();

	public static bool Allow(string btn_id)
	{
		return !BtnDic.ContainsKey(btn_id) || BtnDic[btn_id];
	}
}
