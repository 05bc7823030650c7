// Formula and sheet tools job: VariableTest reads the project's 公式表.xls (sheet Variables) into variables and
// expressions that evaluate and follow their variables, with decimal places; SheetProcess reads the motion
// editor's ProgramMotionID.xls into parameter names, the types that use them, defaults and choice lists.
using System.Collections.Generic;
using Expression.impl;
using Motion.MotionPlatform;
using Tests.Support;
using UnityEngine;
using Xunit;
using static Tests.Support.Sheets;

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
                    R("bad", "错误", "", "flow +", "", ""));
                new GameObject("MainScript").AddComponent<VariableTest>();
                Engine.Frames(1);

                Assert.Equal(7.5, System.Convert.ToDouble(ExpressionManager.GetValue("total")), 5);
                ExpressionManager.ChangeValue("count", 4);
                Assert.Equal(10.0, System.Convert.ToDouble(ExpressionManager.GetValue("total")), 5);
                Assert.Equal(new List<string> { "flow", "count" }, VariableManager._varList);
                Assert.Equal(2, VariableManager._varDecimalPlaces["flow"]);
                Assert.Equal(-1, VariableManager._varDecimalPlaces["count"]);
                Assert.NotEmpty(Engine.Errors());                      // the malformed formula is reported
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
