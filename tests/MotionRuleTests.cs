// The rules the motion platform's jobs rest on: bad rows, the path spline, step timing, reversed
// visual paths, and how state restores pick their records and obey the mode flags.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Blueprint.Data;
using Blueprint.extension.Tools;
using Motion.MotionPlatform;
using Motion.MotionPlatform.Tools;
using Motion.StateControl;
using Tests.Support;
using UnityEngine;
using Xunit;
using static Tests.Support.Sheets;
using static Tests.Motion003.MotionLesson;

namespace Tests.Motion003
{
    /// <summary>
    /// Each test builds its sheet rows in memory or in a temp data folder, calls Reset first so the
    /// platform's statics start fresh, and then checks positions, end times, logged errors or
    /// written files.
    /// </summary>
    public class MotionRuleTests
    {
        /// <summary>
        /// The first row passed in becomes the title row and each later row a data row, so table[0]
        /// is the first data row, not the titles.
        /// </summary>
        static BlueTable Table(string name, params string[][] rows)
        {
            BlueTable table = new BlueTable(name);
            table.AddTitleRow(rows[0]);
            for (int i = 1; i < rows.Length; i++) table.AddRow(rows[i]);
            return table;
        }

        /// <summary>
        /// The group sheet's column G0 holds Box, so a step row with 组 "0" acts on the object named
        /// Box.
        /// </summary>
        static readonly BlueTable Group = Table("Group", R("组", "G0"), R("", "Box"));

        /// <summary>
        /// Creates the parse class Motion_Data registers for the symbol, the same way Build does,
        /// but always with state 0, ID "1", the shared Group sheet and a new list for complex
        /// steps.
        /// </summary>
        static bool Parse(string symbol, BlueTableRow row, List<IMotion> motions)
        {
            IMotionInfoManager manager = (IMotionInfoManager)System.Activator.CreateInstance(
                Motion_TypeGet.MotionTypeGet("Motion.MotionPlatform." + Motion_Data.FucntionParseDic[symbol]));
            return manager.InfoGet(symbol, 0, row, "1", Group, motions, new List<IList<IMotion>>());
        }

