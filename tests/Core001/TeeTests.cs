// TEE job, as far as it runs without the editor's canvas (__BlueCanvas, a scene object that is not
// written): a recorded trigger reaches the recorder's hook only while recording, a TEETriggerUnit plays it
// back, and the editor manager reports the missing canvas.
using System.Collections.Generic;
using Blueprint.framework.impl;
using Blueprint.TEE;
using Tests.Support;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Support.Sheets;

namespace Tests.Core001
{
    public class TeeTests
    {
        [Fact]
        public void RecordedTriggerReachesTheRecorder_AndAUnitPlaysItBack()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                string dir = data.Project("Rec");
                Write(dir + "/公式表.xls", "MAIN", R("说明", "名称", "类型", "值", "小数"), R("", "Variable"), R("", "n", "int", "0"));
                Write(dir + "/触发表.xls", "MAIN", R("说明", "ID", "类型", "参数"), R("", "press", "UGUI", "HUD.Btn"));
                Write(dir + "/响应表.xls", "MAIN", R("说明", "ID", "类型", "参数", "每帧"), R("", "noop", "BLUEPRINT_PROJECT", "null"));
                Write(dir + "/状态表.xls", "MAIN", R("说明", "对象", "路径/状态", "类型", "初始值", "条件", "状态表达式", "响应", "关联"),
                    R("", "Box", ""),
                    R("", "", "#触发", "press", "", "Box"),
                    R("", "", "pressed", "int", "0", "ActiveTrigger == \"Box.press\"", "state>Box.pressed + 1"));
                GameObject hud = new GameObject("HUD");
                hud.AddComponent<Canvas>();
                GameObject btn = new GameObject("Btn");
                btn.transform.SetParent(hud.transform);
                Button button = btn.AddComponent<Button>();

                BlueprintStart.Load("Rec");
                Assert.Empty(Engine.Errors());

                // Recording: a recorded trigger that changes a state reaches the recorder's hook
                List<string> recorded = new List<string>();
                StateMediation.SetAddTriggerAction(recorded.Add);
                button.onClick.Invoke();
                StateGlobalVar.CurrentPlayState = PlayState.Recording;
                button.onClick.Invoke();
                Assert.Equal(new[] { "Box.press" }, recorded);
                Assert.Equal(2, FrameworkFormula.GetValue("Rec", "Box.pressed"));

                // Playback: the unit the recorder builds for that frame fires the trigger again
                TEETriggerUnit unit = new TEETriggerUnit();
                unit.AddNewTrigger(recorded[0], 1);
                unit.End(1);
                StateGlobalVar.CurrentPlayState = PlayState.Teach;
                Blueprint_TEE_Global.PROJECT_NAME = "Rec";
                unit.Active(1);
                Assert.Equal(3, FrameworkFormula.GetValue("Rec", "Box.pressed"));
                Assert.Single(recorded);

                // The editor manager itself needs the scene's __BlueCanvas: without it, it reports the
                // missing element
                new GameObject("TEE").AddComponent<Blueprint_TEE_EditorManager>();
                Assert.Contains(Engine.Errors(), e => e.Contains("__BlueCanvas"));
            }
        }
    }
}
