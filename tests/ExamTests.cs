// The learner's triggers, exercises, exams and fault diagnosis (exam006), one test a job, from the roots
// the host makes, with lesson data written into the data folder.
using Motion.MotionPlatform;
using Tests.Support;
using UnityEngine;
using Xunit;
using static Tests.Support.Sheets;
using static Tests.App002.AppStart;
using static Tests.Exam006.ExamLesson;

namespace Tests.Exam006
{
    public class ExamTests
    {
        /// <summary>
        /// Exercise mode: row 1 waits until the learner clicks Box (a click on another object does not
        /// do), row 2 until the right name is chosen in the selection window, row 3 until Box and Other
        /// are clicked with Ctrl held, row 4 until Box is double-clicked by its name; row 5's trigger type
        /// is not registered: it is reported and playback goes on; then row 6 moves Box. Exercise mode is
        /// entered as the task panel's button does, which shows the scene through the walker's camera; the
        /// learner's clicks go through the host's `click`.
        /// </summary>
        [Fact]
        public void Exercise_TriggerRowsWaitForTheLearner_ThenPlaybackGoesOn()
        {
            using (TempData data = new TempData())
            {
                ExamReset();
                string project = Project(data, "T1");
                string task = Task(project, "T1", R("C1", "拆外壳"));
                Table(task, "C1", new[] { R("1", "M1", "", "", "", "", "TRIGGER@1", ""), R("2", "M2", "", "", "", "", "TRIGGER@2", ""),
                        R("3", "M3", "", "", "", "", "TRIGGER@3", ""), R("4", "M4", "", "", "", "", "TRIGGER@4", ""),
                        R("5", "M5", "", "", "", "", "TRIGGER@5", ""), R("6", "M6", "", "", "", "EXCEL@1", "", "") },
                    Sheet("Group", R("组", "G0"), R("", "Box")),
                    Sheet("EXCEL", ExcelTitle, R("1", "1", "0", "SimpleMove", "", "4", "0,4,0", "", "", "", "", "", "", "")),
                    Sheet("TRIGGER", TriggerTitle,
                        R("1", "1", "MOUSEDOWN", "", "0", "Box", "", ""),
                        R("2", "2", "SELECTION", "", "Box", "这是什么零件？", "螺栓,外壳,垫片|外壳", ""),
                        R("3", "3", "DOUBLESELECT", "", "Box&Other", "", "", ""),
                        R("4", "4", "SELECTOBJBYNAME", "", "外壳", "Box", "外壳", ""),
                        R("5", "5", "NOSUCH", "", "", "", "", "")));
                GameObject box, other;
                FunctionManager functions = OpenWithBoxAndOther("Case1", "T1", "任务1", out box, out other);
                ExamClass.ExamDataAccess(MotionPlatformData.taskName);
                functions.st_Teaching.ExercisingProcess();
                CameraObserver.isFocusMode = false;
                CameraObserver.CaseCameraSet(false);
                Engine.Frames(10);

                Assert.True(MotionPlatformData.triggerPlay, Errors());
                Assert.Null(Camera.main);                            // the scene is shown through the walker's camera
                Click(other);
                Engine.Frames(10);
                Assert.True(MotionPlatformData.triggerPlay);
                Assert.Equal(0, MotionPlatformData.mainRowNumber);
                Click(box);
                Engine.Frames(5);
                Assert.True(MotionPlatformData.triggerPlay);
                Assert.Equal(1, MotionPlatformData.mainRowNumber);
                Gui("外壳");
                Engine.Frames(5);
                Assert.Equal(2, MotionPlatformData.mainRowNumber);
                Input.HoldKey(KeyCode.LeftControl);
                Click(other);
                Engine.Frames(30);
                Click(other);
                Engine.Frames(5);
                Assert.Equal(2, MotionPlatformData.mainRowNumber);       // the same part twice is not two parts
                Click(box);
                Input.ReleaseKey(KeyCode.LeftControl);
                Engine.Frames(30);
                Assert.Equal(3, MotionPlatformData.mainRowNumber);
                Click(box);
                Click(box);
                PlayToEnd();

                Assert.Contains("(6, C, Sheet: TRIGGER", Errors());
                Tests.Motion003.MotionLesson.Near(new Vector3(0, 4, 0), box.transform.position);
                Assert.Null(box.GetComponent<Collider>());
                Assert.Empty(TriggerFunctionManager._currentTriggerInfoList);
            }
        }

