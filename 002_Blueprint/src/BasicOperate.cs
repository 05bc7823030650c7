/*
 * Runs a guided beginner tutorial. StartBasicOperation launches a coroutine that plays up to three
 * step spreadsheets in a fixed order: scene, then focus, then object operation. It then waits one
 * second and raises operationFinish, which makes OnGUI show the congratulation window. Each
 * spreadsheet row can start a tip, a program and a trigger step on the MotionManager's coroutine
 * runner. Only the trigger step is awaited before the next row. The public TipsWindow overload
 * computes a one- or two-line layout that the IMGUI callback then draws. Stop cancels all of this
 * and hides both windows.
 */
using UnityEngine;
using System.Collections;
using Motion.MotionPlatform;


public class BasicOperate : MonoBehaviour {
	MotionManager st_MotionManager;
	/// <summary>
	/// While true, OnGUI draws the congratulation window; either of its buttons clears it.
	/// </summary>
	bool operationFinish;
	Rect finishRect;
	public bool isBasicOperation = false;

	

	/// <summary>
	/// These static flags decide which of the optional scene and focus stages run in
	/// BasicOperationIEumerator.
	/// </summary>
	public static bool haveSceneMode = false;

	public static bool haveFocusMode = false;

	public static bool haveVedioPlay = false;
    

	/// <summary>
	/// These three values are read only in the focus stage, to place objects; all three must be
	/// non-empty for that to happen.
	/// </summary>
	public static string taskName;

	public static string CNName;

	public static string rowName;

	/// <summary>
	/// These are the sheet names requested from every tutorial workbook; all but Group get an ID
	/// primary key in SheetMotionsIEumerator.
	/// </summary>
	string[] sheetArray = new string[]{"MAIN", "TIPS", "PROGRAM", "TRIGGER", "Group"};

	Texture2D newTipsBackground;
	Texture2D newTipsBackground2;

	GUIStyle myGUIStyle = new GUIStyle ();

	Rect tipsRect;
	Rect tipsStringRect;
	float tipsRectSecondX;
	
	bool showTips;
	string tipsStr;

	int MyFontSize;
	GUIText computeText;
	/// <summary>
	/// This is the on-screen pixel width of a fixed run of wide characters at font size 24, and it
	/// serves as the maximum width of one tip line.
	/// </summary>
	float lineWidth;
	string firstLineString;
	string secondLineString;

	void Start()
	{  
		st_MotionManager = gameObject.GetComponent<MotionManager> ();
		finishRect = new Rect (300, 300, 320, 160);
		tipsStringRect = new Rect (300, 300, 320, 160);
		finishRect.x = (Screen.width - finishRect.width) / 2;
		finishRect.y = (Screen.height - finishRect.height) / 2;
		MyFontSize = 24;
		newTipsBackground = Resources.Load("_Sketch/Texture/CustomMenu/背框1")as Texture2D;
		newTipsBackground2 = Resources.Load("_Sketch/Texture/CustomMenu/背框2")as Texture2D;
		myGUIStyle.normal.background = newTipsBackground;

		// A hidden GUIText is used only to measure text widths; Clear destroys it.
		GameObject basicOperateText = new GameObject ("BasicText");
		basicOperateText.AddComponent<GUIText>();
		computeText = basicOperateText.GetComponent<GUIText> ();
		computeText.enabled = false;
		computeText.font = FuncPara.defaultFont;
		computeText.fontSize = MyFontSize;
		computeText.text = "字字字字字字字字字字字字字字字字字字";
		// The width must be measured while the size is 24, the size TipsWindow uses, before the
		// font size is dropped back to 14.
		lineWidth = computeText.GetScreenRect ().width;
		computeText.fontSize = 14; 
	}

	void OnGUI () 
	{
		if (operationFinish) {
			GUIStyle oldWindow = GUI.skin.window;
			GUI.skin.window = FuncPara.skin_hiMenu.window;
			// GUI.Window returns the possibly dragged rectangle, so the result is stored back to
			// keep its position across frames; IDs 41 and 42 keep the two windows apart.
			finishRect = GUI.Window (41, finishRect, ConfirmWindow, string.Empty);
			GUI.skin.window = oldWindow;
		}

		if (showTips) {
			GUIStyle oldWindow = GUI.skin.window;
			GUI.skin.window =  FuncPara.skin_hiMenu.window;
			tipsRect = GUI.Window (42, tipsRect, TipsWindow, string.Empty, myGUIStyle);
			GUI.skin.window = oldWindow;
		}

	}

	

