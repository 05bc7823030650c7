// The platform's IMGUI windows on the main object (002), one test a job, from the roots the host makes:
// system configuration (Configuration.xls), the language switch kept in PlayerPrefs, the case
// introduction with its movie and question, the picture store, the tool menu, the warning window.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Blueprint.extension.Tools;
using Motion.MotionPlatform;
using Tests.Support;
using UnityEngine;
using Xunit;
using static Tests.Support.Sheets;
using static Tests.App002.AppStart;

namespace Tests.Ui007
{
    public class UiMenuTests
    {
        static void Gui(string text)
        {
            GUIInput.PendingClick = text;
            Engine.Frames(1);
        }

        static T Add<T>(FunctionManager functions) where T : Component
        {
            return functions.gameObject.GetComponent<T>() ?? functions.gameObject.AddComponent<T>();
        }

        /// <summary>
        /// Configuration.xls: the MENU sheet lists two tabs and a third whose sheet is missing (reported);
        /// the second tab's button (QuitFullScreen) leaves full screen through SystemConfiguratin; the
        /// close icon hides the window.
        /// </summary>
        [Fact]
        public void SystemConfiguration_TabsFromTheSheet_AndTheirButtonsAct()
        {
            using (TempData data = new TempData())
            {
                Reset();
                string project = Project(data, "T1");
                string path = project + "/_项目配置/Configuration.xls";
                Write(path, "MENU", R("页"), R("显示"), R("退出全屏"), R("缺页"));
                Write(path, "显示", R("名称", "类型", "位置", "文字"), R("字幕", "Toggle", "10,10,100,30", "显示字幕", "", "", "", "", "", "", "", "", "true"));
                Write(path, "退出全屏", R("名称", "类型", "位置", "文字"), R("QuitFullScreen", "Button", "10,10,100,30", "确定退出"));
                FunctionManager functions = Roots();
                Add<SystemConfiguratin>(functions);
                Engine.Frames(1);
                Assert.Contains(Engine.Logged(LogType.Error), m => m.Contains("Sheet：缺页，表格加载为空"));
                Screen.fullScreen = true;

                SystemConfiguratin.ConfigurationMenuClass.SetActive(true);
                Gui("确定退出");
                Assert.True(Screen.fullScreen);
                Gui("退出全屏");
                Gui("确定退出");
                Assert.False(Screen.fullScreen);
                Gui("guanbi");
                Gui("显示");
                Gui("退出全屏");
                Gui("确定退出");
                Screen.fullScreen = true;
                Gui("确定退出");
                Assert.True(Screen.fullScreen);
            }
        }

        /// <summary>
        /// The language kept in PlayerPrefs (English) is the platform's at start, and the hierarchy menu
        /// shows its English names; choosing Chinese in the system configuration and confirming keeps
        /// "false" in PlayerPrefs and the menu turns Chinese.
        /// </summary>
        [Fact]
        public void Language_KeptInPlayerPrefs_SwitchedInTheSystemConfiguration()
        {
            using (TempData data = new TempData())
            {
                Reset();
                PlatformLanguage.SetPlatformLanguage(false);
                PlayerPrefs.SetString("PlatformLanguage", "true");
                Project(data, "T1");
                string[,] colours = new string[1, 10];
                for (int i = 0; i < 10; i++) colours[0, i] = (20 * i) + ",128,200";
                new JsonOperator().Blue_JsonWriter(data.File("StreamingAssets/Sketch/背景色/BGColor.json"), "COLOR", new[] { "RGB" }, colours, true);
                FunctionManager functions = Roots();
                Add<MySystemConfiguration>(functions);
                Engine.Frames(2);
                Assert.True(PlatformLanguage.IsEnglish);
                Assert.Equal("Task1", HierarchyCenter.IntroTaskNameList["T1"]);

                functions.HidingMenuExecute("System");
                Gui("选择圈#6");
                Gui("OK1");
                Assert.False(MySystemConfiguration.show);
                Assert.Equal("false", PlayerPrefs.GetString("PlatformLanguage"));
                Assert.False(PlatformLanguage.IsEnglish);
                Engine.Frames(1);
                Assert.Equal("任务1", HierarchyCenter.IntroTaskNameList["T1"]);
            }
        }

