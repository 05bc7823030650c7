// The beginner guide (新手上路), from the roots the host makes: the hierarchy menu's guide entry plays the
// project's _新手上路/BP_OBJOperation.xls, whose MAIN rows show their tips in the guide's two-line window.
using System.Reflection;
using Tests.Support;
using Xunit;
using static Tests.Support.Sheets;
using static Tests.App002.AppStart;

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
                System.IO.File.WriteAllText(data.File("StreamingAssets/Blueprint/Config/Settings/1代平台启动文件.txt"), "Project:P1\n");
                string guide = Project(data) + "/_新手上路/BP_OBJOperation.xls";
                string tip = "请先用鼠标左键点击左侧的红色阀门将其打开然后观察右侧压力表的指针变化待压力稳定后再点击下一步按钮继续完成本次步骤";
                Write(guide, "MAIN", R("序号", "ID", "TIPS", "PROGRAM", "TRIGGER"), R("1", "M1", "TIPS@1", "", ""));
                Write(guide, "TIPS", R("序号", "ID", "内容", "朗读", "语速", "位置", "标题", "移动", "保留", "字号", "颜色", "字体", "英文1", "英文2"),
                    R("1", "1", tip, "", "", "", "", "", "", "", "", "", "", ""));
                foreach (string sheet in new[] { "PROGRAM", "TRIGGER", "Group" }) Write(guide, sheet, R("序号", "ID"));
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

        static string Line(BasicOperate guide, string field)
        {
            return (string)typeof(BasicOperate).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(guide);
        }
    }
}
