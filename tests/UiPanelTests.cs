// The IMGUI panels (PanelManager over PanelController, DiagramController, ScrollViewController) and the
// panel editor, one test a job, from the roots the host makes: a lesson row opens a panel of the task's
// _Panel/Panel.xls with its chart and scroll table, follows its object and the variables, and closes with its row.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Motion.MotionPlatform;
using Tests.Support;
using UnityEngine;
using Xunit;
using static Tests.Support.Sheets;
using static Tests.App002.AppStart;

namespace Tests.Ui007
{
    public class UiPanelTests
    {
        /// <summary>Panel.xls's title row: A description … Z (26 columns).</summary>
        internal static readonly string[] PanelTitle = Enumerable.Range(0, 26).Select(i => ((char)('A' + i)).ToString()).ToArray();

        internal static string[] Row(params string[] cells)
        {
            string[] row = new string[26];
            for (int i = 0; i < 26; i++) row[i] = i < cells.Length ? cells[i] : "";
            return row;
        }

        /// <summary>
        /// A lesson row shows panel Score (closing after the row), its chart of 2t and its scroll table of
        /// the score: the window sits at Box's screen point plus the offset of Panel位置修正.txt; text typed
        /// into its field and submitted sets the variable; the button labelled with the variable and the
        /// table's new rows show its new value; the chart ends at 2 and everything closes with the row.
        /// </summary>
        [Fact]
        public void Panel_OpensFollowsItsObjectAndVariables_AndCloses()
        {
            using (TempData data = new TempData())
            {
                Reset();
                string project = Project(data, "T1");
                UiScreenFlowTests.Tips(project);
                string task = Task(project, "T1", R("C1", "阶段1"));
                Table(task, "C1", new[] { R("1", "M1", "", "", "", "PANEL@1|PANEL@2|PANEL@3", "", "1") },
                    Sheet("PANEL", R("序号", "ID", "类型", "面板", "General", "时间", "消失", "频率", "时长", "公式", "横", "纵", "颜色", "粗细", "变量"),
                        R("1", "1", "ONLY", "Score", "TRUE"),
                        R("2", "2", "DIAGRAM", "Score", "1", "10,150,100,50", "0.1", "1", "", "t*2", "1", "1", "255,0,0", "1", "$curve"),
                        R("3", "3", "SCROLLVIEW", "Score_S1", "1", "true", "", "0.25", "1", "", "")));
                Write(task + "/_Panel/Panel.xls", "Score", PanelTitle,
                    Row("窗口", "", "", "Window", "100,100,300,200", "得分|Score"),
                    Row("值", "", "1", "Label", "10,30,100,30", "$score"),
                    Row("输入", "", "2", "TextField", "10,70,100,30", "$score"),
                    Row("提交", "", "3", "Button", "10,110,100,30", "提交~Score_2"),
                    Row("显示", "", "4", "Button", "120,110,100,30", "$score"),
                    Row("记录", "S1", "10", "BeginScrollView", "10,210,200,60", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "0,0,180,300_false_true"),
                    Row("得分", "", "11", "Label", "0,0,80,20", "$score"),
                    Row("结束", "", "12", "EndScrollView", "0,0,0,0", ""));
                File.WriteAllText(task + "/_Panel/Panel位置修正.txt", "Score~Box~20,10");
                Expression.impl.ExpressionManager.CreateVariable("score", typeof(float), 5f);
                VariableManager._varDecimalPlaces["score"] = 0;
                Expression.impl.ExpressionManager.CreateVariable("curve", typeof(float), 0f);
                GameObject box = new GameObject("Box");
                box.transform.position = new Vector3(1, 2, 0);
                SketchCanvas.Build();
                FunctionManager functions = Roots();
                Engine.Frames(1);

                functions.Hierarchy("Case1", "T1", "任务1");
                Engine.Frames(30);
                Assert.Contains("Score", PanelManager.PanelData.WindowNameList);
                Vector3 boxOnScreen = Camera.main.WorldToScreenPoint(box.transform.position);
                Rect window = PanelManager.PanelData.PanelWindowDic["Score"].ComponentDic[0].RectValue;
                Assert.Equal(boxOnScreen.x + 20, window.x, 2);
                Assert.Equal(Screen.height - boxOnScreen.y + 10, window.y, 2);
                string error = string.Empty;
                Assert.True(PanelManager.PanelData.Load(task + "/_Panel/Panel.xls", "Score_S1", ref error, string.Empty), error);
                bool found = false;
                Assert.Equal(new Vector2(window.x + 162, window.y + 125), PanelManager.GetButtonPos("Score_4", ref found));   // not in group S1
                Assert.True(found);
                PanelManager.PanelData.PanelWindowDic["Score"]._windowGroupID = string.Empty;

                GUIInput.Type("5", "9");
                Engine.Frames(1);
                GUIInput.PendingClick = "提交";
                Engine.Frames(1);
                Assert.Equal(9f, VariableManager.GetValue("score"));
                TriggerUnit waiting = new TriggerUnit { BtnFuncList = new List<string> { "SCORE_4" } };
                TriggerManager.triggerUnitList.Add(waiting);
                MotionPlatformData.triggerPlay = true;
                GUIInput.PendingClick = "9";
                Engine.Frames(1);
                TriggerManager.triggerUnitList.Clear();
                Assert.False(MotionPlatformData.triggerPlay);

                Assert.True(PanelManager.DiagramData.DiagramDic.ContainsKey("Score_1"));
                Engine.Frames(20);
                Assert.Contains("9", PanelManager.ScrollData.ScrollCompnentDic["Score1"].ShowComponent.Select(c => c.Txt));
                Engine.Frames(150);
                Assert.Equal(2f, (float)Expression.impl.ExpressionManager.GetValue("curve"), 2);
                Assert.DoesNotContain("Score", PanelManager.PanelData.WindowNameList);
                Assert.False(PanelManager.DiagramData.DiagramDic.ContainsKey("Score_1"));
                Assert.False(PanelManager.ScrollData.ScrollCompnentDic.ContainsKey("Score1"));

                // A saved scroll state with two variables and one expression; a rect placed by keywords.
                PanelManager.ScrollData.LoadFromState("1", new System.Collections.Hashtable { { "Show", "true" }, { "S", "a1,0|a2,0&e1,a1*2&Score_S1_1&true&false&1&1&false" } });
                Assert.True(Expression.impl.ExpressionManager.IsCreatedExpression("e1"));
                bool right = true;
                Assert.Equal(Screen.width - 200, PanelManager.ScrollData.GetRect("right,lower,200,60", ref right).x);
                Assert.Equal(Screen.height - 60, PanelManager.PanelData.GetRect("right,lower,200,60", ref right).y);
            }
        }