        /// <summary>
        /// Exercise mode, the other actions: dragging Lid up until the variable lift is in 1..5 (MOVE with a
        /// VALUESCOPE check), typing 50 for force in the input window (INPUT with a VALUEOFFSET check) and
        /// pressing the UI button OK (UGUI) each end their step.
        /// </summary>
        [Fact]
        public void Exercise_DragTypeAndUIButton_EachEndTheirStep()
        {
            using (TempData data = new TempData())
            {
                ExamReset();
                string project = Project(data, "T1");
                string task = Task(project, "T1", R("C1", "调整"));
                Table(task, "C1", new[] { R("1", "M1", "", "", "", "", "TRIGGER@1|TRIGGER@2", ""), R("2", "M2", "", "", "", "", "TRIGGER@3|TRIGGER@4", ""),
                        R("3", "M3", "", "", "", "", "TRIGGER@5", "") },
                    Sheet("TRIGGER", R("序号", "ID", "类型", "倒计时", "参数1", "参数2", "参数3", "参数4", "参数5", "参数6", "参数7", "参数8", "参数9"),
                        R("1", "1", "FUNCTION", "", "MOVE", "lift", "Lid", "0,1,0", "1", "true", "0", "5", ""),
                        R("2", "2", "VALUESCOPE", "", "lift", "1", "5", "0.1", "", "", "", "", ""),
                        R("3", "3", "INPUT", "", "", "force", "1", "力", "float", "100,100,80,30", "", "", ""),
                        R("4", "4", "VALUEOFFSET", "", "force", "50", "1", "0.1", "", "", "", "", ""),
                        R("5", "5", "UGUI", "", "OK", "", "", "", "", "", "", "", "")));
                GameObject lid = new GameObject("Lid", typeof(BoxCollider));
                GameObject ok = new GameObject("OK", typeof(RectTransform), typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Button));
                Canvas();
                FunctionManager functions = ExamRoots();
                Engine.Frames(1);
                functions.Hierarchy("Case1", "T1", "任务1");
                foreach (string variable in new[] { "lift", "force" })
                {
                    Expression.impl.ExpressionManager.CreateVariable(variable, "float", "0");
                    VariableManager._varList.Add(variable);
                    VariableManager._varDecimalPlaces.Add(variable, 2);
                }
                functions.st_Teaching.ExercisingProcess();
                Until(() => MotionPlatformData.triggerPlay);

                Vector3 mouse = Camera.main.WorldToScreenPoint(lid.transform.position);
                Input.mousePosition = mouse;
                Engine.Frames(2);
                Input.SetMouseButton(0, true);
                for (int i = 1; i <= 10; i++)
                {
                    Input.mousePosition = mouse + new Vector3(0, 10 * i, 0);
                    Engine.Frames(1);
                }
                Input.SetMouseButton(0, false);
                Until(() => MotionPlatformData.mainRowNumber == 1, 60);
                Assert.True(lid.transform.position.y > 1f, "Lid dragged up: " + lid.transform.position);

                Until(() => functions.GetComponent<TriggerWindow>() != null, 60);
                GUIInput.Type("0", "50");
                Engine.Frames(1);
                Gui("确定");
                Until(() => MotionPlatformData.mainRowNumber == 2, 60);
                Assert.Equal(50f, (float)VariableManager.GetValue("force"));
                Engine.Frames(5);
                Assert.True(MotionPlatformData.triggerPlay);

                UnityEngine.EventSystems.EventSystem.Click(ok);
                Engine.Frames(5);
                Assert.False(MotionPlatformData.triggerPlay);
                Assert.Null(ok.GetComponent<UGUIClick>());

                // a MOVE row naming no scene object is reported, and neither it nor the step's end throws
                Blueprint.Data.BlueTable missing = new Blueprint.Data.BlueTable("TRIGGER");
                missing.AddRow("6", "6", "FUNCTION", "", "MOVE", "", "Nowhere", "0,1,0", "1", "true", "0", "5", "");
                TriggerFunctionManager.TriggerFunction("6", missing[0]);
                TriggerFunctionManager.AfterMotionInvalid(false);
                Assert.Contains("Nowhere物体在场景中不存在", Errors());
            }
        }

