/*
 * Checks one row and adds a single near-instant motion that moves the group's first object from
 * its current pose to the pose registered for it in the tools manager. The first object's name
 * serves both as the scene lookup and as the key into ToolsCenter, so both must match. With
 * auto-assembly on, the positions of the whole group are recorded under a generated name, and a
 * rewritten copy of the row is passed on for timing.
 */
using UnityEngine;
using System.Collections;

using System.Security;
using System.Collections.Generic;
using Blueprint.Data;

namespace Motion.MotionPlatform
{
    public class Motion_Program_ToolPut : IMotionFunctionInfo
    {

        ///<summary>
        ///运动信息提取
        ///</summary>
        /// <returns>返回是否成功</returns>
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            BasicMotion motion = new BasicMotion();
            motion.CurrentMotion = MotionType.SetTool;
            //升级过的版本组会分组
            bool valueGg = true;
            //原始XML内是正确的，而Matrix减少了一列属性，所以少一位
            int group_id = Motion_Compute.IntConversion(data_row[3].ToString(), ref valueGg) + 1;
            if (!valueGg)
            {
                if(Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(3)  + "，工具摆放运动Group填写错误！");
                return false;
            }
            if (group_id >= group_table.ColumnCount || group_id <= 0)
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(3) + "，工具摆放运动Group组号超出范围");
                return false;
            }

            string goName = "";
            try
            {
                goName = group_table[0][group_id].ToString();
                motion.ParentTrans = GameObject.Find(goName).transform;
            }
            catch
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(3) + "，Group号对应的Group表填写有错误，物体" + goName + "在场景中找不到！");
                return false;
            }
            //再初始化

            Vector3 position = new Vector3(0, 0, 0);
            Vector3 setEular = new Vector3(0, 0, 0);

            // The tool must be registered under exactly the first object's name; otherwise the row
            // fails before the motion gets its end pose.
            if (!MotionPlatformData.toolsManager.ToolsCenter.ContainsKey(goName))
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(3) + "，Group号对应的Group表第一个物体在Tools.xls工具信息中找不到，请确认！");
                return false;
            }
            position = MotionPlatformData.toolsManager.ToolsCenter[goName].Position;
            setEular = MotionPlatformData.toolsManager.ToolsCenter[goName].EulerAngle;
            motion.StartPos = motion.ParentTrans.position;
            motion.StartEurler = motion.ParentTrans.eulerAngles;
            motion.EndPos = position;
            motion.EndEurler = setEular;
            //直接定工具
            motion.StandardTime = 0.05f;
            motion.EndTime = 0.05f;
            motion_list.Add(motion);
            //自动装配和自动时间的操作
            if (Motion_Data.IsAutoAssemble)
            {
                // The copy is rewritten as a different step. Column 2 becomes 'SetToolPos', column
                // 5 becomes 'ToolPut', and further down column 4 becomes the recorded position
                // name.
                string[] temp_datarow = new string[data_row.Table.ColumnCount];
                for (int i = 0; i < data_row.Table.ColumnCount; i++)
                {
                    temp_datarow[i] = data_row[i].ToString();
                }
                temp_datarow[2] = "SetToolPos";//这个位置需要对应修改外部接口
                temp_datarow[5] = "ToolPut";
                //这个位置是程序自动生成的体素化后位置
                List<Transform> true_transform_list = new List<Transform>();
                string robotGoName = "";
                // This recomputes the same column as group_id and gathers the whole column, first
                // cell included, up to the first blank. Any missing object ends in the catch,
                // which takes the motion already added back out of motion_list.
                int robot_id = Motion_Compute.IntConversion(temp_datarow[3], ref valueGg) + 1;
                try
                {
                    robotGoName = group_table[0][robot_id].ToString();
                    true_transform_list.Add(GameObject.Find(robotGoName).transform);
                    for (int j = 1; j < group_table.RowCount; j++)
                    {
                        robotGoName = group_table[j][robot_id].ToString();
                        if (robotGoName == "")
                        {
                            break;
                        }
                        true_transform_list.Add(GameObject.Find(robotGoName).transform);
                    }
                }
                catch
                {
                    if (Motion_Data.isEditor)
                        Debug.LogError(data_row.Pos(3) + "，Group号对应的Group表填写有错误！");
                    motion_list.Remove(motion);
                    return false;
                }
                // The name joins the task name, the sheet name, '_Program_' and column 1 of the
                // row, so each row gets its own recorded position.
                string pos_name= MotionPlatformData.taskName+ "_" + MotionPlatformData.excelName + "_Program_" + temp_datarow[1];
                Positions.recordLocations(pos_name, "Z",true_transform_list);//toolput放置的位置时体素化的第一个物体的位置
                temp_datarow[4] = pos_name;//将目标位置体素化，并且赋值在这个位置
                Motion_AutoAssemblyAndTime.AutoUpdate(temp_datarow, "PROGRAM",1);
            }
            return true;
        }
    }
}
