// Test support for the motion platform start (002): the roots the host makes for it (GUIInitial, and
// "MainScript" with the managers and the components the code finds on it), a project folder with its
// hierarchy menu, and a task (CID.xls and the tables C1.xls ...) written into the data folder.
using System;
using System.Collections.Generic;
using System.Linq;
using Motion.MotionPlatform;
using Tests.Support;
using UnityEngine;
using static Tests.Support.Sheets;

namespace Tests.App002
{
    public static class AppStart
    {
        /// <summary>
        /// A new run's statics (Engine.Reset, the motion platform's registries read again from the data
        /// folder) and the platform's own: mode, task, playback flags.
        /// </summary>
        public static void Reset()
        {
            Tests.Motion003.MotionLesson.Reset();
            FuncPara.Clear();
            FuncPara.currentMotion = MotionState.None;
            FuncPara.taskActive = global::Task.None;
            FunctionManager._nextScene = string.Empty;
            FunctionManager._nextSceneFolder = string.Empty;
            Motion_Data.MotionActive = false;
            Motion_Data.PauseControl = false;
            Motion_Data.SpeedRate = 1f;
            Motion_Data.CurrentExcelIndex = 0;
            MotionCoroutine._dicSpecialRow.Clear();
            CursorMotion.IsShow = false;
        }

        /// <summary>The host's camera rig, and the GUIInitial and MainScript roots as the host creates them (its Roots).</summary>
        public static FunctionManager Roots()
        {
            global::Roots.Cameras();
            Root("GUIInitial", typeof(GUIInitial));
            GameObject main = Root("MainScript", typeof(FunctionManager), typeof(MotionManager), typeof(MotionCoroutine),
                typeof(TeachWinow), typeof(AssembleWinow), typeof(ExamControl), typeof(BasicOperate), typeof(MyExamInfoManager),
                typeof(RealColorMats), typeof(HighlightingControl), typeof(Transparent), typeof(ArrowMark), typeof(HighlightByChangeMatsControl), typeof(PanelButton),
                typeof(PanelManager), typeof(PictureControler), typeof(PersistentMove), typeof(PersistentRotate),
                typeof(RobotMotion), typeof(HierarchyMenu), typeof(HidingMenu), typeof(TestVedioCamera), typeof(CPManager), typeof(VariableTest));
            return main.GetComponent<FunctionManager>();
        }

        /// <summary>
        /// The scene's "Canvas" (its uGUI layout is not written): the root MotionCoroutine looks up by name,
        /// with a SketchUIManager that is switched off, so the screen flow it drives does not run here.
        /// </summary>
        public static GameObject Canvas()
        {
            GameObject canvas = new GameObject("Canvas", typeof(Canvas));
            canvas.AddComponent<SketchUIManager>().enabled = false;
            return canvas;
        }

        static GameObject Root(string name, params Type[] components)
        {
            GameObject root = new GameObject(name);
            root.SetActive(false);
            foreach (Type t in components) root.AddComponent(t);
            root.SetActive(true);
            return root;
        }

        /// <summary>
        /// Project P1 under Resources/_Sketch with a hierarchy menu whose Case entry lists the tasks.
        /// Returns the project folder.
        /// </summary>
        public static string Project(TempData data, params string[] tasks)
        {
            MotionPlatformData.projectName = "P1";
            string project = data.Root + "/Resources/_Sketch/P1";
            List<string[]> menu = new List<string[]> { R("隶属", "显示", "文件夹", "ID", "English"), R("", "案例", "", "Case", "Case") };
            for (int i = 0; i < tasks.Length; i++) menu.Add(R("Case", "任务" + (i + 1), tasks[i], "Case" + (i + 1), "Task" + (i + 1)));
            Write(project + "/_项目配置/下拉层级菜单.xls", "MENU", menu.ToArray());
            return project;
        }

        /// <summary>A task: CID.xls (sheet ID: table, phase, time, repeated table, exercise table), one row a table.</summary>
        public static string Task(string project, string task, params string[][] idRows)
        {
            string dir = project + "/" + task;
            List<string[]> rows = new List<string[]> { R("表格", "阶段", "时间", "重复", "练习") };
            rows.AddRange(idRows);
            Write(dir + "/C/CID.xls", "ID", rows.ToArray());
            return dir;
        }

        /// <summary>
        /// A table of the task: its MAIN sheet (A row, B ID, F GENERAL, G TRIGGER, H time) and the other
        /// sheets of the lesson, each with its title row; more rows come from the call's sheets.
        /// </summary>
        public static void Table(string task_dir, string table, string[][] main_rows, params KeyValuePair<string, string[][]>[] sheets)
        {
            string path = task_dir + "/C/" + table + ".xls";
            List<string[]> rows = new List<string[]> { R("序号", "ID", "", "", "", "GENERAL", "TRIGGER", "时间") };
            rows.AddRange(main_rows);
            Write(path, "MAIN", rows.ToArray());
            Dictionary<string, string[][]> given = new Dictionary<string, string[][]>();
            foreach (KeyValuePair<string, string[][]> s in sheets) given[s.Key] = s.Value;
            foreach (string sheet in Motion_Data.AllSheetName)
            {
                if (sheet == "MAIN") continue;
                if (given.ContainsKey(sheet)) Write(path, sheet, given[sheet]);
                else Write(path, sheet, R("序号", "ID"));
            }
        }

        public static KeyValuePair<string, string[][]> Sheet(string name, params string[][] rows)
        {
            return new KeyValuePair<string, string[][]>(name, rows);
        }

        /// <summary>The errors logged so far, one line each (for assertion messages).</summary>
        public static string Errors()
        {
            return string.Join("\n", Engine.Errors().Select(e => string.Join(" ", e.Split('\n').Take(3))).Distinct());
        }

        /// <summary>Runs frames until playback has started and ended again (Motion_Data.MotionActive), or the limit is reached.</summary>
        public static void PlayToEnd(int limit = 2000)
        {
            for (int i = 0; i < 10 && !Motion_Data.MotionActive; i++) Engine.Frames(1);
            for (int i = 0; i < limit && Motion_Data.MotionActive; i++) Engine.Frames(1);
        }
    }
}