        /// <summary>
        /// Exercise mode, a step that keeps a part near another (CIRCLEREGION): Cap, turned a quarter about z and 3
        /// from Box, is moved in the world straight toward Box until it is 1 away, while the step waits for its click.
        /// </summary>
        [Fact]
        public void Exercise_CircleRegion_PullsThePartTowardItsTarget()
        {
            using (TempData data = new TempData())
            {
                ExamReset();
                string project = Project(data, "T1");
                string task = Task(project, "T1", R("C1", "限位"));
                Table(task, "C1", new[] { R("1", "M1", "", "", "", "", "TRIGGER@1|TRIGGER@2", "") },
                    Sheet("TRIGGER", TriggerTitle, R("1", "1", "MOUSEDOWN", "", "0", "Box", "", ""), R("2", "2", "CIRCLEREGION", "", "Cap", "Box", "1", "")));
                GameObject box, other;
                FunctionManager functions = OpenWithBoxAndOther("Case1", "T1", "任务1", out box, out other);
                GameObject cap = new GameObject("Cap");
                cap.transform.position = new Vector3(3, 0, 0);
                cap.transform.eulerAngles = new Vector3(0, 0, 90);
                functions.st_Teaching.ExercisingProcess();
                Until(() => MotionPlatformData.triggerPlay);
                Engine.Frames(2);

                Tests.Motion003.MotionLesson.Near(new Vector3(1, 0, 0), cap.transform.position);
            }
        }

        /// <summary>
        /// Exam mode with level awards: three scored steps of 10 (考核.xls). The first is done at once (full
        /// marks, a watermelon), the second after its 1 s limit ran out (half, an apple), the third with a
        /// wrong choice (nothing, a bomb). The exam ends with the table: 15 of 30 is 50 %, the attempt is
        /// recorded in ExamInfo.json and ranked first, and the phase and total evaluations open.
        /// </summary>
        [Fact]
        public void Exam_ScoresEachStep_RecordsAndRanksTheAttempt()
        {
            using (TempData data = new TempData())
            {
                ExamReset();
                System.IO.File.WriteAllText(data.File("StreamingAssets/Blueprint/Config/Settings/1代平台启动文件.txt"), "Project:P1\nUseLevelAward:true\n");
                string project = Project(data, "T1");
                string task = Task(project, "T1", R("C1", "拆外壳"));
                Table(task, "C1", new[] { R("1", "M1", "", "", "", "", "TRIGGER@1", ""), R("2", "M2", "", "", "", "", "TRIGGER@2", ""),
                        R("3", "M3", "", "", "", "", "TRIGGER@3", "") },
                    Sheet("TRIGGER", TriggerTitle,
                        R("1", "1", "MOUSEDOWN", "", "0", "Box", "", ""),
                        R("2", "2", "MOUSEDOWN", "1", "0", "Box", "", ""),
                        R("3", "3", "SELECTION", "", "Box", "它用什么材料？", "钢,铝|铝", "")));
                Write(task + "/考核.xls", "考核", R("操作ID", "步骤", "分值", "得分提示", "失分提示"),
                    R("ID_C1_2", "点击外壳", "10", "点击正确", "应点击外壳"),
                    R("ID_C1_3", "再次点击外壳", "10", "点击正确", "应点击外壳"),
                    R("ID_C1_4", "识别材料", "10", "选择正确", "外壳是铝的"));
                new GameObject("Box");
                Canvas();
                FunctionManager functions = ExamRoots();
                Engine.Frames(1);
                functions.Hierarchy("Case1", "T1", "任务1");
                functions.ExamState("start");
                Until(() => MotionPlatformData.triggerPlay);

                Click(GameObject.Find("Box"));
                Until(() => MotionPlatformData.mainRowNumber == 1 && MotionPlatformData.triggerPlay);
                Engine.Frames(70);
                Click(GameObject.Find("Box"));
                Until(() => MotionPlatformData.mainRowNumber == 2);
                Gui("钢");
                Until(() => MyAward.ShowTotalEvaluation, 600);

                Assert.Equal(new[] { 10f, 5f, 0f }, ExamClass.ItemScore);
                Assert.Equal(1, FuncPara.totalWatermelonCount);
                Assert.Equal(1, FuncPara.totalAppleCount);
                Assert.Equal(1, MyAward.BombCount);
                Assert.Equal("50", FuncPara.totalScore);
                Assert.False(FuncPara.examStart);
                Assert.True(MyAward.ShowLevelEvaluation);
                Assert.Equal("学渣", FuncPara.totalString);
                Assert.Equal("学神", MyExamInfoManager.GetEvaluationString(90, 100));   // exactly 90 and 70 percent open their bands
                Assert.Equal("学酥", MyExamInfoManager.GetEvaluationString(70, 100));
                Assert.Equal(1, FuncPara.currentRankingInt);
                Assert.Equal("外壳是铝的", ExamClass.StepHintContent2[2]);
                Assert.Contains("张三~001~", System.IO.File.ReadAllText(data.StreamingAssets + "/ExamInfo.json"));
                new MyExamInfoManager().Initial();
                Assert.Equal(15, MyExamInfoManager.dicExamInfo["T1"][0].totalScore);
            }
        }

