/*
 * Drives the simulator's screen flow from one MonoBehaviour. Awake looks up every panel and widget
 * by hierarchy path into string-keyed dictionaries and loads the sprites, and Start picks the
 * login or the main panel. Each UI button passes its GameObject to ButtonClick, which matches on
 * the object's name and forwards mode, case and playback commands to ButtonFunction.
 * ButtonFunction then calls the FunctionManager on FuncPara.Main_GameObject and the Skecth_Robot
 * component added in Start. Phase and exam rows are cloned from hidden templates, kept in their
 * own dictionaries and paged five and nine at a time. Update polls static state in FuncPara,
 * Motion_Data and FunctionManager every frame to refresh the exam readouts and icons, and to
 * rebuild the case view after the scene reloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Blueprint.framework.impl;
using DG.Tweening;
using Motion.MotionPlatform;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SketchUIManager : MonoBehaviour
{
    /// <summary>
    /// Full-screen panels keyed by name. OpenPanel shows one of these at a time and ClosePanel
    /// hides them all. Only the four keys added in Awake exist.
    /// </summary>
    private Dictionary<string, GameObject> _sketchUIDic = new Dictionary<string, GameObject>();
    /// <summary>
    /// Widgets looked up once in Awake and read everywhere by string key. The indexer throws
    /// KeyNotFoundException for any key not registered there, so a new widget needs an entry in
    /// Awake before it is used.
    /// </summary>
    private Dictionary<string, GameObject> _specialUIDIc = new Dictionary<string, GameObject>();

    /// <summary>
    /// Mode badge sprite for each MotionState. It is assigned to the Task_State image when a case
    /// or a mode button is chosen.
    /// </summary>
    private Dictionary<MotionState, Sprite> _stateSpriteDic = new Dictionary<MotionState, Sprite>();
    private Dictionary<string, Sprite> _specialUISpriteDic = new Dictionary<string, Sprite>();

    /// <summary>
    /// Action run when the tip panel's confirm button is pressed: "Back" or "Exit" as set by
    /// ShowTip, or empty for a plain notice.
    /// </summary>
    private string _comfirCommand;

    /// <summary>
    /// Vertical distance between stacked phase buttons, set to 100 in Awake. Slot i on a page sits
    /// i times this below the template.
    /// </summary>
    private float _phase_spaceY;
    /// <summary>
    /// Selected phase, and the page of five phases shown in the list. These are public statics and
    /// keep their values across a scene reload, so Awake resets them to zero.
    /// </summary>
    public static int _phase_index = 0;
    public static int _phase_pageIndex = 0;
    /// <summary>
    /// Current page of nine rows in the exam score sheet.
    /// </summary>
    private int _exam_pageIndex;

    public FunctionManager _myFunctionManager;
    /// <summary>
    /// Zero-based case chosen from the menu. Because it is static, it survives the scene reload
    /// that Update watches for, and Update replays the case from it.
    /// </summary>
    public static int _TaskIndex;

    public Skecth_Robot _mySketchRobot;

    /// <summary>
    /// Cloned phase buttons under keys "Button_n" and divider lines under "Line_n". The whole set
    /// is rebuilt on every case selection.
    /// </summary>
    private Dictionary<string, GameObject> _phaseUIOBJDic = new Dictionary<string, GameObject>();
    /// <summary>
    /// Cloned score sheet rows, keyed "Exam_Info_ItemInfo" plus the step index, and rebuilt by
    /// ShowExamInfo.
    /// </summary>
    private Dictionary<string, GameObject> _examUIOBJDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// Runs before Start, so every lookup is ready before any handler needs it. The hierarchy paths
    /// must match the Canvas children exactly. Dictionary.Add throws ArgumentException on a
    /// duplicate key, so each name can be registered only once.
    /// </summary>
    private void Awake()
    {
        //png界面
        _sketchUIDic.Add("Panel_Login", UGUITools.Find("Canvas.Panel_Login"));
        _sketchUIDic.Add("Panel_Main", UGUITools.Find("Canvas.Panel_Main"));
        _sketchUIDic.Add("Panel_Task", UGUITools.Find("Canvas.Panel_Task"));
        _sketchUIDic.Add("Panel_XinShou", UGUITools.Find("Canvas.Panel_XinShou"));

        //动态UI元素
        _specialUIDIc.Add("Panel_Tip", UGUITools.Find("Canvas.Panel_Tip"));
        _specialUIDIc.Add("Tip", UGUITools.Find("Canvas.Panel_Tip.Text_Tip"));

        _specialUIDIc.Add("Login_Name", UGUITools.Find("Canvas.Panel_Login.InputField_Name"));
        _specialUIDIc.Add("Login_ID", UGUITools.Find("Canvas.Panel_Login.InputField_NO"));

        _specialUIDIc.Add("Page1", UGUITools.Find("Canvas.Panel_Main.Page1"));
        _specialUIDIc.Add("Page2", UGUITools.Find("Canvas.Panel_Main.Page2"));

        _specialUIDIc.Add("Task_State", UGUITools.Find("Canvas.Panel_Task.Button_State"));

        _specialUIDIc.Add("Button_Robot", UGUITools.Find("Canvas.Panel_Task.Image_Robot"));

        // Teach_Phase_Button and Teach_Phase_Line are templates. Start hides them, ButtonFunction
        // clones one of each per phase, and their anchored positions mark the top slot of the
        // list.
        _specialUIDIc.Add("Teach_Phase_Button", UGUITools.Find("Canvas.Panel_Task.Button_Phase.Phase.Contents.Example_Button_Phase"));
        _specialUIDIc.Add("Teach_Phase_Line", UGUITools.Find("Canvas.Panel_Task.Button_Phase.Phase.Contents.Example_Image_Line"));

        _specialUIDIc.Add("Exercise", UGUITools.Find("Canvas.Panel_Task.Exercise"));
        _specialUIDIc.Add("Exercise_Tips", UGUITools.Find("Canvas.Panel_Task.Exercise.Text_ExerciseTip"));

        _specialUIDIc.Add("Exam", UGUITools.Find("Canvas.Panel_Task.Exam"));
        _specialUIDIc.Add("Exam_Score", UGUITools.Find("Canvas.Panel_Task.Exam.Image_Score.Text_Score"));
        _specialUIDIc.Add("Exam_Time", UGUITools.Find("Canvas.Panel_Task.Exam.Image_Time.Text_Time"));

        _specialUIDIc.Add("Exam_Info", UGUITools.Find("Canvas.Panel_Task.Exam.Exam_Info"));
        _specialUIDIc.Add("Exam_Info_Tile", UGUITools.Find("Canvas.Panel_Task.Exam.Exam_Info.Text_Exam_Title"));
        // Template for one score sheet row. ShowExamInfo fills its children 0 to 3 with the row
        // number, text, score and comment.
        _specialUIDIc.Add("Exam_Info_ItemInfo", UGUITools.Find("Canvas.Panel_Task.Exam.Exam_Info.Example_Image_ExamInfo"));

        _specialUIDIc.Add("Trigger_UISelect3", UGUITools.Find("Canvas.Panel_Task.TriggerUI.QuestionUI.Image_UISelect3"));
        _specialUIDIc.Add("Trigger_UISelect4", UGUITools.Find("Canvas.Panel_Task.TriggerUI.QuestionUI.Image_UISelect4"));
        _specialUIDIc.Add("Trigger_TextSelect", UGUITools.Find("Canvas.Panel_Task.TriggerUI.QuestionUI.Image_TextSelect"));

        _specialUIDIc.Add("Trigger_InputUI", UGUITools.Find("Canvas.Panel_Task.TriggerUI.InputUI"));
        _specialUIDIc.Add("Trigger_InputUI_Select", UGUITools.Find("Canvas.Panel_Task.TriggerUI.InputUI.Input_Select"));
        _specialUIDIc.Add("Trigger_InputUI_Input", UGUITools.Find("Canvas.Panel_Task.TriggerUI.InputUI.Input_Input"));

        _specialUIDIc.Add("Trigger_DragUI", UGUITools.Find("Canvas.Panel_Task.TriggerUI.DragUI"));

        // Resources.Load returns null for a missing path, and the as Sprite cast then stores null
        // without raising an error.
        _stateSpriteDic.Add(MotionState.Teaching, Resources.Load("_Sketch/Texture/SketchUI/20190107/黄色版切图/456789/jlk_1", typeof(Sprite)) as Sprite);
        _stateSpriteDic.Add(MotionState.Exercising, Resources.Load("_Sketch/Texture/SketchUI/20190107/黄色版切图/456789/jlk_2", typeof(Sprite)) as Sprite);
        _stateSpriteDic.Add(MotionState.Examining, Resources.Load("_Sketch/Texture/SketchUI/20190107/黄色版切图/456789/jlk_3", typeof(Sprite)) as Sprite);

        _specialUISpriteDic.Add("PhaseButton_Normal", Resources.Load("_Sketch/Texture/SketchUI/20190107/黄色版切图/456789/anniu_1", typeof(Sprite)) as Sprite);
        _specialUISpriteDic.Add("PhaseButton_Active", Resources.Load("_Sketch/Texture/SketchUI/20190107/黄色版切图/456789/anniu_2", typeof(Sprite)) as Sprite);

        _specialUIDIc.Add("Play_Pause", UGUITools.Find("Canvas.Panel_Task.Button_PlayPause"));
        _specialUISpriteDic.Add("Play", Resources.Load("_Sketch/Texture/SketchUI/20190107/黄色版切图/456789/bf_1", typeof(Sprite)) as Sprite);
        _specialUISpriteDic.Add("Pause", Resources.Load("_Sketch/Texture/SketchUI/20190107/黄色版切图/456789/zt_1", typeof(Sprite)) as Sprite);

        _specialUIDIc.Add("Camera", UGUITools.Find("Canvas.Panel_Task.Button_Camera"));
        _specialUISpriteDic.Add("Camera_Active", Resources.Load("_Sketch/Texture/SketchUI/20190107/黄色版切图/456789/zj_1", typeof(Sprite)) as Sprite);
        _specialUISpriteDic.Add("Camera_Inactive", Resources.Load("_Sketch/Texture/SketchUI/20190107/黄色版切图/456789/zj_4", typeof(Sprite)) as Sprite);

        _specialUIDIc.Add("Blackboard_BG", UGUITools.Find("Canvas.Blackboard_BG"));

        _phase_spaceY = 100;
        _phase_index = 0;
        _phase_pageIndex = 0;
    }

    /// <summary>
    /// Runs after every Awake, so FuncPara.Main_GameObject must already hold a FunctionManager by
    /// then.
    /// </summary>
    private void Start()
    {
        _myFunctionManager = FuncPara.Main_GameObject.GetComponent<FunctionManager>();

        // The robot component is added at runtime rather than placed in the scene, so each load of
        // this scene gets a fresh one.
        _mySketchRobot = gameObject.AddComponent<Skecth_Robot>();

        // Login is skipped when both student fields already hold text, as they do after an earlier
        // login in the session.
        if (FuncPara.studentID == string.Empty || FuncPara.studentName == string.Empty)
        {
            OpenPanel("Panel_Login");
        }
        else
        {
            OpenPanel("Panel_Main");
        }

        // Every optional widget starts hidden, the templates included, so only clones that are
        // activated later become visible.
        _specialUIDIc["Panel_Tip"].SetActive(false);
        _specialUIDIc["Page1"].SetActive(true);
        _specialUIDIc["Page2"].SetActive(false);
        _specialUIDIc["Teach_Phase_Button"].SetActive(false);
        _specialUIDIc["Teach_Phase_Line"].SetActive(false);
        _specialUIDIc["Exercise"].SetActive(false);
        _specialUIDIc["Exam"].SetActive(false);

        _specialUIDIc["Exam_Info"].SetActive(false);
        _specialUIDIc["Exam_Info_ItemInfo"].SetActive(false);

        _specialUIDIc["Trigger_UISelect3"].SetActive(false);
        _specialUIDIc["Trigger_UISelect4"].SetActive(false);
        _specialUIDIc["Trigger_TextSelect"].SetActive(false);

        _specialUIDIc["Trigger_InputUI"].SetActive(false);

        _specialUIDIc["Trigger_DragUI"].SetActive(false);
    }

    /// <summary>
    /// Hides all four panels first, so at most one panel is visible. An unknown name leaves all of
    /// them hidden.
    /// </summary>
    public void OpenPanel(string tmpPanel)
    {
        ClosePanel();
        if (_sketchUIDic.ContainsKey(tmpPanel))
        {
            _sketchUIDic[tmpPanel].SetActive(true);
        }
    }

    /// <summary>
    /// Single handler for the scene's buttons, matched on the clicked object's name. The checks are
    /// separate if statements rather than else-if, so a name that fits more than one test runs
    /// every matching branch in turn.
    /// </summary>
    public void ButtonClick(GameObject tmpOBJ)
    {
        /// <summary>
        /// 登录界面按钮
        /// </summary>
        if (tmpOBJ.name == "Button_Login")
        {
            // Both fields must be non-empty. Otherwise a plain notice is shown and nothing is
            // stored.
            if (_specialUIDIc["Login_Name"].GetComponent<InputField>().text == string.Empty ||
                _specialUIDIc["Login_ID"].GetComponent<InputField>().text == string.Empty)
            {
                ShowTip("姓名和学号不能为空。");
            }
            else
            {
                OpenPanel("Panel_Main");
                FuncPara.studentID = _specialUIDIc["Login_ID"].GetComponent<InputField>().text;
                FuncPara.studentName = _specialUIDIc["Login_Name"].GetComponent<InputField>().text;
            }
        }

        /// <summary>
        /// 提示界面按钮
        /// </summary>
        if (tmpOBJ.name == "Button_Close" || tmpOBJ.name == "Button_Comfirm" || tmpOBJ.name == "Button_Cancel")
        {
            _specialUIDIc["Panel_Tip"].SetActive(false);
            // Only the confirm button runs the stored command. Close and cancel just hide the
            // panel and leave _comfirCommand for the next ShowTip to overwrite.
            if (tmpOBJ.name == "Button_Comfirm" && _comfirCommand != string.Empty)
            {
                ///返回
                if (_comfirCommand == "Back")
                {
                    // The static managers are cleared before the scene changes, because static
                    // state persists across scene loads.
                    StandardComponent.Clear();

                    Expression.impl.ExpressionManager.Clear();
                    VariableManager.Clear();
                    FuncPara.Clear();

                    SceneManager.LoadScene("Scene_MainUI");
                }

                ///退出
                if (_comfirCommand == "Exit")
                {
                    Application.Quit();
                }

                // Reset here so that a later confirm on a plain notice does nothing.
                _comfirCommand = string.Empty;
            }
        }

        /// <summary>
        /// 主界面按钮
        /// </summary>
        if (tmpOBJ.name == "Button_JianJie" || tmpOBJ.name == "Button_XinShou" || tmpOBJ.name == "Button_SheZhi")
        {
            //新手上路
            if (tmpOBJ.name == "Button_XinShou")
            {
                OpenPanel("Panel_XinShou");
            }

            ButtonFunction(tmpOBJ.name);
        }

        if (tmpOBJ.name == "Button_TuiChu")
        {
            ShowTip("是否退出当前程序？", "Exit");
        }

        // Any name starting with Button_Task opens the case panel. ButtonFunction then reads the
        // number after the prefix to pick the case.
        if (tmpOBJ.name.StartsWith("Button_Task"))
        {
            OpenPanel("Panel_Task");
            ButtonFunction(tmpOBJ.name);
        }

        // Paging for the two-page main menu. Each button acts only while the other page is
        // showing.
        if (tmpOBJ.name == "Button_Left" && _specialUIDIc["Page2"].activeSelf)
        {
            _specialUIDIc["Page1"].SetActive(true);
            _specialUIDIc["Page2"].SetActive(false);
        }
        if (tmpOBJ.name.StartsWith("Button_Right") && _specialUIDIc["Page1"].activeSelf)
        {
            _specialUIDIc["Page2"].SetActive(true);
            _specialUIDIc["Page1"].SetActive(false);
        }

        /// <summary>
        /// 案例界面按钮
        /// </summary>
        if (tmpOBJ.name == "Button_Back")
        {
            ShowTip("是否确认返回上一页？", "Back");
        }
        if (tmpOBJ.name == "Button_Exit")
        {
            ShowTip("是否退出当前程序？", "Exit");
        }

        if (tmpOBJ.name == "Button_Help" || tmpOBJ.name == "Button_Camera" || tmpOBJ.name == "Button_Skip" || tmpOBJ.name == "Button_PlayPause")
        {
            ButtonFunction(tmpOBJ.name);
        }

        if (tmpOBJ.name.StartsWith("Button_State"))
        {
            ButtonFunction(tmpOBJ.name);
        }

        if (tmpOBJ.name == "Button_Phase")
        {
            // 下拉菜单隐藏
            if (Mathf.Abs(tmpOBJ.GetComponent<RectTransform>().anchoredPosition.x - (-631)) < 5)
            {
                tmpOBJ.GetComponent<RectTransform>().DOAnchorPosX(-927, 0.5f);
            }
            // 下拉菜单伸出
            if (Mathf.Abs(tmpOBJ.GetComponent<RectTransform>().anchoredPosition.x - (-927)) < 5)
            {
                tmpOBJ.GetComponent<RectTransform>().DOAnchorPosX(-631, 0.5f);
            }
        }

        if (tmpOBJ.name == "Button_PrevPhase" || tmpOBJ.name == "Button_NextPhase")
        {
            if (tmpOBJ.name == "Button_PrevPhase")
            {
                // Paging only moves the visible window. _phase_index keeps the highlighted phase.
                _phase_pageIndex -= 1;
                if (_phase_pageIndex < 0)
                {
                    _phase_pageIndex = 0;
                }
                SetPhaseUIBasedOnPhaseIndex(_phase_index, _phase_pageIndex);
            }

            if (tmpOBJ.name == "Button_NextPhase")
            {
                _phase_pageIndex += 1;
                // The last page is (phaseName.Length - 1) / 5 in integer division. With 12 phases
                // the cap is page 2, which shows phases 10 and 11.
                if (_phase_pageIndex > (_myFunctionManager.st_Teaching.phaseName.Length - 1) / 5)
                {
                    _phase_pageIndex = (_myFunctionManager.st_Teaching.phaseName.Length - 1) / 5;
                }
                SetPhaseUIBasedOnPhaseIndex(_phase_index, _phase_pageIndex);
            }
        }

        if (tmpOBJ.name == "Button_Exam_Close")
        {
            _specialUIDIc["Exam_Info"].SetActive(false);
        }

        if (tmpOBJ.name == "Button_Up")
        {
            _exam_pageIndex -= 1;
            if (_exam_pageIndex < 0)
            {
                _exam_pageIndex = 0;
            }
            ShowExamInfoByIndex();
        }
        if (tmpOBJ.name == "Button_Down")
        {
            _exam_pageIndex += 1;
            // The same clamp for the nine-row score sheet. With 20 rows the cap is page 2, which
            // shows rows 18 and 19.
            if (_exam_pageIndex > (_examUIOBJDic.Count - 1) / 9)
            {
                _exam_pageIndex = (_examUIOBJDic.Count - 1) / 9;
            }
            ShowExamInfoByIndex();
        }
    }

    /// <summary>
    /// Carries out commands by name, called from ButtonClick, from the phase button listeners and
    /// from Update after a reload. Like ButtonClick, it tests each command with independent ifs. An
    /// early return stops every later branch, including the badge and panel updates at the end of
    /// the mode branch.
    /// </summary>
    private void ButtonFunction(string button_Command)
    {
        // Mode changes, play/pause and phase picks first clear the robot's speech bubble, so a
        // stale message does not stay on screen.
        if (button_Command.StartsWith("Button_State") ||
            button_Command == "Button_PlayPause" ||
            button_Command.StartsWith("Teach_Phase_Button_"))
        {
            _specialUIDIc["Exercise"].SetActive(false);
            _mySketchRobot.SetUGUIText(string.Empty, string.Empty);
        }

        if (button_Command == "Button_JianJie")
        {
            _myFunctionManager.Hierarchy("_txt_Introduction", "软件简介", "软件简介");
        }

        if (button_Command == "Button_XinShou")
        {
            _myFunctionManager.Hierarchy("BasicOperation", "BasicOperation", "新手上路");
        }

        if (button_Command == "Button_SheZhi")
        {
            _myFunctionManager.HidingMenuExecute("System");
        }

        if (button_Command.StartsWith("Button_Task"))
        {
            // Old phase buttons are destroyed before the new case builds its own. Destroy takes
            // effect at the end of the frame, but the dictionary is cleared at once so the new
            // clones can reuse the same keys.
            var tmpKeys = new List<string>(_phaseUIOBJDic.Keys);
            for (int i = 0; i < tmpKeys.Count; i++)
            {
                Destroy(_phaseUIOBJDic[tmpKeys[i]]);
            }
            _phaseUIOBJDic.Clear();

            // "Button_Task" is 11 characters long, so "Button_Task3" gives 3 - 1 = 2, the third
            // child of the Case menu node. int.Parse throws FormatException if the suffix is not a
            // number.
            int tmpNumber = int.Parse(button_Command.Substring(11)) - 1;
            // An index past the end of the case list returns to the main menu and logs the
            // overflow instead of selecting a case.
            if (HierarchyMenu.HierarchyMenuClass._hierarchyIDDic["Case"].ChildList.Count > tmpNumber)
            {
                _TaskIndex = tmpNumber;
                _myFunctionManager.Hierarchy(HierarchyMenu.HierarchyMenuClass._hierarchyIDDic["Case"].ChildList[tmpNumber].ID, HierarchyMenu.HierarchyMenuClass._hierarchyIDDic["Case"].ChildList[tmpNumber].FoldStr,
                    HierarchyMenu.HierarchyMenuClass._hierarchyIDDic["Case"].ChildList[tmpNumber].DisplayStr);
            }
            else
            {
                OpenPanel("Panel_Main");
                Debug.LogError(tmpNumber + 1 + "超过任务总个数" + HierarchyMenu.HierarchyMenuClass._hierarchyIDDic["Case"].ChildList.Count);
                return;
            }

            // The case view is built only when FunctionManager._nextScene names the active scene.
            // Update makes this call while _nextScene still equals the scene name and clears it
            // afterwards, and that order is what lets this block run.
            if (FunctionManager._nextScene == SceneManager.GetActiveScene().name)
            {
                _specialUIDIc["Task_State"].GetComponent<Image>().sprite = _stateSpriteDic[MotionState.Teaching];

                // Deactivating and then reactivating the robot image forces a fresh disable and
                // enable cycle on it and its components.
                _specialUIDIc["Button_Robot"].SetActive(false);
                _specialUIDIc["Button_Robot"].SetActive(true);

                _mySketchRobot.SetUGUISprite("说话", 0.04f);

                _specialUIDIc["Exercise"].SetActive(true);
                _mySketchRobot.SetUGUIText("教提示", string.Empty);

                //生成阶段
                for (int i = 0; i < _myFunctionManager.st_Teaching.phaseName.Length; i++)
                {
                    GameObject tmpOBJ = Instantiate(_specialUIDIc["Teach_Phase_Button"], _specialUIDIc["Teach_Phase_Button"].transform.parent) as GameObject;
                    tmpOBJ.transform.GetChild(0).gameObject.GetComponent<Text>().text = _myFunctionManager.st_Teaching.phaseName[i];
                    tmpOBJ.name = "Teach_Phase_Button_" + i;

                    // A copy made per iteration. A lambda that captured the loop variable i would
                    // see its final value, so every button would send the same index.
                    var tmpPara = "Teach_Phase_Button_" + i;
                    tmpOBJ.GetComponent<Button>().onClick.AddListener(() => ButtonFunction(tmpPara));

                    _phaseUIOBJDic.Add("Button_" + i, tmpOBJ);

                    // No line follows the last phase, so n phases give n buttons and n - 1 lines.
                    if (i != _myFunctionManager.st_Teaching.phaseName.Length - 1)
                    {
                        GameObject tmpOBJ2 = Instantiate(_specialUIDIc["Teach_Phase_Line"], _specialUIDIc["Teach_Phase_Line"].transform.parent) as GameObject;
                        _phaseUIOBJDic.Add("Line_" + i, tmpOBJ2);
                    }
                }
                SetPhaseUIBasedOnPhaseIndex(0, 0);
            }
        }

        if (button_Command == "Button_Help")
        {
            // Help acts only in practice mode.
            if (FuncPara.currentMotion == MotionState.Exercising)
            {
                // The step ID is built from the current row indexes. With CurrentExcelIndex 0 and
                // mainRowNumber 3 it is "ID_C1_5". Its position in getOperationID() is used to
                // index StepDiscription, so both must list the steps in the same order.
                var tmpCRowNumber = Motion_Data.CurrentExcelIndex + 1;
                var tmpRRowNumber = MotionPlatformData.mainRowNumber + 2;

                if (ExamClass.getOperationID().Contains("ID_C" + tmpCRowNumber + "_" + tmpRRowNumber))
                {
                    int tmpStepIndex = ExamClass.getOperationID().IndexOf("ID_C" + tmpCRowNumber + "_" + tmpRRowNumber);
                    // The "帮助" prefix makes ExerciseTip take its help branch, which strips those
                    // two characters again.
                    ExerciseTip("帮助" + ExamClass.StepDiscription[tmpStepIndex]);
                    _myFunctionManager.HidingMenuExecute("Highlight");
                }
            }
        }

        if (button_Command == "Button_Camera")
        {
            _myFunctionManager.HidingMenuExecute("BestView");
        }

        if (button_Command == "Button_Skip")
        {
            _myFunctionManager.PassCurrentStep();
        }

        if (button_Command == "Button_PlayPause")
        {
            // Three cases. A running, unpaused motion is paused and a hint is shown. A paused
            // motion gets PauseButton again, the same call that paused it. With nothing running,
            // the motion starts from row CurrentExcelIndex + 1.
            if (Motion_Data.PauseControl == false && Motion_Data.MotionActive == true)
            {
                _myFunctionManager.st_Manager.PauseButton();
                _specialUIDIc["Exercise"].SetActive(true);
                _mySketchRobot.SetUGUIText("教暂停", "再次点击暂停/播放按钮，可继续播放哦", 5);
            }
            else if (Motion_Data.PauseControl == true)
            {
                _myFunctionManager.st_Manager.PauseButton();
            }
            else
            {
                _myFunctionManager.st_Manager.StartMotion(Motion_Data.CurrentExcelIndex + 1, 2);
            }

            // After any play/pause the robot is hidden when no mode is active and set to idle
            // otherwise.
            if (FuncPara.currentMotion == MotionState.None)
            {
                _mySketchRobot.SetUGUISprite("隐藏", 0.04f);
            }
            else
            {
                _mySketchRobot.SetUGUISprite("待机", 0.04f);
            }
        }

        if (button_Command.StartsWith("Button_State"))
        {
            // Teach from no active mode changes only the UI further down. From practice or exam it
            // ends the exam first.
            if (button_Command.EndsWith("Teach"))
            {
                if (FuncPara.currentMotion != MotionState.None)
                {
                    // The IsEncrypted check is skipped when Motion_Data.isEditor is true and for
                    // the first task in HierarchyCenter.TaskNameList. When the check returns true
                    // the whole command stops, so the badge and panels stay as they were.
                    if (!Motion_Data.isEditor && HierarchyCenter.TaskNameList[0] != MotionPlatformData.taskName)
                    {
                        if (_myFunctionManager.IsEncrypted(true))
                        {
                            return;
                        }
                    }

                    if (FuncPara.currentMotion == MotionState.Examining ||
                        FuncPara.currentMotion == MotionState.Exercising)
                    {
                        _myFunctionManager.st_Exam.ExamOver();
                    }

                    if (FuncPara.currentMotion == MotionState.Exercising)
                    {
                        // Practice goes straight back to the teaching process, while an exam
                        // re-runs TaskInit for the current task and exam title.
                        _myFunctionManager.st_Teaching.TeachingProcess();
                    }
                    else if (FuncPara.currentMotion == MotionState.Examining)
                    {
                        _myFunctionManager.TaskInit(MotionPlatformData.taskName, FuncPara.examTitle);
                    }
                }
            }

            //练习
            if (button_Command.EndsWith("Exercise"))
            {
                // Pressing the current mode again does no mode work, but the UI block further down
                // still runs and resets the panels.
                if (FuncPara.currentMotion != MotionState.Exercising)
                {
                    if (_myFunctionManager.IsEncrypted(true))
                    {
                        return;
                    }

                    if (FuncPara.currentMotion == MotionState.Examining)
                    {
                        _myFunctionManager.st_Exam.ExamOver();
                    }
                    // Exam data is loaded before ExercisingProcess, and the help lookups read the
                    // same ExamClass lists.
                    ExamClass.ExamDataAccess(MotionPlatformData.taskName);
                    _myFunctionManager.st_Teaching.ExercisingProcess();
                    CameraObserver.isFocusMode = false;
                    CameraObserver.CaseCameraSet(false);
                }
            }

            //考核
            if (button_Command.EndsWith("Exam"))
            {
                if (FuncPara.currentMotion != MotionState.Examining)
                {
                    if (_myFunctionManager.IsEncrypted(true))
                    {
                        return;
                    }
                    // The case introduction and its question come first; the exam starts once the
                    // question is answered.
                    if (!_myFunctionManager.GetComponent<CaseIntroQuestion>().GetConfirmCaseIntroQuestion())
                    {
                        return;
                    }

                    // ExamState("start") performs the switch. The exam is ended by ExamOver in the
                    // Teach and Exercise branches above.
                    _myFunctionManager.ExamState("start");
                    CameraObserver.isFocusMode = false;
                    CameraObserver.CaseCameraSet(false);
                }
            }

            // The badge and panel changes are a second pass over the same suffixes and run after
            // the mode work above.
            if (button_Command.EndsWith("Teach"))
            {
                _specialUIDIc["Task_State"].GetComponent<Image>().sprite = _stateSpriteDic[MotionState.Teaching];

                _specialUIDIc["Button_Robot"].SetActive(false);
                _specialUIDIc["Button_Robot"].SetActive(true);

                _mySketchRobot.SetUGUISprite("隐藏", 0.04f);

                _specialUIDIc["Exercise"].SetActive(false);
                _specialUIDIc["Exam_Info"].SetActive(false);
                _specialUIDIc["Exam"].SetActive(false);
            }
            if (button_Command.EndsWith("Exercise"))
            {
                _specialUIDIc["Task_State"].GetComponent<Image>().sprite = _stateSpriteDic[MotionState.Exercising];

                _specialUIDIc["Button_Robot"].SetActive(true);
                _specialUIDIc["Button_Robot"].SetActive(true);

                _mySketchRobot.SetUGUISprite("待机", 0.04f);

                _specialUIDIc["Exercise"].SetActive(false);

                _mySketchRobot.ExerciseInit();

                _specialUIDIc["Exam_Info"].SetActive(false);
                _specialUIDIc["Exam"].SetActive(false);
            }
            if (button_Command.EndsWith("Exam"))
            {
                _specialUIDIc["Task_State"].GetComponent<Image>().sprite = _stateSpriteDic[MotionState.Examining];

                _specialUIDIc["Button_Robot"].SetActive(true);
                _specialUIDIc["Button_Robot"].SetActive(true);

                _mySketchRobot.SetUGUISprite("待机", 0.04f);

                _specialUIDIc["Exercise"].SetActive(false);
                _specialUIDIc["Exam"].SetActive(true);
            }
        }

        // Phase picks work with no mode active or in practice. During an exam, ExerciseTip shows a
        // refusal instead.
        if (button_Command.StartsWith("Teach_Phase_Button_"))
        {
            if (FuncPara.currentMotion == MotionState.None ||
                FuncPara.currentMotion == MotionState.Exercising)
            {
                if (!Motion_Data.isEditor && HierarchyCenter.TaskNameList[0] != MotionPlatformData.taskName)
                {
                    if (_myFunctionManager.IsEncrypted(true))
                    {
                        return;
                    }
                }

                // "Teach_Phase_Button_" is 19 characters long, so "Teach_Phase_Button_7" gives
                // phase 7 on page 7 / 5 = 1, and the motion starts at row 8.
                var tmpPhaseIndex = int.Parse(button_Command.Substring(19));
                SetPhaseUIBasedOnPhaseIndex(tmpPhaseIndex, tmpPhaseIndex / 5);

                _myFunctionManager.st_Manager.StartMotion(1 + tmpPhaseIndex, 2);

                if (FuncPara.currentMotion == MotionState.None)
                {
                    _mySketchRobot.SetUGUISprite("隐藏", 0.04f);
                }
                else
                {
                    _mySketchRobot.SetUGUISprite("待机", 0.04f);
                }
            }
            else
            {
                ExerciseTip("考核时不能选择阶段");
            }
        }
    }

    /// <summary>
    /// Stores both values in the statics, hides every clone, then shows slots 0 to 4 of the page.
    /// For page 1 that means phases 5 to 9, placed 0, 100, 200, 300 and 400 units below the
    /// template, with phase _phase_index given the active sprite. Slot numbers past the end find no
    /// key and stay hidden, and the last phase has no line.
    /// </summary>
    public void SetPhaseUIBasedOnPhaseIndex(int tmpIndex, int tmpPage = 0)
    {
        _phase_index = tmpIndex;
        _phase_pageIndex = tmpPage;

        var tmpKeys = new List<string>(_phaseUIOBJDic.Keys);
        for (int i = 0; i < tmpKeys.Count; i++)
        {
            _phaseUIOBJDic[tmpKeys[i]].SetActive(false);
        }

        for (int i = 0; i < 5; i++)
        {
            //索引
            int tmpNumber = _phase_pageIndex * 5 + i;

            if (_phaseUIOBJDic.ContainsKey("Button_" + tmpNumber))
            {
                _phaseUIOBJDic["Button_" + tmpNumber].SetActive(true);
                _phaseUIOBJDic["Button_" + tmpNumber].GetComponent<RectTransform>().anchoredPosition =
                    _specialUIDIc["Teach_Phase_Button"].GetComponent<RectTransform>().anchoredPosition - new Vector2(0, i * _phase_spaceY);

                if (tmpNumber == _phase_index)
                {
                    _phaseUIOBJDic["Button_" + tmpNumber].GetComponent<Image>().sprite = _specialUISpriteDic["PhaseButton_Active"];
                }
                else
                {
                    _phaseUIOBJDic["Button_" + tmpNumber].GetComponent<Image>().sprite = _specialUISpriteDic["PhaseButton_Normal"];
                }
            }

            if (_phaseUIOBJDic.ContainsKey("Line_" + tmpNumber))
            {
                _phaseUIOBJDic["Line_" + tmpNumber].SetActive(true);
                _phaseUIOBJDic["Line_" + tmpNumber].GetComponent<RectTransform>().anchoredPosition =
                    _specialUIDIc["Teach_Phase_Line"].GetComponent<RectTransform>().anchoredPosition - new Vector2(0, i * _phase_spaceY);
            }
        }
    }

    /// <summary>
    /// Builds the score sheet after an exam. It moves the motion with SetLocationCoroutine(1, 2),
    /// closes any open question UI and recreates one row per step. It then shows page 0 and has the
    /// robot react to FuncPara.totalScore.
    /// </summary>
    public void ShowExamInfo()
    {
        // The coroutine is started on st_Manager, so it runs with that component's lifetime rather
        // than this one's.
        _myFunctionManager.st_Manager.StartCoroutine(_myFunctionManager.st_Manager.SetLocationCoroutine(1, 2));
        CloseQuestionUI();

        _specialUIDIc["Exam_Info_Tile"].GetComponent<Text>().text = FuncPara.examTitle + "实训成绩记录表";
        var tmpKeys = new List<string>(_examUIOBJDic.Keys);
        for (int i = 0; i < tmpKeys.Count; i++)
        {
            Destroy(_examUIOBJDic[tmpKeys[i]]);
        }
        _examUIOBJDic.Clear();

        for (int i = 0; i < ExamClass.StepDiscription.Count; i++)
        {
            GameObject tmpOBJ = Instantiate(_specialUIDIc["Exam_Info_ItemInfo"], _specialUIDIc["Exam_Info_ItemInfo"].transform.parent) as GameObject;
            tmpOBJ.GetComponent<RectTransform>().anchoredPosition = _specialUIDIc["Exam_Info_ItemInfo"].GetComponent<RectTransform>().anchoredPosition - new Vector2(0, i * 80);
            tmpOBJ.transform.GetChild(0).gameObject.GetComponent<Text>().text = (i + 1).ToString();
            tmpOBJ.transform.GetChild(1).gameObject.GetComponent<Text>().text = ExamClass.StepDiscription[i];
            // The row score is cast to int, which drops any fraction: 7.5 shows as 7.
            tmpOBJ.transform.GetChild(2).gameObject.GetComponent<Text>().text = ((int)ExamClass.GetItemScore(i)).ToString();

            // A score above zero counts as passed and gets the positive comment and the
            // StepHintContent text. Zero or below gets the other comment and StepHintContent2.
            // Either text replaces the StepDiscription text set just above, so both hint lists
            // need at least as many entries as StepDiscription.
            if (ExamClass.GetItemScore(i) > 0)
            {
                tmpOBJ.transform.GetChild(3).gameObject.GetComponent<Text>().text = "选择正确，方式方法熟知都已经了解";
            }
            else
            {
                tmpOBJ.transform.GetChild(3).gameObject.GetComponent<Text>().text = "操作错误，请多加学习";
            }

            if (ExamClass.GetItemScore(i) > 0)
            {
                tmpOBJ.transform.GetChild(1).gameObject.GetComponent<Text>().text = ExamClass.StepHintContent[i];
            }
            else
            {
                tmpOBJ.transform.GetChild(1).gameObject.GetComponent<Text>().text = ExamClass.StepHintContent2[i];
            }

            tmpOBJ.name = "Exam_Info_ItemInfo" + i;
            _examUIOBJDic.Add(tmpOBJ.name, tmpOBJ);
        }

        _exam_pageIndex = 0;
        ShowExamInfoByIndex();

        _specialUIDIc["Exam_Info"].SetActive(true);

        // int.Parse throws FormatException unless totalScore is whole-number text. Below 60 shows
        // the failure reaction, above 80 the success reaction, and 60 to 80 inclusive falls to the
        // idle reaction.
        if (int.Parse(FuncPara.totalScore) < 60)
        {
            _mySketchRobot.SetUGUISprite("失败", 0.04f, 5);
            _specialUIDIc["Exercise"].SetActive(true);
            _mySketchRobot.SetUGUIText("考核成绩", "考核六十以下", 5);
        }
        else if (int.Parse(FuncPara.totalScore) > 80)
        {
            _mySketchRobot.SetUGUISprite("成功", 0.04f, 5);
            _specialUIDIc["Exercise"].SetActive(true);
            _mySketchRobot.SetUGUIText("考核成绩", "考核八十以上", 5);
        }
        else
        {
            _mySketchRobot.SetUGUISprite("待机", 0.04f, 5);
            _specialUIDIc["Exercise"].SetActive(true);
            _mySketchRobot.SetUGUIText("考核成绩", "考核六十八十", 5);
        }
    }

    /// <summary>
    /// Hides every row, then shows rows 9n to 9n + 8 for page n, restacked from the template at 80
    /// units each. On page 1, row 9 sits at offset 0 and row 17 at 640. The loop also stops at the
    /// row count, so a short last page just shows fewer rows.
    /// </summary>
    private void ShowExamInfoByIndex()
    {
        var tmpKeys = new List<string>(_examUIOBJDic.Keys);
        for (int i = 0; i < tmpKeys.Count; i++)
        {
            _examUIOBJDic[tmpKeys[i]].SetActive(false);
        }

        for (int i = 9 * _exam_pageIndex; i < 9 + 9 * _exam_pageIndex && i < tmpKeys.Count; i++)
        {
            _examUIOBJDic[tmpKeys[i]].GetComponent<RectTransform>().anchoredPosition =
                _specialUIDIc["Exam_Info_ItemInfo"].GetComponent<RectTransform>().anchoredPosition - new Vector2(0, (i - 9 * _exam_pageIndex) * 80);
            _examUIOBJDic[tmpKeys[i]].SetActive(true);
        }
    }

    /// <summary>
    /// Shows one of two question layouts. Two to four entries in array1 pick the picture layout,
    /// where each entry is a Resources path and its caption sits at the same index of array2, so
    /// array2 must be at least as long. One entry picks the text layout, with up to six options
    /// taken from array2. Any other length shows nothing.
    /// </summary>
    public void StartQuestionUI(string[] array1, string[] array2, string title = "")
    {
        if (array1.Length >= 2 && array1.Length <= 4)
        {
            _specialUIDIc["Trigger_UISelect4"].transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load(array1[0], typeof(Sprite)) as Sprite;
            _specialUIDIc["Trigger_UISelect4"].transform.GetChild(0).GetChild(1).GetComponent<Text>().text = array2[0];
            // Child 2 of each option is the mark that SetQuesTionUI turns on, so it starts hidden.
            _specialUIDIc["Trigger_UISelect4"].transform.GetChild(0).GetChild(2).gameObject.SetActive(false);

            _specialUIDIc["Trigger_UISelect4"].transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load(array1[1], typeof(Sprite)) as Sprite;
            _specialUIDIc["Trigger_UISelect4"].transform.GetChild(1).GetChild(1).GetComponent<Text>().text = array2[1];
            _specialUIDIc["Trigger_UISelect4"].transform.GetChild(1).GetChild(2).gameObject.SetActive(false);

            // The two-option layout is the default. The three- and four-option cases below
            // reposition the slots and reveal the extra ones.
            _specialUIDIc["Trigger_UISelect4"].transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(-134, 18);
            _specialUIDIc["Trigger_UISelect4"].transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(154, 18);

            _specialUIDIc["Trigger_UISelect4"].transform.GetChild(0).gameObject.SetActive(true);
            _specialUIDIc["Trigger_UISelect4"].transform.GetChild(1).gameObject.SetActive(true);
            _specialUIDIc["Trigger_UISelect4"].transform.GetChild(2).gameObject.SetActive(false);
            _specialUIDIc["Trigger_UISelect4"].transform.GetChild(3).gameObject.SetActive(false);

            // Three options sit at x = -409, 9 and 380.
            if (array1.Length == 3)
            {
                _specialUIDIc["Trigger_UISelect4"].transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load(array1[2], typeof(Sprite)) as Sprite;
                _specialUIDIc["Trigger_UISelect4"].transform.GetChild(2).GetChild(1).GetComponent<Text>().text = array2[2];
                _specialUIDIc["Trigger_UISelect4"].transform.GetChild(2).GetChild(2).gameObject.SetActive(false);

                _specialUIDIc["Trigger_UISelect4"].transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(-409, 18);
                _specialUIDIc["Trigger_UISelect4"].transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(9, 18);
                _specialUIDIc["Trigger_UISelect4"].transform.GetChild(2).GetComponent<RectTransform>().anchoredPosition = new Vector2(380, 18);

                _specialUIDIc["Trigger_UISelect4"].transform.GetChild(2).gameObject.SetActive(true);
            }

            // Four options sit at x = -409, -134, 154 and 418.
            if (array1.Length == 4)
            {
                _specialUIDIc["Trigger_UISelect4"].transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load(array1[2], typeof(Sprite)) as Sprite;
                _specialUIDIc["Trigger_UISelect4"].transform.GetChild(2).GetChild(1).GetComponent<Text>().text = array2[2];
                _specialUIDIc["Trigger_UISelect4"].transform.GetChild(2).GetChild(2).gameObject.SetActive(false);

                _specialUIDIc["Trigger_UISelect4"].transform.GetChild(3).GetComponent<Image>().sprite = Resources.Load(array1[3], typeof(Sprite)) as Sprite;
                _specialUIDIc["Trigger_UISelect4"].transform.GetChild(3).GetChild(1).GetComponent<Text>().text = array2[3];
                _specialUIDIc["Trigger_UISelect4"].transform.GetChild(3).GetChild(2).gameObject.SetActive(false);

                _specialUIDIc["Trigger_UISelect4"].transform.GetChild(2).gameObject.SetActive(true);
                _specialUIDIc["Trigger_UISelect4"].transform.GetChild(3).gameObject.SetActive(true);
                _specialUIDIc["Trigger_UISelect4"].transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(-409, 18);
                _specialUIDIc["Trigger_UISelect4"].transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(-134, 18);
                _specialUIDIc["Trigger_UISelect4"].transform.GetChild(2).GetComponent<RectTransform>().anchoredPosition = new Vector2(154, 18);
                _specialUIDIc["Trigger_UISelect4"].transform.GetChild(3).GetComponent<RectTransform>().anchoredPosition = new Vector2(418, 18);
            }

            // Child 5 holds the title here, and child 7 does in the text layout.
            _specialUIDIc["Trigger_UISelect4"].transform.GetChild(5).GetComponent<Text>().text = title;

            _specialUIDIc["Trigger_UISelect4"].SetActive(true);
        }

        if (array1.Length == 1)
        {
            // array2 needs at least one entry. Rows beyond array2.Length keep their old text but
            // are hidden by the loop below.
            _specialUIDIc["Trigger_TextSelect"].transform.GetChild(0).GetChild(0).GetComponent<Text>().text = array2[0];

            if (array2.Length > 1)
            {
                _specialUIDIc["Trigger_TextSelect"].transform.GetChild(1).GetChild(0).GetComponent<Text>().text = array2[1];
            }

            if (array2.Length > 2)
            {
                _specialUIDIc["Trigger_TextSelect"].transform.GetChild(2).GetChild(0).GetComponent<Text>().text = array2[2];
            }

            if (array2.Length > 3)
            {
                _specialUIDIc["Trigger_TextSelect"].transform.GetChild(3).GetChild(0).GetComponent<Text>().text = array2[3];
            }

            if (array2.Length > 4)
            {
                _specialUIDIc["Trigger_TextSelect"].transform.GetChild(4).GetChild(0).GetComponent<Text>().text = array2[4];
            }

            if (array2.Length > 5)
            {
                _specialUIDIc["Trigger_TextSelect"].transform.GetChild(5).GetChild(0).GetComponent<Text>().text = array2[5];
            }

            // Colours are reset to white so marks from the previous question do not carry over.
            for (int i = 0; i < 6; i++)
            {
                _specialUIDIc["Trigger_TextSelect"].transform.GetChild(i).GetChild(0).GetComponent<Text>().color = Color.white;

                if (i < array2.Length)
                {
                    _specialUIDIc["Trigger_TextSelect"].transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    _specialUIDIc["Trigger_TextSelect"].transform.GetChild(i).gameObject.SetActive(false);
                }
            }

            _specialUIDIc["Trigger_TextSelect"].transform.GetChild(7).GetComponent<Text>().text = title;

            _specialUIDIc["Trigger_TextSelect"].SetActive(true);
        }
    }

    /// <summary>
    /// Marks the chosen answer in whichever layout StartQuestionUI opened, so UICount should match
    /// that call's array1 length. Entries in selectItems are one-based numbers written as text.
    /// </summary>
    public void SetQuesTionUI(int UICount, List<string> selectItems)
    {
        if (UICount >= 2 && UICount <= 4)
        {
            _specialUIDIc["Trigger_UISelect4"].transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
            _specialUIDIc["Trigger_UISelect4"].transform.GetChild(1).GetChild(2).gameObject.SetActive(false);
            _specialUIDIc["Trigger_UISelect4"].transform.GetChild(2).GetChild(2).gameObject.SetActive(false);
            _specialUIDIc["Trigger_UISelect4"].transform.GetChild(3).GetChild(2).gameObject.SetActive(false);

            // Only the first entry is used: "3" marks child 2. int.Parse throws FormatException on
            // non-numeric text.
            int tmpIndex = int.Parse(selectItems[0]) - 1;
            _specialUIDIc["Trigger_UISelect4"].transform.GetChild(tmpIndex).GetChild(2).gameObject.SetActive(true);
        }

        if (UICount == 1)
        {
            // The text layout allows several answers: {"1", "4"} turns rows 0 and 3 red and the
            // rest white.
            for (int i = 0; i < 6; i++)
            {
                if (selectItems.Contains((i + 1).ToString()))
                {
                    _specialUIDIc["Trigger_TextSelect"].transform.GetChild(i).GetChild(0).GetComponent<Text>().color = Color.red;
                }
                else
                {
                    _specialUIDIc["Trigger_TextSelect"].transform.GetChild(i).GetChild(0).GetComponent<Text>().color = Color.white;
                }
            }
        }
    }

    /// <summary>
    /// Opens the input prompt with an optional dropdown and an optional value field. An empty list
    /// hides the dropdown and an empty val hides the field. The dropdown is reset to option 0 and
    /// the field emptied, so no earlier answer remains.
    /// </summary>
    public void StartInputUI(string title, List<string> list, string description, List<float> val, string str2)
    {
        _specialUIDIc["Trigger_InputUI"].SetActive(true);

        if (list.Count > 0)
        {
            _specialUIDIc["Trigger_InputUI_Select"].SetActive(true);
            _specialUIDIc["Trigger_InputUI_Select"].transform.GetChild(0).GetComponent<Text>().text = title;
            _specialUIDIc["Trigger_InputUI_Select"].transform.GetChild(1).GetComponent<Dropdown>().ClearOptions();
            _specialUIDIc["Trigger_InputUI_Select"].transform.GetChild(1).GetComponent<Dropdown>().AddOptions(list);
            _specialUIDIc["Trigger_InputUI_Select"].transform.GetChild(1).GetComponent<Dropdown>().value = 0;
        }
        else
        {
            _specialUIDIc["Trigger_InputUI_Select"].SetActive(false);
        }

        if (val.Count > 0)
        {
            _specialUIDIc["Trigger_InputUI_Input"].SetActive(true);
            _specialUIDIc["Trigger_InputUI_Input"].transform.GetChild(0).GetComponent<Text>().text = description;
            _specialUIDIc["Trigger_InputUI_Input"].transform.GetChild(2).GetComponent<Text>().text = str2;
            _specialUIDIc["Trigger_InputUI_Input"].transform.GetChild(1).GetComponent<InputField>().text = string.Empty;
        }
        else
        {
            _specialUIDIc["Trigger_InputUI_Input"].SetActive(false);
        }
    }

    /// <summary>
    /// "1" reads the text of the dropdown's first child, and "2" reads the text of the input
    /// field's child 2. Any other argument returns an empty string. Both values come from on-screen
    /// text objects, so they return what is displayed.
    /// </summary>
    public string GetStringFromInputUI(string str)
    {
        var tmpStr = string.Empty;
        if (str == "1")
        {
            tmpStr = _specialUIDIc["Trigger_InputUI_Select"].transform.GetChild(1).GetChild(0).GetComponent<Text>().text;
        }

        if (str == "2")
        {
            tmpStr = _specialUIDIc["Trigger_InputUI_Input"].transform.GetChild(1).GetChild(2).GetComponent<Text>().text;
        }

        return tmpStr;
    }

    /// <summary>
    /// Fills the three drag items in children 1 to 3 from the first three entries of each list,
    /// with spritePaths holding Resources paths and captions holding the texts. Lists shorter than three
    /// throw ArgumentOutOfRangeException, and extra entries are ignored.
    /// </summary>
    public void StartDragUI(List<string> spritePaths, List<string> captions)
    {
        _specialUIDIc["Trigger_DragUI"].transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load(spritePaths[0], typeof(Sprite)) as Sprite;
        _specialUIDIc["Trigger_DragUI"].transform.GetChild(1).GetChild(1).GetComponent<Text>().text = captions[0];

        _specialUIDIc["Trigger_DragUI"].transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load(spritePaths[1], typeof(Sprite)) as Sprite;
        _specialUIDIc["Trigger_DragUI"].transform.GetChild(2).GetChild(1).GetComponent<Text>().text = captions[1];

        _specialUIDIc["Trigger_DragUI"].transform.GetChild(3).GetComponent<Image>().sprite = Resources.Load(spritePaths[2], typeof(Sprite)) as Sprite;
        _specialUIDIc["Trigger_DragUI"].transform.GetChild(3).GetChild(1).GetComponent<Text>().text = captions[2];

        _specialUIDIc["Trigger_DragUI"].SetActive(true);
    }

    /// <summary>
    /// Hides every trigger prompt, the input rows included, so StartInputUI alone decides which
    /// rows come back.
    /// </summary>
    public void CloseQuestionUI()
    {
        _specialUIDIc["Trigger_UISelect3"].SetActive(false);
        _specialUIDIc["Trigger_UISelect4"].SetActive(false);
        _specialUIDIc["Trigger_TextSelect"].SetActive(false);

        _specialUIDIc["Trigger_InputUI_Select"].SetActive(false);
        _specialUIDIc["Trigger_InputUI_Input"].SetActive(false);
        _specialUIDIc["Trigger_InputUI"].SetActive(false);

        _specialUIDIc["Trigger_DragUI"].SetActive(false);
    }

    /// <summary>
    /// Routes a message, by its text, to a robot reaction and a speech bubble. Prefix matches are
    /// tested first, and text that matches no case does nothing.
    /// </summary>
    public void ExerciseTip(string tmpContent)
    {
        if (tmpContent.StartsWith("练习触发成功"))
        {
            _mySketchRobot.SetUGUISprite("胜利", 0.04f, 5);
            _specialUIDIc["Exercise"].SetActive(true);
            _mySketchRobot.SetUGUIText("练成功提示", string.Empty, 5);
        }
        else if (tmpContent.StartsWith("练习触发失败"))
        {
            _mySketchRobot.SetUGUISprite("失败", 0.04f, 5);
            _specialUIDIc["Exercise"].SetActive(true);
            _mySketchRobot.SetUGUIText("练失败提示", string.Empty, 5);
        }
        else if (tmpContent.StartsWith("帮助"))
        {
            _mySketchRobot.SetUGUISprite("说话", 0.04f, 5);
            _specialUIDIc["Exercise"].SetActive(true);
            // Substring(2) drops the two-character "帮助" prefix added in the help branch of
            // ButtonFunction.
            _mySketchRobot.SetUGUIText("帮助", tmpContent.Substring(2), 5);
        }
        else if (tmpContent == "考核时不能选择阶段")
        {
            _specialUIDIc["Exercise"].SetActive(true);
            _mySketchRobot.SetUGUIText("考核提示", "考核时不能选择阶段", 5);
        }
    }

    /// <summary>
    /// Shows the given text in the practice tip box and hides the box again after three seconds. It
    /// runs only when started with StartCoroutine.
    /// </summary>
    IEnumerator Coroutine_ExerciseTip(string tmpContent)
    {
        _specialUIDIc["Exercise_Tips"].GetComponent<Text>().text = tmpContent;
        _specialUIDIc["Exercise"].SetActive(true);
        yield return new WaitForSeconds(3);
        _specialUIDIc["Exercise"].SetActive(false);
    }

    /// <summary>
    /// Shows the tip panel and stores the command for the confirm button. The default empty command
    /// makes the panel a plain notice.
    /// </summary>
    private void ShowTip(string tmpContent, string tmpCommand = "")
    {
        _specialUIDIc["Tip"].GetComponent<Text>().text = tmpContent;
        _specialUIDIc["Panel_Tip"].SetActive(true);
        _comfirCommand = tmpCommand;
    }

    /// <summary>
    /// Hides only the four panels in _sketchUIDic. The tip panel and the task widgets are left as
    /// they are.
    /// </summary>
    private void ClosePanel()
    {
        var tmpKeys = new List<string>(_sketchUIDic.Keys);
        for (int i = 0; i < tmpKeys.Count; i++)
        {
            _sketchUIDic[tmpKeys[i]].SetActive(false);
        }
    }

    /// <summary>
    /// Polls shared state every frame rather than reacting to events, so the exam readouts, icons
    /// and reload handling follow whatever other code changes in FuncPara, Motion_Data and
    /// FunctionManager.
    /// </summary>
    private void Update()
    {
        if (FuncPara.taskActive == Task.Case && FuncPara.currentMotion == MotionState.Examining)
        {
            // The weighted count is passed to GetCaseScore together with the task name. For
            // example, 2 apples, 1 watermelon and 3 strawberries give 2 * 5 + 1 * 10 + 3 = 23.
            _specialUIDIc["Exam_Score"].GetComponent<Text>().text = MyExamInfoManager.GetCaseScore(
                FuncPara.totalAppleCount * 5 + FuncPara.totalWatermelonCount * 10 + FuncPara.totalStrawberryCount,
                MotionPlatformData.taskName).ToString();
            _specialUIDIc["Exam_Time"].GetComponent<Text>().text = FuncPara.aniTimeString;

            // An exact string match, so the prompt is sent on every frame the timer text equals
            // this value.
            if (FuncPara.aniTimeString == "00:10:00")
            {
                _mySketchRobot.SetUGUISprite("说话", 0.04f, 5);
                _specialUIDIc["Exercise"].SetActive(true);
                _mySketchRobot.SetUGUIText("考核时间", "离考试结束还剩10分钟！", 5);
            }

            if (FuncPara.aniTimeString == "00:05:00")
            {
                _mySketchRobot.SetUGUISprite("说话", 0.04f, 5);
                _specialUIDIc["Exercise"].SetActive(true);
                _mySketchRobot.SetUGUIText("考核时间", "离考试结束还剩5分钟！", 5);
            }
        }

        //重启本场景
        if (FunctionManager._nextScene != string.Empty)
        {
            // A reload of this same scene re-runs the stored case through the Task command.
            // _nextScene is cleared only after that call, because the Task branch builds the phase
            // list only while _nextScene still names this scene. Clearing it also stops this block
            // from running again next frame.
            if (FunctionManager._nextScene == SceneManager.GetActiveScene().name)
            {
                OpenPanel("Panel_Task");
                ButtonFunction("Button_Task" + (_TaskIndex + 1).ToString());
                FunctionManager._nextSceneFolder = string.Empty;
                FunctionManager._nextScene = string.Empty;
            }
        }

        //按钮
        if (Motion_Data.PauseControl == false && Motion_Data.MotionActive == true)
        {
            // The same test as the play/pause command: the icon offers pause while a motion runs
            // unpaused, and play otherwise.
            _specialUIDIc["Play_Pause"].GetComponent<Image>().sprite = _specialUISpriteDic["Pause"];
        }
        else
        {
            _specialUIDIc["Play_Pause"].GetComponent<Image>().sprite = _specialUISpriteDic["Play"];
        }

        // The camera icon is dimmed while no mode is active.
        if (FuncPara.currentMotion == MotionState.None)
        {
            _specialUIDIc["Camera"].GetComponent<Image>().sprite = _specialUISpriteDic["Camera_Inactive"];
        }
        else
        {
            _specialUIDIc["Camera"].GetComponent<Image>().sprite = _specialUISpriteDic["Camera_Active"];
        }

        // The blackboard backdrop shows while either introduction is on.
        _specialUIDIc["Blackboard_BG"].SetActive(FuncPara.introductionOn || CaseIntro.GetCaseIntroShow());
    }
}
