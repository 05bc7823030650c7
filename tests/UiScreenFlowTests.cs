// The screen flow (002): SketchUIManager on the main scene's canvas (built as the scene holds it, see
// SketchCanvas), with the roots the host makes; login, the task list from the hierarchy menu, the mode
// buttons with the licence check in force, phases and back; the assistant's tips from 提示.xls.
using System.IO;
using System.Linq;
using Motion.MotionPlatform;
using Tests.Support;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Tests.Support.Sheets;
using static Tests.App002.AppStart;

namespace Tests.Ui007
{
    public class UiScreenFlowTests
    {
        static readonly string[] ExcelTitle = { "序号", "ID", "组", "类型", "加速", "速度", "向量", "轴", "", "角速度", "角度", "参考", "位置", "角度" };

        /// <summary>The project's tips workbook: the six sheets Skecth_Robot reads, column A one tip a row.</summary>
        internal static void Tips(string project)
        {
            string path = project + "/_项目配置/提示.xls";
            Write(path, "教提示", R("提示"), R("先看一遍拆装过程"), R("可以随时暂停"));
            Write(path, "练成功提示", R("提示"), R("做得好"), R("继续加油"));
            Write(path, "练失败提示", R("提示"), R("再试一次"));
            Write(path, "考核六十以下", R("提示"), R("还需努力"));
            Write(path, "考核六十八十", R("提示"), R("不错"));
            Write(path, "考核八十以上", R("提示"), R("优秀"));
        }

        static GameObject Ui(string path)
        {
            return GameObject.Find("Canvas").transform.Find(path).gameObject;
        }

        static void Click(string path)
        {
            Assert.True(EventSystem.Click(Ui(path)), path);
            Engine.Frames(1);
        }

        /// <summary>
        /// Login; the second task of the menu stays locked, Back asks and returns to the main scene; the
        /// first task opens and teaches, with its phases listed and the assistant reading the tips; Teach
        /// keeps teaching, Exercise and Exam stay locked, the phase list slides out, and a phase can't be
        /// picked while teaching.
        /// </summary>
        [Fact]
        public void ScreenFlow_LoginTaskModesPhasesAndBack()
        {
            using (TempData data = new TempData())
            {
                Reset();
                FuncPara.studentID = string.Empty;
                FuncPara.studentName = string.Empty;
                string project = Project(data, "T1", "T2");
                Tips(project);
                string task = Task(project, "T1", R("C1", "拆外壳"), R("C2", "装配"));
                foreach (string table in new[] { "C1", "C2" })
                {
                    Table(task, table, new[] { R("1", "M1", "", "", "", "EXCEL@1", "", "1") },
                        Sheet("Group", R("组", "G0"), R("", "Box")),
                        Sheet("EXCEL", ExcelTitle, R("1", "1", "0", "SimpleMove", "", "2", "1,0,0", "", "", "", "", "", "", "")));
                }
                new GameObject("Box");
                new GameObject("EventSystem").AddComponent<EventSystem>();
                SketchCanvas.Build();
                FunctionManager functions = Roots();
                Engine.Frames(2);

                Assert.True(Ui("Panel_Login").activeSelf);
                EventSystem.Type(Ui("Panel_Login/InputField_Name"), "张三");
                EventSystem.Type(Ui("Panel_Login/InputField_NO"), "2019001");
                Click("Panel_Login/Button_Login");
                Assert.True(Ui("Panel_Main").activeSelf);
                Assert.Equal("张三", FuncPara.studentName);

                Click("Panel_Main/Page1/Button_Task2");
                Assert.Equal(string.Empty, MotionPlatformData.taskName);
                Assert.NotEqual(string.Empty, functions.TipsString);
                Click("Panel_Task/Button_Back");
                Assert.True(Ui("Panel_Tip").activeSelf);
                Click("Panel_Tip/Button_Comfirm");
                Assert.Equal("Scene_MainUI", SceneManager.GetActiveScene().name);
                // the main scene loads anew: its canvas starts again, and the login is kept
                Object.Destroy(GameObject.Find("Canvas"));
                Engine.Frames(1);
                SketchCanvas.Build();
                Engine.Frames(1);
                Assert.True(Ui("Panel_Main").activeSelf);

                Click("Panel_Main/Page1/Button_Task1");
                Engine.Frames(2);
                Assert.True(Ui("Panel_Task").activeSelf);
                Assert.Equal("T1", MotionPlatformData.taskName);
                Assert.Equal(MotionState.Teaching, FuncPara.currentMotion);
                Assert.Equal("装配", Ui("Panel_Task/Button_Phase/Phase/Contents/Teach_Phase_Button_1").GetComponentInChildren<Text>().text);
                Assert.Equal("先看一遍拆装过程", Ui("Panel_Task/Exercise/Text_ExerciseTip").GetComponent<Text>().text);

                Click("Panel_Task/Button_StateTeach");
                Assert.Equal(MotionState.Teaching, FuncPara.currentMotion);
                Assert.False(Ui("Panel_Task/Exercise").activeSelf);
                Click("Panel_Task/Button_StateExercise");
                Assert.Equal(MotionState.Teaching, FuncPara.currentMotion);
                Click("Panel_Task/Button_StateExam");
                Assert.Equal(MotionState.Teaching, FuncPara.currentMotion);

                Click("Panel_Task/Button_Phase");
                Engine.Frames(40);
                Assert.Equal(-927f, Ui("Panel_Task/Button_Phase").GetComponent<RectTransform>().anchoredPosition.x, 1);
                Click("Panel_Task/Button_Phase/Phase/Contents/Teach_Phase_Button_1");
                Assert.Equal("考核时不能选择阶段", Ui("Panel_Task/Exercise/Text_ExerciseTip").GetComponent<Text>().text);
            }
        }
        /// <summary>
        /// The splash screen reads the project's EquipmentConfigration.json (the project named by the
        /// platform start file): its 程序启动界面 pictures; it fades in and loads the next scene.
        /// </summary>
        [Fact]
        public void SplashScreen_ReadsEquipmentConfiguration_AndLoadsTheNextScene()
        {
            using (TempData data = new TempData())
            {
                Reset();
                File.WriteAllText(data.File("StreamingAssets/Blueprint/Config/Settings/1代平台启动文件.txt"), "Blueprint:true\nProject:P1\nCase:\n");
                string png = data.Root + "/Resources/_Sketch/Texture/Robot/待机/0.png";
                File.Copy(png, data.File("Resources/_Sketch/P1/启动/背景.png"));
                File.Copy(png, data.File("Resources/_Sketch/P1/启动/宽屏.png"));
                File.WriteAllText(data.File("Resources/_Sketch/P1/_项目配置/EquipmentConfigration.json"),
                    "{\"ConfigrationCenter\":{\"程序启动界面\":{\"背景图片\":\"_Sketch/P1/启动/背景\",\"图片16比9\":\"_Sketch/P1/启动/宽屏\"}}}");
                Roots();
                GameObject former = new GameObject("FormerCamera", typeof(Camera));
                former.SetActive(false);
                SplashScreen splash = former.AddComponent<SplashScreen>();
                splash.levelToLoad = "Scene_MainUI";
                former.SetActive(true);
                Engine.Frames(1);
                Assert.Equal("背景", splash.splashLogo.name);
                Assert.Equal("宽屏", splash.DispalyImage1609.name);

                Engine.Frames(200);
                Assert.Equal("Scene_MainUI", SceneManager.GetActiveScene().name);
            }
        }
    }
}
