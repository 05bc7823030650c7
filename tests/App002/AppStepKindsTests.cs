// The step kinds of the motion platform (002_Blueprint/src/Motion/MotionPlatform), each named by its
// symbol in the shipped PlatformExtension.xls: a lesson of one MAIN row a kind, played from the first
// task, with each row's result read back.
using System;
using System.IO;
using System.Linq;
using Motion.MotionPlatform;
using Tests.Support;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Support.Sheets;
using static Tests.App002.AppStart;

namespace Tests.App002
{
    /// <summary>
    /// Builds one task whose table C1 has a MAIN row for each step kind: twenty PROGRAM rows, then
    /// a CURSORMOVE row and seven PANEL rows. It writes the files those rows load and creates the
    /// scene objects they act on, then chooses the task through the roots from AppStart and plays
    /// it frame by frame. Some states last only while their own row plays, so they are sampled
    /// inside the frame loop. All other results are asserted on each object once playback stops.
    /// </summary>
    public class AppStepKindsTests
    {
        /// <summary>
        /// A MAIN sheet row with the step reference in column F and no trigger or time; Main(3,
        /// "PROGRAM@3") gives "3", "M3", "", "", "", "PROGRAM@3", "", "".
        /// </summary>
        static string[] Main(int n, string cell) { return R(n.ToString(), "M" + n, "", "", "", cell, "", ""); }
        /// <summary>
        /// A ten-cell PROGRAM row: number and ID both n, the kind in column C, and up to seven
        /// parameters in D to J.
        /// </summary>
        static string[] Program(int n, string kind, params string[] cells)
        {
            string[] row = new string[10];
            row[0] = n.ToString(); row[1] = n.ToString(); row[2] = kind;
            // Runs seven times (10 - 3); parameters past the seventh are dropped and missing ones
            // become "".
            for (int i = 0; i < row.Length - 3; i++) row[i + 3] = i < cells.Length ? cells[i] : "";
            return row;
        }

        /// <summary>
        /// Pads a PANEL row to 15 cells; a row longer than 15 makes Enumerable.Repeat throw on its
        /// negative count.
        /// </summary>
        static string[] cells15(string[] c) { return c.Concat(Enumerable.Repeat("", 15 - c.Length)).ToArray(); }

