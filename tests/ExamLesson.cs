// Test support for the learner's triggers and the exam (exam006): the host's MainScript root (AppStart's,
// with the trigger driver, the tips, the award panel and the trigger windows the host adds), the statics
// a new run starts with, and the learner's clicks.
using System;
using Motion.MotionPlatform;
using Tests.App002;
using Tests.Support;
using UnityEngine;

namespace Tests.Exam006
{
    public static class ExamLesson
    {
        public static readonly string[] ExcelTitle = { "序号", "ID", "组", "类型", "加速", "速度", "向量", "轴", "", "角速度", "角度", "参考", "位置", "角度" };
        public static readonly string[] TriggerTitle = { "序号", "ID", "类型", "倒计时", "参数1", "参数2", "参数3", "参数4" };

        public static void ExamReset()
        {
            AppStart.Reset();
            TriggerFunctionManager._currentTriggerInfoList.Clear();
            TriggerFunctionManager._triggerObjs.Clear();
            TriggerManager.triggerUnitList.Clear();
            MotionPlatformData.triggerPlay = false;
            ExamControl.triggerTime = false;
            ExerciseTips.EnableExerciseTips = false;
            ExerciseTips.ExamAttemptNum = 0;
            FuncPara.examStart = false;
            FuncPara.examWindow = false;
            FuncPara.studentName = "张三";
            FuncPara.studentID = "001";
            MyAward.ShowLevelEvaluation = false;
            MyAward.ShowTotalEvaluation = false;
            MyAward.ShowRanking = false;
            FruitManager.Clear();
        }

        /// <summary>AppStart's roots with what the host adds to MainScript for the learner's triggers and the exam.</summary>
        public static FunctionManager ExamRoots()
        {
            FunctionManager functions = AppStart.Roots();
            GameObject main = functions.gameObject;
            main.AddComponent<AudioSource>();
            foreach (Type t in new[] { typeof(TriggerManager), typeof(ExerciseTips), typeof(MyAward), typeof(TriggerSelectUI), typeof(TroubleUI) })
                main.AddComponent(t);
            return functions;
        }

        /// <summary>
        /// A click step's scene and start: Box at the origin and Other (with its collider) beside it, the Canvas and
        /// the roots, one frame, then the hierarchy menu's entry.
        /// </summary>
        public static FunctionManager OpenWithBoxAndOther(string id, string fold, string title, out GameObject box, out GameObject other)
        {
            box = new GameObject("Box");
            other = new GameObject("Other", typeof(BoxCollider));
            other.transform.position = new Vector3(3, 0, 0);
            AppStart.Canvas();
            FunctionManager functions = ExamRoots();
            Engine.Frames(1);
            functions.Hierarchy(id, fold, title);
            return functions;
        }

        /// <summary>The host's `click` on the object's path: the mouse goes to its screen point, presses and releases.</summary>
        public static void Click(GameObject obj)
        {
            string path = obj.name;
            for (Transform t = obj.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            Commands.Run("click " + path);
        }

        /// <summary>The host's `gui`: clicks the IMGUI control with this text.</summary>
        public static void Gui(string text)
        {
            GUIInput.PendingClick = text;
            Engine.Frames(2);
        }

        public static void Until(Func<bool> done, int limit = 1000)
        {
            for (int i = 0; i < limit && !done(); i++) Engine.Frames(1);
        }

        /// <summary>The sheet program ExcelOperatorAdd starts (the build puts it under Assets/Resources/ReleaseFile/EXE), copied into the data folder.</summary>
        public static void ExcelOpration(TempData data)
        {
            string from = TempData.RepoPath("Assets/Resources/ReleaseFile/EXE");
            foreach (string file in System.IO.Directory.GetFiles(from))
                System.IO.File.WriteAllBytes(data.File("Resources/ReleaseFile/EXE/" + System.IO.Path.GetFileName(file)), System.IO.File.ReadAllBytes(file));
        }

        /// <summary>A cell of a sheet as text, waiting (up to 20 s) for another process to write it.</summary>
        public static string WaitForCell(string path, string sheet, int row, int column, string expected)
        {
            string text = null;
            for (int i = 0; i < 100 && text != expected; i++)
            {
                if (i > 0) System.Threading.Thread.Sleep(200);
                try
                {
                    NPOI.SS.UserModel.IWorkbook wb;
                    using (System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                        wb = NPOI.SS.UserModel.WorkbookFactory.Create(fs);
                    NPOI.SS.UserModel.IRow r = wb.GetSheet(sheet).GetRow(row);
                    text = r == null || r.GetCell(column) == null ? null : r.GetCell(column).ToString();
                }
                catch (System.IO.IOException) { }
            }
            return text;
        }
    }
}
