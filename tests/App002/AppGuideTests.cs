// The beginner guide (新手上路), from the roots the host makes: the hierarchy menu's guide entry plays the
// project's _新手上路/BP_OBJOperation.xls, whose MAIN rows show their tips in the guide's two-line window
// and wait on their trigger steps.
using System.Linq;
using System.Reflection;
using Motion.MotionPlatform;
using Tests.Support;
using UnityEngine;
using Xunit;
using static Tests.Support.Sheets;
using static Tests.App002.AppStart;
using static Tests.Exam006.ExamLesson;

namespace Tests.App002
{
    public class AppGuideTests
    {
        /// <summary>A tip longer than two lines' worth is split once: its first line fits the box (18 wide characters) and the second holds all the rest.</summary>
        [Fact]
        public void GuideTip_LongerThanTheBox_IsShownWholeOnTwoLines()
        {
            using (TempData data = new TempData())
            {
                Reset();
                string tip = "请先用鼠标左键点击左侧的红色阀门将其打开然后观察右侧压力表的指针变化待压力稳定后再点击下一步按钮继续完成本次步骤";
                Guide(data, new[] { R("1", "M1", "TIPS@1", "", "") }, new[] { Tip("1", tip, "") }, new string[0][]);
                Canvas();
                FunctionManager functions = Roots();
                Engine.Frames(1);
                functions.Hierarchy("BasicOperation", "BasicOperation", "新手上路");
                Engine.Frames(30);

                string first = Line(functions.st_basicOperate, "firstLineString"), second = Line(functions.st_basicOperate, "secondLineString");
                Assert.True(first + second == tip, first + " / " + second + "\n" + Errors());
                Assert.Equal(18, first.Length);
                Assert.Equal(string.Empty, functions.TipsString);
            }
        }

        /// <summary>
        /// A trigger row holds the guide: row 2's tip is shown and spoken and its MOUSEDOWN trigger on Box stays
        /// live (a click on another object does not end it) until the host's click on Box; then row 3 hides the tip
        /// and the guide finishes. A click step with a delay ends that long after the click.
        /// </summary>
        [Fact]
        public void GuideTriggerRow_WaitsForTheClickOnItsObject_ThenTheGuideFinishes()
        {
            using (TempData data = new TempData())
            {
                ExamReset();
                Guide(data, new[] { R("1", "M1", "TIPS@1", "", ""), R("2", "M2", "TIPS@2", "", "TRIGGER@1"), R("3", "M3", "", "", "") },
                    new[] { Tip("1", "欢迎使用", ""), Tip("2", "请点击外壳", "请点击外壳") }, new[] { R("1", "1", "MOUSEDOWN", "", "0", "Box", "", "") });
                GameObject box, other;
                FunctionManager functions = OpenWithBoxAndOther("BasicOperation", "BasicOperation", "新手上路", out box, out other);
                Engine.Frames(120);

                Assert.True(MotionPlatformData.triggerPlay, Errors());
                Assert.Equal("请点击外壳", Line(functions.st_basicOperate, "firstLineString"));
                Assert.Equal(new[] { "请点击外壳||2" }, data.Spoken(1));
                Click(other);
                Engine.Frames(120);
                Assert.True(MotionPlatformData.triggerPlay);
                Assert.False(Finished(functions.st_basicOperate));

                Click(box);
                Until(() => Finished(functions.st_basicOperate));
                Assert.True(Finished(functions.st_basicOperate), Errors());
                Assert.False(MotionPlatformData.triggerPlay);

                // a click step with a delay of 0.5 (its ninth column) ends that long after the click, on the game's clock
                foreach (string file in new[] { "_项目配置/下拉层级菜单.xls", "_新手上路/BP_OBJOperation.xls" }) System.IO.File.Delete(data.Root + "/Resources/_Sketch/P1/" + file);
                Guide(data, new[] { R("1", "M1", "", "", "TRIGGER@1"), R("2", "M2", "", "", "") }, new string[0][], new[] { R("1", "1", "MOUSEDOWN", "", "0", "Box", "", "", "0.5") });
                functions.Hierarchy("BasicOperation", "BasicOperation", "新手上路");
                Until(() => MotionPlatformData.triggerPlay);
                Click(box);
                Engine.Frames(20);
                Assert.True(MotionPlatformData.triggerPlay);
                Engine.Frames(20);
                Assert.False(MotionPlatformData.triggerPlay, Errors());
            }
        }

        /// <summary>The project's guide workbook (_新手上路/BP_OBJOperation.xls), started from the start file's project.</summary>
        static void Guide(TempData data, string[][] main, string[][] tips, string[][] triggers)
        {
            System.IO.File.WriteAllText(data.File("StreamingAssets/Blueprint/Config/Settings/1代平台启动文件.txt"), "Project:P1\n");
            string guide = Project(data) + "/_新手上路/BP_OBJOperation.xls";
            Write(guide, "MAIN", new[] { R("序号", "ID", "TIPS", "PROGRAM", "TRIGGER") }.Concat(main).ToArray());
            Write(guide, "TIPS", new[] { R("序号", "ID", "内容", "朗读", "语速", "位置", "标题", "移动", "保留", "字号", "颜色", "字体", "英文1", "英文2") }.Concat(tips).ToArray());
            Write(guide, "TRIGGER", new[] { TriggerTitle }.Concat(triggers).ToArray());
            foreach (string sheet in new[] { "PROGRAM", "Group" }) Write(guide, sheet, R("序号", "ID"));
        }

        static string[] Tip(string id, string text, string spoken)
        {
            return R(id, id, text, spoken, spoken == "" ? "" : "2", "", "", "", "", "", "", "", "", "");
        }

        static string Line(BasicOperate guide, string field)
        {
            return (string)typeof(BasicOperate).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(guide);
        }

        static bool Finished(BasicOperate guide)
        {
            return (bool)typeof(BasicOperate).GetField("operationFinish", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(guide);
        }
    }
}
