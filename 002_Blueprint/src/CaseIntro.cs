/*
 * Shows a case-introduction board as a draggable IMGUI window whose pages come from a JSON file
 * named after the case, in Chinese or English depending on the platform language. CaseStart loads
 * the file into the shared caseData, centres the window and lays out the first page. The arrow
 * buttons drawn in OnGUI call ChangeItem, which moves between an optional intro movie, the pages
 * whose position CaseIntroduction keeps, and an optional question run by CaseIntroQuestion. All
 * state is static, so SetActive must enable the board before CaseStart does anything, and Start
 * must have created computeText before any page is measured.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System.Text;
using System;
using DG.Tweening;
using Motion.MotionPlatform;

public partial class CaseIntro : MonoBehaviour
{
    public static float WidthValue = 550;  //提示框窗口宽度
    public static float HeightValue = 350;  //提示框窗口高度
    /// <summary>
    /// Master switch set by SetActive; while it is false, OnGUI draws nothing and CaseStart returns
    /// at once.
    /// </summary>
    private static bool isEnabled = false;
    /// <summary>
    /// True only while a loaded case is on show; CaseStart sets it after a successful load, and
    /// CaseEnd or SetActive clear it.
    /// </summary>
    private static bool introWindowOn = false;

    //提示框窗口参数
    private static Rect introRect = new Rect(50, 50, 550, 350);
    [HideInInspector]
    public GUISkin thisGUISkins;                                            //引用之前需要加载的窗口皮肤

    private static bool leftArrowOn = false;
    private static bool rightArrowOn = false;


    private static GUIText computeText;                                 //用于计算文字宽度的对象
    private static string subTitle = "我是子标题";
    /// <summary>
    /// The case currently being paged; only a successful parse in LoadFile replaces it, so a failed
    /// load keeps the previous case.
    /// </summary>
    private static CaseIntroduction caseData = new CaseIntroduction();

    /// <summary>
    /// Factor applied to the board's 1083 by 711 layout units; at 0.7 the window is about 758 by
    /// 498 pixels.
    /// </summary>
    private static float blackboardScale = 0.7f;
    private static int titleFontSize = 36;
    private static int contentFontSize = 20;
    private static float edgeDistance = 72;
    private static float rowSpacing = 34;

    /// <summary>
    /// Where the page text rows start; IntroWindow and the portrait drawn in OnGUI read its x, y
    /// and width, and it is handed by ref to StringFormat together with introRect.
    /// </summary>
    private static Rect _infoDisplayRect;
    /// <summary>
    /// Text rows of the current page, each drawn on its own row, rowSpacing apart, in IntroWindow.
    /// </summary>
    private static List<string> contentList = new List<string>();

    /// <summary>
    /// Pixel width of the current subtitle at titleFontSize, used to centre the subtitle label.
    /// </summary>
    private static float titleWidth = 0;
    [HideInInspector]
    public GUIStyle sty_close = new GUIStyle();
    [HideInInspector]
    public GUIStyle sty_right = new GUIStyle();
    [HideInInspector]
    public GUIStyle sty_left = new GUIStyle();
    /// <summary>
    /// Only the 70 by 120 size is fixed; OnGUI recomputes x and y every frame beside whichever
    /// window is showing.
    /// </summary>
    private Rect leftArrowRect = new Rect(0, 0, 70, 120);
    private Rect rightArrowRect = new Rect(0, 0, 70, 120);

    private TestVedioCamera st_TestVedioCamera;
    private CaseIntroQuestion st_CaseIntroQuestion;

    /// <summary>
    /// Loads the skin and the close and arrow textures before any OnGUI call; only a missing skin
    /// is logged, and a missing arrow texture leaves that style without a background.
    /// </summary>
    void Awake()
    {
        thisGUISkins = Resources.Load("_Sketch/GUISkin/CaseIntroduction") as GUISkin;
        if (thisGUISkins == null)
        {
            Debug.LogError("案例介绍的GUI Skin加载失败，路径为：" + Application.dataPath + "/Resources/_Sketch/GUISkin/CaseIntroduction.guiskin.");
        }
        sty_close.normal.background = Resources.Load("_Sketch/GUISkin/CaseIntroduction/close_normal") as Texture2D;
        sty_close.hover.background = Resources.Load("_Sketch/GUISkin/CaseIntroduction/close_hover") as Texture2D;
        sty_right.normal.background = Resources.Load("_Sketch/GUISkin/CaseIntroduction/right_normal") as Texture2D;
        sty_right.hover.background = Resources.Load("_Sketch/GUISkin/CaseIntroduction/right_hover") as Texture2D;
        sty_left.normal.background = Resources.Load("_Sketch/GUISkin/CaseIntroduction/left_normal") as Texture2D;
        sty_left.hover.background = Resources.Load("_Sketch/GUISkin/CaseIntroduction/left_hover") as Texture2D;
    }

    // Use this for initialization
    void Start()
    {
        // The hidden GUIText serves only for measuring: setting its font size and text and then
        // reading GetScreenRect gives a string's pixel width, as CaseStart and ChangeItem do for
        // subtitles.
        GameObject tempText = new GameObject("CaseIntroText");
        tempText.AddComponent<GUIText>();
        computeText = tempText.GetComponent<GUIText>();
        computeText.enabled = false;
        computeText.font = FuncPara.defaultFont;
        computeText.fontSize = contentFontSize;

        st_TestVedioCamera = gameObject.GetComponent<TestVedioCamera>();
        st_CaseIntroQuestion = gameObject.GetComponent<CaseIntroQuestion>();

        ParaSettings();
    }

    /// <summary>
    /// Ends with introRect at the origin, sized 1083 by 711 times 0.7, which is 758.1 by 497.7;
    /// CaseStart centres it later.
    /// </summary>
    private static void ParaSettings()
    {
        introRect = new Rect(50, 50, WidthValue, HeightValue);
        if (computeText != null)
        {
            computeText.text = "我";
        }

        introRect = new Rect(0, 0, 1083 * blackboardScale, 711 * blackboardScale);
    }

    /// <summary>
    /// Also hides the window and resets its size, so after every call a case has to be started
    /// again with CaseStart.
    /// </summary>
    public static void SetActive(bool is_active)
    {
        isEnabled = is_active;               //设置提示框是否启动
        ParaSettings();
        introWindowOn = false;
    }

    /// <summary>
    /// Returns a 182 by 203 rect (260 by 290 scaled) in the lower right of the board. Its x is
    /// introRect.x + 1020*0.7 - 100 = introRect.x + 614, and its y is 262.5 pixels (375*0.7) above
    /// the window's bottom edge.
    /// </summary>
    public static Rect getGitRect()
    {
        float width = 260f;
        float height = 290;
        return new Rect(introRect.x + 1020 * blackboardScale - 100, introRect.y + introRect.height - (height + 85) * blackboardScale, width * blackboardScale, height * blackboardScale);
    }

    /// <summary>
    /// True only while the board window itself is visible, meaning it is enabled and open with
    /// neither the movie nor the question shown in its place.
    /// </summary>
    public static bool GetCaseIntroShow()
    {
        if (isEnabled && introWindowOn && !TestVedioCamera._showMovie && !CaseIntroQuestion.showCaseIntroQuestion)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unlike GetCaseIntroShow, this stays true while the movie or the question is showing instead
    /// of the board.
    /// </summary>
    public static bool GetCaseIntroShow_Only()
    {
        if (isEnabled && introWindowOn)
        {
            return true;
        }
        return false;
    }

    void OnGUI()
    {
        if (isEnabled)
        {
            if (introWindowOn)
            {
                GUI.depth = 1;

                GUI.skin = thisGUISkins;
                GUI.skin.font = FuncPara.defaultFont;
                GUI.skin.window.fontSize = 20;

                // While a named movie plays, only the arrows are drawn. The board is also skipped
                // while the question is up, because the question window uses the same window ID
                // 520.
                if (TestVedioCamera._showMovie && TestVedioCamera._vedioString != string.Empty)
                {

                }
                else if (!CaseIntroQuestion.showCaseIntroQuestion)
                {
                    // The window hands introRect back each frame, so a drag persists. It is sent
                    // to the back, and the portrait texture is then drawn over it at depth 0,
                    // beside the text area and anchored 315 board units above the window's bottom.
                    introRect = GUI.Window(520, introRect, IntroWindow, string.Empty, Introduction._bgGUIStyle);
                    GUI.BringWindowToBack(520);
                    GUI.depth = 0;
                    GUI.DrawTexture(new Rect(introRect.x + _infoDisplayRect.x + 540, introRect.y + introRect.height - 315 * blackboardScale, 204 * blackboardScale, 345 * blackboardScale), Introduction._bgtex);
                }

                // Each arrow follows the window on screen. The left arrow sits 20 pixels left of
                // the question or the board, centred on it vertically. The right arrow sits 60
                // pixels right of the movie or 2 pixels right of the board.
                if (leftArrowOn)
                {
                    if (CaseIntroQuestion.showCaseIntroQuestion)
                    {
                        leftArrowRect.x = st_CaseIntroQuestion.GetCaseQuestionRect().x - leftArrowRect.width - 20;
                        leftArrowRect.y = st_CaseIntroQuestion.GetCaseQuestionRect().y + (st_CaseIntroQuestion.GetCaseQuestionRect().height / 2 - leftArrowRect.height / 2);
                        if (GUI.Button(leftArrowRect, string.Empty, sty_left))
                        {
                            ChangeItem(false);
                        }
                    }
                    else
                    {
                        leftArrowRect.x = introRect.x - leftArrowRect.width - 20;
                        leftArrowRect.y = introRect.y + (introRect.height / 2 - leftArrowRect.height / 2);
                        if (GUI.Button(leftArrowRect, string.Empty, sty_left))
                        {
                            ChangeItem(false);
                        }
                    }
                }
                if (rightArrowOn)
                {
                    if (TestVedioCamera._showMovie && TestVedioCamera._vedioString != string.Empty)
                    {
                        rightArrowRect.y = st_TestVedioCamera.GetMovieRect().y + (st_TestVedioCamera.GetMovieRect().height / 2 - rightArrowRect.height / 2);
                        rightArrowRect.x = st_TestVedioCamera.GetMovieRect().x + st_TestVedioCamera.GetMovieRect().width + 60;
                        if (GUI.Button(rightArrowRect, string.Empty, sty_right))
                        {
                            ChangeItem(true);
                        }
                    }
                    else
                    {
                        rightArrowRect.y = introRect.y + (introRect.height / 2 - rightArrowRect.height / 2);
                        rightArrowRect.x = introRect.x + introRect.width + 2;
                        if (GUI.Button(rightArrowRect, string.Empty, sty_right))
                        {
                            ChangeItem(true);
                        }
                    }
                }

                // Restoring the default skin keeps the board skin out of GUI drawing done later in
                // the frame.
                GUI.skin = null;
            }
        }
    }

    //开始介绍
    public static void CaseStart(string case_title)
    {
        // The file is looked up as case_title.json in the data path's
        // Resources/_Sketch/<projectName>/_案例说明 folder. If that folder is missing, a folder is
        // created under StreamingAssets instead and nothing is shown.
        if (isEnabled)
        {
            if (Directory.Exists(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/_案例说明/"))
            {
                if (LoadFile(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/_案例说明/" + case_title + ".json"))
                {
                    leftArrowOn = false;
                    rightArrowOn = false;
                    // The right arrow starts on when there is a second page, or when the only page
                    // is followed by a question; the left arrow starts off on the first page.
                    if (caseData.ContentList.Count > 1)
                    {
                        rightArrowOn = true;
                    }
                    else if (caseData.ContentList.Count == 1 && CaseIntroQuestion.HaveCaseQuestion())
                    {
                        rightArrowOn = true;
                    }

                    // Centring uses the size ParaSettings gave introRect. On a 1920 by 1080
                    // screen, x becomes (1920 - 758.1) / 2 = 580.95 and y becomes (1080 - 497.7) /
                    // 2 = 291.15.
                    introRect.x = RectCentre(introRect, "x"); //将提示框 定位在水平方向上的中间
                    introRect.y = RectCentre(introRect, "y"); //垂直屏幕的中心
                    if (caseData.ContentList.Count > 0)
                    {
                        if (!PlatformLanguage.IsEnglish)
                        {
                            subTitle = caseData.ContentList[0].SubTitle;
                            // The subtitle is measured at the title size first. The font size is
                            // then set back and the text cleared so the content is measured at
                            // contentFontSize; the wrap width passed on is 910*0.7 - 2*72 = 493
                            // pixels.
                            computeText.fontSize = titleFontSize;
                            computeText.text = subTitle;
                            titleWidth = computeText.GetScreenRect().width;

                            computeText.fontSize = contentFontSize;
                            computeText.text = string.Empty;
                            StringFormat(caseData.ContentList[0].Content, 910 * blackboardScale - 2 * edgeDistance, ref _infoDisplayRect, ref introRect);
                        }
                        else
                        {
                            subTitle = caseData.ContentList[0].EnglishSubTitle;
                            computeText.fontSize = titleFontSize;
                            computeText.text = subTitle;
                            titleWidth = computeText.GetScreenRect().width;

                            computeText.fontSize = contentFontSize;
                            computeText.text = string.Empty;
                            StringFormat(caseData.ContentList[0].EnglishContent, 910 * blackboardScale - 2 * edgeDistance, ref _infoDisplayRect, ref introRect);
                        }
                    }
                    else
                    {
                        // With an empty page list, the board opens with no subtitle and no text.
                        subTitle = string.Empty;
                        StringFormat(string.Empty, 910 * blackboardScale - 2 * edgeDistance, ref _infoDisplayRect, ref introRect);
                    }

                    introWindowOn = true;   //弹出案例介绍
                }
                else
                {
                    introWindowOn = false;
                }
            }
            else
            {
                Directory.CreateDirectory(Application.streamingAssetsPath + "/Sketch/_案例说明/");
                introWindowOn = false;
            }
        }
    }

    public void CaseEnd()
    {
        introWindowOn = false;
    }

    /// <summary>
    /// Returns true only when an existing file parsed. A missing file is replaced by an indented
    /// UTF-8 template holding one empty item, and false is returned, so that case stays hidden this
    /// time. A parse error is logged and returns false with caseData unchanged.
    /// </summary>
    public static bool LoadFile(string file_path)
    {
        if (!File.Exists(file_path))
        {
            CaseIntroduction file = new CaseIntroduction();
            file.AddItem(string.Empty, string.Empty, string.Empty, string.Empty);
            string temp_coll = JsonConvert.SerializeObject(file, Formatting.Indented);
            File.WriteAllText(file_path, temp_coll, Encoding.UTF8);
            return false;
        }
        else
        {
            string coll_partList = string.Empty;
            coll_partList = coll_partList + File.ReadAllText(file_path);
            try
            {
                CaseIntroduction loaded = JsonConvert.DeserializeObject<CaseIntroduction>(coll_partList);
                if (loaded == null)
                {
                    Debug.LogError(file_path + "，案例介绍文件加载失败！");
                    return false;
                }
                caseData = loaded;
            }
            catch (Exception e)
            {
                Debug.LogError(file_path + "，案例介绍文件加载失败！" + e.Message);
                return false;
            }
            // Index is private, so the JSON never sets it; Init puts every loaded case on page 0.
            caseData.Init();
        }
        return true;
    }

    /// <summary>
    /// The order of checks matters: movie transitions first, then the question, and only then
    /// ordinary paging. For a case with a movie, three pages and a question, Next from the movie
    /// closes it and shows page 0, Next on page 2 opens the question, and Back on page 0 replays
    /// the movie. Each of these returns early, so the page index does not move.
    /// </summary>
    private void ChangeItem(bool is_next)
    {
        if (TestVedioCamera._vedioString != string.Empty)
        {
            if (is_next && TestVedioCamera._showMovie)
            {
                gameObject.GetComponent<TestVedioCamera>().CloseMovie();
                leftArrowOn = true;
                return;
            }
            else if (!is_next && caseData.GetCurrentIndex() == 0 && !CaseIntroQuestion.showCaseIntroQuestion)
            {
                gameObject.GetComponent<TestVedioCamera>().StartMovie();
                leftArrowOn = false;
                return;
            }
        }
        if (CaseIntroQuestion.HaveCaseQuestion())
        {
            // Next on the last page opens the question instead of paging. Back while the question
            // is open only closes it, leaving the index on the last page, whose text is still laid
            // out.
            if (is_next && caseData.GetCurrentIndex() == caseData.ContentList.Count - 1)
            {
                st_CaseIntroQuestion.ShowCaseQuestion();
                leftArrowOn = true;
                rightArrowOn = false;
                return;
            }
            else if(!is_next && CaseIntroQuestion.showCaseIntroQuestion)
            {  
                st_CaseIntroQuestion.CloseCaseQuestion();
                rightArrowOn = true;
                if(caseData.ContentList.Count == 1)
                {
                    leftArrowOn = false;
                }
                return;
            }
        }

        // GetNextIndex and GetFormerIndex update both arrow flags through ref. A result of -1
        // means the index could not move, and the board is then blanked.
        int new_index = -1;
        if (is_next)
        {
            new_index = caseData.GetNextIndex(ref leftArrowOn, ref rightArrowOn);
        }
        else
        {
            new_index = caseData.GetFormerIndex(ref leftArrowOn, ref rightArrowOn);
        }

        if (new_index == -1)
        {
            subTitle = string.Empty;
            StringFormat(string.Empty, 910 * blackboardScale - 2 * edgeDistance, ref _infoDisplayRect, ref introRect);
        }
        else
        {
            // Same measuring sequence as in CaseStart: the subtitle width at the title size, then
            // the content laid out at the content size.
            if (!PlatformLanguage.IsEnglish)
            {
                subTitle = caseData.ContentList[new_index].SubTitle;
                computeText.fontSize = titleFontSize;
                computeText.text = subTitle;
                titleWidth = computeText.GetScreenRect().width;

                computeText.fontSize = contentFontSize;
                computeText.text = string.Empty;
                StringFormat(caseData.ContentList[new_index].Content, 910 * blackboardScale - 2 * edgeDistance, ref _infoDisplayRect, ref introRect);
            }
            else
            {
                subTitle = caseData.ContentList[new_index].EnglishSubTitle;
                computeText.fontSize = titleFontSize;
                computeText.text = subTitle;
                titleWidth = computeText.GetScreenRect().width;

                computeText.fontSize = contentFontSize;
                computeText.text = string.Empty;
                StringFormat(caseData.ContentList[new_index].EnglishContent, 910 * blackboardScale - 2 * edgeDistance, ref _infoDisplayRect, ref introRect);
            }

        }
    }

    /// <summary>
    /// The offsets move the subtitle 20 pixels down. They put the close button 990*0.7 + 35 = 728
    /// pixels from the window's left and 3.5 pixels down, 24.5 pixels square.
    /// </summary>
    void IntroWindow(int WindowID)
    {
        float pianyiY = 20;
        float pianyiX = -35;
        GUIStyle savedLabelStyle = new GUIStyle(GUI.skin.label);
        // GUIStyle is a reference type, so setting the font, size and colour here changes
        // FuncPara.defaultSkin.label itself.
        GUI.skin.label = FuncPara.defaultSkin.label;
        GUI.skin.label.font = FuncPara.defaultFont;
        GUI.skin.label.fontSize = titleFontSize;
        GUI.skin.label.normal.textColor = new Color(1, 1, 1, 1);
        // Centres the subtitle over the 910-unit text area that starts 80 units in: x = 56 + 318.5
        // - titleWidth/2. The label is twice titleWidth wide.
        GUI.Label(new Rect(80 * blackboardScale + 910 * blackboardScale / 2 - titleWidth / 2, 66 * blackboardScale + pianyiY, titleWidth * 2, titleFontSize + 20), subTitle);

        //关闭按钮
        if (GUI.Button(new Rect(990 * blackboardScale - pianyiX, 5 * blackboardScale, 35 * blackboardScale, 35 * blackboardScale), string.Empty, FuncPara.sty_BlackboardClose))
        {
            // Closing only hides the board; caseData and the arrow flags keep their values until
            // the next CaseStart.
            CaseEnd();
        }
        GUI.skin.label = FuncPara.defaultSkin.label;
        GUI.skin.label.font = FuncPara.defaultFont;
        GUI.skin.label.fontSize = contentFontSize;
        GUI.skin.label.normal.textColor = new Color(1, 1, 1, 1);

        // Row i is drawn at _infoDisplayRect.y + 34*i, so the fifth row (i = 4) lands 136 pixels
        // below the first.
        for (int i = 0; i < contentList.Count; i++)
        {
            if (!PlatformLanguage.IsEnglish)
            {
                GUI.Label(new Rect(_infoDisplayRect.x, _infoDisplayRect.y + rowSpacing * i, _infoDisplayRect.width * 2, rowSpacing), contentList[i]);
            }
            else
            {
                GUI.Label(new Rect(_infoDisplayRect.x, _infoDisplayRect.y + rowSpacing * i, _infoDisplayRect.width * 2, rowSpacing), contentList[i]);
            }
        }

        GUI.skin.label = savedLabelStyle;

        // Called last, so the close button takes its clicks before the whole window becomes a drag
        // handle.
        GUI.DragWindow();
    }

    #region 通用函数

    /// <summary>
    /// Any xy other than "x" or "y" yields 0. The width comes from MultiScreenManager, while the
    /// height comes from Screen.height.
    /// </summary>
    private static float RectCentre(Rect aimRect, string xy)
    {
        //计算物体在中间时的坐标
        if (xy == "x")
        {
            return (MultiScreenManager.GetScreenWidth() - aimRect.width) / 2;
        }
        else if (xy == "y")
        {
            return (Screen.height - aimRect.height) / 2;
        }
        return 0;
    }
    #endregion

    /// <summary>
    /// 清除掉生成的文字
    /// </summary>
    public void Clear()
    {
        // Destroys the measuring object made in Start; CaseStart and ChangeItem use computeText
        // and need it to exist.
        Destroy(computeText.gameObject);
    }
}

/// <summary>
/// The pages and current position of one case. Json.NET fills WindowTitle and ContentList, while
/// the private Index lives only in memory.
/// </summary>
public class CaseIntroduction
{
    public string WindowTitle { get; set; }
    public List<CaseStruct> ContentList = new List<CaseStruct>();

    private int Index;

    public CaseIntroduction()
    {
        // Default title, replaced when the JSON supplies one.
        WindowTitle = "案例标题";
    }

    public void Init()
    {
        Index = 0;
    }

    public int GetCurrentIndex()
    {
        return Index;
    }

    /// <summary>
    /// Moves forward one page when it can. With three pages, from Index 1 it moves to 2 and returns
    /// 2, with left on and right on only if a question follows. From Index 2 it returns -1 and only
    /// turns right off.
    /// </summary>
    public int GetNextIndex(ref bool left_on, ref bool right_on)
    {
        if (Index < ContentList.Count - 1)
        {
            Index++;
            if (Index < ContentList.Count - 1)
            {
                right_on = true;
            }
            else if(CaseIntroQuestion.HaveCaseQuestion())
            {
                right_on = true;
            }
            else
            {
                right_on = false;
            }
            if (Index > 0)
            {
                left_on = true;
            }
            else
            {
                left_on = false;
            }
            return Index;
        }
        right_on = false;
        return -1;
    }

    /// <summary>
    /// Moves back one page when it can. On reaching page 0, the left arrow stays on if a movie name
    /// is set, so Back can still reach the movie. From page 0 it returns -1 and turns left off.
    /// </summary>
    public int GetFormerIndex(ref bool left_on, ref bool right_on)
    {
        if (Index > 0)
        {
            Index--;
            if (Index > 0)
            {
                left_on = true;
            }
            else if (TestVedioCamera._vedioString != string.Empty)
            {
                left_on = true;
            }
            else
            {
                left_on = false;
            }
            if (Index < ContentList.Count - 1)
            {
                right_on = true;
            }
            else
            {
                right_on = false;
            }
            return Index;
        }
        left_on = false;
        return -1;
    }

    public void AddItem(string sub_title, string content, string eng_sub_title, string eng_content)
    {
        CaseStruct tempStr = new CaseStruct(sub_title, content, eng_sub_title, eng_content);
        ContentList.Add(tempStr);
    }
}

/// <summary>
/// One page: the Chinese and English subtitle and body, stored as public fields that Json.NET reads
/// and writes by name.
/// </summary>
public struct CaseStruct
{
    public string SubTitle;
    public string Content;
    public string EnglishSubTitle;
    public string EnglishContent;

    public CaseStruct(string sub_title, string content,string eng_sub_title,string eng_content)
    {
        SubTitle = sub_title;
        Content = content;
        EnglishSubTitle = eng_sub_title;
        EnglishContent = eng_content;
    }
}