        /// <summary>
        /// In an exam with two attempts allowed (ExerciseTips.ExamAttemptNum), a wrong click is counted; the
        /// second wrong click in a row ends the step without score, and the count starts again for the next
        /// step, where one wrong click is followed by the right one and scores.
        /// </summary>
        [Fact]
        public void Exam_WrongActionsAreCounted_UpToTheAttemptLimit()
        {
            using (TempData data = new TempData())
            {
                ExamReset();
                ExerciseTips.ExamAttemptNum = 2;
                string project = Project(data, "T1");
                string task = Task(project, "T1", R("C1", "拆外壳"));
                Table(task, "C1", new[] { R("1", "M1", "", "", "", "", "TRIGGER@1", ""), R("2", "M2", "", "", "", "", "TRIGGER@1", "") },
                    Sheet("TRIGGER", TriggerTitle, R("1", "1", "MOUSEDOWN", "", "0", "Box", "", "")));
                Write(task + "/考核.xls", "考核", R("操作ID", "步骤", "分值", "得分提示", "失分提示"),
                    R("ID_C1_2", "点击外壳", "10", "", ""), R("ID_C1_3", "再次点击外壳", "10", "", ""));
                GameObject box, other;
                FunctionManager functions = OpenWithBoxAndOther("Case1", "T1", "任务1", out box, out other);
                functions.ExamState("start");
                Until(() => MotionPlatformData.triggerPlay);

                Click(other);
                Engine.Frames(30);
                Assert.True(MotionPlatformData.triggerPlay);
                Click(other);
                Until(() => MotionPlatformData.mainRowNumber == 1 && MotionPlatformData.triggerPlay);
                Click(other);
                Engine.Frames(30);
                Click(box);
                Engine.Frames(5);

                Assert.Equal(new[] { 0f, 10f }, ExamClass.ItemScore);
                Assert.Equal(1, MyAward.BombCount);
            }
        }

