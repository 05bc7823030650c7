/*
 * The motion platform's manager on the main object (MainScript). IDInit reads the task's CID.xls
 * (sheet ID: A table ID, B phase name, C table time, D repeated table, E exercise table) into the
 * lists MotionCoroutine walks. StartMotion jumps to a table and row: it stops what is playing,
 * restores the objects' positions and the recorded states of that row, and starts MainCoroutine
 * there. The buttons are handed on to MotionCoroutine; TriggerCoroutine registers a TRIGGER cell's
 * triggers and waits until the learner has done them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Blueprint.Data;
using Motion.MotionPlatform;

public class MotionManager : MonoBehaviour
{
	/// <summary>
	/// 联动运动队列（表名_行号_运动），GENERAL项播放时追加
	/// </summary>
	public static List<string> temporaryMotions = new List<string>();
	/// <summary>
	/// 当前视角ID
	/// </summary>
	public static int current_angleID = 0;
	/// <summary>
	/// 记录物体的原始材质
	/// </summary>
	public static Dictionary<GameObject, Material[]> recordObjMatsDic = new Dictionary<GameObject, Material[]>();
	/// <summary>
	/// 调试信息输出
	/// </summary>
	public static bool isDebug = false;

	public FunctionManager st_FuncManager;
	public MotionCoroutine st_MotionCoroutine;
	public HighlightingControl st_HightLighting;
	public Transparent st_Transparent;
	public ArrowMark st_ArrowMark;
	public PanelButton panelButton;

	/// <summary>
	/// CID表：表格ID、重复表格、练习表格、表格时间
	/// </summary>
	public List<string> idList = new List<string>();
	public List<string> repeatSheetList = new List<string>();
	public List<string> exerciseIdList = new List<string>();
	public List<float> nodeTimeList = new List<float>();

	public bool isSinglePlay = false;
	public bool finalTrigger = false;
	public bool isSynchronizedMotion = false;
	public bool useLevelAward = false;

	/// <summary>
	/// 时间进度条：时间表存在（CID表C列均有值）时按时间推进
	/// </summary>
	public bool isTimeLoad = false;
	public float TotalValue = 100f;
	public float hSliderValue = 0f;
	public float perTime = 0f;
	public float currentTime = 0f;

	public int mainRows = 0;
	public string rowNum = string.Empty;
	public string tableNum = string.Empty;

	void Awake()
	{
		st_FuncManager = GetComponent<FunctionManager>();
		st_MotionCoroutine = GetComponent<MotionCoroutine>();
		st_HightLighting = GetComponent<HighlightingControl>();
		st_Transparent = GetComponent<Transparent>();
		st_ArrowMark = GetComponent<ArrowMark>();
		panelButton = GetComponent<PanelButton>();
	}

	/// <summary>
	/// 读取任务的CID表（ID页）
	/// </summary>
	public bool IDInit(string cid_path)
	{
		idList.Clear();
		repeatSheetList.Clear();
		exerciseIdList.Clear();
		nodeTimeList.Clear();
		NewExcelOperator excelOperator = new NewExcelOperator();
		BlueTable idTable = excelOperator.ExcelReader(cid_path, "ID", "A", "E");
		if (idTable == null || idTable.RowCount == 0)
		{
			Debug.LogError("路径：" + cid_path + "，Sheet：ID，该任务的ID表格为空，请检查！");
			return false;
		}
		isTimeLoad = true;
		for (int i = 0; i < idTable.RowCount; i++)
		{
			idList.Add(idTable[i][0].ToString());
			repeatSheetList.Add(idTable[i][3].ToString());
			exerciseIdList.Add(idTable[i][4].ToString());
			float nodeTime = 0f;
			if (!float.TryParse(idTable[i][2].ToString(), out nodeTime) || nodeTime <= 0f)
			{
				isTimeLoad = false;
			}
			nodeTimeList.Add(nodeTime);
		}
		Motion_Data.TaskIDList = idList;
		Motion_Data.IDChartCount = idList.Count;
		return true;
	}

	/// <summary>
	/// 从第table_number个表格的第row_number行（表格行号，从2开始）开始运动
	/// </summary>
	public void StartMotion(int table_number, int row_number)
	{
		StopButton();
		StartCoroutine(StartMotionCoroutine(table_number, row_number));
	}

	IEnumerator StartMotionCoroutine(int table_number, int row_number)
	{
		yield return StartCoroutine(SetLocationCoroutine(table_number, row_number));
		Motion_Data.PauseControl = false;
		MotionPlatformData.shouldStop = false;
		st_MotionCoroutine.StartCoroutine(st_MotionCoroutine.MainCoroutine(table_number - 1, row_number - 2));
	}

	/// <summary>
	/// 把场景恢复到第table_number个表格第row_number行开始时的位置和状态
	/// </summary>
	public IEnumerator SetLocationCoroutine(int table_number, int row_number)
	{
		string tableName = "C" + table_number;
		if (MotionPlatformData.objNameList.Count > 0)
		{
			MotionPlatformData.objLocationManager.LocationSet(MotionPlatformData.objNameList, MotionPlatformData.objTransformDic,
				tableName, row_number, MotionPlatformData.dataRootPath);
		}
		MotionPlatformData.stateControlManager.SetState(tableName, row_number);
		Motion_Data.CurrentExcelIndex = table_number - 1;
		yield return null;
	}

	public void PauseButton()
	{
		st_MotionCoroutine.PauseButton();
	}

	public void StopButton()
	{
		StopAllCoroutines();
		st_MotionCoroutine.StopButton();
		if (MotionPlatformData.triggerPlay)
		{
			MotionPlatformData.triggerPlay = false;
			TriggerFunctionManager.AfterMotionInvalid(false);
		}
	}

	/// <summary>
	/// 注册TRIGGER项中的各个触发，等待学员完成
	/// </summary>
	/// <param name="trigger_content">TRIGGER@ID串，以|分隔</param>
	/// <param name="trigger_table">TRIGGER表</param>
	/// <param name="main_pos">MAIN表中该项的位置，用于报错</param>
	public IEnumerator TriggerCoroutine(string trigger_content, BlueTable trigger_table, string main_pos)
	{
		if (trigger_content == string.Empty)
			yield break;
		MotionPlatformData.triggerPlay = true;
		string[] triggers = trigger_content.Split('|');
		for (int i = 0; i < triggers.Length; i++)
		{
			string[] trigger_pair = triggers[i].Split('@');
			BlueTableRow trigger_row = trigger_pair.Length == 2 ? trigger_table.FindRow(trigger_pair[1].Trim()) : null;
			if (trigger_row == null)
			{
				Debug.LogError(main_pos + "，内容：" + triggers[i] + "，TRIGGER表中没有该ID，请检查！");
				continue;
			}
			TriggerFunctionManager.TriggerFunction(trigger_pair[1].Trim(), trigger_row);
		}
		if (TriggerFunctionManager._currentTriggerInfoList.Count == 0)
		{
			MotionPlatformData.triggerPlay = false;
			yield break;
		}
		while (MotionPlatformData.triggerPlay)
		{
			yield return null;
		}
		TriggerFunctionManager.AfterMotionInvalid(true);
	}

	/// <summary>
	/// 联动运动：立即完成一项运动（不播放过程）
	/// </summary>
	public IEnumerator SynchronizedMotions(string motion_content)
	{
		isSynchronizedMotion = true;
		yield return st_MotionCoroutine.StartCoroutine(st_MotionCoroutine.MainSheetCoroutine("GENERAL", motion_content, st_MotionCoroutine.motionDataSet_back));
		isSynchronizedMotion = false;
	}
}
