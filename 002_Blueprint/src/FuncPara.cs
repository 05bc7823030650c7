/*
 * The platform's shared static state: the IMGUI skins, fonts, styles and textures that GUIInitial
 * fills, the scene objects the managers find (the main object "MainScript" and the cameras, which
 * are the motion platform's own MotionPlatformData fields), the current task and mode, the student
 * and the exam/award counters. Clear empties the tables GUIInitial fills, so that a new scene's
 * GUIInitial can fill them again.
 */
using System.Collections.Generic;
using UnityEngine;
using Motion.MotionPlatform;

/// <summary>
/// Shared static state read and written by the exam, tips and task managers in place of passing
/// values between components. The first three scene-object properties keep no storage of their own
/// and forward to MotionPlatformData, so the platform and this class always see one object. The
/// other fields are plain statics: they start with the values written here and keep whatever they
/// were last set to for as long as the program runs, even across scene loads. FunctionManager
/// writes the task, title, phase and exam flags. ExamControl advances the exam clock and fills the
/// score and evaluation fields from the fruit totals.
/// </summary>
public static class FuncPara
{
	#region 场景物体
	/// <summary>
	/// 主脚本物体（MainScript），与运动平台参数共用
	/// </summary>
	public static GameObject Main_GameObject
	{
		// Reading goes straight to MotionPlatformData, so a value set there by the platform is
		// seen here without copying.
		get { return MotionPlatformData.Main_GameObject; }
		// Writing here changes MotionPlatformData's field; FunctionManager.Awake sets it to the
		// object it sits on.
		set { MotionPlatformData.Main_GameObject = value; }
	}
	/// <summary>
	/// 主相机物体
	/// </summary>
	public static GameObject MainCameraObj
	{
		get { return MotionPlatformData.MainCameraObj; }
		set { MotionPlatformData.MainCameraObj = value; }
	}
	/// <summary>
	/// 画中画相机物体
	/// </summary>
	public static GameObject PipCameraObj
	{
		get { return MotionPlatformData.PipCameraObj; }
		set { MotionPlatformData.PipCameraObj = value; }
	}
	/// <summary>
	/// 扩展屏相机物体（Main Camera2）
	/// </summary>
	public static GameObject ExtendCamera;
	/// <summary>
	/// 旋转中心物体
	/// </summary>
	public static GameObject cen;
	#endregion

	#region 任务与模式
	/// <summary>
	/// 当前模式：None为未开始（准备阶段）
	/// </summary>
	public static MotionState currentMotion = MotionState.None;
	/// <summary>
	/// 当前总任务
	/// </summary>
	public static Task taskActive = Task.None;
	/// <summary>
	/// 鼠标贴图当前位置（屏幕坐标，左上角为原点）
	/// </summary>
	public static Vector2 cursorPosition = Vector2.zero;
	/// <summary>
	/// Nothing in the shown code reads or writes this flag.
	/// </summary>
	public static bool checkInput = false;
	/// <summary>
	/// The tips window and the menus shown here ask PlatformLanguage.IsEnglish for the language,
	/// not this field.
	/// </summary>
	public static bool isEnglish = false;
	/// <summary>
	/// Hierarchy sets this true only for the introduction entry and false for every other entry
	/// before handling it.
	/// </summary>
	public static bool introductionOn = false;
	#endregion

	#region 部件提示
	/// <summary>
	/// These component-tip fields are not touched by Clear, so their contents carry over into the
	/// next scene.
	/// </summary>
	public static bool componentTips = false;
	public static bool componentDisplay = false;
	public static string componentString = string.Empty;
	/// <summary>
	/// Both name tables keep their entries across Clear; filling them again with the same keys is
	/// up to the code that loads them.
	/// </summary>
	public static Dictionary<string, string> componentsDic = new Dictionary<string, string>();
	public static Dictionary<string, string> componentsDic_Eng = new Dictionary<string, string>();
	#endregion

