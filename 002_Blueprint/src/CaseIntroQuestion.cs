/*
 * Reads one multiple-choice question per case from a spreadsheet sheet into a static dictionary
 * keyed by case title, and shows it as a draggable window that CaseIntro opens after its last
 * page. CaseStart records the current case title and whether an answer is still required. The
 * confirm button sets CaseQuestionConfirm only when the chosen option's text equals the stored
 * answer. GetConfirmCaseIntroQuestion is the gate that callers poll: until the flag is set, each
 * call restarts the movie, the question state and the board for the exam case.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Blueprint.Data;
using Motion.MotionPlatform;

public class CaseIntroQuestion : MonoBehaviour {

    private static float blackboardScale = 0.7f;
    private static int titleFontSize = 36;
    private static int contentFontSize = 20;

    private Rect introRect;

    /// <summary>
    /// CaseIntro reads this every frame to hide its own window and to place the left arrow beside
    /// this one.
    /// </summary>
    public static bool showCaseIntroQuestion;

    private static string currentCaseTitle;

    /// <summary>
    /// Index of the highlighted option, or -1 while none has been picked since CaseStart.
    /// </summary>
    private int selectItem;

    private static Dictionary<string, CaseIntroQuestionUnit> caseIntroQuestionDic = new Dictionary<string, CaseIntroQuestionUnit>();

    /// <summary>
    /// Stays true once the correct option is confirmed, and is set true at once for a case that has
    /// no question.
    /// </summary>
    public static bool CaseQuestionConfirm = false;

    // Use this for initialization
    void Start () {
        introRect = new Rect(0, 0, 1083 * blackboardScale, 711 * blackboardScale);

        Initial();
	}

    /// <summary>
    /// Each row becomes one entry: column 0 is the case title key, column 2 the question, columns 3
    /// to 6 the four options and column 7 the correct option's text. A repeated title makes
    /// Dictionary.Add throw. With no file or no sheet, the dictionary stays empty and no case has a
    /// question.
    /// </summary>
    void Initial()
    {
        string path = Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/_案例说明/案例说明问题.xls";
        caseIntroQuestionDic.Clear();
        if (File.Exists(path))
        {
            NewExcelOperator nope = new NewExcelOperator();
            BlueTable table = nope.ExcelReader(path, "案例说明问题");
            if (table != null)
            {
                for (int i = 0; i < table.RowCount; i++)
                {
                    CaseIntroQuestionUnit cqu = new CaseIntroQuestionUnit();
                    cqu.description = table[i][2].ToString();
                    cqu.itemList = new List<string>();
                    cqu.itemList.Add(table[i][3].ToString());
                    cqu.itemList.Add(table[i][4].ToString());
                    cqu.itemList.Add(table[i][5].ToString());
                    cqu.itemList.Add(table[i][6].ToString());
                    cqu.currentItem = table[i][7].ToString();
                    caseIntroQuestionDic.Add(table[i][0].ToString(), cqu);
                }
            }
        }
    }

    void OnGUI()
    {
        if (showCaseIntroQuestion)
        {
            introRect = GUI.Window(520, introRect, IntroWindow, string.Empty, FuncPara.sty_BlackboardWindow);
        }
    }

    void IntroWindow(int WindowID)
    {
        float pianyiX = 18;
        GUIStyle savedLabelStyle = new GUIStyle(GUI.skin.label);
        GUI.skin.label = FuncPara.defaultSkin.label;
        GUI.skin.label.font = FuncPara.defaultFont;
        GUI.skin.label.fontSize = titleFontSize;
        GUI.skin.label.normal.textColor = new Color(1, 1, 1, 1);

        //关闭按钮
        if (GUI.Button(new Rect(990 * blackboardScale - pianyiX, 63 * blackboardScale, 25 * blackboardScale, 25 * blackboardScale), string.Empty, FuncPara.sty_BlackboardClose))
        {
            CloseCaseQuestion();
            gameObject.GetComponent<CaseIntro>().CaseEnd();
        }
        GUI.skin.label = FuncPara.defaultSkin.label;
        GUI.skin.label.font = FuncPara.defaultFont;
        GUI.skin.label.fontSize = contentFontSize;
        GUI.skin.label.normal.textColor = new Color(1, 1, 1, 1);

        // Every lookup here uses currentCaseTitle, so the window may only be shown for a case that
        // CaseStart found in the dictionary.
        GUI.Label(new Rect(100,80, 990 * blackboardScale - 150,136), caseIntroQuestionDic[currentCaseTitle].description);

        for(int i = 0;i < caseIntroQuestionDic[currentCaseTitle].itemList.Count;i++)
        {
            //是否选中的按钮颜色
            if (i == selectItem)
            {
                GUI.backgroundColor = Color.yellow;
            }
            else
            {
                GUI.backgroundColor = Color.gray;
            }
            // Options stack 40 pixels apart from y = 200, so with four options the confirm button
            // lands at 200 + 160 = 360.
            if(GUI.Button(new Rect(130, 200 + 40 * i, 990 * blackboardScale - 200, 34), caseIntroQuestionDic[currentCaseTitle].itemList[i]))
            {
                selectItem = i;
            }
        }
        GUI.backgroundColor = Color.gray;
        if(GUI.Button(new Rect(480, 200 + 40 * caseIntroQuestionDic[currentCaseTitle].itemList.Count, 990 * blackboardScale - 200 - 350, 34), "确定"))
        {
            ConfirmCaseIntroQuestion();
        }

        GUI.skin.label = savedLabelStyle;

        GUI.DragWindow();
    }

    //考试说明的问题是否需要回答  true表示不需要回答问题
    public bool GetConfirmCaseIntroQuestion()
    {
        // Returns true when no answer is needed. Otherwise it restarts the attempt: the movie
        // named taskName + "~C1" plays if one exists, and the question state is reset before
        // CaseIntro.CaseStart, which calls HaveCaseQuestion and so needs currentCaseTitle already
        // set.
        if(CaseQuestionConfirm)
        {
            return true;
        }
        //视频
        gameObject.GetComponent<TestVedioCamera>().SetVedioName(MotionPlatformData.taskName + "~C1");
        if (TestVedioCamera._vedioString != string.Empty)
        {
            //播放视频
            gameObject.GetComponent<TestVedioCamera>().StartMovie();
        }
        //窗口
        gameObject.GetComponent<CaseIntroQuestion>().CaseStart(FuncPara.examTitle);
        CaseIntro.SetActive(true);
        CaseIntro.CaseStart(FuncPara.examTitle);

        return false;
    }

    private void ConfirmCaseIntroQuestion()
    {
        // A wrong or missing choice still closes both windows and leaves the flag false, so the
        // next GetConfirmCaseIntroQuestion call starts over.
        if(selectItem >=0 && caseIntroQuestionDic[currentCaseTitle].itemList[selectItem] == caseIntroQuestionDic[currentCaseTitle].currentItem)
        {
            CaseQuestionConfirm = true;
        }
        //关闭窗口
        CloseCaseQuestion();
        gameObject.GetComponent<CaseIntro>().CaseEnd();
    }

    public void CaseStart(string case_title)
    {
        currentCaseTitle = case_title;
        selectItem = -1;
        if(!HaveCaseQuestion())
        {
            //当案例没有案例问题时默认已经回答了问题
            CaseQuestionConfirm = true;
        }
        else
        {
            CaseQuestionConfirm = false;
        }
    }

    public static bool HaveCaseQuestion()
    {
        // Requires CaseStart to have set currentCaseTitle first.
        return caseIntroQuestionDic.ContainsKey(currentCaseTitle);
    }

    public void ShowCaseQuestion()
    {
        // Centres the fixed 758.1 by 497.7 window each time it is shown, discarding any earlier
        // drag.
        introRect.x = RectCentre(introRect, "x"); //将提示框 定位在水平方向上的中间
        introRect.y = RectCentre(introRect, "y"); //垂直屏幕的中心

        showCaseIntroQuestion = true;
    }

    public void CloseCaseQuestion()
    {
        showCaseIntroQuestion = false;
    }

    public Rect GetCaseQuestionRect()
    {
        return introRect;
    }

    private static float RectCentre(Rect aimRect, string xy)
    {
        //计算物体在中间时的坐标
        if (xy == "x")
        {
            return (MultiScreenManager.GetScreenWidth() - aimRect.width)/2;
        }
        else if (xy == "y")
        {
            return (Screen.height - aimRect.height)/2;
        }
        return 0;
    }
}

public class CaseIntroQuestionUnit
{
    public string description;

    public List<string> itemList = new List<string>();

    public string currentItem;
}
