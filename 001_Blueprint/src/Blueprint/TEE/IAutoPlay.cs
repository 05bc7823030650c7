/*
 * Declares the playback modes and what a playback controller must offer: play, pause and speed
 * controls, stepping, seeking by a fraction of the progress bar, checks for elapsed time and
 * completion, and a row of strings for display. Identifier reports which TEEMotionTyep mode an
 * implementation handles, so callers can treat time-based and automatic players differently.
 */
namespace Blueprint.TEE
{
    /// <summary>
    /// 播放器状态枚举
    /// Time-通过时间定位
    /// Auto-自动展示
    /// First
    /// </summary>
    public enum TEEMotionTyep
    {
        Time,
        Auto,
        First
    }

    /// <summary>
    /// 播放器接口
    /// </summary>
    public interface IAutoPlay
    {
        /// <summary>
        /// 控制类型Time/Auto/First
        /// </summary>
        TEEMotionTyep Identifier { get; }

        /// <summary>
        /// 播放
        /// </summary>
        void Play();

        /// <summary>
        /// 暂停
        /// </summary>
        /// <param name="set_pause">是否暂停，true是，false否</param>
        void Pause(bool set_pause);

        /// <summary>
        /// 加速
        /// </summary>
        void SpeedUp();

        /// <summary>
        /// 减速
        /// </summary>
        void SlowDown();

        /// <summary>
        /// 速度回归1.0
        /// </summary>
        void SpeedReset();

        /// <summary>
        /// 下一步
        /// </summary>
        void Next();

        /// <summary>
        /// 前一步
        /// </summary>
        void Back();

        /// <summary>
        /// 停止
        /// </summary>
        void Stop();

        /// <summary>
        /// 进度控制
        /// </summary>
        /// <param name="process_rate">移动进度条的距离百分比</param>
        void ProcessControl(float process_rate);

        /// <summary>
        /// 判断时间是否已经到了
        /// </summary>
        /// <param name="current_time">当前秒数</param>
        /// <returns></returns>
        bool IsTimesUp(float current_time);

        /// <summary>
        /// 得到该行记录（CSV-RAW）输出展示
        /// </summary>
        string[] ToRowString();

        /// <summary>
        /// 判断播放是否完成
        /// </summary>
        /// <returns></returns>
        bool IsFinished();
    }
}