	#region 学生与考核
	/// <summary>
	/// Student identity fields start empty and are only read or written outside the shown code.
	/// </summary>
	public static string studentID = string.Empty;
	public static string studentName = string.Empty;
	/// <summary>
	/// TaskInit copies the menu's display title of the opened task here.
	/// </summary>
	public static string examTitle = string.Empty;
	/// <summary>
	/// ExamFinishCoroutine stores the task's percentage score here, computed by
	/// MyExamInfoManager.GetCaseScore from the weighted fruit totals.
	/// </summary>
	public static int examScore = 0;
	/// <summary>
	/// ExamState("start") sets this true and ExamState("return_exercise") sets it false.
	/// </summary>
	public static bool examWindow = false;
	/// <summary>
	/// Set true by ExamState("start") and false by ExamFinish and ExamOver; ExamControl.Update
	/// treats the change from false to true as the exam start and resets the remaining time to
	/// examTotalTime.
	/// </summary>
	public static bool examStart = false;
	public static bool examConfirm = false;
	/// <summary>
	/// Reset to 0 when an exam starts and increased by Time.deltaTime each frame while examStart is
	/// true, so it holds elapsed exam seconds.
	/// </summary>
	public static float levelTime = 0f;
	/// <summary>
	/// Remaining exam time as hh:mm:ss, rounded up to whole seconds: 2700 s gives "00:45:00", and
	/// 59.2 s rounds up to 60 and gives "00:01:00".
	/// </summary>
	public static string aniTimeString = string.Empty;
	public static string levelString = string.Empty;
	/// <summary>
	/// PhaseSettings copies the teaching phase name here only when the index is within the phase
	/// list; otherwise the previous name stays.
	/// </summary>
	public static string levelPhaseString = string.Empty;
	/// <summary>
	/// Filled by GetCasePhaseEvaluation at exam end, and only when level awards are used.
	/// </summary>
	public static string totalString = string.Empty;
	/// <summary>
	/// Text form of examScore, written at exam end; it reads "0" until then.
	/// </summary>
	public static string totalScore = "0";

	/// <summary>
	/// The per-phase counters are not used for the final score; ExamFinishCoroutine reads only the
	/// three totals below.
	/// </summary>
	public static int appleCount = 0;
	public static int strawberryCount = 0;
	public static int watermelonCount = 0;
	/// <summary>
	/// Final score input weighs each total apple as 5, watermelon as 10 and strawberry as 1: 3
	/// apples, 1 watermelon and 2 strawberries give 15 + 10 + 2 = 27 before GetCaseScore converts
	/// it.
	/// </summary>
	public static int totalAppleCount = 0;
	public static int totalStrawberryCount = 0;
	public static int totalWatermelonCount = 0;
	#endregion

	#region 排名
	public static bool selectScore = false;
	public static string selectTask = string.Empty;
	public static int currentPage = 0;
	public static int currentRankingInt = 0;
	public static string currentRankingString = string.Empty;
	public static string rankingString = string.Empty;
	public static string rankingStuName = string.Empty;
	/// <summary>
	/// Starts at -1, unlike the other ranking counters, which start at 0.
	/// </summary>
	public static int rankingStuNumber = -1;
	public static int rankingCurrentCasePhases = 0;
	public static int rankingCurrentPhase = 0;
	public static int rankingAppleCount = 0;
	public static int rankingStrawberryCount = 0;
	public static int rankingWatermelonCount = 0;
	/// <summary>
	/// Six rectangles each; every element is an all-zero Rect until assigned.
	/// </summary>
	public static Rect[] rect_Ranking = new Rect[6];
	public static Rect[] rect_RankingLine = new Rect[6];
	#endregion

	#region 皮肤、字体、材质
	/// <summary>
	/// Skins, fonts and materials are null until GUIInitial assigns them; Clear does not reset
	/// them.
	/// </summary>
	public static GUISkin defaultSkin;
	public static GUISkin EditorSkin;
	public static GUISkin skin_hiMenu;
	public static GUISkin skin_Scroll;
	public static Font defaultFont;
	public static Material mat_red;
	public static Material slice_mat;
	public static Material minmap_material;
	public static RenderTexture minmap_texture;
	#endregion

	#region 贴图字典
	/// <summary>
	/// FunctionManager.OnGUI uses an entry as the tips window background only when the requested
	/// color is a key here; a missing key leaves sty_TipsWindow's own background.
	/// </summary>
	public static Dictionary<WindowColor, Texture2D> t2d_colorWindow = new Dictionary<WindowColor, Texture2D>();
	public static Dictionary<string, Texture2D> leveStringDic = new Dictionary<string, Texture2D>();
	public static Dictionary<string, Texture2D> EnglishLeveStringDic = new Dictionary<string, Texture2D>();
	public static Dictionary<string, Texture2D> totalStringDic = new Dictionary<string, Texture2D>();
	public static Dictionary<string, Texture2D> EnglishtotalStringDic = new Dictionary<string, Texture2D>();
	public static Dictionary<string, Texture2D> totalTexDic = new Dictionary<string, Texture2D>();
	public static Dictionary<string, Texture2D> rankingDic = new Dictionary<string, Texture2D>();
	public static Dictionary<string, Texture2D> EnglishrankingDic = new Dictionary<string, Texture2D>();
	#endregion

