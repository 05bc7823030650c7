/*
 * Declares the motion contract. Each motion has an Old, Active or Future state, a standard time,
 * and start and end times. It also has hooks for setup, per-frame movement with speed rate and
 * delta time, pausing, rate changes, time-up checks and post-processing.
 */
using Blueprint.Data;

/// <summary>
/// 运动类型接口
/// </summary>
namespace Motion.MotionPlatform
{
    public enum CurrentState
    {
        Old = 0,
        Active = 1,
        Future = 2
    }
    /// <summary>
    /// 添加运动对象时调用函数
    /// </summary>
    public interface IMotion
    {
        CurrentState State { get; set; }
        float StandardTime { get; set; }
        float StartTime { get; set; }
        float EndTime { get; set; }
        void Init();
        void Pause(bool play_status);
        void ChangeRate(float current_rate, float current_time);
        void Move(float current_time, float speed_rate, float delta_time);
        bool TimesUp(float current_time);
        void PostProcess();
    }
	
	
}
