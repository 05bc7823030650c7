// Test support for the motion platform (003): a fresh start of its statics, a task folder, a lesson
// workbook read the way the playback reads it (the sheets Motion_Data.AllSheetName names, ID sheets
// keyed on column 1), a MAIN cell turned into steps through the parse classes Motion_Data registers,
// and a clock that plays steps frame by frame as the playback's Update does.
using System;
using System.Collections.Generic;
using System.IO;
using Blueprint.Data;
using Motion.MotionPlatform;
using Tests.Support;
using UnityEngine;

namespace Tests.Motion003
{
    public static class MotionLesson
    {
        /// <summary>
        /// Engine.Reset plus the motion platform's own statics as a new run has them: the static parts of
        /// Motion_Data (its registry read again from the current data folder, so call this once a TempData
        /// is in place) and MotionPlatformData run their type initializers again.
        /// </summary>
        public static void Reset()
        {
            Engine.Reset();
            typeof(Motion_Data).TypeInitializer.Invoke(null, null);
            typeof(MotionPlatformData).TypeInitializer.Invoke(null, null);
            VariableManager.Clear();
            CheckVar._SpecialVars.Clear();
            CheckVar._ChangedVars.Clear();
            CheckVar._AllChangedVars.Clear();
            FunctionMotion.audioSource = null;
            PictureControler.Picture.Clear();
            Engine.ClearLog();
        }

        /// <summary>Points the platform at a task folder (taskRootPath/taskName) under the data folder and returns it.</summary>
        public static string Task(TempData data, string project = "P1", string task = "T1")
        {
            MotionPlatformData.projectName = project;
            MotionPlatformData.taskRootPath = data.Root + "/Tasks/";
            MotionPlatformData.taskName = task;
            MotionPlatformData.excelName = "C1";
            MotionPlatformData.mainRowNumber = 0;
            string dir = MotionPlatformData.taskRootPath + task;
            Directory.CreateDirectory(dir + "/C");
            return dir;
        }

        public static GameObject Obj(string name, Vector3 pos, params Type[] components)
        {
            GameObject go = new GameObject(name, components);
            go.transform.position = pos;
            return go;
        }

        /// <summary>Reads the lesson's sheets as the playback does and keys the ID sheets on column 1.</summary>
        public static BlueTableSet Read(string path)
        {
            BlueTableSet set = new NewExcelOperator().ExcelReader(path, Motion_Data.AllSheetName.ToArray());
            foreach (string sheet in Motion_Data.MainIDRow)
            {
                string error = "";
                if (set[sheet] != null && set[sheet].RowCount > 0) set[sheet].SetPrimaryKey(Motion_Data.IDColIndex, ref error);
            }
            return set;
        }

        /// <summary>
        /// One MAIN cell ("SYMBOL@ID|...") of a column into steps: each item's row goes to the parse class
        /// Motion_Data registers for its symbol (created by name, as the motion factory does), with the
        /// Group sheet. Returns false when a parse class refuses its row.
        /// </summary>
        public static bool Build(BlueTableSet set, string column, string cell, List<IMotion> motions, List<IList<IMotion>> complex, int state = 0)
        {
            bool ok = true;
            foreach (string item in cell.Split('|'))
            {
                string[] parts = item.Split('@');
                string symbol = parts[0];
                if (!Motion_Data.MainCollumnFunctionAllow(column, symbol, state)) continue;
                BlueTableRow row = set[symbol].FindRow(parts[1].Trim());
                Type parser = Motion_TypeGet.MotionTypeGet("Motion.MotionPlatform." + Motion_Data.FucntionParseDic[symbol]);
                IMotionInfoManager manager = (IMotionInfoManager)Activator.CreateInstance(parser);
                IList<IMotion> list = motions;
                IList<IList<IMotion>> lists = complex;
                ok &= manager.InfoGet(symbol, state, row, parts[1].Trim(), set[Motion_Data.GroupTable], list, lists);
            }
            return ok;
        }

        /// <summary>Plays the steps together from time 0, a frame at a time, until every one is up; then post-processes them.</summary>
        public static void Play(IList<IMotion> motions, float until = float.MaxValue, Action<float> each_frame = null)
        {
            foreach (IMotion m in motions) m.Init();
            float time = 0;
            while (time < until)
            {
                Engine.Frames(1);
                time += Time.deltaTime;
                bool done = true;
                foreach (IMotion m in motions)
                {
                    m.Move(time, Motion_Data.SpeedRate, Time.deltaTime);
                    done &= m.TimesUp(time);
                }
                if (each_frame != null) each_frame(time);
                if (done)
                {
                    foreach (IMotion m in motions) m.PostProcess();
                    return;
                }
            }
        }

        public static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.02f)
        {
            Xunit.Assert.True((expected - actual).magnitude <= tolerance, "expected " + expected + " but was " + actual);
        }

        /// <summary>Angles compared as directions, so 360 and 0 match.</summary>
        public static void NearEuler(Vector3 expected, Vector3 actual, float tolerance = 0.5f)
        {
            Xunit.Assert.True(Quaternion.Angle(Quaternion.Euler(expected), Quaternion.Euler(actual)) <= tolerance, "expected angles " + expected + " but was " + actual);
        }
    }
}