        /// <summary>
        /// Fault diagnosis in an exam: 故障考核.xls gives Pump the fault 漏油 (its material turns to Rust when
        /// the faults are set). The learner double-clicks Pump, says it has a fault, names it and its
        /// remedy: the remedy puts the material back and the step scores its full marks.
        /// </summary>
        [Fact]
        public void FaultDiagnosis_FaultSetFoundAndScored()
        {
            using (TempData data = new TempData())
            {
                ExamReset();
                string project = Project(data, "T1");
                string task = Task(project, "T1", R("C1", "排故"));
                Table(task, "C1", new[] { R("1", "M1", "", "", "", "PROGRAM@1", "", ""), R("2", "M2", "", "", "", "", "TRIGGER@1", "") },
                    Sheet("PROGRAM", R("序号", "ID", "类型"), R("1", "1", "TroubleInitial")),
                    Sheet("TRIGGER", TriggerTitle, R("1", "1", "CHECKTROUBLE", "", "Pump", "true", "", "")));
                Write(task + "/故障考核.xls", "故障部件", R("ID", "物体", "名称", "区域", "故障", "故障动作", "排除方法", "排除动作"),
                    R("2", "Pump", "泵", "A", "漏油", "ChangeMats:Pump|Rust", "更换密封圈", "ChangeMats:Pump|Steel"),
                    R("3", "Valve", "阀", "A", "卡死", "HideShow:Valve|true", "清洗阀芯", "HideShow:Valve|false"));
                Write(task + "/故障考核.xls", "故障考核", R("序号", "项", "值"), R("2", "考核故障数量", "1"), R("3", "指定的考核故障", "2"), R("4", "故障范围", "A"));
                Write(task + "/考核.xls", "考核", R("操作ID", "步骤", "分值", "得分提示", "失分提示"), R("ID_C1_3", "排除泵的故障", "10", "", ""));
                System.IO.File.WriteAllText(data.File("Resources/_Sketch/P1/_材质及预制件/Rust.mat"), "");
                GameObject pump = new GameObject("Pump", typeof(MeshRenderer));
                pump.GetComponent<Renderer>().material = new Material("") { name = "Steel" };
                new GameObject("Valve", typeof(MeshRenderer)).transform.position = new Vector3(3, 0, 0);
                Canvas();
                FunctionManager functions = ExamRoots();
                Engine.Frames(1);
                functions.Hierarchy("Case1", "T1", "任务1");
                functions.ExamState("start");
                Until(() => MotionPlatformData.triggerPlay);
                Assert.Equal("Rust", pump.GetComponent<Renderer>().material.name);

                Click(pump);
                Click(pump);
                Gui("该部件有故障");
                Gui("漏油");
                Gui("更换密封圈");
                Engine.Frames(5);

                Assert.False(MotionPlatformData.triggerPlay);
                Assert.Equal("Steel", pump.GetComponent<Renderer>().material.name);
                Assert.Equal(10f, ExamClass.ItemScore[0]);
                Assert.Contains("故障类型是否选择正确:正确", ExamClass.StepHintContent[0]);

                // three faults asked of area A's two parts: the draw ends with an error instead of redrawing forever
                NPOI.HSSF.UserModel.HSSFWorkbook wb;
                using (System.IO.FileStream fs = System.IO.File.OpenRead(task + "/故障考核.xls")) wb = new NPOI.HSSF.UserModel.HSSFWorkbook(fs);
                wb.GetSheet("故障考核").GetRow(1).GetCell(2).SetCellValue("3");
                using (System.IO.FileStream fs = System.IO.File.Create(task + "/故障考核.xls")) wb.Write(fs);
                Assert.True(System.Threading.Tasks.Task.Run(() => TroubleManager.Initial()).Wait(10000));
                // in an exercise with tips, the remedy picked for Valve (the drawn fault) is the one scored
                ExerciseTips.EnableExerciseTips = true;
                FuncPara.currentMotion = MotionState.Exercising;
                GameObject valve = GameObject.Find("Valve");
                valve.GetComponent<Renderer>().enabled = false;
                TroubleUI.AddTroubleTriggerObj("Valve", Vector2.zero);
                Gui("该部件有故障");
                Gui("卡死");
                Gui("清洗阀芯");
                Assert.True(valve.GetComponent<Renderer>().enabled);
            }
        }

        /// <summary>
        /// Standard parts: 标准件.xls lists bolt M8 of group Bolt1 with a nut. A form whose group (0 in the
        /// lesson's Group sheet) holds Bolt1 is filled from that row; the nut, which has no group of its own
        /// in the lesson, gets a new one, added to the lesson's Group sheet by the sheet program.
        /// </summary>
        [Fact]
        public void StandardParts_FillTheFormFromTheMatchingPart()
        {
            using (TempData data = new TempData())
            {
                ExamReset();
                ExcelOpration(data);
                string project = Project(data, "T1");
                Write(project + "/标准件.xls", "Sheets", R("表", "组列", "类型"), R("螺栓", "1", "紧固件"), R("垫圈", "1", "紧固件"));
                Write(project + "/标准件.xls", "螺栓", R("规格", "组", "长度", "螺母"), R("M8", "0", "40", "Group:Nut"));
                Write(project + "/标准件.xls", "垫圈", R("规格", "组", "厚度"), R("W8", "0", "2"));
                Write(project + "/标准件.xls", "Group", R("组", "G0"), R("", "Bolt1"));
                string lesson = project + "/T1/C/C1.xls";
                Write(lesson, "Group", R("组", "G0"), R("", "Bolt1"));

                StandardComponent.Clear();
                StandardComponent.Initial();
                string[] form = { "", "0", "", "" };
                StandardComponent.SetValue("螺栓", 1, ref form, lesson, "紧固件");

                Assert.Equal(new[] { "M8", "0", "40", "1" }, form);
                Assert.Equal("Nut", WaitForCell(lesson, "Group", 1, 2, "Nut"));
                Assert.Equal("Group1", WaitForCell(lesson, "Group", 0, 2, "Group1"));

                // a washer whose group is given by its names instead of its number
                string[] named = { "", "Bolt1", "" };
                StandardComponent.SetValue("垫圈", 1, ref named, lesson, "紧固件");
                Assert.Equal(new[] { "W8", "Bolt1", "2" }, named);
            }
        }

