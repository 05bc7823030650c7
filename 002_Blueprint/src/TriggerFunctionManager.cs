/*
 * Maps trigger type names to trigger classes and creates one trigger object per spreadsheet row.
 * The static constructor reads the name-to-class table once, on first use of the class.
 * TriggerFunction then builds each row's trigger and keeps it in _currentTriggerInfoList until
 * AfterMotionInvalid notifies and clears them all.
 */
using UnityEngine;
using System.Collections.Generic;
using Motion.MotionPlatform;
using Blueprint.Data;

public class TriggerFunctionManager
{
	public static Dictionary<string, GameObject> _triggerObjs = new Dictionary<string, GameObject>();
	public static List<TriggerInfo> _currentTriggerInfoList = new List<TriggerInfo>();

	public static Dictionary<string, string> _triggerClassDic = new Dictionary<string, string>() { };
	public static string triggerExtension = "/Extension/TriggerExtension.xls";

	static TriggerFunctionManager()
	{
		ExcelInit();
	}

	private static void ExcelInit()
	{
		string _filepath = Application.streamingAssetsPath + "/Sketch" + triggerExtension;
		NewExcelOperator tempExcelOperator = new NewExcelOperator();
		BlueTable temptMotionInfoTable = tempExcelOperator.ExcelReader(_filepath, "Trigger", "A", "C");
		if (temptMotionInfoTable == null)
		{
			Debug.LogError("路径：" + _filepath + "，Sheet：" + "Trigger" + "，该运动平台触发配置表格加载为空，请检查！");
			return;
		}
		for (int i = 0; i < temptMotionInfoTable.RowCount; i++)
		{
			string type = temptMotionInfoTable[i][0].ToString();
			string fullname = temptMotionInfoTable[i][1].ToString();
			if(type != string.Empty)
			{
				// Add throws on a repeated type name, so each type may appear only once in the
				// sheet.
				_triggerClassDic.Add(type, fullname);
			}
		}
	}

	/// <summary>
	/// 触发注册
	/// </summary>
	/// <param name="triggerKeyStr"></param>
	/// <param name="tmpDataRow"></param>
	public static void TriggerFunction(string triggerKeyStr, BlueTableRow tmpDataRow)
	{
		int ControllerType = 1;
		TriggerInfo temptTriggerInfo;
		string temptTriggerClassName;
		// FUNCTION rows name their class in column 4 instead of column 2; a name missing from the
		// table is reported and the row is skipped.
		int typeColumn = tmpDataRow[2].ToString() == "FUNCTION" ? 3 + ControllerType : 2;
		if (!_triggerClassDic.TryGetValue(tmpDataRow[typeColumn].ToString(), out temptTriggerClassName))
		{
			Debug.LogError(tmpDataRow.Pos(typeColumn) + "，内容：" + tmpDataRow[typeColumn].ToString() + "，TriggerExtension.xls中没有该触发类型，请检查！");
			return;
		}
		if (_currentTriggerInfoList.Count == 0)
			TriggerManager.TriggerStart();
		System.Type temptTriggerClass = Motion_TypeGet.MotionTypeGet(temptTriggerClassName);
		// The class must derive from TriggerInfo, a component of the main object, or the cast fails.
		temptTriggerInfo = (TriggerInfo)FuncPara.Main_GameObject.AddComponent(temptTriggerClass);
		temptTriggerInfo.InfoGet(triggerKeyStr, tmpDataRow);

		_currentTriggerInfoList.Add(temptTriggerInfo);
	}

	/// <summary>
	/// 动作播放后删除相应参数
	/// </summary>
	public static void AfterMotionInvalid(bool triggerFinish)
	{
		for (int i = 0; i < _currentTriggerInfoList.Count; i++)
		{
			_currentTriggerInfoList[i].AfterMotionInvalid(triggerFinish);
			Object.Destroy(_currentTriggerInfoList[i]);
		}
		TriggerManager.TriggerEnd(triggerFinish);
		_currentTriggerInfoList.Clear();
	}
}
