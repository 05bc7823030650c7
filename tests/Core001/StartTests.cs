// Start job: the Main root loads the projects it is given; without a licence it reports each project
// locked and loads nothing, and a project with no data folder gets Main's own error.
using System.Linq;
using Blueprint.framework.impl;
using Tests.Support;
using Xunit;

namespace Tests.Core001
{
    public class StartTests
    {
        [Fact]
        public void WithoutLicence_ProjectIsReportedLockedAndNothingLoads()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                data.Project("Lesson");
                BlueprintStart.CreateMain("Lesson");
                Engine.Frames(2);

                Assert.Contains(Engine.Errors(), e => e.Contains("Lesson") && e.Contains("加密锁定"));
                Assert.True(StateGlobalVar.IsEncrypted);
                Assert.Empty(StateGlobalFunc.ProjectList);
                Assert.Equal("Lesson", StateGlobalVar.ActiveProjectName);
            }
        }

        [Fact]
        public void ProjectWithoutDataFolder_GivesMainsError()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                BlueprintStart.CreateMain("Missing");

                Assert.Contains(Engine.Errors(), e => e.Contains("项目：Missing，该项目对应的表格数据文件路径不存在"));
                Assert.DoesNotContain(Engine.Errors(), e => e.Contains("加密锁定"));
                Assert.Equal("", StateGlobalVar.ActiveProjectName);
            }
        }
    }
}