	#region GUIStyle
	/// <summary>
	/// Each style is created empty here, so copying one with new GUIStyle(...) works before
	/// GUIInitial has filled it, just without its textures.
	/// </summary>
	public static GUIStyle sty_TipsWindow = new GUIStyle();
	public static GUIStyle sty_Cursor = new GUIStyle();
	public static GUIStyle sty_Close = new GUIStyle();
	/// <summary>
	/// The tips window copies this style as the base of its text style on every TipsWindow call, so
	/// changes to it apply to later tips.
	/// </summary>
	public static GUIStyle sty_MsyhBlack15 = new GUIStyle();
	public static GUIStyle sty_MsyhWhite19 = new GUIStyle();
	public static GUIStyle sty_SlowDown = new GUIStyle();
	public static GUIStyle sty_SpeedUp = new GUIStyle();
	public static GUIStyle sty_Play = new GUIStyle();
	public static GUIStyle sty_Exercise = new GUIStyle();
	public static GUIStyle sty_Prev = new GUIStyle();
	public static GUIStyle sty_Next = new GUIStyle();
	public static GUIStyle sty_InputBar = new GUIStyle();
	public static GUIStyle sty_SquareBtn = new GUIStyle();
	public static GUIStyle sty_WarnningWindow = new GUIStyle();
	public static GUIStyle sty_PopupWindow = new GUIStyle();
	public static GUIStyle sty_HelpWindow = new GUIStyle();
	public static GUIStyle sty_PartsWindow = new GUIStyle();
	public static GUIStyle tree_label = new GUIStyle();
	public static GUIStyle tree_label2 = new GUIStyle();
	public static GUIStyle tree_close = new GUIStyle();
	public static GUIStyle sty_HierarchyArrow = new GUIStyle();
	public static GUIStyle sty_HierarchyBg = new GUIStyle();
	public static GUIStyle sty_HierarchyLine = new GUIStyle();
	public static GUIStyle sty_HierarchyFont = new GUIStyle();
	public static GUIStyle sty_LevelEva = new GUIStyle();
	public static GUIStyle sty_LevelButton = new GUIStyle();
	public static GUIStyle English_sty_LevelButton = new GUIStyle();
	public static GUIStyle sty_levelPhaseString = new GUIStyle();
	public static GUIStyle sty_levelTime = new GUIStyle();
	public static GUIStyle sty_levelCount = new GUIStyle();
	public static GUIStyle sty_TotalEva = new GUIStyle();
	public static GUIStyle sty_totalScore = new GUIStyle();
	public static GUIStyle sty_totalCount = new GUIStyle();
	public static GUIStyle sty_totalRanking = new GUIStyle();
	public static GUIStyle sty_totalRankingNumber = new GUIStyle();
	public static GUIStyle sty_totalStuName = new GUIStyle();
	public static GUIStyle sty_totalStuScore = new GUIStyle();
	public static GUIStyle sty_totalButton1 = new GUIStyle();
	public static GUIStyle sty_totalButton2 = new GUIStyle();
	public static GUIStyle Englishsty_totalButton1 = new GUIStyle();
	public static GUIStyle Englishsty_totalButton2 = new GUIStyle();
	public static GUIStyle sty_aniCount = new GUIStyle();
	public static GUIStyle sty_aniButton1 = new GUIStyle();
	public static GUIStyle sty_aniButton2 = new GUIStyle();
	public static GUIStyle sty_aniButton3 = new GUIStyle();
	public static GUIStyle sty_aniButton4 = new GUIStyle();
	public static GUIStyle sty_aniButton1_Eng = new GUIStyle();
	public static GUIStyle sty_aniButton2_Eng = new GUIStyle();
	public static GUIStyle sty_aniButton3_Eng = new GUIStyle();
	public static GUIStyle sty_aniButton4_Eng = new GUIStyle();
	public static GUIStyle sty_aniTime1 = new GUIStyle();
	public static GUIStyle sty_aniTime2 = new GUIStyle();
	public static GUIStyle sty_Ranking = new GUIStyle();
	public static GUIStyle sty_NO1 = new GUIStyle();
	public static GUIStyle sty_rankingFruitCount = new GUIStyle();
	public static GUIStyle sty_rankingButton1 = new GUIStyle();
	public static GUIStyle sty_rankingButton1_selected = new GUIStyle();
	public static GUIStyle sty_rankingButton2 = new GUIStyle();
	public static GUIStyle sty_rankingButton2_selected = new GUIStyle();
	public static GUIStyle Englishsty_rankingButton1 = new GUIStyle();
	public static GUIStyle Englishsty_rankingButton1_selected = new GUIStyle();
	public static GUIStyle Englishsty_rankingButton2 = new GUIStyle();
	public static GUIStyle Englishsty_rankingButton2_selected = new GUIStyle();
	public static GUIStyle sty_rankingStuName = new GUIStyle();
	public static GUIStyle sty_rankingStuScore = new GUIStyle();
	public static GUIStyle sty_rankingStuNumber = new GUIStyle();
	public static GUIStyle sty_rankingButtonPageUp = new GUIStyle();
	public static GUIStyle sty_rankingButtonPageDown = new GUIStyle();
	public static GUIStyle Englishsty_rankingButtonPageUp = new GUIStyle();
	public static GUIStyle Englishsty_rankingButtonPageDown = new GUIStyle();
	public static GUIStyle sty_RankingClose = new GUIStyle();
	public static GUIStyle sty_RankingCaseString = new GUIStyle();
	public static GUIStyle sty_RankingCaseBG = new GUIStyle();
	public static GUIStyle sty_rankingNumber = new GUIStyle();
	public static GUIStyle sty_RankingCaseIntro = new GUIStyle();
	public static GUIStyle sty_BlackboardWindow = new GUIStyle();
	public static GUIStyle sty_BlackboardClose = new GUIStyle();
	#endregion