        /// <summary>
        /// Before the exam, the case introduction: the task's movie from 视频.xls plays first, then the
        /// two pages of _案例说明/任务1.json, then the question of 案例说明问题.xls; a wrong answer closes
        /// it and the next try starts over with the movie, the right one lets the exam begin.
        /// </summary>
        [Fact]
        public void CaseIntroduction_MoviePagesAndQuestion_GateTheExam()
        {
            using (TempData data = new TempData())
            {
                Reset();
                string project = Project(data, "T1");
                Write(project + "/视频.xls", "Main", R("序号", "任务", "表", "视频", "小窗", "位置"), R("1", "T1", "C1", "开场", "true", "100,100,320,240"));
                File.WriteAllText(data.File("Resources/_Sketch/Vedio/开场.mp4"), "");
                CaseIntroduction intro = new CaseIntroduction();
                intro.AddItem("背景", "设备拆装前先断电。", "Background", "Power off first.");
                intro.AddItem("要求", "按顺序拆下外壳。", "Task", "Remove the cover.");
                File.WriteAllText(data.File("Resources/_Sketch/P1/_案例说明/任务1.json"), Newtonsoft.Json.JsonConvert.SerializeObject(intro));
                Write(project + "/_案例说明/案例说明问题.xls", "案例说明问题", R("案例", "", "问题", "A", "B", "C", "D", "答案"),
                    R("任务1", "", "拆装前先做什么？", "拆外壳", "断电", "拧螺丝", "喷漆", "断电"));
                FunctionManager functions = Roots();
                functions.gameObject.AddComponent<AudioSource>();
                CaseIntroQuestion question = Add<CaseIntroQuestion>(functions);
                Add<CaseIntro>(functions);
                Engine.Frames(1);
                MotionPlatformData.taskName = "T1";
                FuncPara.taskActive = global::Task.Case;
                FuncPara.examTitle = "任务1";

                for (int attempt = 0; attempt < 2; attempt++)
                {
                    Assert.False(question.GetConfirmCaseIntroQuestion());
                    Engine.Frames(1);
                    Assert.True(TestVedioCamera._showMovie);
                    Assert.False(CaseIntro.GetCaseIntroShow());
                    Gui("right_normal");
                    Assert.False(TestVedioCamera._showMovie);
                    Assert.True(CaseIntro.GetCaseIntroShow());
                    Gui("right_normal");
                    Assert.True(CaseIntro.GetCaseIntroShow());
                    Gui("right_normal");
                    Assert.True(CaseIntroQuestion.showCaseIntroQuestion);
                    Gui(attempt == 0 ? "拆外壳" : "断电");
                    Gui("确定");
                    Assert.False(CaseIntroQuestion.showCaseIntroQuestion);
                    Assert.False(CaseIntro.GetCaseIntroShow_Only());
                }
                Assert.True(question.GetConfirmCaseIntroQuestion());
            }
        }

        /// <summary>
        /// A picture the lesson shows (PicCheck, SetValid) is saved at its corner; in the editor it is
        /// dragged and its new place saved; the task opened again reads that place back.
        /// </summary>
        [Fact]
        public void PictureStore_ShowsDragsSavesAndReadsBack()
        {
            using (TempData data = new TempData())
            {
                Reset();
                string project = Project(data, "T1");
                Task(project, "T1", R("C1", "阶段1"));
                File.Copy(data.Root + "/Resources/_Sketch/Texture/Robot/待机/0.png", data.File("Resources/_Sketch/P1/T1/_图片/图1.png"));
                SketchCanvas.Build();
                FunctionManager functions = Roots();
                Engine.Frames(1);
                functions.TaskInit("T1", "任务1");
                Engine.Frames(1);

                Assert.True(PictureControler.Picture.PicCheck("图1", 1f));
                PictureControler.Picture.SetValid("图1");
                Motion_Data.isEditor = true;
                Vector2 corner = new Vector2(Screen.width - 1, Screen.height - 1);
                Input.mousePosition = new Vector3(corner.x + 0.5f, 0.5f, 0);
                Input.HoldKey(KeyCode.Mouse0);
                Engine.Frames(1);
                Input.mousePosition = new Vector3(100.5f, Screen.height - 200.5f, 0);
                Engine.Frames(1);
                Input.ReleaseKey(KeyCode.Mouse0);
                Gui("获取当前位置");

                PictureStore again = new PictureStore();
                again.PicInitialize("T1");
                Assert.True(again.PicSwitch.ContainsKey("图1"));
                Assert.Contains("100,200", File.ReadAllText(project + "/T1/_图片/PictureStore.json").Replace(" ", ""));
            }
        }

