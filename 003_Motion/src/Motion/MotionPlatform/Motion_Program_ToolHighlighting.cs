/*
 * Turns one highlight row into a ToolHighlighting step and returns false, with nothing added, on
 * the first bad cell. First it resolves the group's scene objects, then reads the stop flag in
 * column 5. When that flag is set, the row becomes a fixed 0.05 s step that tells
 * HighlightingControl about the objects and skips the timing and colour columns. Otherwise it
 * reads the duration, the time-out flag and the optional start and end colours. In editor CreateState
 * mode the resulting state is recorded for each object by ReflectionManager, and in auto-assemble
 * mode an adjusted copy of the row is handed to AutoUpdate.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Blueprint.Data;
namespace Motion.MotionPlatform
{
    /// <summary>
    /// 部件高亮方法
    /// 第0列：Function的Id
    /// 第1列：任务编号
    /// 第2列：FUNCTION_TYPE(Motion_Function)
    /// 第3列：操作物体组Group
    /// 第4列：是否高亮
    /// 第5列：是否一直显示：false为在指定时间之后消失，true为一直显示
    /// 第6列：Time t s持续时间 
    /// 第7列：是否在指定时间之后消失：false为一直显示，true为在指定时间之后消失
    /// 第8列、第9列：起始颜色、结束颜色，字符串形式，RGB，例如10,10,10
    /// </summary>
    public class Motion_Program_ToolHighlighting : IMotionFunctionInfo
    {
        /// <summary>
        /// Returns true only after exactly one FunctionMotion has been appended to motion_list;
        /// every false return happens before any append, so a rejected row leaves the list
        /// unchanged.
        /// </summary>
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            // Key/value pairs collected here are handed unchanged to ReflectionAddState as the
            // recorded state of each object.
            Hashtable states = new Hashtable();

            FunctionMotion newMotion = new FunctionMotion();
            newMotion.CurrentMotion = MotionType.ToolHighlighting;//部件状态显示Function
            bool isTransformed = true;//检查数据读取是否成功
            // A group number n selects Group table column n+1, so "2" reads column 3; the flag is
            // checked right after because a bad cell makes this value meaningless.
            int listNum = Motion_Compute.IntConversion(data_row[3].ToString(), ref isTransformed) + 1;//获取Group表对应的列数
            if (!isTransformed)
            {
                if (Motion_Data.isEditor)
                    UnityEngine.Debug.LogError(data_row.Pos(3) + "，部件高亮Group填写错误！");
                return false;
            }
            // Valid columns run from 1 to ColumnCount-1: with 5 columns, group 3 gives 4 and is
            // accepted, group 4 gives 5 and is rejected, and group -1 gives 0 and is rejected.
            if (listNum >= group_table.ColumnCount || listNum <= 0)
            {
                if (Motion_Data.isEditor)
                    UnityEngine.Debug.LogError(data_row.Pos(3) + "，部件高亮Group组号超出范围");
                return false;
            }
            string tableName = "";//物体名称
            string toolNames = "";
            // Reads down the chosen column until the first empty cell; later names in that column
            // are ignored.
            for (int j = 0; j < group_table.RowCount; j++)//读取Group表
            {
                tableName = group_table[j][listNum].ToString();//组中的指定列
                if (tableName == "")//如果为空，表示该组物体末尾，跳出循环
                    break;
                GameObject my_tool = GameObject.Find(tableName);//读取物体
                if (my_tool == null)
                {
                    // The loop keeps going after a missing object, so every missing name is logged
                    // before the single false return below.
                    isTransformed = false;
                    // Unlike the other messages, this log is written whether or not
                    // Motion_Data.isEditor is set.
                    UnityEngine.Debug.LogError(tableName + "，该物体在场景中不存在！");
                }
                else
                {
                    // Only found objects are joined, for example "Arm,Clamp"; the list is split
                    // again later so that one state record is written per object.
                    if (toolNames == "")
                        toolNames = tableName;
                    else
                        toolNames += "," + tableName;
                    newMotion.my_choose.Add(my_tool);
                }
            }
            if (!isTransformed)
            {
                if (Motion_Data.isEditor)
                    UnityEngine.Debug.LogError(data_row.Pos(3) + "，Group号对应的Group表填写有错误！");
                return false;
            }

            newMotion.isHighlighting = Motion_Compute.BoolConversion(data_row[4].ToString(), ref isTransformed);
            if (!isTransformed)
            {
                if (Motion_Data.isEditor)
                    UnityEngine.Debug.LogError(data_row.Pos(4) + "，部件是否高亮填写错误！");
                return false;
            }

            newMotion.generalMotion_Disappear = Motion_Compute.BoolConversion(data_row[5].ToString(), ref isTransformed);
            if (!isTransformed)
            {
                if (Motion_Data.isEditor)
                    UnityEngine.Debug.LogError(data_row.Pos(5) + "，部件高亮是否消失填写错误！");
                return false;
            }

            // A true column 5 makes this row the step that ends highlighting, so columns 6 to 9
            // are never read for it.
            if (newMotion.generalMotion_Disappear)
            {
                Type highLightingControl = Motion_TypeGet.MotionTypeGet("HighlightingControl");
                if (!MotionPlatformData.st_HightLighting && highLightingControl != null)
                    MotionPlatformData.st_HightLighting = (MonoBehaviour)GameObject.FindObjectOfType(highLightingControl);
                if (MotionPlatformData.st_HightLighting && highLightingControl != null)
                {
                    MethodInfo method = highLightingControl.GetMethod("AfterMotionAdd");
                    BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public;
                    object[] paras = new object[] { newMotion.my_choose };
                    // The call goes through reflection, so this file has no compile-time reference
                    // to HighlightingControl; it receives the list of objects just resolved.
                    method.Invoke(MotionPlatformData.st_HightLighting, bindingFlags, Type.DefaultBinder, paras, null);
                }

                newMotion.StandardTime = 0.05f;
                newMotion.EndTime = newMotion.StandardTime;
                motion_list.Add(newMotion);
                // This branch runs only when generalMotion_Disappear is true, so the stored value
                // is always false.
                states.Add("isHighLighting", !newMotion.generalMotion_Disappear);
                // States are recorded only in the editor while currentMotion is CreateState, with one
                // ReflectionAddState call per object name, all sharing the same states table.
                if (Motion_Data.isEditor && MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
                {
                    // The same variable is reused here to hold the ReflectionManager type rather
                    // than the HighlightingControl type.
                    highLightingControl = Motion_TypeGet.MotionTypeGet("ReflectionManager");
                    if (!MotionPlatformData.st_ReflectionManager && highLightingControl != null)
                        MotionPlatformData.st_ReflectionManager = (MonoBehaviour)GameObject.FindObjectOfType(highLightingControl);
                    string[] tools = toolNames.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < tools.Length; i++)
                    {
                        if (MotionPlatformData.st_ReflectionManager && highLightingControl != null)
                        {
                            MethodInfo method = highLightingControl.GetMethod("ReflectionAddState");
                            BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public;
                            object[] paras = new object[] { MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_HighLighting", tools[i], states };
                            method.Invoke(MotionPlatformData.st_ReflectionManager, bindingFlags, Type.DefaultBinder, paras, null);
                        }
                    }
                }
                return true;
            }

            
            // Column 6 is the highlight duration in seconds, scaled by SpeedRate below.
            newMotion.StandardTime = Motion_Compute.FloatConversion(data_row[6].ToString(), ref isTransformed);
            if (!isTransformed)
            {
                if (Motion_Data.isEditor)
                    UnityEngine.Debug.LogError(data_row.Pos(6) + "，部件高亮持续时间填写错误！");
                return false;
            }

            newMotion.time_Disappear = Motion_Compute.BoolConversion(data_row[7].ToString(), ref isTransformed);
            if (!isTransformed)
            {
                if (Motion_Data.isEditor)
                    UnityEngine.Debug.LogError(data_row.Pos(7) + "，部件高亮是否在指定时间后消失填写错误！");
                return false;
            }

            // The red-to-yellow default stays when column 8 is missing or empty; column 9 is read
            // only when column 8 is filled.
            newMotion.startColor = Color.red;
            newMotion.endColor = Color.yellow;
            if (data_row.Count > 8 && data_row[8].ToString() != "")
            {
                //重新计算颜色值
                Vector3 color = Motion_Compute.Vector3Conversion(data_row[8].ToString(), ref isTransformed);
                // The cell holds 0 to 255 components, which are scaled to Unity's 0 to 1 range;
                // for example "255,128,0" becomes (1, 0.502, 0).
                newMotion.startColor = new Color(color.x / 255, color.y / 255, color.z / 255);
                if (!isTransformed)
                {
                    if (Motion_Data.isEditor)
                        UnityEngine.Debug.LogError(data_row.Pos(8) + "，部件高亮起始颜色填写错误！");
                    return false;
                }
                if (data_row.Count > 9)
                {
                    color = Motion_Compute.Vector3Conversion(data_row[9].ToString(), ref isTransformed);
                    newMotion.endColor = new Color(color.x / 255, color.y / 255, color.z / 255);
                    if (!isTransformed)
                    {
                        if (Motion_Data.isEditor)
                            UnityEngine.Debug.LogError(data_row.Pos(9) + "，部件高亮终止颜色填写错误！");
                        return false;
                    }
                }
            }
            
            // The playback length is the duration divided by the speed factor, so 3 s at SpeedRate
            // 1.5 gives an EndTime of 2 s.
            newMotion.EndTime = newMotion.StandardTime / newMotion.SpeedRate;
            motion_list.Add(newMotion);
            // The highlight is recorded as active when it does not time out, meaning column 7 is
            // false.
            states.Add("isHighLighting", !newMotion.time_Disappear);
            // Colours are stored as comma-joined 0 to 1 floats, so a start colour of "255,0,0" is
            // recorded as "1,0,0".
            states.Add("startColor", newMotion.startColor.r + "," + newMotion.startColor.g + "," + newMotion.startColor.b);
            states.Add("endColor", newMotion.endColor.r + "," + newMotion.endColor.g + "," + newMotion.endColor.b);
            if (Motion_Data.isEditor && MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
            {
                Type reflectionManagerType = Motion_TypeGet.MotionTypeGet("ReflectionManager");
                if (!MotionPlatformData.st_ReflectionManager && reflectionManagerType != null)
                    MotionPlatformData.st_ReflectionManager = (MonoBehaviour)GameObject.FindObjectOfType(reflectionManagerType);
                string[] tools = toolNames.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < tools.Length; i++)
                {
                    if (MotionPlatformData.st_ReflectionManager && reflectionManagerType != null)
                    {
                        MethodInfo method = reflectionManagerType.GetMethod("ReflectionAddState");
                        BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public;
                        object[] paras = new object[] { MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_HighLighting", tools[i], states };
                        method.Invoke(MotionPlatformData.st_ReflectionManager, bindingFlags, Type.DefaultBinder, paras, null);
                    }
                }
            }
            // Auto-assemble works on a string copy of every cell, so edits below never touch
            // data_row itself.
            if (Motion_Data.IsAutoAssemble)
            {
                string[] tempData = new string[data_row.Table.ColumnCount];
                for (int i = 0; i < data_row.Table.ColumnCount; i++)
                {
                    tempData[i] = data_row[i].ToString();
                }

                // The comparison ignores case; if the copy says "false" in column 5 and "False" in
                // column 7, then column 7 is rewritten to "true" before AutoUpdate.
                if (tempData[5].ToUpper() == "FALSE")
                {
                    if (tempData[7].ToUpper() == "FALSE")
                        tempData[7] = "true";
                }

                // The copy is passed with the literal arguments "PROGRAM" and 1.
                Motion_AutoAssemblyAndTime.AutoUpdate(tempData, "PROGRAM", 1);//后面可不进行时间持续时间的解析得到
            }
            return true;
        }
    }
}