	#region 贴图
	/// <summary>
	/// Textures are null until loaded; Clear does not release or reset them.
	/// </summary>
	public static Texture2D t2d_tipsWindow;
	public static Texture2D t2d_playN;
	public static Texture2D t2d_playA;
	public static Texture2D t2d_pauseN;
	public static Texture2D t2d_pauseA;
	public static Texture2D tree_plus;
	public static Texture2D tree_minus;
	public static Texture2D tree_icon1;
	public static Texture2D tree_icon2;
	public static Texture2D tex_tran;
	public static Texture2D tex_circle;
	public static Texture2D tex_square;
	public static Texture2D tex_LevelTex1;
	public static Texture2D tex_LevelTex2;
	public static Texture2D tex_LevelTex_Apple;
	public static Texture2D tex_LevelTex_Strawberry;
	public static Texture2D tex_LevelTex_Watermelon;
	public static Texture2D tex_LevelShuiYin;
	public static Texture2D tex_TotalShuiYin;
	public static Texture2D tex_TotalApple;
	public static Texture2D tex_TotalStrawberry;
	public static Texture2D tex_TotalWatermelon;
	public static Texture2D tex_TotalString;
	public static Texture2D Englishtex_TotalString;
	public static Texture2D tex_TotalYellow;
	public static Texture2D tex_AniApple;
	public static Texture2D tex_AniStrawberry;
	public static Texture2D tex_AniWatermelon;
	public static Texture2D tex_AniFruit;
	public static Texture2D tex_AniGrass;
	public static Texture2D tex_AniGrass1;
	public static Texture2D tex_AniGrass2;
	public static Texture2D tex_AniGrass3;
	public static Texture2D tex_AniTime;
	public static Texture2D tex_RankingLeft;
	public static Texture2D tex_RankingStrawberry;
	public static Texture2D tex_RankingApple;
	public static Texture2D tex_RankingWatermelon;
	public static Texture2D tex_rankingPageBG;
	public static Texture2D tex_RankingRight;
	public static Texture2D tex_RankingDitiao1;
	public static Texture2D tex_RankingDitiao2;
	public static Texture2D tex_RankingProgressBG;
	public static Texture2D tex_RankingTuoDong1;
	public static Texture2D tex_RankingTuoDong2;
	public static Texture2D tex_RankingCircle;
	public static Texture2D tex_RankingCircleFinish;
	public static Texture2D tex_RankingEndCircle;
	public static Texture2D tex_RankingEndCircleFinish;
	public static Texture2D tex_RankingCurrentPhase;
	public static Texture2D tex_HorLine;
	public static Texture2D tex_VerLine;
	#endregion

	/// <summary>
	/// 清空GUIInitial填充的字典（静态数据在场景切换后依然保留，重新加载场景前清空）
	/// </summary>
	public static void Clear()
	{
		// Clearing removes the dictionaries' entries only; the textures they pointed to are not
		// destroyed here, and styles, counters and the component-name tables are left as they are.
		t2d_colorWindow.Clear();
		leveStringDic.Clear();
		EnglishLeveStringDic.Clear();
		totalStringDic.Clear();
		EnglishtotalStringDic.Clear();
		totalTexDic.Clear();
		rankingDic.Clear();
		EnglishrankingDic.Clear();
	}
}