	/// <summary>
	/// Parses "x,y,z" text into a Vector3, for example "1,2.5,-3" gives (1, 2.5, -3); parts after
	/// the third are ignored, and fewer than three parts throw.
	/// </summary>
	public Vector3 StringToVec(string str)
	{
		Vector3 vector = new Vector3(0,0,0);
		string[] valStr =  str.Split(',');
		vector.x = float.Parse(valStr[0]);
		vector.y = float.Parse(valStr[1]);
		vector.z = float.Parse(valStr[2]);
		return vector;
	}

	/// <summary>
	/// Stores the tip and, when it is shown, splits it into at most two lines and sizes a centred
	/// box. The box is drawn on later OnGUI passes by the TipsWindow(int) callback.
	/// </summary>
	public void TipsWindow(string tmpTipsStr, bool tmpShow)
	{
		tipsStr = tmpTipsStr;
		showTips = tmpShow;

		if (showTips) {
			computeText.fontSize = MyFontSize;
			float tipsLineMaxWidth = 1f * lineWidth;

			if (PlatformLanguage.IsEnglish) {
				tipsLineMaxWidth = 1.5f * lineWidth;
			}

			firstLineString = string.Empty;
			secondLineString = string.Empty;
			string tmpStr = string.Empty;
			bool tmpFlag = false;

			// Characters are added one at a time and the running text is measured. When it grows
			// past the maximum, the character that overflowed is removed from the first line and
			// starts the second.
			for (int i = 0; i < tipsStr.Length; i++) {
				tmpStr += tipsStr[i].ToString();

				if (!tmpFlag) {
					firstLineString += tipsStr[i].ToString();
				}
				else {
					secondLineString += tipsStr[i].ToString();
				}

				computeText.text = tmpStr;
				if (!tmpFlag && computeText.GetScreenRect().width > tipsLineMaxWidth) {
					tmpFlag = true;
					tmpStr = tipsStr[i].ToString();
					firstLineString = firstLineString.Substring(0, firstLineString.Length - 1);
					secondLineString = tipsStr[i].ToString();
				}
			}

			if (tmpFlag) {
				myGUIStyle.normal.background = newTipsBackground2;
				myGUIStyle.border.left = 50;
				myGUIStyle.border.right = 50;

				computeText.text = firstLineString;
				float firstLineWidthPixel = computeText.GetScreenRect().width;

				computeText.text = secondLineString;
				float secondLineWidthPixel = computeText.GetScreenRect().width;

				// Rebalances a lopsided split. For example, a 480 px first line and a 120 px
				// second line at size 24 differ by 360, which is more than 96. That gives 360/24 -
				// 5 = 10, so 5 characters move from the end of line one to the front of line two.
				if (firstLineWidthPixel - secondLineWidthPixel > (computeText.fontSize * 4)) {
					int tmpSpaceNum = (int)((firstLineWidthPixel - secondLineWidthPixel) / computeText.fontSize) - 5;

					if (tmpSpaceNum >= 2) {
						string tmpPartFirstLine = firstLineString.Substring(firstLineString.Length - tmpSpaceNum / 2, tmpSpaceNum / 2);
						firstLineString = firstLineString.Substring(0, firstLineString.Length - tmpSpaceNum / 2);
						secondLineString = tmpPartFirstLine + secondLineString;
					}

					// A comma must not lead the second line, so it is moved back to the end of the
					// first.
					if (secondLineString[0] == ',' || secondLineString[0] == '，') {
						firstLineString = firstLineString + secondLineString[0];
						secondLineString = secondLineString.Substring(1, secondLineString.Length - 1);
					}
				}

				tipsRect = new Rect (0, 0, 553, 98);
				tipsRect.width = tipsLineMaxWidth + 200;
				tipsRect.x = (Screen.width - tipsRect.width) / 2;
				tipsRect.y = (Screen.height - tipsRect.height) / 2;

				computeText.text = firstLineString;
				// Each line gets its own x so that both lines are centred inside the box; the
				// second line's x is kept in tipsRectSecondX.
				tipsStringRect.x = (tipsRect.width - computeText.GetScreenRect().width) / 2;

				computeText.text = secondLineString;
				tipsRectSecondX = (tipsRect.width - computeText.GetScreenRect().width) / 2;
				
				tipsStringRect.y = 20;
				tipsStringRect.width = tipsLineMaxWidth;
				tipsStringRect.height = 30;
			}
			else {
				myGUIStyle.normal.background = newTipsBackground;
				myGUIStyle.border.left = 40;
				myGUIStyle.border.right = 40;

				tipsRect = new Rect (0, 0, 391, 70);
				// In the single-line case computeText still holds the whole tip from the last loop
				// pass, so its width sizes the box with 100 px of padding on each side.
				tipsRect.width = computeText.GetScreenRect().width + 200;
				tipsRect.x = (Screen.width - tipsRect.width) / 2;
				tipsRect.y = (Screen.height - tipsRect.height) / 2;
				
				tipsStringRect.x = (tipsRect.width - computeText.GetScreenRect().width) / 2;
				tipsStringRect.y = 20;
				tipsStringRect.width = computeText.GetScreenRect().width;
				tipsStringRect.height = 30;
			}

			computeText.fontSize = 14;
		}
	}