        [Fact]
        public void EachStepKind_OneRowEach_ChangesItsObject()
        {
            using (TempData data = new TempData())
            {
                Reset();
                string project = Project(data, "T1");
                // CID lists the single table C1 with phase "步骤".
                string task = Task(project, "T1", R("C1", "步骤"));
                // Empty files for the names the HighLightByChangeMats ("red") and VedioOnOBJ
                // ("clip") rows look up.
                File.WriteAllText(data.File("Resources/_Sketch/P1/_材质及预制件/red.mat"), "");
                File.WriteAllText(data.File("Resources/_Sketch/Vedio/clip.mp4"), "");
                // These bytes are what the GIFOnOBJ row loads by the path "/anim.gif"; the end
                // check only needs a texture to be set.
                File.WriteAllBytes(data.File("anim.gif"), Convert.FromBase64String("R0lGODlhAQABAIAAAP///wAAACwAAAAAAQABAAACAkQBADs="));
                // kinds[i] is PROGRAM row i + 1, played from MAIN row i + 1. PersistentRotate
                // appears twice: row 11 turns Wheel on the world axis and row 20 turns Top on its
                // own axis. With 20 kinds, CURSORMOVE is MAIN row 21 and PANEL@1 to PANEL@7 are
                // rows 22 to 28.
                string[] kinds = { "LightControl", "SetOBJParent", "Particle", "Zoom", "UGUI", "UGUIMove", "Branch", "GetOBJPosInfo",
                    "RobotMotion", "PersistentMove", "PersistentRotate", "Arrow", "HighLightByChangeMats", "MatChangeColor",
                    "HideShowTerrain", "VedioOnOBJ", "GIFOnOBJ", "UModel", "TroubleInitial", "PersistentRotate" };
                // Pads each row to the 26 columns of the Help sheet.
                Func<string[], string[]> cells = c => c.Concat(Enumerable.Repeat("", 26 - c.Length)).ToArray();
                // The Help window the PANEL rows open. Its first row gives the rect and title,
                // then come a label and scroll view S1, whose extra cell sits at index 22. S1
                // holds labels bound to $_index and $dp.
                Write(task + "/_Panel/Panel.xls", "Help", Enumerable.Range(0, 26).Select(i => "列" + i).ToArray(),
                    cells(new[] { "", "", "", "", "100,100,300,200", "帮助|Help" }),
                    cells(new[] { "", "", "1", "Label", "10,30,200,20", "说明|Note" }),
                    cells(new[] { "", "S1", "2", "BeginScrollView", "10,60,200,100", "" }.Concat(Enumerable.Repeat("", 16)).Concat(new[] { "0,0,180,300_false_true" }).ToArray()),
                    cells(new[] { "", "", "3", "Label", "0,0,100,20", "$_index" }),
                    cells(new[] { "", "", "4", "Label", "100,0,100,20", "$dp" }),
                    cells(new[] { "", "", "5", "EndScrollView", "", "" }));
                // The Report sheet that DATARECORD ("Report~v~2~3") and DATAEXPORT refer to by
                // name.
                Write(project + "/Report.xls", "Report", R("A", "B"), R("", ""));
                Table(task, "C1", kinds.Select((k, i) => Main(i + 1, "PROGRAM@" + (i + 1))).Concat(new[] { Main(kinds.Length + 1, "CURSORMOVE@1"), Main(kinds.Length + 2, "PANEL@1") })
                        .Concat(Enumerable.Range(2, 6).Select(i => Main(kinds.Length + 1 + i, "PANEL@" + i))).ToArray(),
                    Sheet("Group", R("组", "G0", "G1", "G2"), R("", "Box", "Canvas.Panel1", "Ground")),
                    Sheet("PROGRAM", Program(0, "类型", "参数"),
                        Program(1, "LightControl", "Lamp", "false"),
                        Program(2, "SetOBJParent", "Child", "Holder"),
                        Program(3, "Particle", "Smoke", "true", "2", "0.5", "30"),
                        Program(4, "Zoom", "0", "xyz", "1", "2", "0.5"),
                        Program(5, "UGUI", "1", "false", "0.5", "false"),
                        Program(6, "UGUIMove", "1", "平移", "100,50,0", "0.5"),
                        Program(7, "Branch", "mode", "1~2", "A~B"),
                        Program(8, "GetOBJPosInfo", "Box", "world", "pos"),
                        Program(9, "RobotMotion", "Robot", "10,20,30,40,50,60", "0.5"),
                        Program(10, "PersistentMove", "Cart", "2", "1,0,0", "world", "run"),
                        Program(11, "PersistentRotate", "Wheel", "90", "0,1,0", "world", "run"),
                        Program(12, "Arrow", "Box", "arrow", "0", "1", "1"),
                        Program(13, "HighLightByChangeMats", "Cube", "red", "true"),
                        Program(14, "MatChangeColor", "Cube2", "255,0,0", "", "0,0,255", "0.5"),
                        Program(15, "HideShowTerrain", "2", "true", "false"),
                        Program(16, "VedioOnOBJ", "Screen", "clip", "true", "false"),
                        Program(17, "GIFOnOBJ", "Sign", "/anim.gif", "true", "10"),
                        Program(18, "UModel", "dp", "LeftColumn", "RightColumn", "0,1,0", "1", "0,1,0"),
                        Program(19, "TroubleInitial"),
                        Program(20, "PersistentRotate", "Top", "90", "0,1,0", "own", "spin")),
                    Sheet("CURSORMOVE", R("序号", "ID", "起点", "终点", "速度", "中心", "方向", "角速度", "角度", "长按", "消失", "按钮", "等待"),
                        R("1", "1", "100,100", "300,100", "", "", "", "", "", "", "false", "", "")),
                    Sheet("PANEL", cells15(R("序号", "ID", "类型", "面板", "通用", "时间", "消失")),
                        cells15(R("1", "1", "ONLY", "Help", "false", "0.3", "false")),
                        cells15(R("2", "2", "DIAGRAM", "Help", "D1", "10,130,100,50", "0.1", "0.5", "", "t*2", "10", "10", "255,0,0", "1", "$diag")),
                        cells15(R("3", "3", "DYNAMICDATA", "0.1", "0.5", "", "t*4", "Reading")),
                        cells15(R("4", "4", "SCROLLVIEW", "Help_S1", "R1", "true", "true")),
                        cells15(R("5", "5", "DATARECORD", "Report~v~2~3", "$dp")),
                        cells15(R("6", "6", "DATAEXPORT", "Out", "Report")),
                        cells15(R("7", "7", "ONLY", "Help", "false", "0.1", "true"))));
                // Branch reads "mode" against "1~2"; with the value 2 it takes the second branch,
                // B.
                Expression.impl.ExpressionManager.CreateVariable("mode", "float", "2");
                VariableManager._varDecimalPlaces.Add("mode", 0);
                // GetOBJPosInfo writes Box's world position (1, 2, 3) into pos. run and spin stay
                // true so both persistent moves keep going.
                Expression.impl.ExpressionManager.CreateVariable("pos", "string", "");
                Expression.impl.ExpressionManager.CreateVariable("run", "bool", "true");
                Expression.impl.ExpressionManager.CreateVariable("spin", "bool", "true");
                Expression.impl.ExpressionManager.CreateVariable("dp", "float", "0");
                Expression.impl.ExpressionManager.CreateVariable("diag", "float", "0");
                // Emptied so the Report entry checked at the end can only come from this run.
                DataManager._newDataDic.Clear();
                // Text target of the DYNAMICDATA row; the asserted "2" matches its "t*4" at 0.5.
                Text reading = new GameObject("Reading", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
                VariableManager._varDecimalPlaces.Add("dp", 1);
                Light lamp = new GameObject("Lamp", typeof(Light)).GetComponent<Light>();
                GameObject child = new GameObject("Child"), holder = new GameObject("Holder");
                ParticleSystem smoke = new GameObject("Smoke", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
                GameObject box = new GameObject("Box");
                box.transform.position = new Vector3(1, 2, 3);
                GameObject panel = new GameObject("Panel1", typeof(RectTransform));
                panel.transform.SetParent(Canvas().transform);
                panel.SetActive(false);
                GameObject robot = new GameObject("Robot");
                // Joints named Arm_11 to Arm_61, which RobotMotion turns to 10 to 60 degrees; the
                // first and last are checked.
                GameObject[] joints = Enumerable.Range(1, 6).Select(i => new GameObject("Arm_" + i + "1")).ToArray();
                GameObject cart = new GameObject("Cart"), wheel = new GameObject("Wheel"), top = new GameObject("Top");
                GameObject cube = new GameObject("Cube", typeof(MeshRenderer)), cube2 = new GameObject("Cube2", typeof(MeshRenderer));
                cube.GetComponent<Renderer>().material = new Material(Shader.Find("Standard"));
                cube2.GetComponent<Renderer>().material = new Material(Shader.Find("Standard"));
                GameObject ground = new GameObject("Ground", typeof(Terrain), typeof(BoxCollider));
                GameObject screen = new GameObject("Screen", typeof(MeshRenderer), typeof(AudioSource));
                screen.GetComponent<Renderer>().material = new Material(Shader.Find("Standard"));
                GameObject sign = new GameObject("Sign", typeof(MeshRenderer));
                sign.GetComponent<Renderer>().material = new Material(Shader.Find("Standard"));
                GameObject left = new GameObject("LeftColumn", typeof(MeshRenderer)), right = new GameObject("RightColumn", typeof(MeshRenderer));
                // The roots are created after the scene objects, and one frame runs before the
                // task is chosen.
                FunctionManager functions = Roots();
                ArrowMark arrows = functions.GetComponent<ArrowMark>();
                Engine.Frames(1);

                // Chooses the Case1 entry written by Project, which is task T1.
                functions.Hierarchy("Case1", "T1", "任务1");
                // These states end with their row, so they are recorded while it plays.
                bool arrowShown = false, panelShown = false; string[] scrollRows = null;
                // Waits up to ten frames for playback to start, then runs up to 3000 frames while
                // it stays active.
                for (int i = 0; i < 10 && !Motion_Data.MotionActive; i++) Engine.Frames(1);
                for (int i = 0; i < 3000 && Motion_Data.MotionActive; i++)
                {
                    Engine.Frames(1);
                    // mainRowNumber counts from 0, so 11 is MAIN row 12 (Arrow), and kinds.Length
                    // + 1 is row 22 (PANEL@1, which opens Help).
                    arrowShown |= MotionPlatformData.mainRowNumber == 11 && ArrowCount(arrows) == 1;
                    panelShown |= MotionPlatformData.mainRowNumber == kinds.Length + 1 && PanelManager.PanelData.WindowNameList.Contains("Help");
                    // Index 25 is PANEL@5. The scroll data that PANEL@4 made for window Help and
                    // R1 is copied once, on the first frame it exists.
                    if (MotionPlatformData.mainRowNumber == kinds.Length + 5 && scrollRows == null && PanelManager.ScrollData.ScrollCompnentDic.ContainsKey("HelpR1"))
                        scrollRows = PanelManager.ScrollData.ScrollCompnentDic["HelpR1"].ShowComponent.Select(c => c.Txt).ToArray();
                }

                // Index 27 is the last MAIN row, 28. The message adds 1 to show a count of rows.
                Assert.True(MotionPlatformData.mainRowNumber == kinds.Length + 7, "rows played: " + (MotionPlatformData.mainRowNumber + 1) + "\n" + Errors() + string.Join("\n", Engine.Logged(LogType.Warning)));
                Assert.False(lamp.enabled);
                Assert.Same(holder.transform, child.transform.parent);
                Assert.True(smoke.isPlaying);
                Assert.Equal(2f, smoke.main.startSize.constant);
                // Zoom scales Box by 2 on all three axes; the small tolerance allows for the
                // interpolated end value.
                Assert.True((box.transform.localScale - new Vector3(2, 2, 2)).magnitude < 0.02f, box.transform.localScale.ToString("F4"));
                Assert.True(panel.activeSelf);
                Tests.Motion003.MotionLesson.Near(new Vector3(100, 50, 0), panel.GetComponent<RectTransform>().anchoredPosition3D);
                Assert.Equal("B", BranchManager.GetBranchName("C2"));
                Assert.Equal("1,2,3", Expression.impl.ExpressionManager.GetValue("pos").ToString());
                Tests.Motion003.MotionLesson.NearEuler(new Vector3(0, 10, 0), joints[0].transform.localEulerAngles);
                Tests.Motion003.MotionLesson.NearEuler(new Vector3(60, 0, 0), joints[5].transform.localEulerAngles);
                Assert.True(cart.transform.position.x > 0.5f, "Cart keeps moving: " + cart.transform.position);
                Assert.True(wheel.transform.eulerAngles.y > 10f, "Wheel keeps turning: " + wheel.transform.eulerAngles);
                Assert.True(top.transform.eulerAngles.y > 10f, "Top keeps turning on its own axis: " + top.transform.eulerAngles);
                Assert.True(arrowShown, "the arrow shows while its row plays");
                // The material name is sampled over 30 more frames and needs to read "red" on only
                // one of them.
                Assert.Contains("red", Enumerable.Range(0, 30).Select(i => { Engine.Frames(1); return cube.GetComponent<Renderer>().materials[0].name; }));
                // MatChangeColor's last colour "0,0,255" is what remains on Cube2.
                Assert.Equal(Color.blue, cube2.GetComponent<Renderer>().material.color);
                Assert.False(ground.GetComponent<Terrain>().enabled);
                Assert.False(ground.GetComponent<Collider>().enabled);
                Assert.NotNull(screen.GetComponent<VedioOnOBJ>());
                Assert.NotNull(sign.GetComponent<Renderer>().material.mainTexture);
                Assert.Equal("dp", left.GetComponent<UModelControl>().relatedVar);
                Assert.Contains("TroubleManager ExecuteTroubleInitial", Engine.Logged(LogType.Log));
                // The CURSORMOVE row leaves the cursor at its end point (300, 100).
                Assert.Equal(new Vector2(300, 100), FuncPara.cursorPosition);
                Assert.True(CursorMotion.IsShow);
                Assert.True(panelShown, "the panel shows for its time");
                // DIAGRAM writes "t*2" at 0.5 into diag, giving 1 to three decimals.
                Assert.Equal(1f, Convert.ToSingle(Expression.impl.ExpressionManager.GetValue("diag")), 3);
                Assert.Equal("2", reading.text);
                Assert.Equal(new[] { "1", "0" }, scrollRows);
                // The DATARECORD row stores its 2 and 3 followed by dp's value 0.
                Assert.Contains("2~3~0", DataManager._newDataDic["Report"]["v"]);
                // PANEL@7 is ONLY with its last cell true, so Help is gone by the end.
                Assert.DoesNotContain("Help", PanelManager.PanelData.WindowNameList);
            }
        }

        /// <summary>
        /// Counts the arrows from the first non-public instance field of ArrowMark that is an
        /// ICollection.
        /// </summary>
        static int ArrowCount(ArrowMark arrows)
        {
            object list = typeof(ArrowMark).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Where(f => typeof(System.Collections.ICollection).IsAssignableFrom(f.FieldType)).Select(f => f.GetValue(arrows)).FirstOrDefault();
            // Gives -1 when no such field is found or its value is null.
            return list == null ? -1 : ((System.Collections.ICollection)list).Count;
        }
    }
}
