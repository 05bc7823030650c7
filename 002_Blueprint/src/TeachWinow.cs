/*
 * The teaching window on the main object: the phases (tables) of the current task, read from
 * column B of its CID.xls, and the processes that the mode buttons start. TeachingProcess and
 * ExercisingProcess switch the mode and play the task from its first phase; StartPlay plays one
 * phase. BackToStart returns the window to the first phase when a run ends.
 */
using System.IO;
using UnityEngine;
using Blueprint.Data;
using Motion.MotionPlatform;

public class TeachWinow : MonoBehaviour
{
	/// <summary>
	/// 阶段名（CID表B列）
	/// </summary>
	public string[] phaseName = new string[0];

	MotionManager st_Manager;

	void Awake()
	{
		st_Manager = GetComponent<MotionManager>();
	}

	/// <summary>
	/// 读取当前任务的阶段信息（CID表）
	/// </summary>
	public void CaseAllowInfoParse()
	{
		string cidPath = MotionPlatformData.dataRootPath + "CID.xls";
		if (MotionPlatformData.taskName == string.Empty || !File.Exists(cidPath))
		{
			phaseName = new string[0];
			return;
		}
		NewExcelOperator excelOperator = new NewExcelOperator();
		BlueTable idTable = excelOperator.ExcelReader(cidPath, "ID", "A", "B");
		phaseName = new string[idTable == null ? 0 : idTable.RowCount];
		for (int i = 0; i < phaseName.Length; i++)
		{
			phaseName[i] = idTable[i][1].ToString();
		}
	}

	/// <summary>
	/// 阶段是否属于当前任务
	/// </summary>
	public bool IsPhaseAllow(int phase_index)
	{
		return phase_index >= 0 && phase_index < phaseName.Length;
	}

	/// <summary>
	/// 教学：从第一个阶段开始播放
	/// </summary>
	public void TeachingProcess()
	{
		FuncPara.currentMotion = MotionState.Teaching;
		st_Manager.StartMotion(1, 2);
	}

	/// <summary>
	/// 练习：从第一个阶段开始，触发项等待学员操作
	/// </summary>
	public void ExercisingProcess()
	{
		FuncPara.currentMotion = MotionState.Exercising;
		st_Manager.StartMotion(1, 2);
	}

	/// <summary>
	/// 播放第phase_number个阶段（未选择模式时以教学模式播放）
	/// </summary>
	public void StartPlay(string phase_number)
	{
		if (FuncPara.currentMotion == MotionState.None)
		{
			FuncPara.currentMotion = MotionState.Teaching;
		}
		st_Manager.StartMotion(int.Parse(phase_number), 2);
	}

	/// <summary>
	/// 运动结束，回到第一个阶段
	/// </summary>
	public void BackToStart()
	{
		Motion_Data.CurrentExcelIndex = 0;
	}
}