	void TipsWindow (int WindowID) {
		GUIStyle savedLabelStyle = new GUIStyle(GUI.skin.label);
		GUI.skin.label.fontSize = MyFontSize;
		GUI.skin.label.normal.textColor = Color.white;

		if (secondLineString == string.Empty) {
			GUI.Label(new Rect(tipsStringRect.x, tipsStringRect.y, tipsStringRect.width, tipsStringRect.height), firstLineString);
		}
		else {
			GUI.Label(new Rect(tipsStringRect.x, tipsStringRect.y, tipsStringRect.width, tipsStringRect.height), firstLineString);
			GUI.Label(new Rect(tipsRectSecondX, tipsStringRect.y + 30, tipsStringRect.width, tipsStringRect.height), secondLineString);
		}

		GUI.skin.label = savedLabelStyle;
	}

	/// <summary>
	/// This is the callback for window 41. It shows the congratulation text in English or Chinese,
	/// and both buttons only close the window.
	/// </summary>
	void ConfirmWindow (int WindowID) {
	
		GUIStyle savedLabelStyle = new GUIStyle(GUI.skin.label);
		GUI.skin.label = FuncPara.defaultSkin.label;
		GUI.skin.label.font = FuncPara.defaultFont;
		GUI.skin.label.fontSize = 19;
		GUI.skin.label.normal.textColor = Color.white;

		if (PlatformLanguage.IsEnglish) {
			GUI.Label (new Rect (10, 5, 200, 30), "Newer Guide");

			GUI.skin.label.fontSize = 17;
			GUI.skin.label.normal.textColor = Color.black;
			
			GUI.skin.label.fontSize = 17;
			GUI.skin.label.normal.textColor = Color.black;
			GUI.Label (new Rect (35, 50, 240, 50), "Congratulations, you finish newer guide.");
			
			if (GUI.Button (new Rect (50, 110, 100, 35), "Confirm", FuncPara.sty_SquareBtn)) {
				operationFinish = false;
			}

			if (GUI.Button (new Rect (170, 110, 100, 35), "Cancel", FuncPara.sty_SquareBtn)) {
				operationFinish = false;
			}
		}
		else {
			GUI.Label (new Rect (10, 5, 200, 30), "新手上路");

			GUI.skin.label.fontSize = 17;
			GUI.skin.label.normal.textColor = Color.black;
			
			GUI.skin.label.fontSize = 17;
			GUI.skin.label.normal.textColor = Color.black;
			GUI.Label (new Rect (35, 60, 240, 50), "恭喜您！完成新手学习！");
			
			if (GUI.Button (new Rect (50, 100, 100, 35), "确定", FuncPara.sty_SquareBtn)) {
				operationFinish = false;
			}
			
			if (GUI.Button (new Rect (170, 100, 100, 35), "取消", FuncPara.sty_SquareBtn)) {
				operationFinish = false;
			}
		}

		GUI.skin.label = savedLabelStyle;
		
	}

	/// <summary>
	/// Cancels every coroutine on this component, stops the motion manager, clears trigger hints
	/// and hides both windows.
	/// </summary>
	public void Stop()
	{
		StopAllCoroutines ();
		st_MotionManager.StopButton ();
		
		operationFinish = false;
		isBasicOperation = false;
		TriggerFunctionManager.AfterMotionInvalid (false);
		TriggerManager.TriggerObjectHint (false);

		showTips = false;
	}

	public void StartBasicOperation()
	{
		isBasicOperation = true;
		StartCoroutine (BasicOperationIEumerator());
	}