        [Fact]
        public void BadRows_GiveTheCodesOwnError_NotAThrow()
        {
            using (TempData data = new TempData())
            {
                MotionLesson.Reset();
                // Editor mode is switched on before the bad rows, and each error these rows cause
                // is then looked for in Engine.Errors.
                Motion_Data.isEditor = true;
                List<IMotion> motions = new List<IMotion>();
                BlueTable excel = Table("EXCEL", R("序号", "ID", "组", "类型", "", "速度", "向量"),
                    R("1", "1", "0", "SimpleMove", "", "2", "4,0,0"),
                    R("2", "2", "0", "Fly", "", "2", "4,0,0"));
                BlueTable program = Table("PROGRAM", R("序号", "ID", "类型", "组", "", ""),
                    R("1", "1", "ChangeMats", "Pump", "Steel", "Glass"),
                    R("2", "2", "HideShow", "0", "true", ""));

                Assert.False(Parse("EXCEL", excel[0], motions));               // Box is not in the scene
                Assert.Contains(Engine.Errors(), e => e.Contains("Box该物体在场景中不存在"));
                Assert.False(Parse("PROGRAM", program[1], motions));
                Assert.False(Parse("PROGRAM", program[0], motions));           // Pump is not in the scene
                Assert.Contains(Engine.Errors(), e => e.Contains("变换材质的物体名填写错误"));
                Engine.ClearLog();
                // Engine.ClearLog just before this makes the empty-errors check cover only the Fly
                // row.
                Assert.True(Parse("EXCEL", excel[1], motions));                // a symbol nothing registers is skipped
                Assert.Empty(motions);
                Assert.Empty(Engine.Errors());
                Obj("Box", Vector3.zero);
                BlueTable rotate = Table("EXCEL", R("序号", "ID", "组", "类型", "", "", "", "轴", "", "角速度", "角度", "参考"),
                    R("1", "1", "0", "SimpleRotate", "", "", "", "0,1,0", "", "0", "90", ""));
                // By now Box exists, so this row fails only because its angular speed is 0, and it
                // adds no step.
                Assert.False(Parse("EXCEL", rotate[0], motions));              // a speed of 0 would never end
                Assert.Empty(motions);
                BlueTable light = Table("PROGRAM", R("序号", "ID", "类型", "组", "", "", "", "", ""),
                    R("1", "1", "ToolHighlighting", "0", "true", "false", "1", "true", "255,0,0"));
                Assert.True(Parse("PROGRAM", light[0], motions));              // no end-colour column: the default stays
                Assert.Equal(Color.yellow, ((FunctionMotion)motions[0]).endColor);
                BlueTable highlight = Table("PROGRAM", R("序号", "ID", "类型", "组", "", ""),
                    R("1", "1", "HighLightByChangeMats", "Pump", "Red", "true"));
                Assert.False(Parse("PROGRAM", highlight[0], motions));          // Pump is not in the scene
                Assert.Contains(Engine.Errors(), e => e.Contains("物体Pump在场景中不存在"));
                // Screen gets a renderer with a single material slot, which the slot index 5 and
                // the three-part entry below go beyond.
                Obj("Screen", Vector3.zero, typeof(MeshRenderer)).GetComponent<Renderer>().material = new Material("");
                highlight = Table("PROGRAM", R("序号", "ID", "类型", "组", "", ""),
                    R("1", "1", "HighLightByChangeMats", "Screen", "Red", "true"), R("2", "2", "HighLightByChangeMats", "Screen", "0,1,Red", "true"));
                Assert.False(Parse("PROGRAM", highlight[0], motions));          // no material Red
                Assert.False(Parse("PROGRAM", highlight[1], motions));          // three entries
                Assert.False(Parse("PROGRAM", Table("PROGRAM", R("序号", "ID", "类型", "组", "", ""),
                    R("1", "1", "HighLightByChangeMats", "Screen", "5,Red", "true"))[0], motions));  // Screen has one slot
                Assert.Contains(Engine.Errors(), e => e.Contains("材质0,1,Red不存在或填写错误"));
                Assert.True(Parse("PROGRAM", Table("PROGRAM", R("序号", "ID", "类型", "组", "", ""),
                    R("1", "1", "ChangeMats", "Screen", "", "Glass"))[0], motions));  // no material Glass: logged
                Assert.Contains(Engine.Errors(), e => e.Contains("Glass") && e.Contains("不存在"));
                BlueTable particle = Table("PROGRAM", R("序号", "ID", "类型", "组", "", "", "", ""),
                    R("1", "1", "Particle", "Smoke", "true", "2", "0.5", "30"), R("2", "2", "Particle", "Screen", "true", "2", "", "30"));
                // The second particle row is used first because Screen exists: it succeeds even
                // though it logs the gravity error.
                Assert.True(Parse("PROGRAM", particle[1], motions));            // an empty gravity cell falls back to 0
                Assert.Contains(Engine.Errors(), e => e.Contains("粒子特效的重力影响填写错误"));
                // The particle rows after this one are parsed with the platform in CreateState
                // mode.
                MotionPlatformData.currentMotion = MotionPlatformState.CreateState;
                Assert.False(Parse("PROGRAM", particle[0], motions));           // Smoke is not in the scene
                Assert.Contains(Engine.Errors(), e => e.Contains("粒子特效的物体名填写错误"));
            }
        }

        [Fact]
        public void Spline_PassesItsControlPoints_AndTimesTheLength()
        {
            CRSpline spline = new CRSpline();
            spline.controlPoints.AddRange(new[] { Vector3.zero, new Vector3(0, 0, 3), new Vector3(0, 0, 6) });
            spline.rotationList.AddRange(new[] { Vector3.zero, new Vector3(0, 90, 0), new Vector3(0, 100, 0) });
            spline.cameraViewList.AddRange(new[] { 60f, 40f, 20f });
            // The pts array built from the three control points is what TimeGet measures and what
            // Interp and the other lerps follow.
            spline.pts = spline.PathControlPointGenerator(spline.controlPoints.ToArray());
            // The path runs 0 to 3 to 6 along z, so its length is 6, and at speed 2 that takes 3
            // seconds.
            Assert.Equal(3f, spline.TimeGet(spline.pts, 2f), 2);              // 6 along a straight line at speed 2
            spline.TimeRateGenerator(3);
            int index = 0;
            float rate = 0;
            Near(new Vector3(0, 0, 3), spline.Interp(0.5f));
            // 0.25 is halfway through the first of the two stretches, so the yaw is halfway from 0
            // to 90, which gives 45.
            Near(new Vector3(0, 45, 0), spline.EulerAngleLerp(0.25f, ref index, ref rate));
            // 0.75 is halfway through the second stretch, so the yaw is halfway from 90 to 100
            // (95), and index then points at that second stretch.
            Near(new Vector3(0, 95, 0), spline.EulerAngleLerp(0.75f, ref index, ref rate));
            Assert.Equal(1, index);
            // Halfway from the second view of 40 to the third of 20 gives 30.
            Assert.Equal(30f, spline.ViewLerp(0.75f), 3);
            Near(new Vector3(0, 0, 6), spline.Interp(1f));
        }

