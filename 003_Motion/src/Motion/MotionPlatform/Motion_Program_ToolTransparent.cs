/*
 * Checks one row and adds a transparency motion for every object in a group column, then registers
 * the change with scene components found by type name and called by reflection. Column 5 chooses
 * between two modes. When it is true, the motion is fixed at 0.05 seconds, the objects go to the
 * 'Transparent' component's AfterMotionAdd, and the method returns without auto-assembly. When it
 * is false, the duration, hide-after-time flag and optional start value come from columns 6 to 8.
 * In both modes, in the editor's CreateState mode, each object name is sent to ReflectionAddState with the
 * same property table.
 */
using System;
using System.Security;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;

using UnityEngine;
using Blueprint.Data;

namespace Motion.MotionPlatform
{
    public class Motion_Program_ToolTransparent : IMotionFunctionInfo
    {
        //给物体透明动画设置信息提取
        ///<summary>
        ///运动信息提取
        ///</summary>
        /// <returns>返回是否成功</returns>
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {

            // Property table shared by every ReflectionAddState call for this row; it collects
            // Transparent_Percent and isTransparent.
            Hashtable properties_add = new Hashtable();

            FunctionMotion motion = new FunctionMotion();
            motion.CurrentMotion = MotionType.ToolTransparent;

            //升级过的版本组会分组
            bool valueGg = true;
            //原始XML内是正确的，而Matrix减少了一列属性，所以少一位
            int group_id = Motion_Compute.IntConversion(data_row[3].ToString(), ref valueGg) + 1;
            if (!valueGg)
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(3) +  "，透明Group填写错误！");
                return false;
            }
            if (group_id >= group_table.ColumnCount || group_id <= 0)
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(3) + "，透明Group组号超出范围");
                return false;
            }
            string goName = "";
            string temp_false = "";
            // Every object from row 0 up to the first blank is included. The names are also joined
            // with commas in temp_false for the per-name reflection calls.
            for (int j = 0; j < group_table.RowCount; j++)
            {
                goName = group_table[j][group_id].ToString();
                if (goName == "")
                {
                    break;
                }
                else
                {
                    GameObject temp_obj = GameObject.Find(goName);
                    // Find returns null here rather than throwing. The row is marked failed, but
                    // the loop continues so every missing name is logged.
                    if (temp_obj == null)
                    {
                        valueGg = false;
                        Debug.LogError( goName + "，该物体在场景中不存在！");
                        continue;
                    }
                    if (temp_false == "")
                    {
                        temp_false = goName;
                    }
                    else
                    {
                        temp_false = temp_false + ","+ goName;
                    }
                        motion.my_choose.Add(temp_obj);
                }
            }
            if (!valueGg)
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(3) + "，Group号对应的Group表填写有错误！");
                return false;
            }
            motion.transparent_percent = Motion_Compute.FloatConversion(data_row[4].ToString(), ref valueGg);
            // The transparency must lie between 0 and 1 inclusive; for example 0.3 passes and 1.5
            // fails.
            if (motion.transparent_percent < 0 || motion.transparent_percent > 1)
            {
                valueGg = false;
            }
            if (!valueGg)
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(4) + "，部件透明度填写错误！");
                return false;
            }
            properties_add.Add("Transparent_Percent", motion.transparent_percent);
            motion.generalMotion_Disappear = Motion_Compute.BoolConversion(data_row[5].ToString(), ref valueGg);
            if (!valueGg)
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(5) + "，部件透明度是否跟随generalMotions消失填写错误！");
                return false;
            }
            if (motion.generalMotion_Disappear)
            {
                Type my_type = Motion_TypeGet.MotionTypeGet("Transparent");
                // The component is looked up by type only when the cached one tests false. Unity's
                // object truth test also treats a destroyed component as false, so a destroyed
                // cache is found again.
                if (!MotionPlatformData.st_Transparent && my_type != null)
                {
                    MotionPlatformData.st_Transparent = (MonoBehaviour)MonoBehaviour.FindObjectOfType(my_type);
                }
                if (MotionPlatformData.st_Transparent && my_type != null)
                {
                    MethodInfo my_method = my_type.GetMethod("AfterMotionAdd");
                    BindingFlags my_bf = BindingFlags.Instance | BindingFlags.Public;
                    object[] my_parameters = new object[] { motion.my_choose };
                    // Hands the selected objects to the component's public AfterMotionAdd instance
                    // method.
                    my_method.Invoke(MotionPlatformData.st_Transparent, my_bf, Type.DefaultBinder, my_parameters, null);
                }
                // A fixed 0.05 seconds; in this mode EndTime is not divided by SpeedRate.
                motion.StandardTime = 0.05f;
                //直接定透明
                motion.EndTime = motion.StandardTime;
                motion_list.Add(motion);
                // In this mode isTransparent is always false, because generalMotion_Disappear is
                // true here.
                properties_add.Add("isTransparent", !motion.generalMotion_Disappear);

                //反射设置属性
                if (Motion_Data.isEditor)
                {
                    if (MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
                    {
                        my_type = Motion_TypeGet.MotionTypeGet("ReflectionManager");
                        if (!MotionPlatformData.st_ReflectionManager && my_type != null)
                        {
                            MotionPlatformData.st_ReflectionManager = (MonoBehaviour)MonoBehaviour.FindObjectOfType(my_type);
                        }
                        string[] temp_names = temp_false.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < temp_names.Length; i++)
                        {
                            if (MotionPlatformData.st_ReflectionManager && my_type != null)
                            {
                                MethodInfo my_method = my_type.GetMethod("ReflectionAddState");
                                BindingFlags my_bf = BindingFlags.Instance | BindingFlags.Public;
                                // The arguments are the sheet name, mainRowNumber plus 2, the
                                // state name, one object name and the shared property table.
                                object[] my_parameters = new object[] { MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_Transparent", temp_names[i], properties_add };
                                my_method.Invoke(MotionPlatformData.st_ReflectionManager, my_bf, Type.DefaultBinder, my_parameters, null);
                            }
                        }
                    }
                }
                // This mode returns here, so the auto-assembly step below runs only for the timed
                // mode.
                return true;
            }
            // Column 6 is the duration before SpeedRate scaling.
            motion.StandardTime = Motion_Compute.FloatConversion(data_row[6].ToString(), ref valueGg);
            if (!valueGg)
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(6) + "，部件透明显示时间填写错误！");
                return false;
            }
            motion.time_Disappear = Motion_Compute.BoolConversion(data_row[7].ToString(), ref valueGg);
            if (!valueGg)
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(7) + "，部件透明是否在指定时间后消失填写错误！");
                return false;
            }
            // -1 is kept when column 8 is absent or blank.
            motion.start_transparent = -1;
            if (data_row.Count > 8 && data_row[8].ToString()!="")
            {
                motion.start_transparent = Motion_Compute.FloatConversion(data_row[8].ToString(), ref valueGg);
                if (!valueGg)
                {
                    if (Motion_Data.isEditor)
                        Debug.LogError(data_row.Pos(8) + "，部件高亮起始颜色填写错误！");
                    return false;
                }
            }
            // For example, a 2-second duration at SpeedRate 2 ends after 1 second.
            motion.EndTime = motion.StandardTime / motion.SpeedRate;
            motion_list.Add(motion);
            // isTransparent is the inverse of the hide-after-time flag.
            properties_add.Add("isTransparent", !motion.time_Disappear);
            if (Motion_Data.isEditor)
            {
                if (MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
                {
                    Type my_type = Motion_TypeGet.MotionTypeGet("ReflectionManager");
                    if (!MotionPlatformData.st_ReflectionManager && my_type != null)
                    {
                        MotionPlatformData.st_ReflectionManager = (MonoBehaviour)MonoBehaviour.FindObjectOfType(my_type);
                    }
                    // One ReflectionAddState call is made per joined name, in group order.
                    string[] temp_names = temp_false.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < temp_names.Length; i++)
                    {
                        if (MotionPlatformData.st_ReflectionManager && my_type != null)
                        {
                            MethodInfo my_method = my_type.GetMethod("ReflectionAddState");
                            BindingFlags my_bf = BindingFlags.Instance | BindingFlags.Public;
                            object[] my_parameters = new object[] { MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_Transparent", temp_names[i], properties_add };
                            my_method.Invoke(MotionPlatformData.st_ReflectionManager, my_bf, Type.DefaultBinder, my_parameters, null);
                        }
                    }
                }
            }
            //自动装配和自动时间的操作
            if (Motion_Data.IsAutoAssemble)
            {
                string[] temp_datarow = new string[data_row.Table.ColumnCount];
                for (int i = 0; i < data_row.Table.ColumnCount; i++)
                {
                    temp_datarow[i] = data_row[i].ToString();
                }
                //把空的再进行处理
                if (temp_datarow[5].ToUpper() == "FALSE")
                {
                    if (temp_datarow[7].ToUpper() == "FALSE")//都为false的时候按照xml导入
                    {
                        temp_datarow[7] = "true";
                    }
                    else
                    {
                        if (temp_datarow[7].ToUpper() == "TRUE")
                        {
                            temp_datarow[7] = "true";
                        }
                    }
                }
                Motion_AutoAssemblyAndTime.AutoUpdate(temp_datarow, "PROGRAM",1);
            }
            return true;
        }
    }
}
