/*
 * Reads one step-table row into a CursorMotion and appends it to motion_list. If a cell cannot be
 * used, it logs that cell's position and returns false without queuing anything. Column 5 picks
 * the mode: empty means a straight move from column 2 to column 3, and anything else is the centre
 * of a rotation whose direction, speed and angle come from columns 6 to 8. A position may be
 * written as screen x,y, as world x,y,z projected through the main camera, or as an object name.
 * Every form ends up as a screen point with its origin at the top left. When automatic assembly is
 * on, a reversed copy of the row is also passed on.
 */
using System;
using System.Collections.Generic;
using Blueprint.Data;
using UnityEngine;
using Blueprint.framework.impl;

namespace Motion.MotionPlatform
{
    /// <summary>
    /// 鼠标贴图运动的信息载入
    /// </summary>
    public class Motion_CursorMove_Only : IMotionFunctionInfo
    {
        /// <summary>
        /// Resolves rotation-centre names that are neither coordinates nor scene objects. It is
        /// fetched once, when the loader is built, so FuncPara.Main_GameObject must already carry a
        /// PanelButton at that point.
        /// </summary>
        private PanelButton panelButton;
        public Motion_CursorMove_Only()
        {
            panelButton = FuncPara.Main_GameObject.GetComponent<PanelButton>();
        }
        /// <summary>
        /// 载入行为描述数据
        /// </summary>
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table,
            IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            CursorMotion cursor_move_task = new CursorMotion();
            // Shared by every conversion call below. Each helper receives it by ref and clears it
            // on bad input, and the checks that follow test this one flag.
            bool flag_data = true;
            // Set from column 5 alone. It decides which later columns are read and which of them
            // are required.
            bool flag_rotate = false;

