/*
 * Draws two draggable IMGUI windows from static state: a label that shows a description plus the
 * name of an object, and a multiple-choice question. The Start and Exit methods flip the show
 * flags that OnGUI reads. A right answer clears triggerPlay, while a wrong one either hands over
 * to exercise tips or records a wrong input and clears triggerPlay too.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Motion.MotionPlatform;
using DG.Tweening;

public class TriggerSelectUI : MonoBehaviour
{
	private static string selectOBJName = string.Empty;
	private static string selectOBJNameDescription = string.Empty;
	private static bool showSelectOBJUI = false;
	private Rect rect_SelectOBJ;


	private static string selectionDescription = string.Empty;
	private static int lineCount;
	private static List<string> selectionItems;
	private static string correctItem = string.Empty;
	private static bool showSelectionUI = false;
	private static Rect rect_Selection;

	private void Start()
	{
		// StartSelection sizes the question window from rect_Selection's width, so it depends on
		// this 300 pixel width being set first.
		rect_SelectOBJ = new Rect(0, (Screen.height - 50) / 2, 250, 70);

		rect_Selection = new Rect((Screen.width - 300) / 2, (Screen.height - 200) / 2, 300, 200);
	}

	public static void StartSelectOBJ(string tmpOBJName, string tmpselectOBJNameDescription)
	{
		selectOBJName = tmpOBJName;
		selectOBJNameDescription = tmpselectOBJNameDescription;

		showSelectOBJUI = true;
	}

	public static void ExitSelectOBJ()
	{
		selectOBJName = string.Empty;
		showSelectOBJUI = false;
	}

	private void OnGUI()
	{
		if (showSelectOBJUI)
		{
			GUI.skin = FuncPara.defaultSkin;
			// Each window sets the shared skin only while it draws and resets it to null
			// afterwards, so other GUI code keeps the default skin.
			rect_SelectOBJ = GUI.Window(1110, rect_SelectOBJ, drawSelectOBJWindow, string.Empty);
			GUI.skin = null;
		}

		if (showSelectionUI)
		{
			GUI.skin = FuncPara.defaultSkin;
			rect_Selection = GUI.Window(1115, rect_Selection, drawSelectionWindow, string.Empty);
			GUI.skin = null;
		}
	}

	private void drawSelectOBJWindow(int id)
	{
		GUI.skin = FuncPara.defaultSkin;
		GUI.skin.label.font = FuncPara.defaultFont;
		GUI.skin.label.fontSize = 13;
		GUI.skin.label.normal.textColor = Color.white;

		GUI.Label(new Rect(10, 20, 230, 40), selectOBJNameDescription + selectOBJName);

		GUI.skin = null;
		GUI.DragWindow();
		
	}

	public static void StartSelection(string tmpSelectionDescription, string tmpSelectionItems)
	{
		selectionDescription = tmpSelectionDescription;
		// tmpSelectionItems has the form "A,B,C|B": comma-separated options before the '|' and the
		// correct option after it; with no '|', index 1 throws.
		string[] tmpWholeItemsArray = tmpSelectionItems.Split('|');
		string[] tmpItemsArray = tmpWholeItemsArray[0].Split(',');
		selectionItems = new List<string>();
		for (int i = 0; i < tmpItemsArray.Length; i++)
		{
			selectionItems.Add(tmpItemsArray[i]);
		}
		correctItem = tmpWholeItemsArray[1];
		showSelectionUI = true;

		// Estimates wrapped lines at about 13 pixels per character. A 30-character description
		// gives 390 / 260 = 1, plus 1 = 2 lines, and the window grows 20 pixels per extra line to
		// 220.
		int tmpTotalLength = selectionDescription.Length * 13;
		int tmpDelChars = (int)rect_Selection.width - 40;

		lineCount = (tmpTotalLength / tmpDelChars) + 1;
		rect_Selection.height = 200 + 20 * (lineCount - 1); 
	}

	public static void ExitSelection()
	{
		selectionDescription = string.Empty;
		correctItem = string.Empty;
		showSelectionUI = false;

	}

	private void drawSelectionWindow(int id)
	{
		GUI.skin = FuncPara.defaultSkin;
		GUI.skin.label.font = FuncPara.defaultFont;
		GUI.skin.label.fontSize = 13;
		GUI.skin.label.normal.textColor = Color.white;

		GUI.skin.button.font = FuncPara.defaultFont;
		GUI.skin.button.fontSize = 13;
		GUI.skin.button.normal.textColor = Color.white;

		GUI.Label(new Rect(20, 20, rect_Selection.width - 40, 20 * lineCount + 20), selectionDescription);
		for (int i = 0; i < selectionItems.Count; i++)
		{
			// Option buttons stack 35 pixels apart below the description label, whose height grows
			// with lineCount.
			if (GUI.Button(new Rect(10, 25 + 20 * lineCount + 35 * i, rect_Selection.width - 20, 30), selectionItems[i]))
			{
				if (selectionItems[i] == correctItem)
				{
					MotionPlatformData.triggerPlay = false;
					Debug.Log("操作得分");
					ExitSelection();
					// triggerPlay was just cleared, so the exercise tips receive true here; the
					// wrong-answer tips branch leaves the window open for another try.
					FuncPara.Main_GameObject.GetComponent<ExerciseTips>().StartExerciseTips(!MotionPlatformData.triggerPlay);
				}
				else if(ExerciseTips.IsExerciseTips())
				{
					FuncPara.Main_GameObject.GetComponent<ExerciseTips>().StartExerciseTips(!MotionPlatformData.triggerPlay);
				}
				else
				{
					// Outside exercise tips a wrong choice is scored as a wrong input and still
					// clears triggerPlay.
					ExamClass.WrongInput = true;
					ExamClass.HaveInput = true;
					MotionPlatformData.triggerPlay = false;
					Debug.Log("操作不得分");
					ExitSelection();
				}
			}
		}
		GUI.skin = null;
		GUI.DragWindow();
		
	}



}
