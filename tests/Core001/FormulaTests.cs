// Formulas and expressions job: a project's Formula sheet (loaded through Main.Init) gives variables and
// expressions that evaluate arithmetic, comparison, logic, the built-in functions and vectors, and follow
// their variables; a malformed expression is reported with its position.
using System.Linq;
using Blueprint.framework.impl;
using Tests.Support;
using UnityEngine;
using Xunit;
using static Tests.Support.Sheets;

namespace Tests.Core001
{
    /// <summary>
    /// Engine.Reset runs at the start of each test, so errors, projects and formulas left by an
    /// earlier test are not counted in the asserts that follow.
    /// </summary>
    public class FormulaTests
    {
        /// <summary>The smallest project: one object with one state, and the Formula rows given.</summary>
        internal static void WriteProject(TempData data, string name, params string[][] formula_rows)
        {
            string dir = data.Project(name);
            // The Formula sheet's title row names the columns description, name, type, value and
            // decimals. The given rows follow it in order, with the Variable and Expression marker
            // rows included.
            Write(dir + "/公式表.xls", "MAIN", new[] { R("说明", "名称", "类型", "值", "小数") }.Concat(formula_rows).ToArray());
            // One START trigger and one TIMER response are enough for the project to load with its
            // trigger, response and state sheets present.
            Write(dir + "/触发表.xls", "MAIN", R("说明", "ID", "类型", "参数"), R("", "go", "START", ""));
            Write(dir + "/响应表.xls", "MAIN", R("说明", "ID", "类型", "参数", "每帧"), R("", "wait", "TIMER", "(tick),100"));
            // The object row Game is followed by rows whose object column is empty. These rows
            // belong to Game: one binds the trigger go, and one declares the bool state on, set to
            // false.
            Write(dir + "/状态表.xls", "MAIN", R("说明", "对象", "路径/状态", "类型", "初始值", "条件", "状态表达式", "响应", "关联"),
                R("", "Game", ""),
                R("", "", "#触发", "go"),
                R("", "", "on", "bool", "false"));
        }

        [Fact]
        public void FormulaSheet_EvaluatesAndFollowsVariables()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                WriteProject(data, "Calc",
                    R("", "Variable"),
                    R("", "count", "int", "3"),
                    R("", "speed", "float", "1.25"),
                    R("", "pos", "vector3", "1,2,3"),
                    R("", "Expression"),
                    R("", "sum", "", "count * 2 + 1"),
                    R("", "ratio", "", "speed / 2", "2"),
                    R("", "check", "", "count > 2 && !(speed >= 2) || false"),
                    R("", "funcs", "", "sqrt(16) + abs(-2) + pow(2,3)"),
                    R("", "far", "", "pos * 2"),
                    R("", "twice", "", "sum + sum"),
                    R("", "half", "", ".5 + speed"),
                    R("", "quoted", "", "\"say \\\"hi\\\"\""));
                BlueprintStart.Load("Calc");
                Assert.Empty(Engine.Errors());

                // sum is 3 * 2 + 1 = 7.
                Assert.Equal(7, FrameworkFormula.GetValue("Calc", "sum"));
                // The fifth column, 2, sets two decimals, so 1.25 / 2 = 0.625 is read back as 0.63
                // and not as 0.625.
                Assert.Equal(0.63f, (float)FrameworkFormula.GetValue("Calc", "ratio"), 3);
                // 3 > 2 is true. 1.25 >= 2 is false, and negating it gives true. So true && true
                // || false is true.
                Assert.Equal(true, FrameworkFormula.GetValue("Calc", "check"));
                // sqrt(16) + abs(-2) + pow(2,3) = 4 + 2 + 8 = 14.
                Assert.Equal(14.0, System.Convert.ToDouble(FrameworkFormula.GetValue("Calc", "funcs")), 6);
                Assert.Equal(new Vector3(2, 4, 6), FrameworkFormula.GetValue("Calc", "far"));
                // The leading dot parses as 0.5, so 0.5 + 1.25 = 1.75.
                Assert.Equal(1.75f, FrameworkFormula.GetValue("Calc", "half"));
                // The backslash-escaped quotes inside the string literal come back as plain
                // quotes.
                Assert.Equal("say \"hi\"", FrameworkFormula.GetValue("Calc", "quoted"));

                // Changing count updates the expressions that depend on it. sum becomes 10 * 2 + 1
                // = 21, and twice, which is defined on sum, follows to 21 + 21 = 42.
                FrameworkFormula.ChangeValue("Calc", "count", 10);
                Assert.Equal(21, FrameworkFormula.GetValue("Calc", "sum"));
                Assert.Equal(42, FrameworkFormula.GetValue("Calc", "twice"));
            }
        }
    
        [Fact]
        public void MalformedExpression_IsReportedWithItsPosition_AndTheProjectStops()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                WriteProject(data, "Bad",
                    R("", "Variable"),
                    R("", "count", "int", "3"),
                    R("", "Expression"),
                    R("", "broken", "", "count + (2 * 3"),
                    R("", "unknown", "", "count + nothing"));
                BlueprintStart.Load("Bad");

                var errors = Engine.Errors();
                // Character positions are 1-based. "count + (2 * 3" is 14 characters long, so the
                // missing closing bracket is reported at its last character, 14.
                Assert.Contains(errors, e => e.Contains("公式名：broken") && e.Contains("行号：1，字符序号：14"));
                // In "count + nothing" the unknown name starts at character 9, right after "count
                // + ", and the message carries that name.
                Assert.Contains(errors, e => e.Contains("公式名：unknown") && e.Contains("字符序号：9") && e.Contains("nothing"));
                Assert.Contains(errors, e => e.Contains("公式表初始化"));
                // After the per-formula errors, the sheet's initialisation error is reported, and
                // the failed expression is never registered.
                Assert.False(FrameworkFormula.IsCreated("Bad", "broken"));
            }
        }
    }
}
