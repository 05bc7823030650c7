/*
 * Turns one spreadsheet row into a Motion_UGUIMove for every interface object in a group. InfoGet
 * reads the group number and collects the group's objects the same way the show/hide row does,
 * then reads the motion type, its target vector and its duration from the next columns, and
 * appends the finished motion to motion_list. Any unreadable cell, unknown type or missing object
 * makes it return false with nothing added.
 */
using System.Collections;
using System.Collections.Generic;
using Blueprint.framework.impl;
using Blueprint.Data;
using UnityEngine;

namespace Motion.MotionPlatform
{
    /// <summary>
    /// Motion_Program_UGUIMove拓展类
    /// </summary>
    public class Motion_Program_UGUIMove : IMotionFunctionInfo
    {
        public bool InfoGet(Blueprint.Data.BlueTableRow data_row, string row_id, Blueprint.Data.BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            Hashtable hashdic = new Hashtable();
            bool bResult = true;
            Motion_UGUIMove uguimove_call = new Motion_UGUIMove();

            // 第3列： 存Group号，该动作是针对group号中的所有物体起作用
            int Group = Motion_Compute.IntConversion(data_row[3].ToString(), ref bResult) + 1;
            // The cell is shifted by one to a group_table column, so only columns 1 through
            // ColumnCount - 1 are accepted and column 0 never serves as a group.
            if (bResult == false)
            {
                if (Motion_Data.isEditor == true)
                {
                    Debug.LogError(data_row.Pos(3) + "，UGUI显示Group填写错误！");
                }
                return false;
            }
            // 超出group_table范围
            if (Group >= group_table.ColumnCount || Group <= 0)
            {
                if (Motion_Data.isEditor == true)
                {
                    Debug.LogError(data_row.Pos(3) + "，UGUI显示Group组号超出范围");
                }
                return false;
            }
            string objName = string.Empty;
            string objNames = string.Empty;
            // Reads names down the column until the first empty cell; every missing object is
            // logged before the row is rejected.
            for (int i = 0; i < group_table.RowCount; i++)
            {
                objName = group_table[i][Group].ToString();
                if (objName == string.Empty)
                {
                    break;
                }
                GameObject go = UGUITools.Find(objName);
                if (go == null)
                {
                    bResult = false;
                    Debug.LogError(objName + "，该物体在场景中不存在！");
                }
                else
                {
                    if (objNames == string.Empty)
                    {
                        objNames = objName;
                    }
                    else
                    {
                        objNames = objNames + "," + objName;
                    }
                    uguimove_call._uguiOBJ.Add(go);
                }
            }
            if (bResult == false)
            {
                if (Motion_Data.isEditor == true)
                {
                    Debug.LogError(data_row.Pos(3) + "，Group号对应的Group表填写有错误！");
                }
                return false;
            }

            //运动类型
            uguimove_call._type = data_row[4].ToString();
            // The type must be one of the three names Init recognises, so a motion built here
            // always matches one branch of Init.
            if (uguimove_call._type != "平移" && uguimove_call._type != "旋转" && uguimove_call._type != "缩放")
            {
                if (Motion_Data.isEditor == true)
                {
                    Debug.LogError(data_row.Pos(4) + "，UGUI运动的类型填写错误！");
                }
                return false;
            }
            // The resize type reads a 2D size into _endVec2; the other two read a 3D vector into
            // _endVec3, used by Init as an anchored position or as local Euler angles.
            if (uguimove_call._type == "缩放")
            {
                uguimove_call._endVec2 = Motion_Compute.Vector2Conversion(data_row[5].ToString(), ref bResult);
            }
            else
            {
                uguimove_call._endVec3 = Motion_Compute.Vector3Conversion(data_row[5].ToString(), ref bResult);
            }
            if (bResult == false)
            {
                if (Motion_Data.isEditor == true)
                {
                    Debug.LogError(data_row.Pos(4) + "，UGUI运动的参数填写错误！");
                }
                return false;
            }
            uguimove_call._durationTime = Motion_Compute.FloatConversion(data_row[6].ToString(), ref bResult);
            if (bResult == false)
            {
                if (Motion_Data.isEditor == true)
                {
                    Debug.LogError(data_row.Pos(5) + "，UGUI运动的运动时间填写错误！");
                }
                return false;
            }
            // Standard and end time both equal the duration cell and are not divided by the speed
            // rate, unlike the show/hide row; a cell of 1.5 ends the motion at 1.5.
            uguimove_call.StandardTime = uguimove_call._durationTime;
            uguimove_call.EndTime = uguimove_call.StandardTime;
            motion_list.Add(uguimove_call);
            return true;
        }
    }
}