        static void Drag(Vector2 from_gui, Vector2 to_gui)
        {
            Input.mousePosition = new Vector3(from_gui.x, Screen.height - from_gui.y, 0);
            Input.HoldKey(KeyCode.Mouse0);
            Engine.Frames(1);
            Input.mousePosition = new Vector3(to_gui.x, Screen.height - to_gui.y, 0);
            Engine.Frames(1);
            Input.ReleaseKey(KeyCode.Mouse0);
            Engine.Frames(1);
        }

        static void Gui(string text)
        {
            GUIInput.PendingClick = text;
            Engine.Frames(1);
        }

        /// <summary>
        /// In the editor (F3): a new window Quiz, a button added to it and dragged 50 px right and 30 px
        /// down, saved; WindowList.json names the window, and Panel.xls gives the button at its new place
        /// both to the playback's loader and to the editor opened again.
        /// </summary>
        [Fact]
        public void PanelEditor_CreatesMovesAndSaves_AndReadsBack()
        {
            using (TempData data = new TempData())
            {
                Reset();
                Motion_Data.isEditor = true;
                MotionPlatformData.projectName = "P1";
                MotionPlatformData.taskName = "T1";
                Directory.CreateDirectory(data.Root + "/Resources/_Sketch/P1/T1/_Panel");
                new GameObject("Editor").AddComponent<PanelEditor>();
                PanelEditor.PanelData = new PanelController();
                Engine.Frames(1);
                Input.SetKeyDown(KeyCode.F3);
                Engine.Frames(2);

                Gui("1.创建新窗口");
                GUIInput.Type("#0", "Quiz");
                Engine.Frames(1);
                Gui("确定");
                Assert.True(PanelEditor.PanelData.ShowCurrentWindow["Quiz"]);
                Gui("2.编辑窗口");
                Gui("编辑");
                Gui("添加新控件");
                Gui("按钮");
                Gui("确定");
                int button = PanelEditor.PanelData.PanelWindowDic["Quiz"].ComponentIndex.Last();
                Rect before = PanelEditor.PanelData.PanelWindowDic["Quiz"].ComponentDic[button].RectValue;
                Rect window = PanelEditor.PanelData.PanelWindowDic["Quiz"].ComponentDic[0].RectValue;
                Vector2 grip = new Vector2(window.x + before.x + 5, window.y + before.y + 5);
                Drag(grip, grip + new Vector2(50, 30));
                Gui("4.退出并保存");
                Assert.False(PanelEditor.show);

                string dir = data.Root + "/Resources/_Sketch/P1/T1/_Panel/";
                Assert.Contains("Quiz", File.ReadAllText(dir + "WindowList.json"));
                string error = string.Empty;
                PanelController played = new PanelController();
                Assert.True(played.Load(dir + "Panel.xls", "Quiz", ref error, string.Empty), error);
                Assert.Equal(GUIType.Button, played.PanelWindowDic["Quiz"].ComponentDic[button].ComponentType);
                Assert.Equal(new Rect(before.x + 50, before.y + 30, before.width, before.height), played.PanelWindowDic["Quiz"].ComponentDic[button].RectValue);

                PanelEditor.PanelData = new PanelController();
                Input.SetKeyDown(KeyCode.F3);
                Engine.Frames(2);
                Assert.Equal(new Rect(before.x + 50, before.y + 30, before.width, before.height), PanelEditor.PanelData.PanelWindowDic["Quiz"].ComponentDic[button].RectValue);

                // a window made and left unsaved is gone when the editor opens again, and saving then works
                Gui("1.创建新窗口");
                GUIInput.Type("#0", "Draft");
                Engine.Frames(1);
                Gui("确定");
                Gui("5.退出但不保存");
                Input.SetKeyDown(KeyCode.F3);
                Engine.Frames(2);
                Gui("4.退出并保存");
                Assert.False(PanelEditor.show);
                Assert.DoesNotContain("Draft", File.ReadAllText(dir + "WindowList.json"));
            }
        }
    }
}
