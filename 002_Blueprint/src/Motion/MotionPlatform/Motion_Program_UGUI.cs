/*
 * Turns one spreadsheet row into a show/hide motion for every interface object in a group. InfoGet
 * reads the group number, looks up the object names in group_table, finds each object and stores
 * it in a new Motion_UGUI, then reads the disappear flag. A disappearing row hands its objects to
 * the UGUI_Control on MainScript and takes a fixed short time; any other row reads its duration
 * and timed-disappear flag instead. Either way the motion is appended to motion_list, and in
 * flow-editing mode before a step a UGUIShow visibility entry is sent by reflection to
 * ReflectionManager for each object name.
 */
using UnityEngine;
using System.Collections;
using Blueprint.framework.impl;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Motion.MotionPlatform
{
    public class Motion_Program_UGUI : IMotionFunctionInfo
    {
        /// <summary>
        /// Returns false, with nothing added to motion_list, at the first unreadable or
        /// out-of-range cell; bResult is passed by ref through every conversion and tested right
        /// after each one.
        /// </summary>
        public bool InfoGet(Blueprint.Data.BlueTableRow data_row, string row_id, Blueprint.Data.BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            // One table is shared by every ReflectionAddState call below, so all objects of the
            // row receive the same instance holding a single UGUIShow entry.
            Hashtable hashdic = new Hashtable();
            bool bResult = true;
            Motion_UGUI ugui_call = new Motion_UGUI();

            // 第3列： 存Group号，该动作是针对group号中的所有物体起作用
            int group_index = Motion_Compute.IntConversion(data_row[3].ToString(), ref bResult) + 1;
            // The sheet's group number is shifted by one to become a group_table column, so column
            // 0 is never a group: a cell of 0 reads column 1, and with five columns the accepted
            // cell values are 0 to 3.
            if (!bResult)
            {
                if (Motion_Data.isEditor == true)
                {
                    Debug.LogError(data_row.Pos(3) + "，UGUI显示Group填写错误！");
                }
                return false;
            }
            // 超出group_table范围
            if (group_index >= group_table.ColumnCount || group_index <= 0)
            {
                if (Motion_Data.isEditor == true)
                {
                    Debug.LogError(data_row.Pos(3) + "，UGUI显示Group组号超出范围");
                }
                return false;
            }
            string object_name = string.Empty;
            string object_names = string.Empty;
            // Walks down the chosen column until the first empty cell, so names after a blank are
            // ignored; a missing object does not stop the loop, so every missing name is logged
            // before the row is rejected.
            for (int i = 0; i < group_table.RowCount; i++)
            {
                object_name = group_table[i][group_index].ToString();
                if (object_name == string.Empty)
                {
                    break;
                }
                GameObject go = UGUITools.Find(object_name);
                if (go == null)
                {
                    bResult = false;
                    Debug.LogError(object_name + "，该物体在场景中不存在！");
                }
                else
                {
                    // Found names are joined with commas so the state-recording step can split
                    // them back into one entry per object.
                    if (object_names == string.Empty)
                    {
                        object_names = object_name;
                    }
                    else
                    {
                        object_names = object_names + "," + object_name;
                    }
                    ugui_call._uguiOBJ.Add(go);
                }
            }
            if (!bResult)
            {
                if (Motion_Data.isEditor == true)
                {
                    Debug.LogError(data_row.Pos(3) + "，Group号对应的Group表填写有错误！");
                }
                return false;
            }
            //此条动作是否消失
            ugui_call.generalMotion_Disappear = Motion_Compute.BoolConversion(data_row[4].ToString(), ref bResult);
            if (!bResult)
            {
                if (Motion_Data.isEditor == true)
                {
                    Debug.LogError(data_row.Pos(5) + "，UGUI显示是否消失填写错误！");
                }
                return false;
            }
            // A disappearing row reads no duration cell: its objects are queued for later
            // deactivation and it gets a fixed 0.05 standard and end time, not divided by
            // SpeedRate.
            if (ugui_call.generalMotion_Disappear == true)
            {
                ArrayList ar = new ArrayList();
                for (int i = 0; i < ugui_call._uguiOBJ.Count; i++)
                {
                    ar.Add(ugui_call._uguiOBJ[i]);
                }
                // UGUI_Control skips objects it already holds, so several rows naming the same
                // object queue it only once.
                GameObject.Find("MainScript").GetComponent<UGUI_Control>().AfterMotionAdd(ar);

                ugui_call.StandardTime = 0.05f;

                ugui_call.EndTime = ugui_call.StandardTime;
                motion_list.Add(ugui_call);

                //为状态添加参数
                hashdic.Add("UGUIShow", !ugui_call.generalMotion_Disappear);

                //若是流程编辑模式，则需要在生成需要的时间位置文件后向CaseStateControl.json、CaseStateIndex.json添加相匹配的状态数据
                if (Motion_Data.isEditor == true && MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
                {
                    System.Type t_manager = Motion_TypeGet.MotionTypeGet("ReflectionManager");
                    // The manager instance is cached in MotionPlatformData and searched for only
                    // when the cache is empty or holds a destroyed object, which the Unity object
                    // test treats as false.
                    if (!MotionPlatformData.st_ReflectionManager && t_manager != null)
                    {
                        MotionPlatformData.st_ReflectionManager = (MonoBehaviour)UnityEngine.Object.FindObjectOfType(t_manager);
                    }
                    string[] name_array = object_names.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < name_array.Length; i++)
                    {
                        if (MotionPlatformData.st_ReflectionManager && t_manager != null)
                        {
                            MethodInfo method = t_manager.GetMethod("ReflectionAddState");
                            BindingFlags method_flags = BindingFlags.Public | BindingFlags.Instance;
                            object[] method_para = { MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_UGUI", name_array[i], hashdic };
                            method.Invoke(MotionPlatformData.st_ReflectionManager, method_flags, System.Type.DefaultBinder, method_para, null);
                        }
                    }
                }

                return true;
            }

            //计算此条动作持续时间
            ugui_call.StandardTime = Motion_Compute.FloatConversion(data_row[5].ToString(), ref bResult);
            // A visible row reads its duration from column 5 and its timed-disappear flag from
            // column 6.
            if (!bResult)
            {
                if (Motion_Data.isEditor == true)
                {
                    Debug.LogError(data_row.Pos(6) + "，UGUI显示持续时间填写错误！");
                }
                return false;
            }

            //此条动作是否在指定时间后消失
            ugui_call.time_Disappear = Motion_Compute.BoolConversion(data_row[6].ToString(), ref bResult);
            if (!bResult)
            {
                if (Motion_Data.isEditor == true)
                {
                    Debug.LogError(data_row.Pos(7) + "，UGUI显示是否在指定时间后消失填写错误！");
                }
                return false;
            }
            //UGUI结束时间
            ugui_call.EndTime = ugui_call.StandardTime / ugui_call.SpeedRate;
            // The end time is the duration divided by SpeedRate, e.g. a 3-second cell at rate 1.5
            // ends at 2; the visibility recorded below is the inverse of the timed-disappear flag.
            motion_list.Add(ugui_call);

            //为状态添加参数
            hashdic.Add("UGUIShow", !ugui_call.time_Disappear);

            //若是流程编辑模式，则需要在生成需要的时间位置文件后向CaseStateControl.json、CaseStateIndex.json添加相匹配的状态数据
            if (Motion_Data.isEditor == true && MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
            {
                System.Type t_manager = Motion_TypeGet.MotionTypeGet("ReflectionManager");
                if (!MotionPlatformData.st_ReflectionManager && t_manager != null)
                {
                    MotionPlatformData.st_ReflectionManager = (MonoBehaviour)UnityEngine.Object.FindObjectOfType(t_manager);
                }
                string[] name_array = object_names.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < name_array.Length; i++)
                {
                    if (MotionPlatformData.st_ReflectionManager && t_manager != null)
                    {
                        MethodInfo method = t_manager.GetMethod("ReflectionAddState");
                        BindingFlags method_flags = BindingFlags.Public | BindingFlags.Instance;
                        object[] method_para = { MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_UGUI", name_array[i], hashdic };
                        method.Invoke(MotionPlatformData.st_ReflectionManager, method_flags, System.Type.DefaultBinder, method_para, null);
                    }
                }
            }
            return true;
        }
    }
}
