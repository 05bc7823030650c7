/*
 * The platform's function manager on the main object (MainScript, FuncPara.Main_GameObject). Awake
 * registers the main object, the main and picture-in-picture cameras, finds the camera rig
 * (CameraObserver.Init) and reads the platform start file that a blueprint project
 * writes (1代平台启动文件.txt: Project, Case, UseLevelAward). Hierarchy carries out the hierarchy
 * menu's entries: the software introduction, the beginner guide, and the tasks (cases) of the
 * menu's Case entry. A task other than the first one is opened only when the licence check
 * (IsEncrypted) passes. TaskInit reads the task's data (CID.xls, ObjectName.xls, Tools.xls, the
 * state records and the variable records) and places the scene at its start; the teaching window
 * (TeachWinow) then starts teaching. TipsWindow and Voice show and speak the lesson tips.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Blueprint.Data;
using Motion.MotionPlatform;

/// <summary>
/// Central component on the main object that wires the platform's managers together and drives task
/// selection. Awake registers the main object and cameras, collects the sibling components into
/// public fields for other scripts, and reads the start file; Start then opens the start case a
/// frame later through Hierarchy, the same path the menu uses. Hierarchy checks licensing and skips
/// a task already open in this scene, then TaskInit clears and reloads the task's tables, objects,
/// tools, state and variable records before teaching begins. The tips window state lives in private
/// fields set by the TipsWindow overloads and drawn each OnGUI, unless the beginner guide takes the
/// text instead.
/// </summary>
public class FunctionManager : MonoBehaviour
{
	/// <summary>
	/// 任务所在的场景与任务文件夹：选择任务后在该场景中打开
	/// </summary>
	public static string _nextScene = string.Empty;
	/// <summary>
	/// Together with _nextScene this marks the task already opened; both are static, so they
	/// outlive a reload of the same scene and choosing that task again afterwards is skipped too.
	/// </summary>
	public static string _nextSceneFolder = string.Empty;

	/// <summary>
	/// These references are filled in Awake with GetComponent on the same object and stay null when
	/// a component is absent.
	/// </summary>
	public MotionManager st_Manager;
	public TeachWinow st_Teaching;
	public ExamControl st_Exam;
	public AssembleWinow st_Assemble;
	public BasicOperate st_basicOperate;
	public MyExamInfoManager st_myExamInfoManager;
	public RealColorMats st_RealColorMats;

	/// <summary>
	/// 启动文件中指定的案例
	/// </summary>
	string _startCase = string.Empty;

	#region 提示窗口
	bool _tipsShow = false;
	string _tipsString = string.Empty;
	bool _tipsMoveable = false;
	/// <summary>
	/// Only x and y change later; width and height stay 400 by 150 and are used to center the
	/// window and size its label.
	/// </summary>
	Rect _tipsRect = new Rect(0, 0, 400, 150);
	/// <summary>
	/// 窗口颜色，null时使用提示窗口自身的背景
	/// </summary>
	WindowColor? _tipsColor = null;
	/// <summary>
	/// Replaced with a fresh copy on every TipsWindow call, so font changes never carry over from
	/// one tip to the next.
	/// </summary>
	GUIStyle _tipsFont = new GUIStyle();
	#endregion

	void Awake()
	{
		// Registered before anything else because the property writes MotionPlatformData's field,
		// which the platform reads.
		FuncPara.Main_GameObject = gameObject;
		FuncPara.MainCameraObj = GameObject.Find(MotionPlatformData.mainCameraStr);
		// A minmap component must exist in the scene; without one, FindObjectOfType returns null
		// and reading gameObject throws.
		FuncPara.PipCameraObj = FindObjectOfType<minmap>().gameObject;
		CameraObserver.Init();
		st_Manager = GetComponent<MotionManager>();
		st_Teaching = GetComponent<TeachWinow>();
		st_Exam = GetComponent<ExamControl>();
		st_Assemble = GetComponent<AssembleWinow>();
		st_basicOperate = GetComponent<BasicOperate>();
		st_myExamInfoManager = GetComponent<MyExamInfoManager>();
		st_RealColorMats = GetComponent<RealColorMats>();
		// Runs last because it writes st_Manager.useLevelAward and needs st_Manager assigned
		// above.
		SketchSettings();
	}

	void Start()
	{
		// _startCase is only set by SketchSettings in Awake, so a start case is opened only when
		// the start file names one.
		if (_startCase != string.Empty)
		{
			StartCoroutine(StartCase());
		}
	}

	/// <summary>
	/// 读取平台启动文件（由蓝图项目写入）
	/// </summary>
	void SketchSettings()
	{
		// When the file is missing, the project name, start case and award flag keep their
		// previous values.
		string filePath = Application.streamingAssetsPath + "/Blueprint/Config/Settings/1代平台启动文件.txt";
		if (!File.Exists(filePath))
			return;
		foreach (string line in File.ReadAllLines(filePath))
		{
			// Each line is split at its first colon, so a value may itself contain colons: "Case:
			// A:B" gives key "Case" and value "A:B". Lines without a colon are skipped, a repeated
			// key lets the last line win, and UseLevelAward is true only for "true" in any letter
			// case.
			int index = line.IndexOf(':');
			if (index < 0)
				continue;
			string key = line.Substring(0, index).Trim();
			string value = line.Substring(index + 1).Trim();
			if (key == "Project")
			{
				// The project name also feeds the licence check and the task root path that
				// TaskInit rebuilds.
				MotionPlatformData.projectName = value;
				// 项目文件夹（启动界面等在打开任务前读取其中的项目配置）
				MotionPlatformData.taskRootPath = Application.dataPath + "/Resources/" + MotionPlatformData.PlatformCodeResources + "/" + value + "/";
			}
			else if (key == "Case")
				_startCase = value;
			else if (key == "UseLevelAward")
				st_Manager.useLevelAward = value.ToLower() == "true";
		}
	}

	/// <summary>
	/// 启动文件中的案例：等层级菜单读完后打开
	/// </summary>
	IEnumerator StartCase()
	{
		// Resumes on the next frame, after this Start has returned.
		yield return null;
		string displayStr = _startCase;
		// The case's display name is looked up in the intro list and falls back to the case name
		// itself.
		if (HierarchyCenter.IntroTaskNameList.ContainsKey(_startCase))
			displayStr = HierarchyCenter.IntroTaskNameList[_startCase];
		// The case name is passed both as menu id and as folder, so it goes through the same
		// checks as a menu choice.
		Hierarchy(_startCase, _startCase, displayStr);
	}

	void OnGUI()
	{
		// The window is drawn only while shown; TipsWindow clears this flag while the beginner
		// guide is running.
		if (_tipsShow)
		{
			// Copying keeps the background change below from altering the shared
			// FuncPara.sty_TipsWindow.
			GUIStyle windowStyle = new GUIStyle(FuncPara.sty_TipsWindow);
			if (_tipsColor.HasValue && FuncPara.t2d_colorWindow.ContainsKey(_tipsColor.Value))
				windowStyle.normal.background = FuncPara.t2d_colorWindow[_tipsColor.Value];
			// GUI.Window returns the possibly dragged rectangle, and storing it keeps the drag for
			// later frames.
			_tipsRect = GUI.Window(40, _tipsRect, TipsWindowFunc, string.Empty, windowStyle);
		}
		// 部件提示（PartsTips、ShowVariable）
		global::TipsWindow.ComponentsGUI();
		// The cursor picture is drawn as a 33 by 33 label at FuncPara.cursorPosition, with the
		// origin at the top left.
		if (CursorMotion.IsShow)
		{
			GUI.Label(new Rect(FuncPara.cursorPosition.x, FuncPara.cursorPosition.y, 33, 33), string.Empty, FuncPara.sty_Cursor);
		}
	}

	void TipsWindowFunc(int window_id)
	{
		// The text is inset 16 px on each side, 36 px at the top and 20 px at the bottom: a 400 by
		// 150 window gives a 368 by 94 label.
		GUI.Label(new Rect(16, 36, _tipsRect.width - 32, _tipsRect.height - 56), _tipsString, _tipsFont);
		if (_tipsMoveable)
		{
			// Without a rectangle argument the whole window works as the drag handle.
			GUI.DragWindow();
		}
	}

	#region 层级菜单
	/// <summary>
	/// 层级菜单项的功能
	/// </summary>
	/// <param name="id">菜单ID</param>
	/// <param name="fold">对应文件夹（任务名）</param>
	/// <param name="display_str">显示名</param>
	public void Hierarchy(string id, string fold, string display_str)
	{
		// The introduction returns before introductionOn is cleared, so it stays on only for this
		// entry.
		if (id == "_txt_Introduction")
		{
			FuncPara.taskActive = Task.Introduction;
			FuncPara.introductionOn = true;
			return;
		}
		FuncPara.introductionOn = false;
		// The beginner guide switches to exercising mode and returns without any task loading.
		if (id == "BasicOperation")
		{
			FuncPara.taskActive = Task.BasicOperation;
			FuncPara.currentMotion = MotionState.Exercising;
			st_basicOperate.StartBasicOperation();
			return;
		}
		// Only folders listed in TaskNameList are treated as tasks; other ids are logged and
		// ignored.
		if (!HierarchyCenter.TaskNameList.Contains(fold))
		{
			Debug.LogWarning("层级菜单项：" + id + "，" + fold + "，不是案例任务！");
			return;
		}
		// 第一个任务开放，其余任务需通过授权验证
		if (!Motion_Data.isEditor && HierarchyCenter.TaskNameList[0] != fold)
		{
			// A locked project shows the locked tip and the task is not opened; outside the editor
			// only the list's first task skips this check.
			if (IsEncrypted(true))
				return;
		}
		// 已在本场景中打开的任务不重复初始化
		if (_nextSceneFolder == fold && _nextScene == SceneManager.GetActiveScene().name)
			return;
		// The scene and folder are recorded before TaskInit runs, and teaching starts after it.
		_nextScene = SceneManager.GetActiveScene().name;
		_nextSceneFolder = fold;
		TaskInit(fold, display_str);
		st_Teaching.TeachingProcess();
	}

	/// <summary>
	/// 授权验证：项目未通过授权时返回true
	/// </summary>
	public bool IsEncrypted(bool show_tips)
	{
		// An EncryptionManager is added to this object the first time it is needed, when no
		// instance exists.
		if (EncryptionManager.Instance == null)
			EncryptionManager.Instance = gameObject.AddComponent<EncryptionManager>();
		// A failed Decrypt of the project name counts as locked.
		bool isEncrypted = !EncryptionManager.Instance.Decrypt(MotionPlatformData.projectName);
		if (isEncrypted && show_tips)
		{
			// The locked message follows the platform language, not FuncPara.isEnglish.
			TipsWindow(true, PlatformLanguage.IsEnglish ? "This case is locked, please register the software." : "该案例未授权，请注册软件后使用！", false);
		}
		return isEncrypted;
	}
	#endregion

	#region 任务
	/// <summary>
	/// 任务初始化：读取任务数据并将场景置于任务开始的位置和状态
	/// </summary>
	public void TaskInit(string task_name, string title)
	{
		// 打开任务即结束新手上路（其提示窗口不再接管任务的提示）
		if (st_basicOperate.isBasicOperation)
			st_basicOperate.Stop();
		// Playback is stopped before the task fields and paths are replaced.
		st_Manager.StopButton();
		FuncPara.taskActive = Task.Case;
		FuncPara.currentMotion = MotionState.None;
		FuncPara.examTitle = title;

		// Paths are built from project and task names: project P and task T give taskRootPath
		// .../Resources/<code>/P/, dataRootPath .../P/T/C/ and Motion_Data.taskRootPath .../P/T
		// without a trailing slash.
		MotionPlatformData.taskName = task_name;
		MotionPlatformData.taskRootPath = Application.dataPath + "/Resources/" + MotionPlatformData.PlatformCodeResources + "/" + MotionPlatformData.projectName + "/";
		MotionPlatformData.dataRootPath = MotionPlatformData.taskRootPath + task_name + "/C/";
		Motion_Data.taskRootPath = MotionPlatformData.taskRootPath + task_name;
		// Each task starts at its first table.
		Motion_Data.CurrentExcelIndex = 0;

		//ID表与阶段
		if (!st_Manager.IDInit(MotionPlatformData.dataRootPath + "CID.xls"))
			return;
		// Runs only after CID.xls loaded; a failed IDInit leaves the rest of the task
		// uninitialised.
		st_Teaching.CaseAllowInfoParse();
		//分支
		BranchManager.Clear();
		// Branches are rebuilt only after the previous task's branches were cleared.
		BranchManager.UpdateBranch();

		//受控物体
		ObjectInit(MotionPlatformData.taskRootPath + task_name + "/ObjectName.xls");
		//工具
		MotionPlatformData.toolsManager.Load();
		//状态记录
		MotionPlatformData.stateControlManager.ParaInitialize(MotionPlatformData.taskRootPath + task_name + "/", "C/",
			Application.streamingAssetsPath + "/" + MotionPlatformData.PlatformCode + ConstData.stateControlPath);
		//变量记录
		CheckVar.Initial(MotionPlatformData.taskRootPath + task_name + "/变量关联表.xls");
		//图片与面板位置
		PictureControler.Picture.PicInitialize(task_name);
		PanelManager.InitialPanelPosCorrection();

		// Uses the same two arguments that ExamState passes to StartMotion when an exam starts.
		StartCoroutine(st_Manager.SetLocationCoroutine(1, 2));
	}

	/// <summary>
	/// 读取受表格控制、记录位置的物体（ObjectName.xls，Sheet：NAME，A列）
	/// </summary>
	void ObjectInit(string file_path)
	{
		// Both collections are emptied first, so a missing or unreadable file leaves no objects
		// from the previous task.
		MotionPlatformData.objNameList.Clear();
		MotionPlatformData.objTransformDic.Clear();
		if (!File.Exists(file_path))
			return;
		// Only column A of sheet NAME is read, one object name per row.
		BlueTable nameTable = new NewExcelOperator().ExcelReader(file_path, "NAME", "A", "A");
		// A null table leaves both collections empty.
		if (nameTable == null)
			return;
		for (int i = 0; i < nameTable.RowCount; i++)
		{
			string objName = nameTable[i][0].ToString();
			// Empty names and repeated names are skipped; the first occurrence wins.
			if (objName == string.Empty || MotionPlatformData.objTransformDic.ContainsKey(objName))
				continue;
			// GameObject.Find returns only active objects, so an inactive object is reported as
			// missing too.
			GameObject obj = GameObject.Find(objName);
			if (obj == null)
			{
				// The log gives the file and cell position so the bad row can be found in the
				// table.
				Debug.LogError("路径：" + file_path + "，位置：" + nameTable.Pos(i, 0) + "，物体名：" + objName + "，该物体在场景中不存在！");
				continue;
			}
			// The list keeps the file's row order, and the dictionary maps the same names to their
			// transforms.
			MotionPlatformData.objNameList.Add(objName);
			MotionPlatformData.objTransformDic.Add(objName, obj.transform);
		}
	}

	/// <summary>
	/// 每个阶段（表格）开始时的设置
	/// </summary>
	public void PhaseSettings(int phase_index)
	{
		// An index beyond the phase list leaves the previous phase name in place.
		if (phase_index < st_Teaching.phaseName.Length)
			FuncPara.levelPhaseString = st_Teaching.phaseName[phase_index];
	}

	/// <summary>
	/// 跳过当前的触发步骤
	/// </summary>
	public void PassCurrentStep()
	{
		// 跳过的步骤不得分
		ExamClass.WrongInput = true;
		// Clearing triggerPlay also stops ExamControl's trigger countdown, which runs only while
		// triggerPlay is true.
		MotionPlatformData.triggerPlay = false;
	}

	/// <summary>
	/// 考核状态切换：start开始考核，return_exercise返回练习
	/// </summary>
	public void ExamState(string state)
	{
		// Starting resets the exam clock, loads the task's exam data, empties the fruit counts and
		// starts exam info before playback begins; on the next frame ExamControl sees examStart
		// and starts its countdown.
		if (state == "start")
		{
			FuncPara.currentMotion = MotionState.Examining;
			FuncPara.examWindow = true;
			FuncPara.examStart = true;
			FuncPara.levelTime = 0f;
			ExamClass.ExamDataAccess(MotionPlatformData.taskName);
			FruitManager.Clear();
			st_myExamInfoManager.StartExam();
			st_Manager.StartMotion(1, 2);
		}
		else if (state == "return_exercise")
		{
			// Returning to exercise hides the exam window but does not clear examStart.
			FuncPara.examWindow = false;
			st_Teaching.ExercisingProcess();
		}
	}

	/// <summary>
	/// 隐藏菜单的功能
	/// </summary>
	public void HidingMenuExecute(string menu_name)
	{
		// Names other than these three do nothing.
		if (menu_name == "System")
		{
			MySystemConfiguration.SetActive(true);
		}
		else if (menu_name == "Highlight")
		{
			TriggerManager.TriggerObjectHint(true);
		}
		else if (menu_name == "BestView")
		{
			CameraObserver.CaseCameraSet(true);
		}
	}
	#endregion

	#region 提示与语音
	public void TipsWindow(bool is_show, string tips_string, bool is_moveable)
	{
		// The defaults give a centered window, the tips window's own background, the base style's
		// font size and black text.
		TipsWindow(is_show, tips_string, is_moveable, new Vector2(-1, -1), null, 0, Color.black, string.Empty, string.Empty, string.Empty);
	}

	public void TipsWindow(bool is_show, string tips_string, bool is_moveable, string pos_string, WindowColor window_color)
	{
		TipsWindow(is_show, tips_string, is_moveable, pos_string, window_color, 0, Color.black, string.Empty, string.Empty, string.Empty);
	}

	public void TipsWindow(bool is_show, string tips_string, bool is_moveable, string pos_string,
		int font_size, Color font_color, string font_name, string english_content1, string english_content2)
	{
		// The position string goes through PosParse, so an unparsable string centers the window.
		TipsWindow(is_show, tips_string, is_moveable, PosParse(pos_string), null, font_size, font_color, font_name, english_content1, english_content2);
	}

	public void TipsWindow(bool is_show, string tips_string, bool is_moveable, string pos_string, WindowColor window_color,
		int font_size, Color font_color, string font_name, string english_content1, string english_content2)
	{
		TipsWindow(is_show, tips_string, is_moveable, PosParse(pos_string), window_color, font_size, font_color, font_name, english_content1, english_content2);
	}

	public void TipsWindow(bool is_show, string tips_string, bool is_moveable, Vector2 pos, int font_size, Color font_color, string font_name)
	{
		TipsWindow(is_show, tips_string, is_moveable, pos, null, font_size, font_color, font_name, string.Empty, string.Empty);
	}

	public void TipsWindow(bool is_show, string tips_string, bool is_moveable, Vector2 pos, WindowColor window_color,
		int font_size, Color font_color, string font_name)
	{
		TipsWindow(is_show, tips_string, is_moveable, pos, window_color, font_size, font_color, font_name, string.Empty, string.Empty);
	}

	/// <summary>
	/// 提示窗口：pos为屏幕坐标，(-1,-1)为屏幕中央；英文平台有英文内容时显示英文内容
	/// </summary>
	void TipsWindow(bool is_show, string tips_string, bool is_moveable, Vector2 pos, WindowColor? window_color,
		int font_size, Color font_color, string font_name, string english_content1, string english_content2)
	{
		_tipsShow = is_show;
		_tipsString = tips_string;
		// English text is used only when the two parts together are non-empty: "Press " and
		// "start" give "Press start"; otherwise the Chinese text stays.
		if (PlatformLanguage.IsEnglish && english_content1 + english_content2 != string.Empty)
			_tipsString = english_content1 + english_content2;
		// 新手上路时提示由其两行提示窗口显示（隐藏亦然），本窗口不再显示
		if (st_basicOperate.isBasicOperation)
		{
			// The beginner guide receives the text and the show flag, and this window stays
			// hidden, as the TipsString getter then reports.
			st_basicOperate.TipsWindow(_tipsString, is_show);
			_tipsShow = false;
		}
		_tipsMoveable = is_moveable;
		_tipsColor = window_color;
		// Only a position with both coordinates negative is centered: on a 1920 by 1080 screen the
		// window goes to (760, 465), while (-1, 50) is kept as given.
		if (pos.x < 0 && pos.y < 0)
			pos = new Vector2((Screen.width - _tipsRect.width) / 2, (Screen.height - _tipsRect.height) / 2);
		_tipsRect.x = pos.x;
		_tipsRect.y = pos.y;
		// Each call starts again from a copy of sty_MsyhBlack15 before size, color and font are
		// applied.
		_tipsFont = new GUIStyle(FuncPara.sty_MsyhBlack15);
		// A size of 0 or less keeps the base style's size.
		if (font_size > 0)
			_tipsFont.fontSize = font_size;
		// The color is always applied, so callers without a color get black text.
		_tipsFont.normal.textColor = font_color;
		// The font is loaded from Resources/_Public/Font by name; when it is not found, the cast
		// gives null for the label's font.
		if (font_name != string.Empty)
			_tipsFont.font = Resources.Load("_Public/Font/" + font_name) as Font;
	}

	/// <summary>
	/// 位置：center为屏幕中央，“x,y”为屏幕坐标
	/// </summary>
	Vector2 PosParse(string pos_string)
	{
		// "120,80" parses to (120, 80); "center", a single number or any text that does not parse
		// gives (-1, -1), which TipsWindow centers.
		string[] posArray = pos_string.Split(',');
		float x, y;
		if (posArray.Length == 2 && float.TryParse(posArray[0], out x) && float.TryParse(posArray[1], out y))
			return new Vector2(x, y);
		return new Vector2(-1, -1);
	}

	/// <summary>
	/// 本窗口当前显示的提示内容（未显示时为空；新手上路的提示不在本窗口显示）
	/// </summary>
	public string TipsString
	{
		// Returns empty while the window is hidden, including while the beginner guide shows the
		// text instead.
		get { return _tipsShow ? _tipsString : string.Empty; }
	}

	/// <summary>
	/// 朗读文字（语音程序WindowsVoiceControl，每次朗读先结束上一句），空字符串停止朗读
	/// </summary>
	public void Voice(string voice_string)
	{
		// The call goes to the shared WindowsVoiceControl instance.
		Blueprint.extension.Action.WindowsVoiceControl.GetInstance().DoVoice(voice_string);
	}

	public void Voice(string voice_string, int voice_speed)
	{
		// The speed is handed on as text.
		Blueprint.extension.Action.WindowsVoiceControl.GetInstance().DoVoice(voice_string, voice_speed.ToString());
	}
	#endregion
}
