/*
 * Turns one table row into a Motion_GIF. Column 3 names the scene object, column 4 gives the GIF
 * path under Application.dataPath, column 5 says whether to play and column 6 gives the speed. Any
 * invalid cell stops parsing with false, logging the cell position only in editor mode, and no
 * motion is added. On success the motion joins motion_list. When editing in record mode, the same
 * parameters are also passed by reflection to ReflectionManager.ReflectionAddState, so the state
 * system can rebuild the GIF state later.
 */
using Blueprint.Data;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System;
using System.Reflection;

namespace Motion.MotionPlatform
{
    public class Motion_Program_GIFOnOBJ : IMotionFunctionInfo
    {

        public bool InfoGet(BlueTableRow data_row, string row_id,
            BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            Motion_GIF motion_GIF = new Motion_GIF();              //用于存储控制一个有效动作的数据类

            Hashtable gif_para = new Hashtable();          //记录该动作所用参数
            bool is_true = true;
            #region 读取脚本
            #region 物体
            string _gifname = data_row[3].ToString();
            try
            {
                // Find yields null for an unknown name, which the check below rejects; the catch
                // handles any exception thrown by the lookup itself.
                GameObject gameobject = GameObject.Find(_gifname);
                if (gameobject == null)
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(3) + "，物体上播放GIF的物体名填写错误！");
                    }
                    return false;
                }
                motion_GIF._gifOBJ = gameobject;
            }
            catch
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(3) + "，物体上播放GIF的物体名填写错误！");
                }
                return false;
            }
            #endregion
            #region Gif名字
            string _gifName = data_row[4].ToString();
            // Rejects only a name that both ends in .gif and is missing on disk. For example, a
            // missing a.gif fails, while a missing a.png passes this check.
            if (!File.Exists(Application.dataPath + _gifName) && _gifName.EndsWith(".gif"))
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(4) + "，物体上播放GIF的Gif名字填写错误！");
                }
                return false;
            }
            motion_GIF._gifName = _gifName;
            #endregion
            #region 是否播放
            string _mIsPlay = data_row[5].ToString();
            // is_true turns false when BoolConversion cannot parse the text; the same flag is
            // reused for the speed check below.
            motion_GIF._isPlay = Motion_Compute.BoolConversion(_mIsPlay, ref is_true);
            if (!is_true)
            {
                if (Motion_Data.isEditor)      //编辑模式
                {
                    Debug.LogError(data_row.Pos(5) + "，物体上播放GIF的是否播放填写错误！");
                }
                return false;
            }
            #endregion
            #region 播放速度
            string _mSpeed = data_row[6].ToString();
            motion_GIF._mSpeed = Motion_Compute.FloatConversion(_mSpeed, ref is_true);
            if (!is_true)
            {
                if (Motion_Data.isEditor)      //编辑模式
                {
                    Debug.LogError(data_row.Pos(6) + "，物体上播放GIF的播放速度填写错误！");
                }
                return false;
            }
            #endregion
            #endregion
            // The motion is added before the state record, so it is kept even when the reflection
            // step is skipped.
            motion_list.Add(motion_GIF);
            // GIFName, IsPlay and Speed are the keys that State_GIFOnOBJ.AddState and SetState
            // read back.
            gif_para.Add("GIFName", motion_GIF._gifName);
            gif_para.Add("IsPlay", motion_GIF._isPlay);
            gif_para.Add("Speed", motion_GIF._mSpeed);
            #region 状态添加
            if (Motion_Data.isEditor && MotionPlatformData.currentMotion == MotionPlatformState.CreateState)       //编辑模式
            {
                Type ReflectionManagerType = Motion_TypeGet.MotionTypeGet("ReflectionManager");
                // The manager is looked up only when none is stored yet, and is kept in
                // MotionPlatformData for later rows.
                if (!MotionPlatformData.st_ReflectionManager && ReflectionManagerType != null)
                {
                    MotionPlatformData.st_ReflectionManager = (MonoBehaviour)UnityEngine.Object.FindObjectOfType(ReflectionManagerType);      //如果没有，获取状态管理反射功能模块
                }

                if (MotionPlatformData.st_ReflectionManager && ReflectionManagerType != null)   //确保反射功能正常
                {
                    MethodInfo motionInfo = ReflectionManagerType.GetMethod("ReflectionAddState");
                    //反射调用状态管理模块的ReflectionAddState，参数依次为Excel表格名、行数、状态类型、物体名、状态参数集合
                    BindingFlags Flags = BindingFlags.Public | BindingFlags.Instance;
                    // Passes mainRowNumber + 2 as the row. The state value is the object's name,
                    // which State_GIFOnOBJ later hands to GameObject.Find.
                    object[] objs = new object[] { MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_GIFOnOBJ", motion_GIF._gifOBJ.name, gif_para };
                    motionInfo.Invoke(MotionPlatformData.st_ReflectionManager, Flags, Type.DefaultBinder, objs, null);
                }
            }
            #endregion
            return true;
        }
    }
}