        [Fact]
        public void Steps_KeepTheirPlaceWhenTheRateChanges_AndAccelerate()
        {
            using (TempData data = new TempData())
            {
                MotionLesson.Reset();
                GameObject box = Obj("Box", Vector3.zero);
                List<IMotion> motions = new List<IMotion>();
                BlueTable excel = Table("EXCEL", R("序号", "ID", "组", "类型", "加速", "速度", "向量"),
                    R("1", "1", "0", "SimpleMove", "", "1", "4,0,0"),
                    R("2", "2", "0", "SimpleMove", "3", "1", "4,0,0"));
                Assert.True(Parse("EXCEL", excel[0], motions));
                IMotion move = motions[0];
                move.Init();
                // Speed 1 over a vector of length 4 means a 4 s step, so at 2 s the box is
                // halfway, at x = 2.
                move.Move(2f, 1f, 0.1f);
                Near(new Vector3(2, 0, 0), box.transform.position);
                move.ChangeRate(2f, 2f);                                         // the rest at double speed
                Motion_Data.SpeedRate = 2f;
                // The 2 units left at double speed take 1 s more, so the end time moves from 4 to
                // 3.
                Assert.Equal(3f, move.EndTime, 3);
                move.Move(2.5f, 2f, 0.5f);
                Near(new Vector3(3, 0, 0), box.transform.position);
                Assert.True(move.TimesUp(3.01f));
                // PostProcess puts the box on the step's end point whatever the last Move reached.
                move.PostProcess();
                Near(new Vector3(4, 0, 0), box.transform.position);

                Motion_Data.SpeedRate = 1f;
                // The box starts this step from x = 4, where the first step left it.
                Assert.True(Parse("EXCEL", excel[1], motions));                 // from speed 1 to 3 over 4: 2 s
                IMotion faster = motions[1];
                Assert.Equal(2f, faster.EndTime, 3);
                faster.Init();
                faster.Move(1f, 1f, 0.1f);
                // The speed goes from 1 to 3 over 2 s, so it rises by 1 each second, and after 1 s
                // the box has gone 1·1 + ½·1·1² = 1.5, which puts it at x = 5.5.
                Near(new Vector3(5.5f, 0, 0), box.transform.position);        // 1 + 0.5 of the way in the first half second
                // The next check expects TimesUp by itself to have put the box on the end, 4 + 4 =
                // 8.
                faster.TimesUp(2.01f);
                Near(new Vector3(8, 0, 0), box.transform.position);
            }
        }

        [Fact]
        public void VisualPath_Back_RunsThePathReversedFromWhereTheObjectIs()
        {
            using (TempData data = new TempData())
            {
                MotionLesson.Reset();
                string task = Task(data);
                GameObject box = Obj("Box", new Vector3(0, 0, 6));
                // PathControl.json in the task folder holds path P1: three positions along z, zero
                // angles and a view of 60 throughout.
                new JsonOperator().JsonWriter(task + "/PathControl.json", "P1", new[] { "POS", "EULER", "VIEW" },
                    new string[,] { { "0,0,0", "0,0,3", "0,0,6" }, { "0,0,0", "0,0,0", "0,0,0" }, { "60", "60", "60" } }, true);
                List<IMotion> motions = new List<IMotion>();
                BlueTable excel = Table("EXCEL", R("序号", "ID", "组", "类型", "路径", "速度", "", "方向", "", "", "", "", "", ""),
                    R("1", "1", "0", "VisualPath", "P1", "3", "", "back", "", "", "", "", "", ""),
                    R("2", "2", "0", "VisualPath", "P9", "3", "", "", "", "", "", "", "", ""));
                Assert.True(Parse("EXCEL", excel[0], motions));
                // Path length 6 at speed 3 gives a 2 s step.
                Assert.Equal(2f, motions[0].EndTime, 2);
                Play(motions);
                Near(Vector3.zero, box.transform.position);                     // back from 0,0,6 to the path's start
                Motion_Data.isEditor = true;
                Assert.False(Parse("EXCEL", excel[1], motions));                // no such path in PathControl.json
                Assert.Contains(Engine.Errors(), e => e.Contains("P9, 该路径名称不存在"));
            }
        }

