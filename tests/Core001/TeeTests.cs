// TEE job, as far as it runs without the editor's canvas (__BlueCanvas, a scene object that is not
// written): a recorded trigger reaches the recorder's hook only while recording, a TEETriggerUnit plays it
// back, the editor manager reports the missing canvas, and the state records of two cases stay apart.
using System.Collections.Generic;
using System.IO;
using Blueprint.Data;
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

                // With the canvas parts its displays read, deleting table 1 of three loaded tables moves
                // tables 2 and 3 down one number, in the sorted index list too
                GameObject canvas = new GameObject("__BlueCanvas", typeof(RectTransform), typeof(Canvas));
                foreach (KeyValuePair<string, System.Type> ui in new Dictionary<string, System.Type> {
                    { "TableEditor.FunctionArea.LastTable", typeof(Button) }, { "TableEditor.FunctionArea.NextTable", typeof(Button) },
                    { "TableEditor.FunctionArea.SaveTable", typeof(Button) }, { "TableEditor.FunctionArea.LoadTable", typeof(Button) },
                    { "TableEditor.FunctionArea.CurrentTable", typeof(Text) }, { "TableEditor.ContentArea.ContentVertical", typeof(Scrollbar) },
                    { "TableEditor.ContentArea.ScrollRect.Content.example.Title.Title1", typeof(InputField) },
                    { "TableEditor.ContentArea.ScrollRect.Content.example.Row1.Edit", typeof(Button) },
                    { "TableEditor.ContentArea.ScrollRect.Content.example.Row1.IndexBg.Index", typeof(Text) },
                    { "TableEditor.ContentArea.ScrollRect.Content.example.Row1.Input1", typeof(InputField) },
                    { "PlayControlWindow.StepList.ScrollRect.Content.example.Title1.Text", typeof(Text) },
                    { "PlayControlWindow.StepList.ScrollRect.Content.example.Rename1", typeof(Button) },
                    { "PlayControlWindow.StepList.ScrollRect.Content.example.Delete1", typeof(Button) },
                    { "PlayControlWindow.StepList.RenameWindow.Confirm", typeof(Button) }, { "PlayControlWindow.StepList.RenameWindow.Cancel", typeof(Button) },
                    { "PlayControlWindow.StepList.DeleteWindow.Confirm", typeof(Button) }, { "PlayControlWindow.StepList.DeleteWindow.Cancel", typeof(Button) } })
                {
                    Transform node = canvas.transform;
                    foreach (string name in ("TEEEditor.Duli." + ui.Key).Split('.'))
                    {
                        Transform child = node.Find(name);
                        if (child == null) { child = new GameObject(name, typeof(RectTransform)).transform; child.SetParent(node, false); }
                        node = child;
                    }
                    node.gameObject.AddComponent(ui.Value);
                    if (ui.Value == typeof(Button) || ui.Value == typeof(InputField)) node.gameObject.AddComponent<Image>();   // their Graphic
                }
                Blueprint_TEE_DataCenter center = new Blueprint_TEE_DataCenter();
                center.SetterCallback((id, args) => { });
                for (int t = 1; t <= 3; t++)
                {
                    Assert.True(center.AddTableData(t, 2, new BlueTableRow("", "2", "", "TIME", t.ToString()), "Blue" + t, ""));
                }
                Assert.True(center.AddTableData(2, 3, new BlueTableRow("", "3", "", "TIME", "5"), "Blue2", ""));
                center.TableEvent("删除表格", new TEEDataCenterEventArgs { TableIndex = 1 });
                Assert.Equal(new[] { 1, 2 }, center._tableIndexList);
                Assert.Equal("3", center.ConvertToBlueTable(center.GetTableIndex(1))[1][4]);

                // Splitting table 1 (rows 2 and 3) after row 2 moves row 3 into a new table 2 and table 2 up to 3
                center.TableEvent("分隔到新表", new TEEDataCenterEventArgs { TableIndex = 1, RowIndex = 2 });
                Assert.Equal(new[] { 1, 2, 3 }, center._tableIndexList);
                Assert.Equal("5", center.ConvertToBlueTable(2)[1][4]);                 // its row 3 is now its row 2

                // Loading another case after a clear pairs its tables with their own names only
                center.Clear();
                Assert.True(center.AddTableData(1, 2, new BlueTableRow("", "2", "", "TIME", "1"), "Other1", ""));
                Assert.Equal(new[] { "Other1" }, center._tableNameList);
            }
        }

        [Fact]
        public void StateRecords_OfTwoCases_StayApart()
        {
            Engine.Reset();
            using (TempData data = new TempData(false))
            {
                Blueprint_TEE_Global.Reader.Setter(new BlueExcelReader());
                Blueprint_TEE_Global.TEE_PATH = data.Root + "/TEE/";
                Write(Blueprint_TEE_Global.TEE_PATH + "ObjectName.xls", "NAME", R("物体", "说明"), R("Box", ""));
                Directory.CreateDirectory(Blueprint_TEE_Global.TEE_PATH + "A");
                Directory.CreateDirectory(Blueprint_TEE_Global.TEE_PATH + "B");
                GameObject box = new GameObject("Box");
                Blueprint_TEE_StateControlManager states = new Blueprint_TEE_StateControlManager(1, 2);
                states.InitTask("T");

                // Case A: start pose at x 1, moved to x 5 at row 3; case B: start pose at x 2 only
                box.transform.position = new Vector3(1, 0, 0);
                states.StateWrite(Blueprint_TEE_Global.TEE_PATH, 1, 2, "A", true);
                box.transform.position = new Vector3(5, 0, 0);
                states.StateWrite(Blueprint_TEE_Global.TEE_PATH, 1, 3, "A", true);
                box.transform.position = new Vector3(2, 0, 0);
                states.StateWrite(Blueprint_TEE_Global.TEE_PATH, 1, 2, "B", true);

                // Each case replays its own poses
                states.StateSet(Blueprint_TEE_Global.TEE_PATH, 1, 3, "B");
                Assert.Equal(2f, box.transform.position.x);
                states.StateSet(Blueprint_TEE_Global.TEE_PATH, 1, 2, "A");
                Assert.Equal(1f, box.transform.position.x);
                Assert.Empty(Engine.Errors());
            }
        }
    }
}
