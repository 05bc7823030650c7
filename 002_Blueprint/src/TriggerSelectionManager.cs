/*
 * Loads the component-selection exam for the current task and hands out its questions one at a
 * time. Initial resets all state and reads the workbook's two sheets. One row per component goes
 * into idSelectionDic by id and into selectionDic by object name. A mode sheet then picks the
 * components this run asks about into currentSelectionDic. GetSlectionTrigger returns a random
 * component from that set that has not been asked yet.
 */
using UnityEngine;
using System.Collections.Generic;
using Motion.MotionPlatform;
using Blueprint.Data;

public class SelectionManager
{
	//单项选择
	public static Dictionary<string, SelectionUnit> selectionDic = new Dictionary<string, SelectionUnit>();
	//单项选择，索引选项
	public static Dictionary<string, SelectionUnit> idSelectionDic = new Dictionary<string, SelectionUnit>();

	private static string filePath;
	private static Dictionary<string, SelectionUnit> currentSelectionDic = new Dictionary<string, SelectionUnit>();
	private static Dictionary<string, GameObject> objDic = new Dictionary<string, GameObject>();
	public static List<string> checkedSelectionList = new List<string>();
	public static void Initial()
	{
		idSelectionDic.Clear();
		selectionDic.Clear();
		currentSelectionDic.Clear();
		objDic.Clear();
		checkedSelectionList.Clear();

		filePath = MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/选择触发考核.xls";
		if (System.IO.File.Exists(filePath))
		{
			NewExcelOperator excelOperator = new NewExcelOperator();

			BlueTable temptMotionInfoTable = excelOperator.ExcelReader(filePath, "选择部件");
			if (temptMotionInfoTable != null)
			{
				for (int i = 0; i < temptMotionInfoTable.RowCount; i++)
				{
					BlueTableRow tempRowData = temptMotionInfoTable[i];
					SelectionUnit tempSelectionUnit = new SelectionUnit();
					// A row naming an object that is absent from the scene stops loading there, so
					// the mode sheet is not read and no components are chosen.
					GameObject tempOBJ = GameObject.Find(tempRowData[1].ToString());
					if (tempOBJ == null)
					{
						Debug.LogError(filePath + "故障部件工作表里面" + tempRowData[1].ToString() + "物体不存在");
						return;
					}
					// Ids and object names must be unique, since Add throws on repeats.
					objDic.Add(tempRowData[1].ToString(), tempOBJ);
					tempSelectionUnit.objName = tempRowData[1].ToString();

					tempSelectionUnit.componentName = tempRowData[2].ToString();
					string[] tmpOptionalComponentNames = tempRowData[3].ToString().Split(',');
					tempSelectionUnit.optionalComponentNames = new List<string>();
					for (int j = 0; j < tmpOptionalComponentNames.Length; j++)
					{
						tempSelectionUnit.optionalComponentNames.Add(tmpOptionalComponentNames[j]);
					}
					//部件序号

					idSelectionDic.Add(tempRowData[0].ToString(), tempSelectionUnit);


					selectionDic.Add(tempRowData[1].ToString(), tempSelectionUnit);
				}
			}

			BlueTable pointSelectionTable = excelOperator.ExcelReader(filePath, "选择模式");
			if (pointSelectionTable != null)
			{
				bool randomMode = false;
				for (int i = 0; i < pointSelectionTable.RowCount; i++)
				{
					// Row 0 column 2 selects the mode: 随机模式 for random, 指定模式 for a fixed list; any
					// other text logs an error and leaves random off.
					if (i == 0)
					{
						//模式选择
						if (pointSelectionTable[i][2].ToString() == "随机模式")
						{
							randomMode = true;
						}
						else if (pointSelectionTable[i][2].ToString() == "指定模式")
						{
							randomMode = false;
						}
						else
						{
							Debug.LogError(filePath + "选择触发考核里面的选择模式填写错误");
						}
					}
					//随机模式
					if (i == 1 && randomMode)
					{
						//包含选择个数，选择范围
						string[] randomRange = pointSelectionTable[i][2].ToString().Split(',');
						// Row 1 holds "count,min,max". For example "2,1,5" draws two different ids
						// from 1 to 5 inclusive and redraws any id already taken. count must not
						// exceed the ids in that range, and every drawn id must exist in
						// idSelectionDic.
						int count = int.Parse(randomRange[0]);
						int min = int.Parse(randomRange[1]);
						int max = int.Parse(randomRange[2]);
						for (int j = 0; j < count; j++)
						{
							int randomId = Random.Range(min, max + 1);
							//确保随机选择的部件不相同
							while(currentSelectionDic.ContainsKey(idSelectionDic[randomId.ToString()].objName))
							{
								randomId = Random.Range(min, max + 1);
							}
							currentSelectionDic.Add(idSelectionDic[randomId.ToString()].objName, idSelectionDic[randomId.ToString()]);
						}
					}
					if (i == 2 && !randomMode)
					{
						//指定选择
						string[] chosenIds = pointSelectionTable[i][2].ToString().Split(',');
						// Row 2 lists ids as "3,7"; each must exist and appear only once.
						for (int j = 0; j < chosenIds.Length; j++)
						{
							currentSelectionDic.Add(idSelectionDic[chosenIds[j]].objName, idSelectionDic[chosenIds[j]]);
						}
					}
				}
			}
		}
	}

	public static SelectionUnit GetSlectionTrigger()
	{
		// UnityEngine's int Random.Range excludes its upper bound, so the draw covers 1 to Count.
		// Drawing repeats until an unasked key comes up, so at most Count calls may follow each
		// Initial.
		int chosenIndex = Random.Range(1, currentSelectionDic.Count + 1);
		List<string> keyList = new List<string>(currentSelectionDic.Keys);
		while (checkedSelectionList.Contains(keyList[chosenIndex - 1]))
		{
			chosenIndex = Random.Range(1, currentSelectionDic.Count + 1);
		}
		checkedSelectionList.Add(keyList[chosenIndex - 1]);
		return currentSelectionDic[keyList[chosenIndex - 1]];
	}
}

/// <summary>
/// One selectable component: objName is the scene object's name, componentName comes from column 2
/// and optionalComponentNames from column 3.
/// </summary>
public class SelectionUnit
{
	public string objName;
	public string componentName;
	//干扰部件
	public List<string> optionalComponentNames = new List<string>();
}
