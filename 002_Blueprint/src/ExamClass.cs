/*
 * The scored steps (operations) of the current task. ExamDataAccess reads them from the task's
 * 考核.xls (sheet 考核: A operation ID "ID_C<table>_<MAIN row>" of a TRIGGER row, B description,
 * C full marks, D text shown in the score sheet when the step scored, E text shown when it did
 * not), together with the task's fault and selection exams (TroubleManager, SelectionManager).
 * The triggers mark a wrong input (WrongInput, HaveInput) of the current step; OperationTimeOut
 * marks that its time ran out and IsStepHint that the learner asked for a hint. StepScore gives a
 * finished step its score: nothing after a wrong input, half the full marks after a time out or a
 * hint, else the full marks. GetCaseScore is a task's full marks.
 */
using System.Collections.Generic;
using System.IO;
using Blueprint.Data;
using Motion.MotionPlatform;

public class ExamClass
{
	public static List<string> OperationID = new List<string>();
	public static List<string> StepDiscription = new List<string>();
	public static List<string> StepHintContent = new List<string>();
	public static List<string> StepHintContent2 = new List<string>();
	public static List<bool> IsStepHint = new List<bool>();
	/// <summary>
	/// 各操作（操作ID）的满分
	/// </summary>
	public static Dictionary<string, float> OperationScore = new Dictionary<string, float>();
	/// <summary>
	/// 学员各步骤的得分
	/// </summary>
	public static List<float> ItemScore = new List<float>();
	public static bool WrongInput = false;
	public static bool HaveInput = false;
	public static bool OperationTimeOut = false;
	/// <summary>
	/// 考核数据所属的任务
	/// </summary>
	public static string TaskName = string.Empty;
	/// <summary>
	/// 最近开始的考核步骤
	/// </summary>
	static int _currentStep = -1;
	/// <summary>
	/// 各任务的满分
	/// </summary>
	static Dictionary<string, float> _caseScoreDic = new Dictionary<string, float>();

	/// <summary>
	/// 读取任务的考核数据：清空上一次的步骤与得分
	/// </summary>
	public static void ExamDataAccess(string task_name)
	{
		TaskName = task_name;
		OperationID.Clear();
		StepDiscription.Clear();
		StepHintContent.Clear();
		StepHintContent2.Clear();
		IsStepHint.Clear();
		OperationScore.Clear();
		ItemScore.Clear();
		WrongInput = false;
		HaveInput = false;
		OperationTimeOut = false;
		_currentStep = -1;

		BlueTable examTable = ReadExamTable(task_name);
		for (int i = 0; examTable != null && i < examTable.RowCount; i++)
		{
			string id = examTable[i][0].ToString();
			if (id == string.Empty || OperationScore.ContainsKey(id))
				continue;
			OperationID.Add(id);
			StepDiscription.Add(examTable[i][1].ToString());
			OperationScore.Add(id, FullScore(examTable, i));
			StepHintContent.Add(examTable[i][3].ToString());
			StepHintContent2.Add(examTable[i][4].ToString());
			IsStepHint.Add(false);
			ItemScore.Add(0f);
		}
		TroubleManager.Initial();
		SelectionManager.Initial();
	}

	static BlueTable ReadExamTable(string task_name)
	{
		string filePath = MotionPlatformData.taskRootPath + task_name + "/考核.xls";
		if (!File.Exists(filePath))
			return null;
		return new NewExcelOperator().ExcelReader(filePath, "考核", "A", "E");
	}

	static float FullScore(BlueTable exam_table, int row)
	{
		float score = 0f;
		if (!float.TryParse(exam_table[row][2].ToString(), out score))
		{
			UnityEngine.Debug.LogError(exam_table.Pos(row, 2) + "，考核步骤的分值填写错误！");
		}
		return score;
	}

	public static List<string> getOperationID()
	{
		return OperationID;
	}

	/// <summary>
	/// 当前行（当前表格与MAIN行）的操作ID
	/// </summary>
	static string CurrentOperationID()
	{
		return "ID_C" + (Motion_Data.CurrentExcelIndex + 1) + "_" + (MotionPlatformData.mainRowNumber + 2);
	}

	/// <summary>
	/// 当前执行的（最近开始的）考核步骤序号，还没有时为-1
	/// </summary>
	public static int CurrentExecuteStep()
	{
		return _currentStep;
	}

	/// <summary>
	/// 触发步骤开始：清除输入标记
	/// </summary>
	public static void StepStart()
	{
		WrongInput = false;
		HaveInput = false;
		OperationTimeOut = false;
		int index = OperationID.IndexOf(CurrentOperationID());
		if (index >= 0)
			_currentStep = index;
	}

	/// <summary>
	/// 学员在当前步骤请求了提示
	/// </summary>
	public static void StepHint()
	{
		int index = OperationID.IndexOf(CurrentOperationID());
		if (index >= 0)
			IsStepHint[index] = true;
	}

	/// <summary>
	/// 为完成的当前步骤计分，返回步骤序号（不是考核步骤时为-1）
	/// </summary>
	public static int StepScore()
	{
		string id = CurrentOperationID();
		int index = OperationID.IndexOf(id);
		if (index < 0)
			return -1;
		float score = OperationScore[id];
		if (WrongInput)
			score = 0f;
		else if (OperationTimeOut || IsStepHint[index])
			score = score / 2f;
		ItemScore[index] = score;
		// 故障排查步骤：得分时显示学员的判断，失分时显示正确答案
		if (TroubleManager.examCurrentOperationDic.ContainsKey(id))
		{
			StepHintContent[index] = TroubleManager.examCurrentOperationDic[id];
			StepHintContent2[index] = TroubleManager.examCorrectOperationDic[id];
		}
		return index;
	}

	/// <summary>
	/// 第step_index个步骤的得分
	/// </summary>
	public static float GetItemScore(int step_index)
	{
		if (step_index < ItemScore.Count)
			return ItemScore[step_index];
		return 0f;
	}

	/// <summary>
	/// 任务的满分（各操作满分之和）
	/// </summary>
	public static float GetCaseScore(string case_name)
	{
		float score = 0f;
		if (case_name == TaskName)
		{
			foreach (float operationScore in OperationScore.Values)
				score += operationScore;
			return score;
		}
		if (!_caseScoreDic.ContainsKey(case_name))
		{
			BlueTable examTable = ReadExamTable(case_name);
			for (int i = 0; examTable != null && i < examTable.RowCount; i++)
			{
				if (examTable[i][0].ToString() != string.Empty)
					score += FullScore(examTable, i);
			}
			_caseScoreDic.Add(case_name, score);
		}
		return _caseScoreDic[case_name];
	}
}