            //数据填写检查
            string rotate_name = data_row[5].ToString();
            if (rotate_name == string.Empty)
            {
                flag_rotate = false;
                cursor_move_task.CurrentMotion = CursorMotionType.Straight;
            }
            else
            {
                flag_rotate = true;
                cursor_move_task.CurrentMotion = CursorMotionType.Rotate;

                //A.B,C (二维坐标)判断，是一个真实的位置信息
                if (data_row[5].ToString().Contains(","))
                {

                    try
                    {
                        string[] str_pos = data_row[5].ToString().Split(',');
                        if (str_pos.Length == 2)
                        {
                           
                            // Two parts are taken as a screen point already in the top-left system
                            // and stored unchanged.
                            cursor_move_task.RotateCenter = Motion_Compute.Vector2Conversion(data_row[5].ToString(), ref flag_data);

                        }
                        else if (str_pos.Length == 3)
                        {
                           
                            // Three parts are a world point. The main camera projects it to screen
                            // pixels with a bottom-left origin, so y is flipped against
                            // Screen.height: on a 1080-pixel screen, a projected y of 300 becomes
                            // 780.
                            Vector3 screen_point = Motion_Compute.Vector3Conversion(data_row[5].ToString(), ref flag_data);
                            screen_point = FuncPara.MainCameraObj.GetComponent<Camera>().WorldToScreenPoint(screen_point);
                            screen_point = new Vector3(screen_point.x, Screen.height - screen_point.y, 0);
                            cursor_move_task.RotateCenter = new Vector2(screen_point.x, screen_point.y);

                        }
                        if (!flag_data)
                        {
                            if (Motion_Data.isEditor)
                                Debug.LogError(data_row.Pos(5) + "，鼠标贴图旋转的旋转中心出错！");
                            return false;
                        }
                    }
                    catch
                    {
                        // Any exception from splitting, parsing or projecting ends the load with
                        // false.
                        flag_data = false;
                        if (Motion_Data.isEditor)
                            Debug.LogError(data_row.Pos(5) + "，鼠标贴图旋转的旋转中心出错！");
                        return false;

                    }


                }

                else if (GameObject.Find(data_row[5].ToString()) != null)//如果在场景中存在这个游戏物体名称
                {
                    try
                    {
                        // The object's world position is projected and flipped in the same way as
                        // a typed x,y,z point.
                        GameObject gameObj = GameObject.Find(data_row[5].ToString());

                        Vector3 screen_point = FuncPara.MainCameraObj.GetComponent<Camera>().WorldToScreenPoint(gameObj.transform.position);
                        cursor_move_task.RotateCenter = new Vector2(screen_point.x, Screen.height - screen_point.y);
                    }
                    catch
                    {
                        flag_data = false;
                        if (Motion_Data.isEditor)
                            Debug.LogError(data_row.Pos(5) + "，鼠标贴图旋转的旋转中心出错！");
                        return false;
                    }
                }
                //按钮中移动组件Location
                    
                else
                {
                    // Names that are not found in the scene go to PanelButton.ButtonLocation,
                    // which reports failure through flag_data.
                    cursor_move_task.RotateCenter = panelButton.ButtonLocation(data_row[5].ToString(), ref flag_data);
                    
                    if (!flag_data)
                    {
                        if (Motion_Data.isEditor)
                            Debug.LogError(data_row.Pos(5) + "，鼠标贴图旋转的旋转中心出错！");
                        return false;
                    }
                }
            }
            //直线运动的设定
            string start_pos = data_row[2].ToString();
            // An empty start cell makes the move begin at FuncPara.cursorPosition. That position
            // is captured when this row is loaded, not when the motion plays.
            if (start_pos != string.Empty)
            {
                if (start_pos.Contains(","))
                {
                    //重合判断
                    string[] position_str = start_pos.Split(',');

                  
                    if (position_str.Length == 2)
                    {
                        // Same formats as the rotation centre: x,y is stored directly, and x,y,z
                        // is projected and flipped.
                        cursor_move_task.StartPos=Motion_Compute.Vector2Conversion(start_pos,ref flag_data);

                    }
                    else if (position_str.Length == 3)
                    {
                        Vector3 screen_point = Motion_Compute.Vector3Conversion(start_pos, ref flag_data);
                        screen_point = FuncPara.MainCameraObj.GetComponent<Camera>().WorldToScreenPoint(screen_point);
                        screen_point = new Vector3(screen_point.x, Screen.height - screen_point.y, 0);
                        cursor_move_task.StartPos = new Vector2(screen_point.x, screen_point.y);

                    }


                    // Checked after either branch, so a failed Vector2 or Vector3 parse stops the
                    // load here.
                    if (!flag_data)
                    {
                        if (Motion_Data.isEditor)
                            Debug.LogError(data_row.Pos(2) + "，鼠标贴图运动的初始位置出错！");
                        return false;
                    }


                }
                else
                {
                    // A name is looked up among UI objects first, then among scene objects with
                    // GameObject.Find.
                    GameObject pos_rt_gameobj = UGUITools.Find(start_pos);

                    if (pos_rt_gameobj != null)
                    {
                        try
                        {
                            Vector3 screen_point = FuncPara.MainCameraObj.GetComponent<Camera>().WorldToScreenPoint(pos_rt_gameobj.transform.position);
                            screen_point = new Vector3(pos_rt_gameobj.transform.position.x, Screen.height - pos_rt_gameobj.transform.position.y, 0);
                            // For a UI object, StartPos is the transform position's x and
                            // Screen.height minus its y, taken without the camera projection.
                            cursor_move_task.StartPos = new Vector2(screen_point.x, screen_point.y);
                            Vector2 pos_cursor = new Vector2(0, 0);
                            // Only logs the point local to the object's RectTransform; StartPos is
                            // not changed by it.
                            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(pos_rt_gameobj.GetComponent<RectTransform>(), screen_point, FuncPara.MainCameraObj.GetComponent<Camera>(), out pos_cursor))
                            {
                                Debug.Log(pos_cursor);
                            }
                        }
                        catch
                        {
                            flag_data = false;
                            if (Motion_Data.isEditor)
                                Debug.LogError(data_row.Pos(2) + "，鼠标贴图运动的初始位置出错！");
                            return false;
                        }

                    }
                    else
                    {
                        // If no object has that name, Find returns null and the position access
                        // below throws, which the catch turns into a load error.
                        pos_rt_gameobj = GameObject.Find(start_pos);
                        try
                        {
                            Vector3 screen_point = FuncPara.MainCameraObj.GetComponent<Camera>().WorldToScreenPoint(pos_rt_gameobj.transform.position); //必须调整为左上/很重要的原点问题
                            cursor_move_task.StartPos = new Vector2(screen_point.x, Screen.height - screen_point.y);
                        }
                        catch
                        {
                            flag_data = false;
                            if (Motion_Data.isEditor)
                                Debug.LogError(data_row.Pos(2) + "，鼠标贴图运动的初始位置出错！");
                            return false;
                        }

                    }

                }


            }
            else
                cursor_move_task.StartPos = new Vector2(FuncPara.cursorPosition.x, FuncPara.cursorPosition.y);

