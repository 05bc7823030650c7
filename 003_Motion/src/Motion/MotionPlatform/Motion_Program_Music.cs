/*
 * Builds a MUSIC step from a sound row and returns false, with nothing added, on a bad flag or
 * duration. The file name comes from column 3, and its clip is loaded from "_Sketch/MP3/" into the
 * static FunctionMotion.audioSource, which is fetched from Main_GameObject on first use. Column 4
 * is a stop flag that is copied into the static generalMotionSource. When that flag is set, the
 * row becomes a fixed 0.05 s step. Otherwise the duration in column 5 and the time-out flag in
 * column 6 are read. In editor CreateState mode the state is recorded under "State_Music" with the
 * fixed object name "Music".
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using Blueprint.Data;
using System.Reflection;
namespace Motion.MotionPlatform
{
    /**
     * 绑定语法部分完成
     * 绑定解析，部分完成
     * 声音播放方法
     * 第0列：Function的Id
     * 第1列：第三第四阶段的任务编号
     * 第2列：FUNCTION_TYPE(Motion_Function)
     * 第3列：操作物体组Group
     * 第4列：文件名称
     * */
    public class Motion_Program_Music : IMotionFunctionInfo
    {
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            Hashtable states = new Hashtable();

            FunctionMotion newMotion = new FunctionMotion();
            newMotion.CurrentMotion = MotionType.MUSIC;
            bool isTransformed = true;
            string filename = data_row[3].ToString();
            try
            {
                // The AudioSource is cached statically and shared by every Music row, so each
                // parsed row replaces the clip set by the one before it.
                if (FunctionMotion.audioSource == null)
                    FunctionMotion.audioSource = MotionPlatformData.Main_GameObject.GetComponent<AudioSource>();
                // The path has no extension; for example, file "beep" loads "_Sketch/MP3/beep".
                FunctionMotion.audioSource.clip = (AudioClip)Resources.Load("_Sketch/MP3/" + filename);
                newMotion.fileName = filename;
            }
            catch
            {
                isTransformed = false;
                if (Motion_Data.isEditor)
                    UnityEngine.Debug.LogError(data_row.Pos(3) + "，声音播放文件名填写错误！");
                return false;
            }
            // The state records the file name as written in the row.
            states.Add("File", newMotion.fileName);
            #region 是否一直显示
            newMotion.generalMotion_Disappear = Motion_Compute.BoolConversion(data_row[4].ToString(), ref isTransformed);
            if (!isTransformed)
            {
                if (Motion_Data.isEditor)
                    UnityEngine.Debug.LogError(data_row.Pos(4) + "，声音播放是否消失填写错误！");
                return false;
            }

            // This static flag is overwritten by every Music row parsed, so after rows with true
            // and then false it holds false.
            FunctionMotion.generalMotionSource = newMotion.generalMotion_Disappear;

            // A true column 4 makes this a stop step: columns 5 and 6 are not read.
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
                    method.Invoke(MotionPlatformData.st_HightLighting, bindingFlags, Type.DefaultBinder, paras, null);
                }

                // The stop step has a fixed 0.05 s length, and SpeedRate does not apply.
                newMotion.StandardTime = 0.05f;
                newMotion.EndTime = newMotion.StandardTime;
                motion_list.Add(newMotion);
                // This branch runs only when the flag is true, so "isPlaying" is always stored as
                // false.
                states.Add("isPlaying", !newMotion.generalMotion_Disappear);
                if (Motion_Data.isEditor && MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
                {
                    highLightingControl = Motion_TypeGet.MotionTypeGet("ReflectionManager");
                    if (!MotionPlatformData.st_ReflectionManager && highLightingControl != null)
                        MotionPlatformData.st_ReflectionManager = (MonoBehaviour)GameObject.FindObjectOfType(highLightingControl);
                    if (MotionPlatformData.st_ReflectionManager && highLightingControl != null)
                    {
                        MethodInfo method = highLightingControl.GetMethod("ReflectionAddState");
                        BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public;
                        // Every Music record uses the literal object name "Music", so entries
                        // differ only by table name and row number.
                        object[] paras = new object[] { MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_Music", "Music", states };
                        method.Invoke(MotionPlatformData.st_ReflectionManager, bindingFlags, Type.DefaultBinder, paras, null);
                    }
                }
                return true;
            }
            #endregion

            #region 是否指定时间消失
            // Column 5 is the play duration in seconds, scaled by SpeedRate below.
            newMotion.StandardTime = Motion_Compute.FloatConversion(data_row[5].ToString(), ref isTransformed);
            if (!isTransformed)
            {
                if (Motion_Data.isEditor)
                    UnityEngine.Debug.LogError(data_row.Pos(5) + "，声音播放持续时间填写错误！");
                return false;
            }

            // Column 6 decides whether playback ends after the duration.
            newMotion.time_Disappear = Motion_Compute.BoolConversion(data_row[6].ToString(), ref isTransformed);
            if (!isTransformed)
            {
                if (Motion_Data.isEditor)
                    UnityEngine.Debug.LogError(data_row.Pos(6) + "，声音播放是否在指定时间后消失填写错误！");
                return false;
            }
            #endregion


            #region 存储数据格式，销毁组件时使用

            // For example, 4 s at SpeedRate 2 gives an EndTime of 2 s.
            newMotion.EndTime = newMotion.StandardTime / newMotion.SpeedRate;
            motion_list.Add(newMotion);
            // Sound is recorded as still playing when it does not time out, meaning column 6 is
            // false.
            states.Add("isPlaying", !newMotion.time_Disappear);
            if (Motion_Data.isEditor && MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
            {
                Type reflectionManagerType = Motion_TypeGet.MotionTypeGet("ReflectionManager");
                if (!MotionPlatformData.st_ReflectionManager && reflectionManagerType != null)
                    MotionPlatformData.st_ReflectionManager = (MonoBehaviour)GameObject.FindObjectOfType(reflectionManagerType);
                if (MotionPlatformData.st_ReflectionManager && reflectionManagerType != null)
                {
                    MethodInfo method = reflectionManagerType.GetMethod("ReflectionAddState");
                    BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public;
                    object[] paras = new object[] { MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_Music", "Music", states };
                    method.Invoke(MotionPlatformData.st_ReflectionManager, bindingFlags, Type.DefaultBinder, paras, null);
                }
            }
            #endregion 
            return true;
        }
    }
}
