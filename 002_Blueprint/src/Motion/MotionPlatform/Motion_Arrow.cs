/*
 * Shows an arrow mark on one object for a set time. Init gets the ArrowMark component from the
 * main game object once and registers the mark under a key made from the main row number plus 2
 * and the program id. PostProcess removes that same key unless generalMotion_Disappear is set.
 * Move only records the last in-range frame time, and TimesUp ends the motion once the current
 * time passes EndTime. SpeedRate and PauseControl read and write global values in Motion_Data.
 */
using UnityEngine;
using Blueprint.Data;
using System.Collections.Generic;

namespace Motion.MotionPlatform
{
    /// <summary>
    /// 标记运动类
    /// </summary>
    public class Motion_Arrow : IMotion
    {
        /// <summary>
        /// Duration as written in the row; Motion_Program_Arrow derives EndTime from it.
        /// </summary>
        private float _standardTime = 0;

        /// <summary>起运动始时间</summary>
        private float _startTime = 0;

        /// <summary>实际运动结束时间</summary>
        private float _endTime = 0;

        /// <summary>当前运动类型</summary>
        public MotionType CurrentMotion;

        /// <summary>当前时间比例</summary>
        private float currentTimeRate = 0;

        /// <summary>起始时间比例</summary>
        public float startTimeRate;

        /// <summary>剩余时间</summary>
        private float restTime;

        /// <summary>运动后产生的时间</summary>
        private float postTime;

        /// <summary>上一帧的时间</summary>
        private float lastFrameTime;

        /// <summary>
        /// Target object, passed unchanged to ArrowMark.Add in Init.
        /// </summary>
        public GameObject obj;
        /// <summary>
        /// Angle and scale are parsed from the row and passed through to ArrowMark.Add.
        /// </summary>
        public float angle;
        public float scale;
        /// <summary>
        /// Key into ArrowMark.arrowTextures; Motion_Program_Arrow makes sure the texture is loaded
        /// before this is set.
        /// </summary>
        public string picName;
        /// <summary>
        /// Combined with the row number to form the mark key, which must be identical in Init and
        /// PostProcess for the removal to find the mark.
        /// </summary>
        public string programID;
        /// <summary>
        /// When true, PostProcess skips removal, so the mark stays visible after this motion ends.
        /// </summary>
        public bool generalMotion_Disappear;//表示在InfoGet方法中是否应该设置标记消失时间
        
        /// <summary>
        /// Looked up lazily in Init and reused, so PostProcess depends on Init having run first.
        /// </summary>
        private ArrowMark arrowMark;

        /// <summary>运动状态</summary>
        private CurrentState _state = CurrentState.Active;

        public Motion_Arrow()
        { }

        public CurrentState State
        {
            get { return _state; }
            set { _state = value; }
        }

        public float StandardTime
        {
            set { _standardTime = value; }
            get { return _standardTime; }
        }

        public float StartTime
        {
            set { _startTime = value; }
            get { return _startTime; }
        }

        public float EndTime
        {
            set { _endTime = value; }
            get { return _endTime; }
        }

        /// <summary>
        /// Backed by a shared global, so setting it through any motion changes the rate for all of
        /// them.
        /// </summary>
        public float SpeedRate
        {
            get { return Motion_Data.SpeedRate; }
            set { Motion_Data.SpeedRate = value; }
        }

        public bool PauseControl
        {
            get { return Motion_Data.PauseControl; }
            set { Motion_Data.PauseControl = value; }
        }

        /// <summary>
        /// Key example: mainRowNumber 5 and programID "A1" give "7_A1". The row number is read
        /// again in PostProcess, so it must be unchanged between the two calls.
        /// </summary>
        public void Init()
        {
            if (arrowMark == null)
            {
                arrowMark = FuncPara.Main_GameObject.GetComponent<ArrowMark>();
            } 
            arrowMark.Add(obj, picName, angle, scale, MotionPlatformData.mainRowNumber + 2 + "_" + programID);
        }

        /// <summary>
        /// 运动暂停方法
        /// 暂停运动时会调用该方法
        /// </summary>
        /// <param name="play_status">播放状态：值为true时表示播放运动，值为false时表示暂停运动</param>
        public void Pause(bool play_status)
        {
        }

        /// <summary>
        /// 速率更新方法
        /// 更新速率时会调用该方法
        /// </summary>
        /// <param name="current_rate">当前速率</param>
        /// <param name="current_time">当前运动时间</param>
        public void ChangeRate(float current_rate, float current_time)
        {
        }

        /// <summary>
        /// 移动方法
        /// 类结构中的核心方法，每帧都会执行
        /// </summary>
        /// <param name="current_time">当前运动时间</param>
        /// <param name="speed_rate">当前速率</param>
        /// <param name="delta_time">每帧时间增加量</param>
        public void Move(float current_time, float speed_rate, float delta_time)
        {
            // Stops updating once the time ratio passes 1.001 or the time passes EndTime, so
            // lastFrameTime keeps the last in-range frame.
            if (TimeRate(current_time) > 1.001f)
            {
                return;
            }
            if (current_time > EndTime)
            {
                return;
            }
            lastFrameTime = current_time;
        }

        /// <summary>
        /// 计算运动时间比例
        /// </summary>
        /// <param name="current_time">当前运动时间</param>
        /// <returns>运动时间比例</returns>
        private float TimeRate(float current_time)
        {
            currentTimeRate = startTimeRate + (current_time - postTime) / restTime;
            return currentTimeRate;
        }

        /// <summary>
        /// 判断运动结束方法
        /// </summary>
        /// <returns>为 true 表示运动结束，为 false 表示运动继续</returns>
        public bool TimesUp(float current_time)
        {
            // Example: EndTime 2, last frame at 1.98, current time 2.01 gives a 0.02 gap handed to
            // TimeCorrection, and the motion reports finished.
            if (current_time > EndTime)
            {
                if (EndTime - lastFrameTime > 0)
                {
                    TimeCorrection(EndTime - lastFrameTime, SpeedRate);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 后处理方法
        /// 后处理主要用于恢复本体或外物
        /// </summary>
        public void PostProcess()
        {
            // Only rows with a written duration remove their mark here; rows left blank keep it.
            if (!generalMotion_Disappear)
            {
                arrowMark.Remove(MotionPlatformData.mainRowNumber + 2 + "_" + programID);
            }
        }

        /// <summary>
        /// 时间误差更正方法
        /// </summary>
        /// <param name="delta_time">当前运动误差时间</param>
        /// <param name="speed_rate">当前速率</param>
        private void TimeCorrection(float delta_time, float speed_rate)
        {
        }

    }
}
