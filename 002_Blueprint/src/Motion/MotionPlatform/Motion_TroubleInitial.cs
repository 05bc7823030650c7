/*
 * Defines an action whose whole effect is one call to TroubleManager.ExecuteTroubleInitial when
 * the scheduler starts it through Init. Its Move, Pause, ChangeRate and PostProcess do no scene
 * work. The companion builder reads no columns from the row. It leaves StandardTime at 0, so
 * EndTime works out to 0 and TimesUp reports completion on the first time above zero. Speed and
 * pause are not kept per action: they read and write the shared Motion_Data statics.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Blueprint.Data;

/// <summary>
/// Motion_TroubleInitial（生成motion、执行、跳过控制）
/// </summary>
namespace Motion.MotionPlatform
{
    public class Motion_TroubleInitial : IMotion
    {
        // 基础特性
        private float _standardTime = 0.0f;
        private float _startTime = 0.0f;
        private float _endTime = 0.0f;
        /// <summary>
        /// Starts Active; this class never changes it, so the state is only whatever the caller sets
        /// through State.
        /// </summary>
        private CurrentState _state = CurrentState.Active;

        /// <summary>
        /// 当前运动类
        /// </summary>        
        public MotionType CurrentMotion = MotionType.INVALID;
        /// <summary>
        /// restTime and postTime are never assigned, so TimeRate divides by zero: at current_time
        /// 0.5 it yields 0 + 0.5/0 = +Infinity, and at current_time 0 it yields NaN, which fails
        /// every comparison.
        /// </summary>
        private float currentTimeRate = 0;
        public float startTimeRate = 0f;
        private float restTime = 0f;
        private float postTime = 0f;
        private float lastFrameTime = 0f;
        public bool generalMotion_Disappear = false;

        /// <summary>
        /// 构造函数
        /// </summary>
        public Motion_TroubleInitial()
        {
        }

        // Properity_运动的当前状态，已结束？尚未开始？正在进行？
        public CurrentState State
        {
            get { return _state; }
            set { _state = value; }
        }

        // Properity_10s标准时间(s)
        public float StandardTime
        {
            get { return _standardTime; }
            set { _standardTime = value; }
        }

        // Properity_10s起始时间(s)
        public float StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        // Properity_10s终止时间(s)
        public float EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        // Properity_10s运动速率
        public float SpeedRate
        {
            // Reading or setting SpeedRate on any action changes the single Motion_Data value that
            // every action shares.
            get { return Motion_Data.SpeedRate; }
            set { Motion_Data.SpeedRate = value; }
        }

        // Properity_10s暂停控制
        public bool PauseControl
        {
            get { return Motion_Data.PauseControl; }
            set { Motion_Data.PauseControl = value; }
        }

        /// <summary>
        /// 初始准备
        /// </summary>
        public void Init()
        {
            // All of this action's effect happens here, once per start; nothing is undone in
            // PostProcess.
            TroubleManager.ExecuteTroubleInitial();
        }

        /// <summary>
        /// 暂停控制
        /// </summary>
        /// <param name="play_status">是否播放动画？true为继续，false为暂停</param>
        public void Pause(bool play_status)
        {
            if (play_status == true)
            {
            }
            else
            {
            }
        }


        // 对运动进行播放速率调整
        /// <summary>
        /// 速率调整
        /// </summary>
        /// <param name="current_rate">当前倍率</param>
        /// <param name="current_time">当前时间</param>
        public void ChangeRate(float current_rate, float current_time)
        {   
        }

        /// <summary>
        /// 运动中帧的具体过程
        /// </summary>
        /// <param name="current_time">当前常规时间</param>
        /// <param name="speed_rate">当前实际速率</param>
        /// <param name="delta_time">当前实际帧率</param>
        public void Move(float current_time, float speed_rate, float delta_time)
        {
            // With restTime at 0, any current_time above 0 gives Infinity and returns early; at
            // exactly 0 the NaN test fails, EndTime 0 is not exceeded, and lastFrameTime is set to
            // 0.
            if (TimeRate(current_time) > 1.001f || current_time > EndTime)
            {
                return;
            }
            lastFrameTime = current_time;
        }

        // get the rate of standard time
        /// <summary>
        /// 返回运动现在的时间进度
        /// </summary>
        /// <param name="current_time"></param>
        /// <returns></returns>
        private float TimeRate(float current_time)
        {
            currentTimeRate = startTimeRate + (current_time - postTime) / restTime;
            return currentTimeRate;
        }

        /// <summary>
        /// 运动结束判断
        /// </summary>
        /// <param name="current_time"></param>
        /// <returns></returns>
        public bool TimesUp(float current_time)
        {
            if (current_time > EndTime)
            {
                // TimeCorrection has an empty body, so this branch only decides when completion is
                // reported.
                if (EndTime - lastFrameTime > 0)
                {
                    this.TimeCorrection(EndTime - lastFrameTime, this.SpeedRate);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 善后（对象状态的最终确定）
        /// </summary>
        public void PostProcess()
        {
            if (!generalMotion_Disappear)
            {
            }
        }

        /// <summary>
        /// Time Correction of move process
        /// </summary>   
        /// <param name="delta_time"></param>
        /// <param name="speed_rate"></param>
        private void TimeCorrection(float delta_time, float speed_rate)
        {
        }
    }
}

/// <summary>
/// 故障初始化Program文件
/// </summary>
namespace Motion.MotionPlatform
{
    /// <summary>
    /// Motion_Program_TroubleInitial script
    /// </summary>
    public class Motion_Program_TroubleInitial : IMotionFunctionInfo
    {
        /// <summary>
        /// 构造
        /// </summary>
        public Motion_Program_TroubleInitial()
        {
        }

        /// <summary>
        /// 生成màn运动的方法
        /// </summary>
        /// <param name="data_row">ExcelTool数据行</param>
        /// <param name="group_table">ExcelTool group表</param>
        /// <param name="motion_list">接受被创建motion的list</param>
        /// <returns>IMotion生成成功</returns>
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table,
                            IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            Motion_TroubleInitial tmpMotion = new Motion_TroubleInitial();

           
            // Needs no row columns; only the type tag and timing are set.
            tmpMotion.CurrentMotion = MotionType.TroubleInitial;
            // StandardTime is still 0, so EndTime is 0 / SpeedRate = 0 for any positive rate; a
            // rate of 0 would give NaN, and then TimesUp's comparison would never be true.
            tmpMotion.EndTime = tmpMotion.StandardTime / tmpMotion.SpeedRate;
            // row_id, group_table and complex_motion_list are ignored, and the method always
            // returns true.
            motion_list.Add(tmpMotion);

            return true;
        }
    }
}