        [Fact]
        public void StateRestore_TakesTheLastEarlierRecord_AndObeysTheModeFlags()
        {
            using (TempData data = new TempData())
            {
                MotionLesson.Reset();
                string root = Task(data) + "/";
                string xls = data.File("Tasks/StateControl.xls");
                // The STATE sheet gives each state class a three-flag string, one digit per mode
                // under 教练考, and HideShow's first flag is 0.
                Write(xls, "STATE", R("状态类", "教练考"), R("State_HideShow", "011"), R("State_LightControl", "111"));
                GameObject box = Obj("Box", Vector3.zero, typeof(MeshRenderer));
                Light lamp = Obj("Lamp", Vector3.zero, typeof(Light)).GetComponent<Light>();
                StateManager states = new StateManager();
                states.ParaInitialize(root, "C/", xls);
                states.AddState("C1", 1, "State_HideShow", "Box", new Hashtable { { "IsHide", false } });
                states.AddState("C1", 1, "State_LightControl", "Lamp", new Hashtable { { "IsLightOn", true } });
                // Gone is recorded like the others, but the later restores skip it because no such
                // object exists.
                states.AddState("C1", 1, "State_HideShow", "Gone", new Hashtable { { "IsHide", true } });   // not in the scene: its restore is skipped
                states.AddState("C1", 5, "State_HideShow", "Box", new Hashtable { { "IsHide", true } });
                states.AddState("C1", 5, "State_LightControl", "Lamp", new Hashtable { { "IsLightOn", false } });
                // State_Zoom is not a class in the STATE sheet, so adding it only logs the error
                // checked next.
                states.AddState("C1", 5, "State_Zoom", "Box", new Hashtable { { "Value", "2,2,2" } });
                Assert.Contains(Engine.Errors(), e => e.Contains("State_Zoom，该状态ID没有出现在状态索引表"));

                // A restore at row 2 of C2 falls back to C1's record at row 5, which has the lamp
                // off.
                states.SetState("C2", 2);                                       // C2 has nothing yet: C1's last record
                Assert.False(lamp.enabled);
                Assert.True(box.GetComponent<Renderer>().enabled);              // "011": no hide/show restore in teaching
                MotionPlatformData.currentMotion = MotionPlatformState.Exercising;
                // Restoring at row 5 takes the record from row 1, not row 5, so the lamp comes
                // back on.
                states.SetState("C1", 5);                                       // only rows before 5 count
                Assert.True(lamp.enabled);
                // In Exercising mode hide/show records are restored as well, so row 5's IsHide
                // true now hides the box.
                states.SetState("C1", 6);
                Assert.False(box.GetComponent<Renderer>().enabled);
            }
        }

        [Fact]
        public void EditorCreateStatePass_RecordsStepStates_ThroughReflectionManager()
        {
            using (TempData data = new TempData())
            {
                MotionLesson.Reset();
                string root = Task(data) + "/";
                Obj("Box", Vector3.zero, typeof(MeshRenderer));
                Obj("Reflection", Vector3.zero, typeof(ReflectionManager));
                // This test goes through the shared stateControlManager, the one the parse step
                // uses, and reads its index from the StreamingAssets StateControl.xls.
                MotionPlatformData.stateControlManager.ParaInitialize(root, "C/", data.StreamingAssets + "/Sketch/StateControl/StateControl.xls");
                Motion_Data.isEditor = true;
                MotionPlatformData.currentMotion = MotionPlatformState.CreateState;
                // In CreateState mode with a main row set, parsing a HideShow row records Box's
                // state instead of only building a step.
                MotionPlatformData.mainRowNumber = 4;
                BlueTable program = Table("PROGRAM", R("序号", "ID", "类型", "组", "", ""), R("1", "1", "HideShow", "0", "true", ""));
                Assert.True(Parse("PROGRAM", program[0], new List<IMotion>()));
                Assert.Contains("\"Box\"", File.ReadAllText(root + "StateIndex.json"));
                // WriteState writes the recorded states out, and only after this call does
                // C/StateControl.json hold IsHide.
                MotionPlatformData.stateControlManager.WriteState();
                Assert.Contains("\"IsHide\": true", File.ReadAllText(root + "C/StateControl.json"));
                Assert.Empty(Engine.Errors());
            }
        }
    }
}
