/*
 * A short motion that chooses a script branch as it starts. Init reads the named variable's
 * current value and finds it in a '~'-separated list of values. It then passes the name at the
 * same position in a parallel '~'-separated list of branch names to BranchManager for the current
 * sheet. The rest of the lifecycle only keeps time: Move records the last in-range frame, and
 * TimesUp reports the end once the time passes EndTime. Pause, ChangeRate, PostProcess and
 * TimeCorrection do nothing.
 */
using UnityEngine;
using Blueprint.Data;
using System.Collections.Generic;

namespace Motion.MotionPlatform
{
    /// <summary>
    /// 分支激活类
    /// </summary>
    public class Motion_Branch : IMotion
    {
        /// <summary>
        /// Set to 0.1 by Motion_Program_Branch.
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
        /// Name of the variable read through VariableManager in Init.
        /// </summary>
        public string branchVariable;
        /// <summary>
        /// '~'-separated values matched against the variable; an entry's position selects the
        /// branch name at the same position in branchNames.
        /// </summary>
        public string branchVariableValues = string.Empty;
        /// <summary>
        /// '~'-separated branch names, parallel to branchVariableValues, so it needs an entry at
        /// every index the value list can match.
        /// </summary>
        public string branchNames = string.Empty;

        /// <summary>运动状态</summary>
        private CurrentState _state = CurrentState.Active;



        public Motion_Branch()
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
        /// Backed by a shared global in Motion_Data, so setting it changes the rate for all
        /// motions.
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
        /// Example: values "1~2~3", names "A~B~C" and value "2" give index 1, so branch "B" is set.
        /// Matching is exact string comparison, and IndexOf takes the first match.
        /// </summary>
        public void Init()
        {
            postTime = StartTime;
            restTime = EndTime - StartTime;
            string variableValue = VariableManager.GetValue(branchVariable).ToString();
            // An empty value, or a value missing from the list, leaves the current branch
            // unchanged.
            if (variableValue != string.Empty)
            {
                string[] branchvalues = branchVariableValues.Split('~');
                List<string> branchValueList = new List<string>(branchvalues);
                string[] branchnames = branchNames.Split('~');
                List<string> branchNameList = new List<string>(branchnames);
                if (branchValueList.Contains(variableValue))
                {
                    BranchManager.SetBranch(MotionPlatformData.excelName, branchNameList[branchValueList.IndexOf(variableValue)]);
                }
            }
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
            // Returns early once the time ratio passes 1.001 or the time passes EndTime; otherwise
            // it only records the frame time.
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
            // Reports the end once the time passes EndTime; any leftover gap since the last frame
            // goes to TimeCorrection, which does nothing.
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
        { }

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