        /// <summary>
        /// The tool menu of 工具系统.xls: a tool-select step offers its right tools; in exercise, opening
        /// the menu's column and picking the right tool reports it right.
        /// </summary>
        [Fact]
        public void ToolSystem_MenuFromTheSheet_ChecksThePickedTool()
        {
            using (TempData data = new TempData())
            {
                Reset();
                string project = Project(data, "T1");
                Write(project + "/_项目配置/工具系统.xls", "工具系统", R("序号", "一级", "二级", "三级", "四级", "工具"),
                    R("", "说明", "", "", "", ""), R("0", "", "", "", "", ""),
                    R("1", "扳手类", "开口扳手", "", "", "kaikou"), R("2", "", "梅花扳手", "", "", "meihua"), R("3", "螺丝刀", "", "", "", "luosidao"));
                SketchCanvas.Build();
                FunctionManager functions = Roots();
                Add<ExerciseTips>(functions);
                ToolSystem tools = Add<ToolSystem>(functions);
                Engine.Frames(1);
                FuncPara.taskActive = global::Task.Case;
                FuncPara.currentMotion = MotionState.Exercising;

                tools.startShow(new[] { "meihua" });
                Gui("扳手类");
                Gui("梅花扳手");
                Assert.True(ToolSystem.selectRightTools);
                Gui("螺丝刀");
                Assert.False(ToolSystem.selectRightTools);
                FuncPara.currentMotion = MotionState.None;
                Engine.Frames(1);
                Assert.False(ToolSystem.show);
            }
        }

        /// <summary>
        /// A sheet that can't be written (the file is held open) opens the warning window; Retry once the
        /// file is free writes it and closes the window.
        /// </summary>
        [Fact]
        public void WarningTips_FailedWrite_RetriedFromTheWindow()
        {
            using (TempData data = new TempData())
            {
                Reset();
                FunctionManager functions = Roots();
                Add<WarningTips>(functions);
                Engine.Frames(1);
                string path = data.Root + "/表.xls";
                Directory.CreateDirectory(path);
                NewExcelOperator excel = new NewExcelOperator();
                Assert.False(excel.ExcelWriter(path, "S", new List<string> { "A" }, new List<List<string>> { new List<string> { "2" } }, true));
                Engine.Frames(1);
                Assert.False(File.Exists(path));
                Directory.Delete(path);
                Gui("重试");
                Gui("重试");
                Assert.Equal("2", excel.ExcelReader(path, "S")[0][0].ToString());
            }
        }
        /// <summary>
        /// Error paths of the menu and introduction data: a menu row whose parent comes later stops the
        /// menu there (rows before it stay, no task list is made); a case without its introduction file
        /// gets a template file and no board.
        /// </summary>
        [Fact]
        public void MenuAndIntroduction_BadOrMissingData()
        {
            using (TempData data = new TempData())
            {
                Reset();
                string path = data.File("Resources/_Sketch/P1/_项目配置/下拉层级菜单.xls");
                Write(path, "MENU", R("隶属", "显示", "文件夹", "ID", "English"), R("", "案例", "", "Case", "Case"),
                    R("Case", "任务1", "T1", "Case1", "Task1"), R("Later", "任务2", "T2", "Case2", "Task2"), R("", "以后", "", "Later", "Later"));
                HierarchyCenter menu = new HierarchyCenter(new GUIStyle(), new GUIStyle(), new GUIStyle(), new GUIStyle(), new GameObject("Text", typeof(GUIText)));
                menu.Init(path, "MENU");
                Assert.True(menu._hierarchyIDDic.ContainsKey("Case1"));
                Assert.False(menu._hierarchyIDDic.ContainsKey("Case2"));
                Assert.Empty(HierarchyCenter.TaskNameList);

                MotionPlatformData.projectName = "P1";
                Directory.CreateDirectory(data.Root + "/Resources/_Sketch/P1/_案例说明");
                CaseIntro.SetActive(true);
                CaseIntro.CaseStart("任务9");
                Assert.False(CaseIntro.GetCaseIntroShow_Only());
                Assert.Contains("ContentList", File.ReadAllText(data.Root + "/Resources/_Sketch/P1/_案例说明/任务9.json"));
            }
        }
    }
}
