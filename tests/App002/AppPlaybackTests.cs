// The motion platform's lesson playback (002), one test a job, from the roots the host makes: choosing the
// first task starts teaching and MotionCoroutine plays the task's tables row by row.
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
    public class AppPlaybackTests
    {
        static readonly string[] ExcelTitle = { "序号", "ID", "组", "类型", "加速", "速度", "向量", "轴", "", "角速度", "角度", "参考", "位置", "角度" };

        /// <summary>
        /// A task of two tables: C1 moves Box and then rotates it, C2 sets Box's position and hides Lid.
        /// Choosing the first task in the hierarchy menu starts teaching; the rows play in order over
        /// their times, and the objects end where the rows put them. Starting again from C1's second row
        /// plays C2 from its first row.
        /// </summary>
        [Fact]
        public void FirstTask_StartsTeaching_AndPlaysEachRowInOrder()
        {
            using (TempData data = new TempData())
            {
                Reset();
                string project = Project(data, "T1", "T2");
                string task = Task(project, "T1", R("C1", "拆外壳"), R("C2", "装配"));
                Table(task, "C1", new[] { R("1", "M1", "", "", "", "EXCEL@1", "", "2"), R("2", "M2", "", "", "", "EXCEL@2", "", "4") },
                    Sheet("Group", R("组", "G0"), R("", "Box")),
                    Sheet("EXCEL", ExcelTitle,
                        R("1", "1", "0", "SimpleMove", "", "2", "4,0,0", "", "", "", "", "", "", ""),
                        R("2", "2", "0", "SimpleRotate", "", "", "", "0,1,0", "", "45", "90", "", "", "")));
                Table(task, "C2", new[] { R("1", "M1", "", "", "", "EXCEL@1|PROGRAM@1", "", "1") },
                    Sheet("Group", R("组", "G0", "G1"), R("", "Box", "Lid")),
                    Sheet("EXCEL", ExcelTitle, R("1", "1", "0", "SetPos", "", "", "", "", "", "", "", "", "1,2,3", "0,0,0")),
                    Sheet("PROGRAM", R("序号", "ID", "类型", "组", "", "", "", "", "", ""), R("1", "1", "HideShow", "1", "true", "", "", "", "", "")));
                GameObject box = new GameObject("Box");
                GameObject lid = new GameObject("Lid", typeof(MeshRenderer));
                Canvas();
                FunctionManager functions = Roots();
                Engine.Frames(1);

                functions.Hierarchy("Case1", "T1", "任务1");
                Assert.Equal(MotionState.Teaching, FuncPara.currentMotion);
                Assert.Equal(new[] { "C1", "C2" }, functions.st_Manager.idList);
                Engine.Frames(30);
                Assert.Equal("C1", MotionPlatformData.excelName);
                Assert.True(box.transform.position.x > 0.5f && box.transform.position.x < 3.5f, "Box moves over its time: " + box.transform.position);
                PlayToEnd();

                Tests.Motion003.MotionLesson.Near(new Vector3(1, 2, 3), box.transform.position);
                Assert.False(lid.GetComponent<Renderer>().enabled);
                Assert.Equal("C2", MotionPlatformData.excelName);

                lid.GetComponent<Renderer>().enabled = true;
                functions.st_Manager.StartMotion(1, 3);                   // from C1's second row: C2 then plays from its first
                PlayToEnd();
                Assert.False(lid.GetComponent<Renderer>().enabled);
            }
        }

        /// <summary>
        /// Three rows move Box by 4 along x, y and z in turn. A run in the editor's position capture
        /// records where the task's objects (ObjectName.xls) stand before each row. Then, playing:
        /// jumping to row 3 puts Box where row 3 starts; pausing holds it, resuming moves it on; a
        /// faster speed shortens what is left of the row; stopping finishes the step that plays and ends
        /// the run there. Last, an editor auto-time run writes each row's time into its own row.
        /// </summary>
        [Fact]
        public void Controls_JumpPauseResumeSpeedStop()
        {
            using (TempData data = new TempData())
            {
                Reset();
                string project = Project(data, "T1");
                string task = Task(project, "T1", R("C1", "拆外壳"));
                Write(task + "/ObjectName.xls", "NAME", R("物体"), R("Box"));
                Table(task, "C1", new[] { R("1", "M1", "", "", "", "EXCEL@1", "", ""), R("2", "M2", "", "", "", "EXCEL@2", "", ""), R("3", "M3", "", "", "", "EXCEL@3", "", "") },
                    Sheet("Group", R("组", "G0"), R("", "Box")),
                    Sheet("EXCEL", ExcelTitle,
                        R("1", "1", "0", "SimpleMove", "", "2", "4,0,0", "", "", "", "", "", "", ""),
                        R("2", "2", "0", "SimpleMove", "", "2", "0,4,0", "", "", "", "", "", "", ""),
                        R("3", "3", "0", "SimpleMove", "", "2", "0,0,4", "", "", "", "", "", "", "")));
                GameObject box = new GameObject("Box");
                Canvas();
                FunctionManager functions = Roots();
                MotionCoroutine playback = functions.GetComponent<MotionCoroutine>();
                Engine.Frames(1);
                Motion_Data.isEditor = true;
                Motion_Data.IsCreatePosition = true;
                functions.Hierarchy("Case1", "T1", "任务1");
                PlayToEnd();
                Tests.Motion003.MotionLesson.Near(new Vector3(4, 4, 4), box.transform.position);
                Motion_Data.isEditor = false;
                Motion_Data.IsCreatePosition = false;

                functions.st_Manager.StartMotion(1, 4);
                Engine.Frames(2);
                Tests.Motion003.MotionLesson.Near(new Vector3(4, 4, 0), box.transform.position, 0.1f);
                Assert.Equal(2, MotionPlatformData.mainRowNumber);
                Engine.Frames(20);
                playback.PauseButton();
                Vector3 paused = box.transform.position;
                Engine.Frames(30);
                Assert.Equal(paused, box.transform.position);
                playback.PauseButton();
                Engine.Frames(10);
                Assert.True(box.transform.position.z > paused.z);

                playback.SpeedControl(true);
                Assert.Equal(1.5f, Motion_Data.SpeedRate);
                int frames = 0;
                while (box.transform.position.z < 3.99f && frames < 200) { Engine.Frames(1); frames++; }
                float left = 4 - paused.z - 10 * 2 / 60f;
                Assert.InRange(frames, left / 2 * 60 / 1.5f - 3, left / 2 * 60 / 1.5f + 3);

                functions.st_Manager.StartMotion(1, 2);
                Engine.Frames(40);
                playback.StopButton();
                Assert.False(Motion_Data.MotionActive);
                Tests.Motion003.MotionLesson.Near(new Vector3(4, 0, 0), box.transform.position);
                Engine.Frames(60);
                Tests.Motion003.MotionLesson.Near(new Vector3(4, 0, 0), box.transform.position);

                // editor auto-time with the control-point editor on (which reads MAIN column 14): each row's time goes to its own row
                System.IO.File.Delete(task + "/C/C1.xls");
                string[] more = { "", "", "", "", "", "", "" };
                Table(task, "C1", new[] { R("1", "M1", "", "", "", "EXCEL@1", "", "").Concat(more).ToArray(), R("2", "M2", "", "", "", "EXCEL@2", "", "").Concat(more).ToArray(), R("3", "M3", "", "", "", "EXCEL@3", "", "").Concat(more).ToArray() },
                    Sheet("Group", R("组", "G0"), R("", "Box")),
                    Sheet("EXCEL", ExcelTitle,
                        R("1", "1", "0", "SimpleMove", "", "2", "4,0,0", "", "", "", "", "", "", ""),
                        R("2", "2", "0", "SimpleMove", "", "2", "0,4,0", "", "", "", "", "", "", ""),
                        R("3", "3", "0", "SimpleMove", "", "2", "0,0,4", "", "", "", "", "", "", "")));
                Motion_Data.isEditor = true;
                Motion_Data.SpeedRate = 1f;
                Motion_Data.IsAutoTime = true;
                CPControler.isOn = true;
                PictureControler.Picture.AutoTimeLabel = true;
                functions.st_Manager.StartMotion(1, 2);
                PlayToEnd();
                Motion_Data.isEditor = false;
                CPControler.isOn = false;
                PictureControler.Picture.AutoTimeLabel = false;
                Blueprint.Data.BlueTable main = new NewExcelOperator().ExcelReader(task + "/C/C1.xls", "MAIN");
                Assert.Equal(new[] { "2", "4", "6" }, new[] { main[0][7], main[1][7], main[2][7] });
            }
        }

        /// <summary>
        /// A piece with an unknown symbol is reported as badly written and skipped, and the rest of the row
        /// plays; a piece whose object is missing is reported as not parsed, and the run ends after that row.
        /// </summary>
        [Fact]
        public void WrongRows_AreReported_UnknownSymbolSkipped_MissingObjectEndsTheRun()
        {
            using (TempData data = new TempData())
            {
                Reset();
                string project = Project(data, "T1");
                string task = Task(project, "T1", R("C1", "拆外壳"));
                Table(task, "C1", new[] { R("1", "M1", "", "", "", "FOO@1|EXCEL@1", "", ""), R("2", "M2", "", "", "", "EXCEL@2", "", ""), R("3", "M3", "", "", "", "EXCEL@3", "", "") },
                    Sheet("Group", R("组", "G0", "G1"), R("", "Box", "Ghost")),
                    Sheet("EXCEL", ExcelTitle,
                        R("1", "1", "0", "SimpleMove", "", "4", "4,0,0", "", "", "", "", "", "", ""),
                        R("2", "2", "1", "SimpleMove", "", "4", "0,4,0", "", "", "", "", "", "", ""),
                        R("3", "3", "0", "SimpleMove", "", "4", "0,0,4", "", "", "", "", "", "", "")));
                GameObject box = new GameObject("Box");
                Canvas();
                FunctionManager functions = Roots();
                Engine.Frames(1);

                functions.Hierarchy("Case1", "T1", "任务1");
                PlayToEnd();

                Assert.True(Engine.Errors().Any(e => e.Contains("内容：FOO@1，该项填写格式错误，运动时将跳过")), Errors());
                Assert.Contains(Engine.Logged(LogType.Warning), w => w.Contains("内容：EXCEL@2，该动画解析出错，将跳过运行"));
                Tests.Motion003.MotionLesson.Near(new Vector3(4, 0, 0), box.transform.position);
                Assert.Equal(1, MotionPlatformData.mainRowNumber);
            }
        }

        /// <summary>
        /// The first task is open; another task is opened only when the licence check passes, which it
        /// does not here: nothing of that task is loaded or played.
        /// </summary>
        [Fact]
        public void OtherTasks_StayLocked_WithoutLicence()
        {
            using (TempData data = new TempData())
            {
                Reset();
                string project = Project(data, "T1", "T2");
                Task(project, "T2", R("C1", "拆外壳"));
                Canvas();
                FunctionManager functions = Roots();
                Engine.Frames(1);

                functions.Hierarchy("Case2", "T2", "任务2");
                Engine.Frames(10);

                Assert.Equal(MotionState.None, FuncPara.currentMotion);
                Assert.Empty(functions.st_Manager.idList);
                Assert.False(Motion_Data.MotionActive);
                Assert.Contains(Engine.Errors(), e => e.Contains("未通过授权验证"));
            }
        }
    }
}
