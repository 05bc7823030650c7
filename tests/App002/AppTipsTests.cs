// The lesson's tips (TIPS rows in the tips window) and extension lines (XIAN rows' labels), from the
// roots the host makes: the first task is chosen and its table played.
using System.Collections.Generic;
using System.Linq;
using Motion.MotionPlatform;
using Tests.Support;
using UnityEngine;
using Xunit;
using static Tests.Support.Sheets;
using static Tests.App002.AppStart;

namespace Tests.App002
{
    public class AppTipsTests
    {
        static readonly string[] TipsTitle = { "序号", "ID", "内容", "朗读", "语速", "位置", "标题", "移动", "保留", "字号", "颜色", "字体", "英文1", "英文2" };
        static readonly string[] XianTitle = { "序号", "ID", "物体", "标签", "位置", "层级" };

        static string[] Tips(string id, params string[] cells) { return new[] { id, id }.Concat(cells).Concat(Enumerable.Repeat("", 12 - cells.Length)).ToArray(); }

        static FunctionManager PlayFirstTask(TempData data, string[][] main_rows, params KeyValuePair<string, string[][]>[] sheets)
        {
            string task = Task(Project(data, "T1"), "T1", R("C1", "提示"));
            Table(task, "C1", main_rows, sheets);
            Canvas();
            FunctionManager functions = Roots();
            Engine.Frames(1);
            functions.Hierarchy("Case1", "T1", "任务1");
            return functions;
        }

        /// <summary>
        /// A tip played with a move is in the tips window and spoken at its speed while the move runs; a tip marked to
        /// stay (at a screen point, as a title) is still shown after the lesson's last row.
        /// </summary>
        [Fact]
        public void TipsRow_ShowsItsText_WhileItsRowPlays()
        {
            using (TempData data = new TempData())
            {
                Reset();
                GameObject box = new GameObject("Box");
                FunctionManager functions = PlayFirstTask(data,
                    new[] { R("1", "M1", "", "", "", "TIPS@1|EXCEL@1", "", ""), R("2", "M2", "", "", "", "TIPS@2", "", "") },
                    Sheet("Group", R("组", "G0"), R("", "Box")),
                    Sheet("EXCEL", Enumerable.Range(0, 14).Select(i => "列" + i).ToArray(), R("1", "1", "0", "SimpleMove", "", "2", "2,0,0", "", "", "", "", "", "", "")),
                    Sheet("TIPS", TipsTitle, Tips("1", "拆下外壳", "请拆下外壳", "3", "center"), Tips("2", "完成", "", "", "100,50", "true", "", "TRUE", "20", "255,0,0")));

                Engine.Frames(30);
                Assert.Equal("拆下外壳", functions.TipsString);
                Assert.Equal(new[] { "请拆下外壳||3" }, data.Spoken(1));
                Assert.True(box.transform.position.x > 0.1f && box.transform.position.x < 1.9f);
                PlayToEnd();

                Assert.Equal("完成", functions.TipsString);
                Assert.Equal(new[] { "请拆下外壳||3", "完成||0" }, data.Spoken(2));
            }
        }

        /// <summary>
        /// Two XIAN rows in one cell: their labels are shown and spoken one after another; playing the
        /// task again shows the same two labels, not the last run's as well.
        /// </summary>
        [Fact]
        public void XianRows_ShowTheirLabels_OneAfterAnother()
        {
            using (TempData data = new TempData())
            {
                Reset();
                GameObject box = new GameObject("Box"), lid = new GameObject("Lid");
                FunctionManager functions = PlayFirstTask(data, new[] { R("1", "M1", "", "", "", "XIAN@1|XIAN@2", "", "") },
                    Sheet("XIAN", XianTitle, R("1", "1", "Box", "外壳", "1,2,0", ""), R("2", "2", "Lid", "盖子", "0,3,0", "2")));

                for (int run = 0; run < 2; run++)
                {
                    PlayToEnd();
                    Assert.Equal(new[] { "外壳" }, DoLabelMotion.Label_name);
                    Assert.Equal("外壳", data.Spoken(2 * run + 1).Last());
                    Engine.Frames(200);
                    Assert.Equal(new[] { "外壳", "盖子" }, DoLabelMotion.Label_name);
                    Assert.Equal(new[] { box, lid }, DoLabelMotion.Label_obj);
                    Assert.Equal(new[] { new Vector3(1, 2, 0), new Vector3(0, 3, 0) }, DoLabelMotion.Label_pos);
                    Assert.Equal(new[] { 0, 2 }, DoLabelMotion.Label_layer);
                    Assert.Equal("盖子", data.Spoken(2 * run + 2).Last());
                    functions.GetComponent<MotionCoroutine>().PlayButton();
                }
            }
        }

        /// <summary>In the editor, each bad cell of a TIPS or XIAN row is reported with its position, and the row makes no step.</summary>
        [Fact]
        public void BadTipsAndXianCells_AreReportedWithTheirPosition()
        {
            using (TempData data = new TempData())
            {
                Reset();
                Motion_Data.isEditor = true;
                new GameObject("Box");
                PlayFirstTask(data, new[] { R("1", "M1", "", "", "", "TIPS@1|TIPS@2|TIPS@3|TIPS@4|TIPS@5|TIPS@6|XIAN@1|XIAN@2|XIAN@3", "", "") },
                    Sheet("TIPS", TipsTitle, Tips("1", ""), Tips("2", "a", "", "fast"), Tips("3", "a", "", "", "1,x"), Tips("4", "a", "", "", "", "", "yes"),
                        Tips("5", "a", "", "", "", "", "", "", "big"), Tips("6", "a", "", "", "", "", "", "", "", "red")),
                    Sheet("XIAN", XianTitle, R("1", "1", "Ghost", "外壳", "1,2,0", ""), R("2", "2", "Box", "外壳", "1,2", ""), R("3", "3", "Box", "外壳", "1,2,0", "top")));
                PlayToEnd();

                string errors = Errors();
                foreach (string cell in new[] { "(2, C", "(3, E", "(4, F", "(5, H", "(6, J", "(7, K" })
                    Assert.Contains(cell + ", Sheet: TIPS", errors);
                foreach (string cell in new[] { "(2, C", "(3, E", "(4, F" })
                    Assert.Contains(cell + ", Sheet: XIAN", errors);
                Assert.Equal(string.Empty, FuncPara.Main_GameObject.GetComponent<FunctionManager>().TipsString);
            }
        }
    }
}
