/*
 * The exam on the main object. While an exam runs (FuncPara.examStart) the phase time
 * (FuncPara.levelTime) adds up and the exam's remaining time (examTotalTime at the start) counts
 * down into FuncPara.aniTimeString; when it runs out the playback stops and the exam finishes. At
 * the start the award panel (MyAward) opens when level awards are used. A trigger row with a time
 * limit sets triggerTime and the limit (triggerTotalTime); when the limit runs out before the
 * learner's action, the step is marked as timed out (ExamClass.OperationTimeOut). StepFinish
 * scores a finished step (ExamClass.StepScore): a scoring step feeds a fruit to the award panel
 * (FruitManager's counts), a step without score a bomb. ExamFinish ends the exam after its last
 * table: once the last fruit is eaten the last phase is recorded, the score in percent of the
 * task's full marks, the evaluation and the ranking are set, and the score sheet is shown (by the
 * Canvas's SketchUIManager, when it is on).
 * ExamOver ends the exam when the learner leaves it for another mode.
 */
using System.Collections;
using UnityEngine;
using Motion.MotionPlatform;

public class ExamControl : MonoBehaviour
{
	/// <summary>
	/// 触发限时及其剩余时间
	/// </summary>
	public static bool triggerTime = false;
	public static float triggerTotalTime = 0f;
	/// <summary>
	/// 考核总时间（秒）
	/// </summary>
	public static float examTotalTime = 2700f;

	FunctionManager st_FuncManager;
	bool _examRunning = false;
	float _examRestTime = 0f;

	void Awake()
	{
		st_FuncManager = GetComponent<FunctionManager>();
	}

	void Start()
	{
		st_FuncManager.st_myExamInfoManager.Initial();
	}

	void Update()
	{
		if (FuncPara.examStart && !_examRunning)
		{
			_examRestTime = examTotalTime;
			if (st_FuncManager.st_Manager.useLevelAward)
				GetComponent<MyAward>().StartAnimation();
		}
		_examRunning = FuncPara.examStart;
		if (_examRunning)
		{
			FuncPara.levelTime += Time.deltaTime;
			_examRestTime = Mathf.Max(_examRestTime - Time.deltaTime, 0f);
			int seconds = Mathf.CeilToInt(_examRestTime);
			FuncPara.aniTimeString = (seconds / 3600).ToString("00") + ":" + (seconds / 60 % 60).ToString("00") + ":" + (seconds % 60).ToString("00");
			if (_examRestTime <= 0f)
			{
				st_FuncManager.st_Manager.StopButton();
				ExamFinish();
			}
		}
		if (triggerTime && MotionPlatformData.triggerPlay)
		{
			triggerTotalTime -= Time.deltaTime;
			if (triggerTotalTime <= 0f)
			{
				triggerTime = false;
				ExamClass.OperationTimeOut = true;
			}
		}
	}

	/// <summary>
	/// 考核步骤完成：计分，水果或炸弹
	/// </summary>
	public void StepFinish()
	{
		int step = ExamClass.StepScore();
		if (step < 0)
			return;
		int score = (int)ExamClass.GetItemScore(step);
		bool useAward = st_FuncManager.st_Manager.useLevelAward;
		if (score > 0)
		{
			if (useAward)
				GetComponent<MyAward>().StartEatFruit(score);
			else
				FruitManager.ChangeFruitNumber(score);
		}
		else
		{
			if (useAward)
				GetComponent<MyAward>().StartEatBomb();
			else
				MyAward.BombCount++;
		}
	}

	/// <summary>
	/// 考核完成（最后一个表格结束）
	/// </summary>
	public void ExamFinish()
	{
		FuncPara.examStart = false;
		_examRunning = false;
		StartCoroutine(ExamFinishCoroutine());
	}

	IEnumerator ExamFinishCoroutine()
	{
		bool useAward = st_FuncManager.st_Manager.useLevelAward;
		if (useAward)
		{
			// 等最后一步的水果吃完（MyAward：2.2秒）
			yield return new WaitForSeconds(2.5f);
			st_FuncManager.st_myExamInfoManager.RecordPhaseExamInfo(MotionPlatformData.excelName);
		}
		FuncPara.examScore = MyExamInfoManager.GetCaseScore(FuncPara.totalAppleCount * 5 + FuncPara.totalWatermelonCount * 10 + FuncPara.totalStrawberryCount,
			MotionPlatformData.taskName);
		FuncPara.totalScore = FuncPara.examScore.ToString();
		if (useAward)
		{
			FuncPara.totalString = MyExamInfoManager.GetCasePhaseEvaluation(string.Empty);
			st_FuncManager.st_myExamInfoManager.GetCurrentRanking();
			MyAward.ShowTotalEvaluation = true;
		}
		ExamOver();
		SketchUIManager sketchUI = FindObjectOfType<SketchUIManager>();
		if (sketchUI != null && sketchUI.isActiveAndEnabled)
		{
			sketchUI.ShowExamInfo();
		}
	}

	/// <summary>
	/// 结束考核
	/// </summary>
	public void ExamOver()
	{
		FuncPara.examStart = false;
		triggerTime = false;
	}
}
