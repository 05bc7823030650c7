/*
 * Runs the fault-diagnosis menu for one clicked object as up to three stacked button steps at the
 * mouse position: fault or no fault, then which fault, then which remedy. AddTroubleTriggerObj
 * fills the static menu lists from TroubleManager.troubleDic and opens step 1. OnGUI draws the
 * current step and scores the answer through TroubleManager.GetScoreOrNot. QuitCheckTroubleTrigger
 * clears everything and closes the menu.
 */
using UnityEngine;
using System.Collections.Generic;
using Motion.MotionPlatform;

public class TroubleUI : MonoBehaviour
{
	/// <summary>
	/// Holds the fault names of the current object, with the non-empty remedy strings of all its
	/// faults kept alongside in the same order.
	/// </summary>
	private static List<string> triggerNameDic = new List<string>();
	private static List<string> triggerSolutionDic = new List<string>();

	private static string currentOBJName;
	private static string currentTroubleName = string.Empty;
	private static string currentTroubleSolution = string.Empty;
	private static bool showTroubleUI = false;
	private static Vector2 mousePos;
	private float btn_width;
	private float btn_height;
	private float btn_width2;
	private float btn_height2;
	private float btn_width3;
	private float btn_height3;
	/// <summary>
	/// 0 means closed, 1 fault or not, 2 fault names, 3 remedies.
	/// </summary>
	private static int checkTroubleStep;
	private void Start()
	{
		btn_width = 200;
		btn_height = 50;
		btn_width2 = 200;
		btn_height2 = 50;
		btn_width3 = 200;
		btn_height3 = 50;
	}

