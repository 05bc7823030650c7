// Formula and sheet tools job: VariableTest reads the project's 公式表.xls (sheet Variables) into variables and
// expressions (also over other expressions) that evaluate and follow their variables, with their links and decimal places, and
// a lesson's SetVariable and Branch steps use them from the platform's start; SheetProcess reads the motion
// editor's ProgramMotionID.xls into parameter names, the types that use them, defaults and choice lists.
using System.Collections.Generic;
using Expression.impl;
using Motion.MotionPlatform;
using Tests.Support;
using UnityEngine;
using Xunit;
using static Tests.Support.Sheets;
using static Tests.App002.AppStart;

namespace Tests
{
    public class ToolsFormulaTests
    {
        [Fact]
        public void VariableTest_ReadsTheFormulaSheet_AndEvaluates()
        {
            Engine.Reset();
            VariableManager._varList.Clear();
            VariableManager._varDecimalPlaces.Clear();
            using (TempData data = new TempData())
            {
                MotionPlatformData.projectName = "Pump";
                Write(data.Root + "/Resources/_Sketch/Pump/公式表.xls", "Variables",
                    R("ID", "名称", "类型", "值", "小数", "输出"),
                    R("Variable"),
                    R("flow", "流量", "float", "2.5", "2", "TRUE"),
                    R("count", "台数", "int", "3", "", ""),
                    R("Expression"),
                    R("total", "总流量", "", "flow * count", "1", "false"),
                    R("share", "占比", "", "flow / total", "", ""),
                    R("chain", "连比", "", "flow > 2 == true", "", ""),   // regrouped to (flow > 2) == true
                    R("bad", "错误", "", "flow +", "", ""));
                new GameObject("MainScript").AddComponent<VariableTest>();
                Engine.Frames(1);

                Assert.Equal(7.5, System.Convert.ToDouble(ExpressionManager.GetValue("total")), 5);
                Assert.Equal(true, ExpressionManager.GetValue("chain"));
                ExpressionManager.ChangeValue("count", 4);
                Assert.Equal(10.0, System.Convert.ToDouble(ExpressionManager.GetValue("total")), 5);
                Assert.Equal(0.25, System.Convert.ToDouble(ExpressionManager.GetValue("share")), 5);   // a formula over a formula, kept whole
                Assert.Equal(new List<string> { "total", "share" }, ExpressionManager.AssociatedExpression("count"));   // what a change of count reaches
                Assert.Equal(new List<string> { "flow", "total", "count" }, ExpressionManager.AssociatedSubVariable("share"));
                Assert.False(ExpressionManager.ChangeExpression("total", "flow *"));
                Assert.Equal(new List<string> { "total", "share" }, ExpressionManager.AssociatedExpression("count"));   // a failed change keeps total's links
                Assert.Equal(new List<string> { "flow", "count" }, VariableManager._varList);
                Assert.Equal(2, VariableManager._varDecimalPlaces["flow"]);
                Assert.Equal(-1, VariableManager._varDecimalPlaces["count"]);
                Assert.NotEmpty(Engine.Errors());                      // the malformed formula is reported
            }
        }

        /// <summary>
        /// The platform's start file names project P1 and task T1; the project's 公式表.xls gives mode = 5, c = mode * 2
        /// and d = c - 3 (a formula over a formula). C1 sets mode to d (7) and branches on mode, so C2 plays its
        /// branch table C2_A, which moves Box to x 7.
        /// </summary>
        [Fact]
        public void FormulaSheet_FromTheStart_SetsAVariableAndChoosesTheBranch()
        {
            using (TempData data = new TempData())
            {
                Reset();
                System.IO.File.WriteAllText(data.File("StreamingAssets/Blueprint/Config/Settings/1代平台启动文件.txt"), "Project:P1\nCase:T1\n");
                string project = Project(data, "T1");
                Write(project + "/公式表.xls", "Variables", R("ID", "名称", "类型", "值", "小数", "输出"),
                    R("Variable"), R("mode", "模式", "int", "5", "", ""),
                    R("Expression"), R("c", "二倍", "", "mode * 2", "", ""), R("d", "差", "", "c - 3", "", ""));
                string task = Task(project, "T1", R("C1", "选择"), R("C2", "移动"));
                string[] program = { "序号", "ID", "类型", "参数", "", "", "", "", "", "" };
                Table(task, "C1", new[] { R("1", "M1", "", "", "", "PROGRAM@1", "", ""), R("2", "M2", "", "", "", "PROGRAM@2", "", "") },
                    Sheet("PROGRAM", program, R("1", "1", "SetVariable", "mode", "d", "", "", "", "", ""), R("2", "2", "Branch", "mode", "5~7", "B~A", "", "", "", "")));
                string[] excel = { "序号", "ID", "组", "类型", "加速", "速度", "向量", "轴", "", "角速度", "角度", "参考", "位置", "角度" };
                foreach (string table in new[] { "C2", "C2_A" })
                    Table(task, table, new[] { R("1", "M1", "", "", "", "EXCEL@1", "", "") },
                        Sheet("Group", R("组", "G0"), R("", "Box")),
                        Sheet("EXCEL", excel, R("1", "1", "0", "SetPos", "", "", "", "", "", "", "", "", table == "C2" ? "1,0,0" : "7,0,0", "0,0,0")));
                GameObject box = new GameObject("Box");
                Canvas();
                Roots();
                PlayToEnd();

                Assert.True(box.transform.position == new Vector3(7, 0, 0), box.transform.position + "\n" + Errors());
                Assert.Equal(11, ExpressionManager.GetValue("d"));
            }
        }

        [Fact]
        public void SheetProcess_ReadsParametersTypesAndDefaults()
        {
            Engine.Reset();
            SheetProcess.programTypeDic.Clear();
            using (TempData data = new TempData())
            {
                // type rows first (no third column), then the parameters with the types that use them
                Write(data.StreamingAssets + "/Sketch/ExcelMotionData/ProgramMotionID.xls", "PROGRAM",
                    R("名称", "默认值", "类型", "可改", "选项", "列名"),
                    R("Move", "移动", "", "", "", ";终点"),
                    R("Turn", "旋转", "", "", "", ""),
                    R("Kind", "Type", "Move&Turn", "false&false", "", ""),
                    R("Target", "5;8", "Move&Turn", "TRUE&true", "", ""),
                    R("Speed", "1", "Turn", "TRUE", "慢:0.5&快:2", ""));
                SheetProcess sheet = new SheetProcess();
                string[] columns = null;
                Dictionary<string, string[]> types = new Dictionary<string, string[]>();
                sheet.GetSheetColumn("PROGRAM", ref columns, ref types);
                Assert.Equal(new[] { "Kind", "Target", "Speed" }, columns);
                Assert.Equal(new[] { "Move", "Turn" }, types["PROGRAM"]);
                Assert.Equal(new[] { "Kind", "终点", "Speed" }, SheetProcess.programTypeDic["移动"]);

                bool[] shown = { true, true, true }, editable = { false, false, false };
                string[] values = new string[3], names = new string[3];
                Dictionary<int, Dictionary<string, string>> choices = new Dictionary<int, Dictionary<string, string>>();
                int hidden = sheet.SetSheetAttributes("PROGRAM", "Move", ref shown, ref values, ref editable, 0, ref choices, ref names);
                Assert.Equal(1, hidden);                               // Move has no Speed
                Assert.Equal(new[] { true, true, false }, shown);
                Assert.Equal(new[] { false, true, false }, editable);
                Assert.Equal(new[] { "移动", "5", "1" }, values);
                Assert.Equal("2", choices[2]["快"]);
            }
        }
    }
}