	/// <summary>
	/// The stages run strictly in order because each one is awaited with yield return
	/// StartCoroutine.
	/// </summary>
	IEnumerator BasicOperationIEumerator()
	{
		if (haveSceneMode == true) {
			CameraObserver.CameraObserverSet(2);
			yield return StartCoroutine (SheetMotionsIEumerator("BP_Scene.xls"));
		}

		if (haveFocusMode == true) {
			yield return StartCoroutine (SheetMotionsIEumerator("BP_Focus.xls"));

			if (taskName != string.Empty && CNName != string.Empty && rowName != string.Empty) {
				int tmpCollumn;
				int tmpRow;
				// Both values must parse as integers; for example, CNName "A3" passes because "3"
				// is parsed, and rowName "7" passes as row 7. If either fails, an error about the
				// configuration file is logged and placement is skipped.
				if (int.TryParse(CNName.Substring(1), out tmpCollumn) && int.TryParse(rowName, out tmpRow)) {
					MotionPlatformData.taskName = taskName;
					string tmpRotationUrl = MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/C/";
					MotionPlatformData.objLocationManager.LocationSet(MotionPlatformData.objNameList, MotionPlatformData.objTransformDic, CNName, tmpRow, tmpRotationUrl);
				}
				else {
					Debug.LogError("路径：/StreamingAssets/" + MotionPlatformData.projectName + "/EquipmentConfiguration/EquipmentConfiguration.json文件中新手上路位置设置的表格名和行数填写错误！");
				}
			}
		}

		yield return StartCoroutine (SheetMotionsIEumerator("BP_OBJOperation.xls"));
		yield return new WaitForSeconds (1f);
		operationFinish = true;
		yield return null;
	}

	/// <summary>
	/// This is started just before a trigger step, so trigger objects are hinted after a short
	/// delay of 0.02 s.
	/// </summary>
	IEnumerator StartHighLighting()
	{
		yield return new WaitForSeconds (0.02f);
		
		TriggerManager.TriggerObjectHint (true);
	}

	public void Clear()
	{
		Destroy (computeText.gameObject);
	}

	/// <summary>
	/// Reads one workbook from the _新手上路 folder under the task root and walks its MAIN sheet row by
	/// row.
	/// </summary>
	IEnumerator SheetMotionsIEumerator(string fileName)
	{			
		NewExcelOperator fileReader = new NewExcelOperator ();
		
		Blueprint.Data.BlueTableSet tableSet = fileReader.ExcelReader (MotionPlatformData.taskRootPath + "/_新手上路/" + fileName, sheetArray);
		
		// A missing or empty workbook only logs an error, so the caller's sequence continues with
		// the next stage.
		if (tableSet == null || tableSet.Count == 0) {
			Debug.LogError ("文件不存在：");
		}
		else {
			string keyErrorMsg = string.Empty;
			//	主键设置
			if (!tableSet ["MAIN"].SetPrimaryKey ("ID", ref keyErrorMsg)) {
				Debug.LogError ("设置主键错误信息：" + keyErrorMsg);
			}
			if (!tableSet ["TIPS"].SetPrimaryKey ("ID", ref keyErrorMsg)) {
				Debug.LogError ("设置主键错误信息：" + keyErrorMsg);
			}
			if (!tableSet ["PROGRAM"].SetPrimaryKey ("ID", ref keyErrorMsg)) {
				Debug.LogError ("设置主键错误信息：" + keyErrorMsg);
			}
			if (!tableSet ["TRIGGER"].SetPrimaryKey ("ID", ref keyErrorMsg)) {
				Debug.LogError ("设置主键错误信息：" + keyErrorMsg);
			}
			
			for (int i = 0; i < tableSet ["MAIN"].RowCount; i++) {
				// Column 2 names a tip sequence; an empty cell hides any tip window. Column 3
				// names a program and column 4 names a trigger.
				string tipsSheetName = tableSet ["MAIN"] [i] [2].ToString ();
				if (tipsSheetName != string.Empty) {
					// Tip and program coroutines are started without waiting, so a row with no
					// trigger moves on to the next row in the same frame.
					st_MotionManager.st_MotionCoroutine.StartCoroutine (st_MotionManager.st_MotionCoroutine.MainSheetCoroutine ("TIPS", tipsSheetName, tableSet));
				}
				else {
					st_MotionManager.st_FuncManager.TipsWindow(false, string.Empty, false, "center", WindowColor.Blue);
				}
				
				string programName = tableSet ["MAIN"] [i] [3].ToString ();
				if (programName != string.Empty) {
					st_MotionManager.st_MotionCoroutine.StartCoroutine (st_MotionManager.st_MotionCoroutine.MainSheetCoroutine ("GENERAL", programName, tableSet));
				}
				
				string triggerName = tableSet ["MAIN"] [i] [4].ToString ();
				if (triggerName != string.Empty) {
					StartCoroutine(StartHighLighting());
					// Only the trigger step blocks; after it ends, the tip is hidden and the voice
					// is cleared before the next row.
					yield return  st_MotionManager.st_MotionCoroutine.StartCoroutine (st_MotionManager.st_MotionCoroutine.MainSheetCoroutine ("TRIGGER", triggerName, tableSet));
					
					st_MotionManager.st_FuncManager.TipsWindow(false, string.Empty, false, "center", WindowColor.Blue);
					st_MotionManager.st_FuncManager.Voice(string.Empty);
				}
			}
		}
	}

}
