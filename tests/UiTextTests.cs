/*
 * Checks that display strings written under one id read back in each language, and that empty
 * English content falls back to the Chinese text.
 */
using System.IO;
using Tests.Support;
using UnityEngine;
using Xunit;

namespace Tests.Ui007
{
    public class UiTextTests
    {
        [Fact]
        public void DisplayStrings_WrittenThenReadBack_FallBackToTheOtherLanguage()
        {
            using (TempData data = new TempData(false))
            {
                Engine.Reset();
                DisplayStringManager.SetRootDir(data.Root + "/显示/");
                DisplayStringManager.WriteFile("W1", "标题", "第一行\n第二行", "Title", string.Empty);
                Assert.Equal("标题", DisplayStringManager.GetTitle("W1", false));
                Assert.Equal("Title", DisplayStringManager.GetTitle("W1", true));
                // The English content was written as an empty string, so the test expects the
                // Chinese content here.
                Assert.Equal("第一行\n第二行", DisplayStringManager.GetContent("W1", true));
            }
        }
    }
}
