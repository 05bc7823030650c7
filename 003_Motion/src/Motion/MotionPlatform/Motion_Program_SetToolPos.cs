/*
 * Builds a fixed 0.05 s SetToolPos step and returns false, with nothing added to motion_list, when
 * a group object or the location data is missing. The group's scene objects are resolved first. A
 * non-empty column 4 then names a sheet in the task's C/tmpLocation.json, which is loaded as
 * toolPos. When column 5 is exactly "ToolPut", the selection is widened to every descendant
 * through TransformRecursion. In auto-assemble mode the current locations are recorded under a
 * generated name, and that name replaces column 4 in the copy passed to AutoUpdate.
 */
using UnityEngine;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using Blueprint.Data;
using Motion.MotionPlatform.Tools;
using Blueprint.extension.Tools;

namespace Motion.MotionPlatform
{
    /// <summary>
    /// 设置部件位置方法
    /// 第0列：Function的Id
    /// 第1列：任务编号
    /// 第2列：FUNCTION_TYPE(Motion_Function)
    /// 第3列：操作物体组Group
    /// 第4列：，5中的物体所对应的location列表名称
    /// 第5列：，ToolPre、ToolPut
    /// </summary>
    public class Motion_Program_SetToolPos : IMotionFunctionInfo
    {
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            FunctionMotion newMotion = new FunctionMotion();
            newMotion.CurrentMotion = MotionType.SetToolPos;//部件状态显示Function
            bool isTransformed = true;//检查数据读取是否成功
            // Group number n maps to Group column n+1, as in the other group-based rows; group 0
            // reads column 1.
            int listNum = Motion_Compute.IntConversion(data_row[3].ToString(), ref isTransformed) + 1;//获取Group表对应的列数
            if (!isTransformed)
            {
                if (Motion_Data.isEditor)
                    UnityEngine.Debug.LogError(data_row.Pos(3) + "，设置部件位置Group填写错误！");
                return false;
            }
            // Accepted columns are 1 to ColumnCount-1, so with 4 columns only groups 0 to 2 pass.
            if (listNum >= group_table.ColumnCount || listNum <= 0)
            {
                if (Motion_Data.isEditor)
                    UnityEngine.Debug.LogError(data_row.Pos(3) + "，设置部件位置Group组号超出范围");
                return false;
            }
            string tableName = "";//物体名称
            // Stops at the first empty cell, and keeps scanning past missing objects so that each
            // one is logged before the single false return.
            for (int j = 0; j < group_table.RowCount; j++)//读取Group表
            {
                tableName = group_table[j][listNum].ToString();//组中的指定列
                if (tableName == "")//如果为空，表示该组物体末尾，跳出循环
                    break;
                GameObject my_tool = GameObject.Find(tableName);//读取物体
                if (my_tool == null)
                {
                    isTransformed = false;
                    UnityEngine.Debug.LogError(tableName + "，该物体在场景中不存在！");
                }
                else
                    newMotion.my_choose.Add(my_tool);
            }
            if (!isTransformed)
            {
                if (Motion_Data.isEditor)
                    UnityEngine.Debug.LogError(data_row.Pos(3) + "，Group号对应的Group表填写有错误！");
                return false;
            }

            string locationSheetName = data_row[4].ToString();
            // An empty column 4 leaves sheetName and toolPos at their FunctionMotion defaults and
            // does not require the JSON file.
            if (locationSheetName != "")
            {
                newMotion.sheetName = locationSheetName;
                JsonOperator jsonOperator = new JsonOperator();
                // For example, taskRootPath "Tasks/" and taskName "T1" give the file
                // "Tasks/T1/C/tmpLocation.json".
                string rootPath = MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/";
                if (!System.IO.File.Exists(rootPath + "C/tmpLocation.json"))
                {
                    UnityEngine.Debug.LogError(rootPath + "C/tmpLocation.json文件不存在");
                    return false;
                }

                // The file is read once for each row that names a sheet; a null table means the
                // sheet is absent, and the row is rejected.
                BlueTable locationTable = jsonOperator.Blue_JsonReader(rootPath + "C/tmpLocation.json", newMotion.sheetName);
                if (locationTable == null)
                {
                    UnityEngine.Debug.LogError(rootPath + "C/tmpLocation.json文件中不存在" + newMotion.sheetName);
                    return false;
                }
                newMotion.toolPos = locationTable;

            }
            // The match is case-sensitive, so "toolput" or "ToolPre" keeps just the group objects.
            if (data_row[5].ToString() == "ToolPut")
            {
                ArrayList goAL = new ArrayList();
                for (int i = 0; i < newMotion.my_choose.Count; i++)
                {
                    GameObject go = (GameObject)(newMotion.my_choose[i]);
                    TransformRecursion(go.transform, goAL);
                }
                // The selection is rebuilt in depth-first order with parents before children: root
                // A with child B, whose child is C, gives A, B, C. An object reached through two
                // listed roots appears twice.
                newMotion.my_choose.Clear();
                for (int i = 0; i < goAL.Count; i++)
                {
                    newMotion.my_choose.Add((GameObject)goAL[i]);
                }
            }

            // The time is fixed and ignores SpeedRate, unlike the timed steps in the other row
            // types.
            newMotion.StandardTime = 0.05f;
            newMotion.EndTime = 0.05f;
            motion_list.Add(newMotion);

            if (Motion_Data.IsAutoAssemble)
            {
                string[] tempData = new string[data_row.Table.ColumnCount];
                for (int i = 0; i < data_row.Table.ColumnCount; i++)
                {
                    tempData[i] = data_row[i].ToString();
                }

                //自动运现自动生成的默认动效。在Excel中，该物体被设置的位置数据命名为 工程名_Excel表名_任务名，例：项目1_项目1_MotionData_Program_1
                string tempLocation = MotionPlatformData.taskName + "_" + MotionPlatformData.excelName + "_Program_" + tempData[1];
                Positions.recordLocations(tempLocation, "Z");
                // Column 4 of the copy now points at the freshly recorded locations, so AutoUpdate
                // sees the generated sheet name rather than the typed one.
                tempData[4] = tempLocation;
                Motion_AutoAssemblyAndTime.AutoUpdate(tempData, "PROGRAM", 1);
            }
            return true;
        }

        /// <summary>
        /// Pre-order walk that appends aimTrans and then all of its descendants into al; it
        /// recurses once per level of the hierarchy.
        /// </summary>
        private void TransformRecursion(Transform aimTrans, ArrayList al)
        {
            al.Add(aimTrans.gameObject);
            if (aimTrans.childCount > 0)
            {
                foreach (Transform child in aimTrans)
                {
                    TransformRecursion(child, al);
                }
            }
        }

    }
}