	private void OnGUI()
	{
		if (showTroubleUI)
		{
			GUI.skin = FuncPara.defaultSkin;
			if (checkTroubleStep == 1)
			{
				if (GUI.Button(new Rect(mousePos.x, mousePos.y, btn_width, btn_height), "该部件有故障"))
				{
					checkTroubleStep = 2;
				}
				
				if (GUI.Button(new Rect(mousePos.x, mousePos.y + btn_height, btn_width, btn_height), "该部件没故障"))
				{
					// In exam mode the first answer for an object is added to checkedTroubleList
					// and scored, later answers are not rescored, and triggerPlay is always
					// cleared. With exercise tips on, only a correct answer records the object and
					// clears triggerPlay. A wrong one flags the input and closes the menu while
					// triggerPlay stays set, and the tips receive !triggerPlay.
					if (!ExerciseTips.IsExerciseTips())
					{
						if (!TroubleManager.checkedTroubleList.Contains(currentOBJName))
						{
							TroubleManager.checkedTroubleList.Add(currentOBJName);
							if (!TroubleManager.GetScoreOrNot(currentOBJName, false, string.Empty, string.Empty))
							{
								ExamClass.WrongInput = true;
								ExamClass.HaveInput = true;
								Debug.Log("当前操作不得分");
							}
						}
						MotionPlatformData.triggerPlay = false;
						QuitCheckTroubleTrigger();
					}
					else
					{
						if (!TroubleManager.checkedTroubleList.Contains(currentOBJName))
						{
							if (!TroubleManager.GetScoreOrNot(currentOBJName, false, string.Empty, string.Empty))
							{
								ExamClass.WrongInput = true;
								ExamClass.HaveInput = true;
								Debug.Log("当前操作不得分");
							}
							else
							{
								MotionPlatformData.triggerPlay = false;
								TroubleManager.checkedTroubleList.Add(currentOBJName);
							}
						}
						QuitCheckTroubleTrigger();
						FuncPara.Main_GameObject.GetComponent<ExerciseTips>().StartExerciseTips(!MotionPlatformData.triggerPlay);
					}
				}
			}
			else if (checkTroubleStep == 2)
			{
				for (int i = 0; i < triggerNameDic.Count; i++)
				{
					// Buttons stack downward 50 pixels apart, with Back below the last one.
					if (GUI.Button(new Rect(mousePos.x, mousePos.y + i * btn_height2, btn_width2, btn_height2), triggerNameDic[i]))
					{
						currentTroubleName = triggerNameDic[i];
						// Step 3 opens only when some fault of the object has a remedy, and it
						// then lists every remedy of the object, not only the chosen fault's.
						// Otherwise the fault name alone is scored with an empty remedy.
						if (triggerSolutionDic.Count > 0)
						{
							checkTroubleStep = 3;
						}
						else
						{

							if (!ExerciseTips.IsExerciseTips())
							{
								if (!TroubleManager.checkedTroubleList.Contains(currentOBJName))
								{
									TroubleManager.checkedTroubleList.Add(currentOBJName);
									if (!TroubleManager.GetScoreOrNot(currentOBJName, true, currentTroubleName, string.Empty))
									{
										ExamClass.WrongInput = true;
										ExamClass.HaveInput = true;
										Debug.Log("当前操作不得分");
									}
								}
								MotionPlatformData.triggerPlay = false;
								QuitCheckTroubleTrigger();
							}
							else
							{
								if (!TroubleManager.checkedTroubleList.Contains(currentOBJName))
								{
									if (!TroubleManager.GetScoreOrNot(currentOBJName, true, currentTroubleName, string.Empty))
									{
										ExamClass.WrongInput = true;
										ExamClass.HaveInput = true;
										Debug.Log("当前操作不得分");
									}
									else
									{
										TroubleManager.checkedTroubleList.Add(currentOBJName);
										MotionPlatformData.triggerPlay = false;
									}
								}
								QuitCheckTroubleTrigger();
								FuncPara.Main_GameObject.GetComponent<ExerciseTips>().StartExerciseTips(!MotionPlatformData.triggerPlay);
							}
						}

					}
				}
				if (GUI.Button(new Rect(mousePos.x, mousePos.y + triggerNameDic.Count * btn_height2, btn_width2, btn_height2), "返回"))
				{
					// Back returns to the fault-or-not choice.
					checkTroubleStep = 1;
				}
			}
			else if (checkTroubleStep == 3)
			{
				for (int i = 0; i < triggerSolutionDic.Count; i++)
				{
					if (GUI.Button(new Rect(mousePos.x, mousePos.y + i * btn_height3, btn_width3, btn_height3), triggerSolutionDic[i]))
					{
						if (!ExerciseTips.IsExerciseTips())
						{
							currentTroubleSolution = triggerSolutionDic[i];
							//在此处判断对or错，统一所有处加入到判断列表里，针对结果对故障处理的结果打分
							if (!TroubleManager.checkedTroubleList.Contains(currentOBJName))
							{
								TroubleManager.checkedTroubleList.Add(currentOBJName);
								// Scores the object, fault and remedy together in one
								// GetScoreOrNot call.
								if (!TroubleManager.GetScoreOrNot(currentOBJName, true, currentTroubleName, currentTroubleSolution))
								{
									ExamClass.WrongInput = true;
									ExamClass.HaveInput = true;
									Debug.Log("当前操作不得分");
								}
							}

							MotionPlatformData.triggerPlay = false;
							QuitCheckTroubleTrigger();
						}
						else
						{
							currentTroubleSolution = triggerSolutionDic[i];
							if (!TroubleManager.checkedTroubleList.Contains(currentOBJName))
							{
								if (!TroubleManager.GetScoreOrNot(currentOBJName, true, currentTroubleName, currentTroubleSolution))
								{
									ExamClass.WrongInput = true;
									ExamClass.HaveInput = true;
									Debug.Log("当前操作不得分");
								}
								else
								{
									TroubleManager.checkedTroubleList.Add(currentOBJName);
									MotionPlatformData.triggerPlay = false;
								}
							}
							QuitCheckTroubleTrigger();
							FuncPara.Main_GameObject.GetComponent<ExerciseTips>().StartExerciseTips(!MotionPlatformData.triggerPlay);
						}

					}
				}
				// Back returns to the fault list, keeping the chosen fault name until another is
				// picked.
				if (GUI.Button(new Rect(mousePos.x, mousePos.y + triggerSolutionDic.Count * btn_height2, btn_width2, btn_height2), "返回"))
				{
					checkTroubleStep = 2;
				}
			}
			GUI.skin = null;
		}
	}

	public static void QuitCheckTroubleTrigger()
	{
		// Resets every static field, so the next AddTroubleTriggerObj starts from step 1 with
		// fresh lists.
		currentOBJName = string.Empty;
		triggerNameDic.Clear();
		triggerSolutionDic.Clear();
		showTroubleUI = false;
		checkTroubleStep = 0;
	}
	public static void AddTroubleTriggerObj(string objString, Vector2 tmpMousePos)
	{
		currentOBJName = objString;
		triggerNameDic.Clear();
		triggerSolutionDic.Clear();
		// An object missing from troubleDic logs an error, but the menu still opens, so step 2
		// shows only Back.
		if (TroubleManager.troubleDic.ContainsKey(currentOBJName))
		{
			for (int i = 0; i < TroubleManager.troubleDic[currentOBJName].Count; i++)
			{
				triggerNameDic.Add(TroubleManager.troubleDic[currentOBJName][i].troubleName);
				if (TroubleManager.troubleDic[currentOBJName][i].troubleSolutionString != string.Empty)
				{
					triggerSolutionDic.Add(TroubleManager.troubleDic[currentOBJName][i].troubleSolutionString);
				}
			}
		}
		else
		{
			Debug.LogError(objString + "物体在故障考核.xls文件里面不存在");
		}
		// The menu is drawn from this point until it is closed.
		mousePos = tmpMousePos;
		showTroubleUI = true;
		checkTroubleStep = 1;
	}
}