        /// <summary>
        /// Data export in an exam, run from another folder: a row records the variable temp into sheet 数据
        /// of the report template 报告 at row 3, column 1; the next row exports: the template is copied to
        /// the desktop under the learner's name and the value written into its cell by the sheet program.
        /// The exam then ends (the Canvas's score sheet, switched off, is left alone).
        /// </summary>
        [Fact]
        public void Exam_DataManagerExportsTheRecordedValues()
        {
            using (TempData data = new TempData())
            {
                ExamReset();
                ExcelOpration(data);
                string desktop = data.Root + "/Desktop";
                System.IO.Directory.CreateDirectory(desktop);
                System.Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
                string cwd = System.Environment.CurrentDirectory;
                System.Environment.CurrentDirectory = data.Root;   // run from elsewhere than the test's folder
                string project = Project(data, "T1");
                string task = Task(project, "T1", R("C1", "测量"));
                Write(project + "/报告.xls", "数据", R("实验报告"));
                Table(task, "C1", new[] { R("1", "M1", "", "", "", "PANEL@1", "", ""), R("2", "M2", "", "", "", "PANEL@2", "", "") },
                    Sheet("PANEL", R("序号", "ID", "类型", "参数1", "参数2"), R("1", "1", "DataRecord", "报告~数据~3~1", "$temp"), R("2", "2", "DataExport", "实验报告", "报告")));
                DataManager.Clear();
                Canvas();
                FunctionManager functions = ExamRoots();
                Engine.Frames(1);
                functions.Hierarchy("Case1", "T1", "任务1");
                Expression.impl.ExpressionManager.CreateVariable("temp", "float", "36.5");
                VariableManager._varList.Add("temp");
                VariableManager._varDecimalPlaces.Add("temp", 1);
                functions.ExamState("start");
                PlayToEnd();

                Assert.DoesNotContain("ExamFinish", Errors());   // the exam ended without the switched-off score sheet
                string[] files = System.IO.Directory.GetFiles(desktop, "张三-001-*-实验报告.xls");
                Assert.Single(files);
                Assert.Equal("36.5", WaitForCell(files[0], "数据", 3, 1, "36.5"));
                System.Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", null);
                System.Environment.CurrentDirectory = cwd;
            }
        }

        /// <summary>
        /// Branches: table C1 takes branch B when the variable mode is 2 (a Branch step), so table C2 is
        /// played from C2_B.xls, which moves Box up, instead of C2.xls or C2_A.xls.
        /// </summary>
        [Fact]
        public void Branch_TheNextTableIsPlayedFromTheBranchTaken()
        {
            using (TempData data = new TempData())
            {
                ExamReset();
                string project = Project(data, "T1");
                string task = Task(project, "T1", R("C1", "判断"), R("C2", "处理"));
                Table(task, "C1", new[] { R("1", "M1", "", "", "", "PROGRAM@1", "", "") },
                    Sheet("PROGRAM", R("序号", "ID", "类型", "变量", "值", "分支"), R("1", "1", "Branch", "mode", "1~2", "A~B")));
                string[] move = { "4,0,0", "0,0,4", "0,4,0" };
                string[] tables = { "C2", "C2_A", "C2_B" };
                for (int i = 0; i < 3; i++)
                {
                    Table(task, tables[i], new[] { R("1", "M1", "", "", "", "EXCEL@1", "", "") },
                        Sheet("Group", R("组", "G0"), R("", "Box")),
                        Sheet("EXCEL", ExcelTitle, R("1", "1", "0", "SimpleMove", "", "4", move[i], "", "", "", "", "", "", "")));
                }
                GameObject box = new GameObject("Box");
                Canvas();
                FunctionManager functions = ExamRoots();
                Engine.Frames(1);
                functions.Hierarchy("Case1", "T1", "任务1");
                Expression.impl.ExpressionManager.CreateVariable("mode", "int", "2");
                VariableManager._varList.Add("mode");
                VariableManager._varDecimalPlaces.Add("mode", 0);
                PlayToEnd();

                Assert.Equal("B", BranchManager.GetBranchName("C2"));
                Tests.Motion003.MotionLesson.Near(new Vector3(0, 4, 0), box.transform.position);
            }
        }

    }
}
