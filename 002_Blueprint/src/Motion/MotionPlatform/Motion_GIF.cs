/*
 * Carries one table row's GIF play or stop command as a motion for the motion platform. Init does
 * all the work: it makes sure the target object has a GIFOnOBJ component and hands it the GIF
 * name, play flag and speed, after which the component animates on its own. Move and TimesUp only
 * track time against EndTime, while Pause, ChangeRate, PostProcess and TimeCorrection have no
 * effect. SpeedRate and PauseControl read and write shared Motion_Data values rather than fields
 * of this motion.
 */
using UnityEngine;
using Blueprint;

namespace Motion.MotionPlatform
{
    public class Motion_GIF : IMotion
    {
        #region 变量
        private float _standardTime;                 // 标准时间
        private float _startTime;                   // 动作执行的开始时间
        private float _endTime;                     // 动作执行的结束时间
        private CurrentState _state = CurrentState.Active;//记录动作的当前状态
        public  MotionType CurrentMotion;    //动作类型
        private float currentTimeRate;
        /// <summary>
        /// Progress value at postTime; TimeRate adds elapsed time divided by restTime to it.
        /// </summary>
        public float startTimeRate;         // 执行时间比率的起点
        private float restTime;
        private float postTime;
        /// <summary>
        /// Last time Move ran while the motion was still in range; TimesUp uses it to measure the
        /// gap left before EndTime.
        /// </summary>
        private float lastFrameTime;
        /// <summary>
        /// _gifOBJ, _gifName, _isPlay and _mSpeed are filled by Motion_Program_GIFOnOBJ before Init
        /// is called.
        /// </summary>
        public GameObject _gifOBJ;  //物体
        public string _gifName;     //Gif图片名
        public bool _isPlay;        //是否播放
        public float _mSpeed;      //播放速度
        private GIFOnOBJ _gifOnOBJ;  //脚本
        #endregion
        #region 属性
        public CurrentState State
        {
            get { return _state; }
            set { _state = value; }
        }
        public float StandardTime
        {
            get { return _standardTime; }
            set { _standardTime = value; }
        }
        public float StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }
        public float EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }
        /// <summary>
        /// Backed by Motion_Data rather than a field, so every motion reads and writes the same
        /// value.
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
        #endregion
        /// <summary>
        /// 动作初始化，在物体上添加Gif播放脚本，并按设置开始或停止播放
        /// </summary>
        public void Init()
        {
            // _gifOBJ must be set beforehand; calling Init again on the same object reuses the
            // existing component.
            if (_gifOBJ.GetComponent<GIFOnOBJ>() == null)
            {
                _gifOBJ.AddComponent<GIFOnOBJ>();
            }

            _gifOnOBJ = _gifOBJ.GetComponent<GIFOnOBJ>();
            // With _isPlay false, this restores the object's earlier texture instead of starting
            // playback.
            _gifOnOBJ.StartGIFOnOBJ(_gifName, _isPlay, _mSpeed);
        }

        /// <summary>
        /// 暂停动作相关
        /// </summary>
        public void Pause(bool play_status)
        {
        }
        /// <summary>
        /// 在用户触发比率改变动作（需要改变动作的速度）
        /// 倒播放之类的情况下调用
        /// </summary>
        /// <param name="current_rate">当前比率</param>
        /// <param name="current_time">当前时间</param>
        public void ChangeRate(float current_rate, float current_time)
        {
        }
        /// <summary>
        /// 动作移动过程，在每帧都会执行，
        /// 使得动作发生变化
        /// </summary>
        /// <param name="current_time">当前时间</param>
        /// <param name="speed_rate">当前速度比率</param>
        /// <param name="delta_time">前一帧到这一帧时间差，由Time.deltaTime特殊库提供，无需用户传入</param>
        public void Move(float current_time, float speed_rate, float delta_time)
        {
            // Skips once progress passes 1 (with a 0.001 margin for float error) or time passes
            // EndTime, so lastFrameTime keeps the last in-range time.
            if (TimeRate(current_time) > 1.001f || current_time > EndTime) return;
            lastFrameTime = current_time;
        }
        /// <summary>
        /// 计算当前的执行时间比率
        /// </summary>
        /// <param name="current_time"></param>
        /// <returns></returns>
        private float TimeRate(float current_time)
        {
            // For example, startTimeRate 0, postTime 2, restTime 4 and current_time 3 give 0 + 1/4
            // = 0.25.
            currentTimeRate = startTimeRate + (current_time - postTime) / restTime;
            return currentTimeRate;
        }
        /// <summary>
        /// 检查动作是否已经到达结束时间
        /// </summary>
        /// <param name="current_time">当前时间</param>
        /// <returns>真表示时间到了，假表示时间没有到</returns>
        public bool TimesUp(float current_time)
        {
            // For example, EndTime 5, lastFrameTime 4.9 and current_time 5.02 call TimeCorrection
            // with 0.1 and then return true.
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
        /// 动作移动完成之后的处理过程，在这个函数中，
        /// 要对动作移动结束所造成的影响进行处理和记录
        /// </summary>
        public void PostProcess()
        {
        }

        private void TimeCorrection(float delta_time, float speed_rate)
        {
        }
    }
}
