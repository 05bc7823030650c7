/*
 * Shows a draggable, centred settings window that holds pending choices in dicSystemConfiguration
 * and a colour index. Those choices reach the camera, materials, language, prompts, screen and
 * video only when Confirm runs. Start loads every texture and the row and colour tables, then
 * Initial records the current state as the defaults that Restore returns to. OnGUI draws the
 * window while the static show flag is set. DrawWindow handles the yes/no rows and the buttons,
 * while Update hit-tests the opened colour list in screen coordinates.
 */
using UnityEngine;
using System.Collections.Generic;
public class MySystemConfiguration : MonoBehaviour
{
    //是否显示窗体
    public static bool show;
    //motion管理器
    private MotionManager st_motionManager;
    //窗体rect
    private Rect systemConfigurationRect;
    //U型框texture2d
    private Texture2D kuangTex2D;
    //选中点texture2d
    private Texture2D selectTex2D;
    //没选中圈texture2d
    private Texture2D noselectTex2D;
    //内容之间的空隙
    private float ContentSpace = 45;
    //关闭按钮样式
    private GUIStyle closeButtonGUIStyle = new GUIStyle();
    //背景样式
    private GUIStyle backgroundGUIStyle = new GUIStyle();
    //确认按钮样式
    private GUIStyle confirmButtonGUIStyle = new GUIStyle();
    //取消按钮样式
    private GUIStyle cancelButtonGUIStyle = new GUIStyle();
    //还原样式
    private GUIStyle restoreGUIStyle = new GUIStyle();
    /// <summary>
    /// These four are used in place of the background, restore, confirm and cancel styles above
    /// when PlatformLanguage.IsEnglish is true.
    /// </summary>
    private GUIStyle EnglishbackgroundGUIStyle = new GUIStyle();
    private GUIStyle EnglishconfirmButtonGUIStyle = new GUIStyle();
    private GUIStyle EnglishcancelButtonGUIStyle = new GUIStyle();
    private GUIStyle EnglishrestoreGUIStyle = new GUIStyle();
    //选择样式
    private GUIStyle selectGUIStyle = new GUIStyle();
    //没选择样式
    private GUIStyle noselectGUIStyle = new GUIStyle();
    //系统设置List
    private List<string> systemList = new List<string>();
    //系统设置Dictionary
    private Dictionary<string, bool> dicSystemConfiguration = new Dictionary<string, bool>();
    //系统背景色
    private Dictionary<string, Texture2D> dicBGColor = new Dictionary<string, Texture2D>();
    //背景色改变按钮样式
    private GUIStyle bgChangeKuangGUIStyle = new GUIStyle();
    //背景色用于改变按钮鼠标经过样式
    private GUIStyle bgChangeKuangGUIStyle2 = new GUIStyle();
    //背景色用于改变texture2d
    private Texture2D bgChangeTex2D;
    //当前颜色索引
    private int currentBGTex2DIndex;
    //被选择的背景色
    private int selectBGTex2DIndex;
    //被选择的颜色texture2d
    private Texture2D selectBGTex2D;
    //勾的texture2d
    private Texture2D gouTex2d;
    //是否背景色改变
    private bool bgChange;
    //默认背景色
    private int defaultSelectBGIndex;
    //默认系统设置Dictionary
    private Dictionary<string, bool> defaultDicSystemConfiguration = new Dictionary<string, bool>();
    /// <summary>
    /// Hold the last confirmed text-prompt and voice-prompt switches, and only Confirm writes them.
    /// </summary>
    public static bool TipsWindowEnable = true;
    public static bool TipsVoiceEnable = true;
    /// <summary>
    /// Maps each Chinese row name and colour key to the English text shown in English mode; every
    /// key of systemList and dicBGColor needs an entry, or the English lookup throws.
    /// </summary>
    private Dictionary<string, string> txtDic = new Dictionary<string, string>();
    /// <summary>
    /// Start
    /// </summary>
    void Start()
    {
        // MotionManager must sit on the same GameObject, because Confirm reaches the material
        // switcher through it.
        st_motionManager = this.gameObject.GetComponent<MotionManager>();
        systemConfigurationRect = new Rect(0, 0, 504, 454);
        // Centres the window once, from the screen size at start; e.g. on a 1920x1080 screen it
        // lands at (708, 313).
        systemConfigurationRect.x = (Screen.width - systemConfigurationRect.width) / 2;
        systemConfigurationRect.y = (Screen.height - systemConfigurationRect.height) / 2;
        closeButtonGUIStyle.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/关闭按钮");
        backgroundGUIStyle.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/背景框");
        closeButtonGUIStyle.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/关闭按钮鼠标经过");
        confirmButtonGUIStyle.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/确认按钮");
        confirmButtonGUIStyle.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/确认按钮鼠标经过");
        cancelButtonGUIStyle.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/取消按钮");
        cancelButtonGUIStyle.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/取消按钮鼠标经过");
        restoreGUIStyle.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/还原默认");
        restoreGUIStyle.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/还原默认鼠标经过");
        EnglishbackgroundGUIStyle.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/BG");
        EnglishconfirmButtonGUIStyle.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/OK1");
        EnglishconfirmButtonGUIStyle.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/OK");
        EnglishcancelButtonGUIStyle.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/Cancel1");
        EnglishcancelButtonGUIStyle.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/Cancel");
        EnglishrestoreGUIStyle.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/Reset1");
        EnglishrestoreGUIStyle.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/Reset");
        kuangTex2D = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/框线");
        selectTex2D = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/选中点");
        noselectTex2D = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/选择圈");
        selectGUIStyle.normal.background = selectTex2D;
        noselectGUIStyle.normal.background = noselectTex2D;
        // Row order sets screen position: row i is drawn at y = 50 + 45i, and row 0 (背景色) is the
        // colour picker rather than a yes/no pair.
        systemList.Add("背景色");
        systemList.Add("材质切换");
        systemList.Add("部件提示");
        systemList.Add("语言切换");
        systemList.Add("服务器");
        systemList.Add("文字提示");
        systemList.Add("声音开关");
        systemList.Add("是否全屏");
        systemList.Add("视频");
        // The colours are addressed by position through a list of these keys, so entry i here must
        // match CameraObserver.BGColorList[i] as used in Confirm.
        dicBGColor.Add("土黄色", (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/色块2"));
        dicBGColor.Add("淡红色", (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/色块3"));
        dicBGColor.Add("肉色", (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/色块4"));
        dicBGColor.Add("浅红色", (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/色块5"));
        dicBGColor.Add("浅黄绿色", (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/色块6"));
        dicBGColor.Add("青色", (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/色块1"));
        dicBGColor.Add("深青色", (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/色块7"));
        dicBGColor.Add("浅青色", (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/色块8"));
        dicBGColor.Add("淡蓝色", (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/色块9"));
        dicBGColor.Add("浅青绿色", (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/色块10"));
        bgChangeKuangGUIStyle.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/颜色外框");
        bgChangeKuangGUIStyle2.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/颜色外框鼠标经过");
        bgChangeTex2D = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/颜色选择背景框");
        // -1 means no colour row is hovered, so no highlight bar is drawn.
        selectBGTex2DIndex = -1;
        selectBGTex2D = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/选颜色");
        gouTex2d = (Texture2D)Resources.Load("_Sketch/Texture/SystemConfiguration/当前颜色选中勾");
        txtDic.Add("背景色", "BGColor");
        txtDic.Add("材质切换", "Materials");
        txtDic.Add("部件提示", "ComponentHint");
        txtDic.Add("语言切换", "Language");
        txtDic.Add("服务器", "Server");
        txtDic.Add("文字提示", "TextHint");
        txtDic.Add("声音开关", "Voice");
        txtDic.Add("是否全屏", "FullScreen");
        txtDic.Add("视频", "Vedio");
        txtDic.Add("土黄色", "Color");
        txtDic.Add("淡红色", "Color");
        txtDic.Add("肉色", "Color");
        txtDic.Add("浅红色", "Color");
        txtDic.Add("浅黄绿色", "Color");
        txtDic.Add("青色", "Color");
        txtDic.Add("深青色", "Color");
        txtDic.Add("浅青色", "Color");
        txtDic.Add("淡蓝色", "Color");
        txtDic.Add("浅青绿色", "Color");
        // Initial must run after the tables are filled, and it reads the current material,
        // language and full-screen state; the language is the one Confirm kept in PlayerPrefs.
        PlatformLanguage.SetPlatformLanguageFromPC();
        Initial();
    }
    /// <summary>
    /// 激活窗体
    /// </summary>
    /// <param name="bo">Boolean 是否激活</param>
    public static void SetActive(bool bo)
    {
        // Only flips the flag; pending choices are neither applied nor discarded.
        show = bo;
    }
    /// <summary>
    /// OnGUI
    /// </summary>
    void OnGUI()
    {
        // Uses the fixed window id 43, and the returned rect is stored back so a drag keeps the
        // new position on the next frame.
        if (show)
		{
			if (!PlatformLanguage.IsEnglish) {
				systemConfigurationRect = GUI.Window (43, systemConfigurationRect, DrawWindow, "", backgroundGUIStyle);
			} else {
				systemConfigurationRect = GUI.Window (43, systemConfigurationRect, DrawWindow, "", EnglishbackgroundGUIStyle);
			}
        }
    }
    /// <summary>
    /// 绘制窗体
    /// </summary>
    /// <param name="id">Int 框体的id</param>
    void DrawWindow(int id)
    {
        // Changes the label colour of the shared skin while this window is drawn; the saved style
        // is put back at the end, so labels drawn elsewhere keep their look.
        GUIStyle savedLabelStyle = new GUIStyle(GUI.skin.label);
        GUI.skin.label.normal.textColor = Color.white;
        // Closing hides the window without calling Confirm, as Cancel does, so edits stay pending
        // in dicSystemConfiguration and reappear when the window is reopened.
        if (GUI.Button(new Rect(470, 13, 16, 16), "", closeButtonGUIStyle))
        {
            SetActive(false);
        }
        for (int i = 0; i < systemList.Count; i++)
        {
            // Draws the frame and title for every row, the colour row included; e.g. row 2 gets
            // its frame at y = 140 and its title at y = 132.
            GUI.Label(new Rect(20, (50 + ContentSpace * i), 376, 36), kuangTex2D);
            GUI.skin.label.fontSize = 14;
			if (!PlatformLanguage.IsEnglish) {
				GUI.Label (new Rect (20, (42 + ContentSpace * i), 200, 50), systemList [i]);
			} else {
				GUI.Label (new Rect (20, (42 + ContentSpace * i), 200, 50), txtDic[systemList [i]]);
			}
            GUI.skin.label.fontSize = 14;
        }
        // Starts at 1 because the colour row has no yes/no pair, and dicSystemConfiguration has no
        // 背景色 key, so the lookups below would throw for it.
        for (int i = 1; i < systemList.Count; i++)
        {
            // Both circles are plain buttons that act as a radio pair: the left one at x = 130
            // sets the row true, and the right one at x = 300 sets it false.
            if (GUI.Button(new Rect(130, (62 + ContentSpace * i), 12, 12), "", noselectGUIStyle))
            {
                dicSystemConfiguration[systemList[i]] = true;
            }
            // For the video row, true means picture-in-picture and false means full-screen video,
            // so those labels replace Yes and No.
            if (systemList[i] != "视频")
            {
                GUI.Label(new Rect(150, (60 + ContentSpace * i), 100, 30), "Yes");
            }
            else
            {
				if (!PlatformLanguage.IsEnglish) {
					GUI.Label (new Rect (150, (60 + ContentSpace * i), 100, 30), "画中画显示");
				} else {
					GUI.Label (new Rect (150, (60 + ContentSpace * i), 100, 30), "Window");
				}
            }
            if (GUI.Button(new Rect(300, (62 + ContentSpace * i), 12, 12), "", noselectGUIStyle))
            {
                dicSystemConfiguration[systemList[i]] = false;
                // Turning text prompts off forces voice on, and the reverse, so at least one
                // prompt channel stays enabled; e.g. with voice already off, choosing No for text
                // sets voice back to true.
                if (systemList[i] == "文字提示")
                {
                    if (!dicSystemConfiguration["声音开关"])
                    {
                        dicSystemConfiguration["声音开关"] = true;
                    }
                }
                else if (systemList[i] == "声音开关")
                {
                    if (!dicSystemConfiguration["文字提示"])
                    {
                        dicSystemConfiguration["文字提示"] = true;
                    }
                }
            }
            if (systemList[i] != "视频")
            {
                GUI.Label(new Rect(320, (60 + ContentSpace * i), 100, 30), "No");
            }
            else
            {
				if (!PlatformLanguage.IsEnglish) {
					GUI.Label (new Rect (320, (60 + ContentSpace * i), 100, 30), "全屏");
				} else {
					GUI.Label (new Rect (320, (60 + ContentSpace * i), 100, 30), "FullScreen");
				}
            }
            // The filled dot is drawn over whichever circle matches the current value, so it
            // reflects this frame's clicks above.
            if (dicSystemConfiguration[systemList[i]])
			{
                GUI.DrawTexture(new Rect(130, (62 + ContentSpace * i), 12, 12), selectTex2D);
            }
            else
            {
                GUI.DrawTexture(new Rect(300, (62 + ContentSpace * i), 12, 12), selectTex2D);
            }
        }
        GUI.Label(new Rect(100, 58, 100, 30), "颜色（Color）:");
        // Rebuilt each frame; currentBGTex2DIndex and the list rows index into this key list.
        List<string> list = new List<string>(dicBGColor.Keys);
        // Shows the swatch and name of the current colour beside the row title.
        GUI.Label(new Rect(205, 60.5f, 19, 14), dicBGColor[list[currentBGTex2DIndex]]);
        GUI.skin.label.fontSize = 12;
        if (!PlatformLanguage.IsEnglish)
        {
            GUI.Label(new Rect(225, 61, 100, 30), list[currentBGTex2DIndex]);
        }
        else
        {
            GUI.Label(new Rect(225, 61, 100, 30), txtDic[list[currentBGTex2DIndex]]);
        }
        GUI.skin.label.fontSize = 14;
        // Clicking the closed box opens the list; once the list is open, a larger box in the same
        // place closes it again without changing the colour.
        if (!bgChange)
        {
            if (GUI.Button(new Rect(200, 58, 154, 20), "", bgChangeKuangGUIStyle))
            {
                bgChange = true;
            }
        }
        else
        {
            if (GUI.Button(new Rect(196, 52, 166, 33), "", bgChangeKuangGUIStyle2))
            {
                bgChange = false;
            }
            // Ten rows spaced 30 apart from y = 100 fit in this 315-high panel, which starts at y
            // = 80; the last row sits at y = 370.
            GUI.DrawTexture(new Rect(200, 80, 153, 315), bgChangeTex2D);
            if (selectBGTex2DIndex >= 0)
            {
                // The hover highlight sits 4 above its row, so it covers the 96 + 30i band that
                // Update tests.
                GUI.Label(new Rect(200, 96 + selectBGTex2DIndex * 30, 153, 22), selectBGTex2D);
            }
            // The tick marks the current colour, not the hovered one.
            GUI.Label(new Rect(205, 100 + currentBGTex2DIndex * 30, 16, 16), gouTex2d);
            // These rows are only drawn; clicks on them are caught in Update, not by GUI buttons.
            for (int i = 0; i < dicBGColor.Count; i++)
            {
                GUI.Label(new Rect(224, 100 + i * 30, 19, 14), dicBGColor[list[i]]);
                if (!PlatformLanguage.IsEnglish)
                {
                    GUI.Label(new Rect(244, 100 + i * 30, 100, 30), list[i]);
                }
                else
                {
                    GUI.Label(new Rect(244, 100 + i * 30, 100, 30), txtDic[list[i]]);
                }
            }
        }
		if (!PlatformLanguage.IsEnglish) {
			// Restore applies the defaults at once but keeps the window open.
			if (GUI.Button (new Rect (420, 50, 75, 23), "", restoreGUIStyle)) {
				Restore ();
			}
			// Confirm applies the pending values before the window hides, whereas Cancel below
			// only hides it.
			if (GUI.Button (new Rect (420, 100, 75, 23), "", confirmButtonGUIStyle)) {
				Confirm ();
				SetActive (false);
			}
			if (GUI.Button (new Rect (420, 150, 75, 23), "", cancelButtonGUIStyle)) {
				SetActive (false);
			}
		} else {
			if (GUI.Button (new Rect (420, 50, 75, 23), "", EnglishrestoreGUIStyle)) {
				Restore ();
			}
			if (GUI.Button (new Rect (420, 100, 75, 23), "", EnglishconfirmButtonGUIStyle)) {
				Confirm ();
				SetActive (false);
			}
			if (GUI.Button (new Rect (420, 150, 75, 23), "", EnglishcancelButtonGUIStyle)) {
				SetActive (false);
			}	
		}
        GUI.skin.label = savedLabelStyle;
        // Called after all controls so the buttons take their clicks first; the rest of the window
        // then acts as a drag handle.
        GUI.DragWindow();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    private void Initial()
    {
        // The default colour is index 5, the sixth key of the colour table.
        selectBGTex2DIndex = -1;
        currentBGTex2DIndex = 5;
        // The material row stores the inverse of ConfigrationControl.IsRealMat.
        dicSystemConfiguration.Add("材质切换", !ConfigrationControl.IsRealMat);
        dicSystemConfiguration.Add("部件提示", true);
        dicSystemConfiguration.Add("语言切换", PlatformLanguage.IsEnglish);
        dicSystemConfiguration.Add("服务器", false);
        dicSystemConfiguration.Add("文字提示", true);
        dicSystemConfiguration.Add("声音开关", true);
        dicSystemConfiguration.Add("是否全屏", Screen.fullScreen);
        dicSystemConfiguration.Add("视频", true);
        // The defaults are a snapshot of the state at start rather than fixed values, so Restore
        // returns to how the program began; e.g. it restores full screen if the program launched
        // in full screen.
        defaultSelectBGIndex = currentBGTex2DIndex;
        defaultDicSystemConfiguration.Add("材质切换", dicSystemConfiguration["材质切换"]);
        defaultDicSystemConfiguration.Add("部件提示", dicSystemConfiguration["部件提示"]);
        defaultDicSystemConfiguration.Add("语言切换", dicSystemConfiguration["语言切换"]);
        defaultDicSystemConfiguration.Add("服务器", dicSystemConfiguration["服务器"]);
        defaultDicSystemConfiguration.Add("文字提示", dicSystemConfiguration["文字提示"]);
        defaultDicSystemConfiguration.Add("声音开关", dicSystemConfiguration["声音开关"]);
        defaultDicSystemConfiguration.Add("是否全屏", dicSystemConfiguration["是否全屏"]);
        defaultDicSystemConfiguration.Add("视频", dicSystemConfiguration["视频"]);
    }
    /// <summary>
    /// 还原默认
    /// </summary>
    private void Restore()
    {
        // Copies every default back, the colour included, then calls Confirm so the restored state
        // takes effect immediately.
        currentBGTex2DIndex = defaultSelectBGIndex;
        dicSystemConfiguration["材质切换"] = defaultDicSystemConfiguration["材质切换"];
        dicSystemConfiguration["部件提示"] = defaultDicSystemConfiguration["部件提示"];
        dicSystemConfiguration["语言切换"] = defaultDicSystemConfiguration["语言切换"];
        dicSystemConfiguration["服务器"] = defaultDicSystemConfiguration["服务器"];
        dicSystemConfiguration["文字提示"] = defaultDicSystemConfiguration["文字提示"];
        dicSystemConfiguration["声音开关"] = defaultDicSystemConfiguration["声音开关"];
        dicSystemConfiguration["是否全屏"] = defaultDicSystemConfiguration["是否全屏"];
        dicSystemConfiguration["视频"] = defaultDicSystemConfiguration["视频"];
        Confirm();
    }
    /// <summary>
    /// 确认设置
    /// </summary>
    private void Confirm()
    {
        // The colour index is used against CameraObserver.BGColorList, so that list needs at least
        // as many entries as dicBGColor.
        CameraObserver.SetBGColor(CameraObserver.BGColorList[currentBGTex2DIndex]);
        // The material row holds the inverse of the real-material flag. ChangeRealColor is called
        // only when the row's value equals RealColorMats.isReal, and nothing is called when they
        // differ.
        if (dicSystemConfiguration["材质切换"] == RealColorMats.isReal)
        {
            st_motionManager.st_FuncManager.st_RealColorMats.ChangeRealColor();
        }
        FuncPara.componentTips = dicSystemConfiguration["部件提示"];
		FuncPara.isEnglish = dicSystemConfiguration["语言切换"];
		PlatformLanguage.SetPlatformLanguage(dicSystemConfiguration["语言切换"]);
		// Stores "true" or "false" in PlayerPrefs under PlatformLanguage. The value is read back
		// from PlatformLanguage.IsEnglish after the set, and lowercased from the bool's text.
		PlayerPrefs.SetString("PlatformLanguage",PlatformLanguage.IsEnglish.ToString().ToLower());
        TipsWindowEnable = dicSystemConfiguration["文字提示"];
        TipsVoiceEnable = dicSystemConfiguration["声音开关"];
        // Applies the row value every time Confirm runs, even if it is unchanged.
        Screen.fullScreen = dicSystemConfiguration["是否全屏"];
        TestVedioCamera._isVedioMinmap = dicSystemConfiguration["视频"];
    }
    void Update()
    {
        if (show)
        {
            // The open colour list is hit-tested here in screen space because its rows are drawn
            // as labels. Each row rect is the window position plus 200 across and 96 + 30i down,
            // and is 154 by 30.
            if (bgChange)
            {
                for (int i = 0; i < dicBGColor.Count; i++)
                {
                    Rect rect = new Rect(systemConfigurationRect.x + 200, systemConfigurationRect.y + 50 + 46 + i * 30, 154, 30);
                    // Input.mousePosition counts y from the bottom while GUI counts from the top,
                    // so y is flipped; e.g. on a 1080-high screen, a mouse y of 800 becomes 280.
                    Vector2 mousePoint = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                    if (rect.Contains(mousePoint))
                    {
                        // Stops at the first matching row; if no row matches, the last hovered
                        // index stays.
                        selectBGTex2DIndex = i;
                        break;
                    }
                }
                // A click on a row makes it current and closes the list; a click outside every row
                // leaves the list open and the colour unchanged.
                if (Input.GetMouseButtonDown(0))
                {
                    for (int i = 0; i < dicBGColor.Count; i++)
                    {
                        Rect rect = new Rect(systemConfigurationRect.x + 200, systemConfigurationRect.y + 50 + 46 + i * 30, 154, 30);
                        Vector2 mousePoint = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                        if (rect.Contains(mousePoint))
                        {
                            currentBGTex2DIndex = i;
                            bgChange = false;
                            break;
                        }

                    }
                }
            }
            else
            {
                // Clearing the hover index while the list is closed means no highlight shows when
                // it next opens, until the mouse is over a row.
                selectBGTex2DIndex = -1;
            }
        }
    }
}
