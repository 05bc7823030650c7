/*
 * Checks one spreadsheet row and builds a three-part composite motion, which is added to
 * complex_motion_list as a single list. The parts are a straight move of the group's first object,
 * a combined rotate-and-translate of the target object, and a straight move back by the same
 * offset. A temporary empty object carries the moving pose through all three parts, so each part
 * starts where the previous one ended. That empty is destroyed at the end, while the rotation's
 * helper empty is kept on the motion. Every failed lookup or parse logs in the editor and returns
 * false before any scene object is created.
 */
using UnityEngine;
using System.Collections;

using System.Security;
using System.Collections.Generic;
using Blueprint.Data;

namespace Motion.MotionPlatform
{
    public class Motion_Program_NingChu : IMotionFunctionInfo
    {
        ///<summary>
        ///运动信息提取
        ///</summary>
        /// <returns>返回是否成功</returns>
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            Transform start_true_transform = null;
            Transform end_true_transform = null;
            List<Transform> false_transform_list = new List<Transform>();
            List<Transform> true_transform_list = new List<Transform>();
            Transform parent_trans = null;
            Transform grand_trans = null;
            // Shared success flag for every conversion and lookup below. Because each failure
            // returns at once, the flag is still true whenever a new conversion starts.
            bool valueGg = true;
            //原始XML内是正确的，而Matrix减少了一列属性，所以少一位
            int group_id = Motion_Compute.IntConversion(data_row[3].ToString(), ref valueGg) + 1;
            if (!valueGg)
            {
                if(Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(3) + "，螺钉拧出运动Group填写错误！");
                return false;
            }
            if (group_id >= group_table.ColumnCount || group_id <= 0)
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(3) + "，螺钉拧出运动Group组号超出范围");
                return false;
            }
            string goName = "";
            goName = group_table[0][group_id].ToString();
            try
            {
                // GameObject.Find returns null for an unknown name, so reading transform throws
                // and the catch turns that into a logged failure.
                start_true_transform = GameObject.Find(goName).transform;
            }
            catch
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(3) + "，螺钉拧出运动Group第一个物体填写错误，" + goName + "该物体在场景中不存在！");
                return false;
            }
            // The first object's original parent is kept so the rotate step can record that object
            // together with its parent.
            parent_trans = start_true_transform.parent;
            // Rows from 1 down to the first blank cell list the objects that go with the first
            // one. Each object is stored with its current parent at the same index of the two
            // lists.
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
                        // A missing object marks failure, but the loop goes on so every missing
                        // name is logged before the single return below.
                        valueGg = false;
                        Debug.LogError(goName + "，该物体在场景中不存在！");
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

            try
            {
                // Column 4 names the object being turned, and its parent is kept for the same
                // reason as parent_trans.
                end_true_transform = GameObject.Find(data_row[4].ToString()).transform;
                grand_trans = end_true_transform.parent;
            }
            catch
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(4) + "，被拧物体填写有错误！");
                return false;
            }
            Vector3 move_axios ;
            float value;
            Vector3 rotate_axios;
            //奖motion中的内容作为数据存储
            move_axios = Motion_Compute.Vector3Conversion(data_row[5].ToString(), ref valueGg);
            if (!valueGg)
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(5) + "，拧的距离填写有错误！");
                return false;
            }
            // Only the length of the column-5 vector is used, because its direction is replaced by
            // standard_move_axios; for example '0,0.3,0.4' gives a distance of 0.5.
            value = move_axios.magnitude;
            rotate_axios = Motion_Compute.Vector3Conversion(data_row[6].ToString(), ref valueGg);
            if (!valueGg)
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(6) + "，拧的旋转轴填写有错误！");
                return false;
            }
            Vector3 pull_out_axios;
            pull_out_axios = Motion_Compute.Vector3Conversion(data_row[7].ToString(), ref valueGg);
            if (!valueGg)
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(7) + "，拧出来的距离填写有错误！");
                return false;
            }
            // Likewise only the length of the column-7 vector is used, here as the pull-out
            // distance.
            float pull_value = pull_out_axios.magnitude;
            float move_speed = MotionPlatformData.toolMoveSpeed;
            // Columns 8 and 9 are optional and apply only when the table has them and the cell is
            // not blank. Otherwise the platform tool speed and the downward axis (0,-1,0) stay in
            // effect.
            if (data_row.Table.ColumnCount > 8 && data_row[8].ToString() != "")
            {
                move_speed = Motion_Compute.FloatConversion(data_row[8].ToString(), ref valueGg);
                if (!valueGg)
                {
                    if (Motion_Data.isEditor)
                        Debug.LogError(data_row.Pos(8) + "，自定义速度填写有错误！");
                    return false;
                }
            }
            Vector3 standard_move_axios = new Vector3(0, -1, 0);
            if (data_row.Table.ColumnCount > 9 && data_row[9].ToString() != "")
            {
                standard_move_axios = Motion_Compute.Vector3Conversion(data_row[9].ToString(), ref valueGg);
                if (!valueGg)
                {
                    if (Motion_Data.isEditor)
                        Debug.LogError(data_row.Pos(9) + "，自定义扳手坐标轴填写有错误！");
                    return false;
                }
            }

            // Helper that tracks the moving pose: it starts at the first object's pose and is
            // translated step by step to give each part's start and end.
            GameObject pos_empty = new GameObject();
            pos_empty.name = "NingChu_empty-" + row_id;
            List<IMotion> complex_list = new List<IMotion>();
            BasicMotion move1 = new BasicMotion();
            // Only the first part starts as Active; the other two are created as Future.
            move1.State = CurrentState.Active;
            move1.CurrentMotion = MotionType.ProgramMove;
            move1.StartPos = start_true_transform.position;
            move1.StartEurler = start_true_transform.eulerAngles;
            pos_empty.transform.position = start_true_transform.position;
            pos_empty.transform.eulerAngles = start_true_transform.eulerAngles;
            move1.ParentTrans = start_true_transform;
            move1.ListCopy(true_transform_list, false_transform_list);

            // World-space offset of the approach; with value 0.5 and the default axis it is
            // (0,-0.5,0).
            Vector3 pos_move = standard_move_axios * value;
            pos_empty.transform.Translate(pos_move, Space.World);//相对于世界坐标系
            move1.EndPos = pos_empty.transform.position;
            move1.EndEurler = pos_empty.transform.eulerAngles;

            // Time is distance over speed, and the speed vector is the offset over that time. For
            // example, 0.5 units at speed 0.25 gives 2 seconds and SpeedVector (0,-0.25,0);
            // EndTime then divides by SpeedRate.
            move1.StandardTime = pos_move.magnitude / move_speed;
            move1.SpeedVector = pos_move / move1.StandardTime;
            move1.EndTime = move1.StandardTime/move1.SpeedRate;//速度是调出来的，要根据速度系数调时间
            complex_list.Add(move1);
            BasicMotion move_rotate = new BasicMotion();
            move_rotate.State = CurrentState.Future;
            move_rotate.CurrentMotion = MotionType.MoveRotateSingle;
            move_rotate.ParentTrans = end_true_transform;
            move_rotate.ListCopy(true_transform_list, false_transform_list);
            //两个被拧接电池物体的层级需要特殊考虑
            move_rotate.ChildList.Add(start_true_transform);
            move_rotate.ParentList.Add(parent_trans);
            move_rotate.ChildList.Add(end_true_transform);
            move_rotate.ParentList.Add(grand_trans);
            //创建空物体
            GameObject empty = new GameObject();
            empty.name = "move-rotate_empty-" + row_id + "-ningchu";
            empty.transform.position = end_true_transform.position;
            empty.transform.eulerAngles = end_true_transform.eulerAngles;
            // With the pose helper parented to this empty, the helper follows the empty's
            // translation and rotation below, which gives where the tool ends up after turning.
            pos_empty.transform.parent = empty.transform;
                
            move_rotate.StartPos = end_true_transform.position;
            move_rotate.StartEurler = end_true_transform.eulerAngles;
            move_rotate.RotateAxis = rotate_axios;
            // Degrees turned equal the pull-out distance divided by rotateDegreeRate, times 360.
            // For example, a pull of 0.01 at a rate of 0.002 gives 5 turns, or 1800 degrees. The
            // time is 1800 divided by wrenchSpeed*7.
            float rotate_degree = (pull_value / MotionPlatformData.rotateDegreeRate) * 360;
            move_rotate.RotateSpeed = MotionPlatformData.wrenchSpeed * 7;
            move_rotate.StandardTime = rotate_degree / move_rotate.RotateSpeed;
            // The target moves out along the negative rotation axis by the pull distance.
            pos_move = -rotate_axios * pull_value;
            empty.transform.Translate(pos_move, Space.World);//相对于世界坐标系，长度不作要求，作为方向使用
            // The world offset is rescaled to pull_value, so the speed vector keeps the pull
            // length whatever axis length was entered.
            pos_move = pos_move.normalized * pull_value;
            move_rotate.SpeedVector = pos_move / move_rotate.StandardTime;
            move_rotate.EndPos = empty.transform.position;
            //转回去
            empty.transform.Rotate(rotate_axios * rotate_degree, Space.World);
            // The end orientation is read after the world-space rotation by rotate_axios times the
            // degrees.
            move_rotate.EndEurler = empty.transform.eulerAngles;
            pos_empty.transform.parent = null;//转回手上
            // The empty is reset to the start pose and kept as EmptyObj. pos_empty was detached
            // first so that this reset leaves its turned pose intact.
            empty.transform.position = move_rotate.StartPos;
            empty.transform.eulerAngles = move_rotate.StartEurler;
            move_rotate.EmptyObj = empty;
            move_rotate.EndTime = move_rotate.StandardTime/move_rotate.SpeedRate;
            complex_list.Add(move_rotate);
            BasicMotion move2 = new BasicMotion();
            move2.State = CurrentState.Future;
            move2.CurrentMotion = MotionType.ProgramMove;
            // The return move starts where the pose helper ended after the turn and pulls back by
            // the negated approach offset, using the same time and speed rule as the first part.
            move2.StartPos = pos_empty.transform.position;
            move2.StartEurler = pos_empty.transform.eulerAngles;
            move2.ParentTrans = start_true_transform;
            move2.ListCopy(true_transform_list, false_transform_list);

            pos_move = -standard_move_axios * value;
            pos_empty.transform.Translate(pos_move, Space.World);//相对于世界坐标系
            move2.EndPos = pos_empty.transform.position;
            move2.EndEurler = pos_empty.transform.eulerAngles;

            move2.StandardTime = pos_move.magnitude / move_speed;
            move2.SpeedVector = pos_move / move2.StandardTime;
            move2.EndTime = move2.StandardTime/move2.SpeedRate;//速度是调出来的，要根据速度系数调时间
            complex_list.Add(move2);

            complex_motion_list.Add(complex_list);
            pos_empty.transform.parent = null;
            //移除中间类
            GameObject.DestroyImmediate(pos_empty);
            //自动装配和自动时间的操作
            if (Motion_Data.IsAutoAssemble)
            {
                // Auto-assembly works on a string copy of the row, so the table cells are left as
                // they are.
                string[] temp_datarow = new string[data_row.Table.ColumnCount];
                for (int i = 0; i < data_row.Table.ColumnCount; i++)
                {
                    temp_datarow[i] = data_row[i].ToString();
                }
                // Column 6 of the copy becomes the negated rotation axis written as 'x,y,z'; for
                // example an axis of (1,2,3) is passed on as '-1,-2,-3'.
                Vector3 temp_vec3 = -rotate_axios;
                temp_datarow[6] = temp_vec3.x + "," + temp_vec3.y + "," + temp_vec3.z;//恢复找到正确坐标系的方向
                Motion_AutoAssemblyAndTime.AutoUpdate(temp_datarow, "PROGRAM", 1);//自动时间只会计算最终步骤                                            
            }
            return true;
        }
    }
}