            //设置最终的位置，位置是计算出来的
            string end_pos = data_row[3].ToString();
            cursor_move_task.isButton = false;
            // The end cell is required only for a straight move. For a rotation it is neither
            // required nor read.
            if (end_pos == string.Empty)
            {
                if (!flag_rotate)
                {
                    flag_data = false;
                    if (Motion_Data.isEditor)
                        Debug.LogError(data_row.Pos(3) + "，鼠标贴图直线运动的最终位置不能为空！");
                    return false;
                }

            }
            else if (!flag_rotate)
            {
                //因为是直线运动，所以直线运动的位置不是设置为空

                if (end_pos.Contains(","))
                {
                    //重合判断
                    string[] position_str = end_pos.Split(',');

                 
                    // Resolved exactly like the start position, with the x,y, x,y,z and name
                    // forms.
                    if (position_str.Length == 2)
                    {
                        cursor_move_task.EndPos=Motion_Compute.Vector2Conversion(end_pos,ref flag_data);
                        
                    }
                    // Vector3 牵扯到屏幕坐标和世界坐标系的问题
                    else if (position_str.Length == 3)
                    {
                        Vector3 screen_point = Motion_Compute.Vector3Conversion(end_pos, ref flag_data);
                        screen_point = FuncPara.MainCameraObj.GetComponent<Camera>().WorldToScreenPoint(screen_point);
                        screen_point = new Vector3(screen_point.x, Screen.height - screen_point.y, 0);
                        cursor_move_task.EndPos = new Vector2(screen_point.x, screen_point.y);
                        
                    }//先不做判断，win默认都是坐标系的左上角

                   
                    if (!flag_data)
                    {
                        if (Motion_Data.isEditor)
                            Debug.LogError(data_row.Pos(3) + "，鼠标贴图直线运动的最终位置出错！");
                        return false;
                    }


                }
                else
                {
                    // UI objects first, then scene objects, as for the start position.
                    GameObject end_rt_gameobj = UGUITools.Find(end_pos);

                    if (end_rt_gameobj != null)
                    {
                        try
                        {
                            Vector3 screen_point = FuncPara.MainCameraObj.GetComponent<Camera>().WorldToScreenPoint(end_rt_gameobj.transform.position);
                            screen_point = new Vector3(end_rt_gameobj.transform.position.x, Screen.height - end_rt_gameobj.transform.position.y, 0);
                            cursor_move_task.EndPos = new Vector2(screen_point.x, screen_point.y);
                            Vector2 pos_cursor = new Vector2(0, 0);
                            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(end_rt_gameobj.GetComponent<RectTransform>(), screen_point, FuncPara.MainCameraObj.GetComponent<Camera>(), out pos_cursor))
                            {
                                Debug.Log(pos_cursor);
                            }
                        }
                        catch
                        {
                            flag_data = false;
                            if (Motion_Data.isEditor)
                                Debug.LogError(data_row.Pos(3) + "，鼠标贴图直线运动的最终位置出错！");
                            return false;
                        }

                    }
                    else
                    {
                        end_rt_gameobj = GameObject.Find(end_pos);
                        try
                        {
                            // A missing object throws here and ends the load through the catch.
                            Vector3 screen_point = FuncPara.MainCameraObj.GetComponent<Camera>().WorldToScreenPoint(end_rt_gameobj.transform.position); //必须调整为左上/很重要的原点问题
                            cursor_move_task.EndPos = new Vector2(screen_point.x, Screen.height - screen_point.y);
                        }
                        catch
                        {
                            flag_data = false;
                            if (Motion_Data.isEditor)
                                Debug.LogError(data_row.Pos(3) + "，鼠标贴图直线运动的最终位置出错！");
                            return false;
                        }

                    }



                }
            }


            if (!flag_rotate)
            {
                // Straight duration is the pixel distance over a base rate of 80 per second,
                // divided by the global SpeedRate. From (100,100) to (500,400) the distance is
                // 500, which gives 6.25 s, or 5 s at a SpeedRate of 1.25.
                cursor_move_task.StandardTime = (cursor_move_task.EndPos - cursor_move_task.StartPos).magnitude / 80f;
                cursor_move_task.StandardTime = cursor_move_task.StandardTime / Motion_Data.SpeedRate;//修正运动时长
            }
            //速度设置
            cursor_move_task.MoveSpeed = MotionPlatformData.Move_Speed;
            // MoveSpeed defaults to MotionPlatformData.Move_Speed. Only a speed typed in column 4 of a
            // straight row also scales the duration.
            string move_speed = data_row[4].ToString();
            if (move_speed != string.Empty && !flag_rotate)
            {

                cursor_move_task.MoveSpeed = Motion_Compute.FloatConversion(move_speed, ref flag_data);
                if (!flag_data)
                {
                    
                    if (Motion_Data.isEditor)
                        Debug.LogError(data_row.Pos(4) + "，鼠标贴图直线运动的速度出错！");
                    return false;
                }
                // A custom speed divides the duration again: continuing the example, a speed of 2
                // turns 5 s into 2.5 s.
                cursor_move_task.StandardTime = cursor_move_task.StandardTime / cursor_move_task.MoveSpeed;
            }

            //旋转的运动信息

            //旋转的方向
            string rotate_clockwise = data_row[6].ToString();
            // The direction must be TRUE or FALSE in any letter case. For a straight move the cell
            // is ignored.
            if (rotate_clockwise == string.Empty)
            {
                if (flag_rotate)
                {
                    flag_data = false;
                    if (Motion_Data.isEditor)
                        Debug.LogError(data_row.Pos(6) + "，鼠标贴图旋转运动的方向为空！");
                    return false;
                }
            }
            else if (flag_rotate)
            {
                rotate_clockwise = rotate_clockwise.ToUpper();
                if (rotate_clockwise == "TRUE")
                    cursor_move_task.Clockwise = true;
                else if (rotate_clockwise == "FALSE")
                    cursor_move_task.Clockwise = false;
                else
                {
                    flag_data = false;
                    Debug.LogError(data_row.Pos(6) + "，鼠标贴图旋转运动的方向出错！");
                    return false;
                   
                }
            }

            //旋转角度
            string rotate_angle = data_row[8].ToString();
            // The angle is required for a rotation and ignored otherwise.
            if (rotate_angle == string.Empty)
            {
                if (flag_rotate)
                {
                    flag_data = false;
                    if (Motion_Data.isEditor)
                        Debug.LogError(data_row.Pos(8) + "，鼠标贴图旋转运动的旋转角度为空！");
                    return false;
                }
            }
            else if (flag_rotate)
            {
                cursor_move_task.RotateAngle = Motion_Compute.FloatConversion(rotate_angle, ref flag_data);
                if (!flag_data)
                {
                    if (Motion_Data.isEditor)
                        Debug.LogError(data_row.Pos(8) + "，鼠标贴图旋转运动的旋转角度出错！");
                    return false;
                }
            }
            if (flag_rotate)
            {
                // Rotation duration is the angle over the base MotionPlatformData.Rotate_Speed, then over
                // SpeedRate: an angle of 180 at a base speed of 90 gives 2 at a SpeedRate of 1.
                cursor_move_task.StandardTime = cursor_move_task.RotateAngle / MotionPlatformData.Rotate_Speed;
                cursor_move_task.StandardTime = cursor_move_task.StandardTime / Motion_Data.SpeedRate;//修正运动时长s
            }

            //旋转速度
            cursor_move_task.RotateSpeed = MotionPlatformData.Rotate_Speed;
            // Read after the rotation duration is set, so a speed in column 7 divides that result,
            // and the 2 from the example becomes 1 at a speed of 2. Without it, RotateSpeed is the
            // base speed and the duration stays unchanged.
            string rotate_speed = data_row[7].ToString();
            if (rotate_speed != string.Empty && flag_rotate)
            {

                cursor_move_task.RotateSpeed = Motion_Compute.FloatConversion(rotate_speed, ref flag_data);
                if (!flag_data)
                {
                    if (Motion_Data.isEditor)
                        Debug.LogError(data_row.Pos(7) + "，鼠标贴图旋转运动的旋转速度出错！");
                    return false;
                }
                cursor_move_task.StandardTime = cursor_move_task.StandardTime / cursor_move_task.RotateSpeed;

            }

            //判断是否为长按操作
            string long_press = data_row[9].ToString();
            // Long press, end visibility and trigger apply to both modes. The wait time in column
            // 12 is read only for straight moves.
            if (long_press != string.Empty)
            {

                cursor_move_task.Step_LongPress = Motion_Compute.FloatConversion(long_press, ref flag_data);
                if (!flag_data)
                {
                    if (Motion_Data.isEditor)
                        Debug.LogError(data_row.Pos(9) + "，鼠标贴图直线运动的长按按钮的状态出错！");
                    return false;
                }

            }

            //结束时贴图是否消失
            string disappear = data_row[10].ToString();
            if (disappear != string.Empty)
            {
                // Accepts TRUE or FALSE in any case; any other text ends the load.
                if (disappear.ToUpper() == "TRUE")
                    cursor_move_task.Disappear = true;
                else if (disappear.ToUpper() == "FALSE")
                    cursor_move_task.Disappear = false;
                else
                {
                    flag_data = false;
                    if (Motion_Data.isEditor)
                        Debug.LogError(data_row.Pos(10) + "，鼠标贴图运动的结束贴图显示设置出错！");
                    return false;
                }
            }
            //添加Trigger按钮
            string trigger = data_row[11].ToString();
            if (trigger != string.Empty)
                cursor_move_task.Trigger = trigger;

            string wait_time = data_row[12].ToString();
            if (!flag_rotate && wait_time != string.Empty )
            {

                cursor_move_task.wait_time = Motion_Compute.FloatConversion(wait_time, ref flag_data);
                if (!flag_data)
                {
                    if (Motion_Data.isEditor)
                        Debug.LogError(data_row.Pos(12) + "，鼠标贴图直线运动的等待时间出错！");
                    return false;
                }
            }
            // The motion is queued before the optional auto-assembly step, which only builds a
            // text copy of the row.
            motion_list.Add(cursor_move_task);
            if (Motion_Data.IsAutoAssemble)
            {
                // Every cell is copied as text, so the edits below leave data_row itself
                // unchanged.
                string[] motion_into_string = new string[data_row.Table.ColumnCount];
                for (int i = 0; i < data_row.Table.ColumnCount; i++) //i=0是行号
                {
                    motion_into_string[i] = data_row[i].ToString();
                }
                // A straight row is reversed by swapping its start and end. If the start was
                // empty, the old end becomes the new start, and the current cursor position,
                // written as x,y, becomes the new end.
                if (cursor_move_task.CurrentMotion == CursorMotionType.Straight)
                {
                    //第2列和第3列互换
                    if (motion_into_string[2] == string.Empty)
                    {
                        motion_into_string[2] = motion_into_string[3];
                        motion_into_string[3] = FuncPara.cursorPosition.x.ToString() + "," + FuncPara.cursorPosition.y.ToString();
                    }
                    else
                    {
                        string temp_value = motion_into_string[2];
                        motion_into_string[2] = motion_into_string[3];
                        motion_into_string[3] = temp_value;
                    }

                }
                else
                {
                    // A rotation is reversed by flipping the direction cell; any value other than
                    // TRUE becomes TRUE.
                    if (motion_into_string[6].ToUpper() == "TRUE")
                        motion_into_string[6] = "FALSE";
                    else
                        motion_into_string[6] = "TRUE";

                }
                // The reversed row is handed on under the CURSORMOVE tag.
                Motion_AutoAssemblyAndTime.AutoUpdate(motion_into_string, "CURSORMOVE", 1);
            }
            return true;
        }

    }
}
