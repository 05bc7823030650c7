/*
 * Checks one row and adds a single near-instant motion that places the group's first object at a
 * pose given relative to a reference object. The other group objects are recorded alongside their
 * parents. A temporary empty converts that local pose to world space and, when asked, also
 * converts the spacing vector from the end pose's frame. With auto-assembly on, a recorded
 * position and a cleared copy of the row are passed on for timing.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Security;
using System.Collections.Generic;
using Blueprint.Data;

namespace Motion.MotionPlatform
{
    public class Motion_Program_LuoDingPut : IMotionFunctionInfo
    {

        ///<summary>
        ///运动信息提取
        ///</summary>
        /// <returns>返回是否成功</returns>
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            BasicMotion motion = new BasicMotion();
            motion.CurrentMotion = MotionType.SetLuoDingPos;
            //升级过的版本组会分组
            bool valueGg = true;
            List<Transform> true_transform_list = new List<Transform>();
            List<Transform> false_transform_list = new List<Transform>();
            //原始XML内是正确的，而Matrix减少了一列属性，所以少一位
            int group_id = Motion_Compute.IntConversion(data_row[3].ToString(), ref valueGg) + 1;
            if (!valueGg)
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(3) + "，螺钉自动摆放运动Group填写错误！");
                return false;
            }
            if (group_id >= group_table.ColumnCount || group_id <= 0)
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(3) + "，螺钉自动摆放运动Group组号超出范围");
                return false;
            }
            string goName = "";
            goName = group_table[0][group_id].ToString();
            try
            {
                motion.ParentTrans = GameObject.Find(goName).transform;
            }
            catch
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(3) + "，螺钉自动摆放运动Group第一个物体填写错误，" + goName + "该物体在场景中不存在！");
                return false;
            }
            // Rows from 1 up to the first blank give the objects that go with the first, each
            // paired by index with its current parent. A missing name is logged and the loop goes
            // on, so all missing names are reported before the return.
            for (int j = 1; j < group_table.RowCount; j++)
            {
                goName = group_table[j][group_id].ToString();
                if (goName == "")
                {
                    break;
                }
                else
                {
                    Transform temp_obj = null;
                    try
                    {
                        temp_obj = GameObject.Find(goName).transform;
                    }
                    catch
                    {
                        valueGg = false;
                        Debug.LogError( goName + "，该物体在场景中不存在！");
                        continue;
                    }
                    true_transform_list.Add(temp_obj);
                    false_transform_list.Add(temp_obj.parent);
                }
            }
            if (!valueGg)
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(3) + "，Group号对应的Group表填写有错误！");
                return false;
            }
            //创建工作物体集合用以确定坐标系
            GameObject work_empty = new GameObject();
            work_empty.name = "luoding_put_empty-" + row_id;
            Transform work_trans = null;
            try
            {
                work_trans = GameObject.Find(data_row[4].ToString()).transform;
            }
            catch
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(4) + "，参考物体填写错误！");
                GameObject.DestroyImmediate(work_empty);
                return false;
            }
            //参考位置
            motion.EndPos = Motion_Compute.Vector3Conversion(data_row[5].ToString(), ref valueGg);
            if (!valueGg)
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(5) + "，参考位置填写错误！");
                GameObject.DestroyImmediate(work_empty);
                return false;
            }
            //参考角度
            motion.EndEurler = Motion_Compute.Vector3Conversion(data_row[6].ToString(), ref valueGg);
            if (!valueGg)
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(6) + "，参考角度填写错误！");
                GameObject.DestroyImmediate(work_empty);
                return false;
            }
            //计算出坐标系终止时的位置对可以进行位移测量
            work_empty.transform.parent = work_trans;
            work_empty.transform.localPosition = motion.EndPos;
            work_empty.transform.localEulerAngles = motion.EndEurler;
            motion.EndPos = work_empty.transform.position;
            motion.EndEurler = work_empty.transform.eulerAngles;
            work_empty.transform.parent = null;
            bool isEST = true;
            // Column 7 picks the spacing frame: only the text 'true', in any case, keeps the
            // vector as given, and anything else, blank included, converts it.
            if (data_row[7].ToString().ToLower() == "true")
            {
                isEST = true;
            }
            else
            {
                isEST = false;
            }
            Vector3 SpeedVector= Motion_Compute.Vector3Conversion(data_row[8].ToString(), ref valueGg);
            if (!valueGg)
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(8) + "，螺钉间距格式填写错误！");
                GameObject.DestroyImmediate(work_empty);
                return false;
            }
            if (isEST)
            {
                motion.SpeedVector = SpeedVector;
            }
            else
            {
                // TransformPoint minus position applies only the end pose's rotation and scale. So
                // with a 90-degree turn about Y and unit scale, (1,0,0) becomes about (0,0,-1).
                motion.SpeedVector = (work_empty.transform.TransformPoint(SpeedVector) - work_empty.transform.position);
            }
            // The empty is destroyed only after the spacing is computed, because the conversion
            // above needs it.
            GameObject.DestroyImmediate(work_empty);
            //移除完成之后对坐标系内的undo内容进行赋值
            motion.StartPos = motion.ParentTrans.position;
            motion.StartEurler = motion.ParentTrans.eulerAngles;
            motion.ListCopy(true_transform_list, false_transform_list);
            //直接定工具
            motion.StandardTime = 0.05f;
            motion.EndTime = 0.05f;
            motion_list.Add(motion);
            //自动装配和自动时间的操作
            if (Motion_Data.IsAutoAssemble)
            {
                // The copy becomes a position-setting row. Column 2 becomes 'SetToolPos', column 4
                // the recorded name built from task, sheet and column 1, and every column from 5
                // on is emptied.
                string[] temp_datarow = new string[data_row.Table.ColumnCount];
                for (int i = 0; i < data_row.Table.ColumnCount; i++)
                {
                    temp_datarow[i] = data_row[i].ToString();
                }
                temp_datarow[2] = "SetToolPos";//这个位置需要对应修改外部接口
                string pos_name = MotionPlatformData.taskName + "_" + MotionPlatformData.excelName + "_Program_" + temp_datarow[1];
                Positions.recordLocations(pos_name, "Z");//toolput放置的位置时体素化的第一个物体的位置
                temp_datarow[4] = pos_name;//将目标位置体素化，并且赋值在这个位置
                for(int i=5;i< temp_datarow.Length;i++)
                {
                    temp_datarow[i] = ""; //将运动范围设置为空，因为生成的是绝对位置，物体的之后的simulationPos改变不会影响它
                }
                Motion_AutoAssemblyAndTime.AutoUpdate(temp_datarow, "PROGRAM",1);
            }
            return true;
        }
    }
}
