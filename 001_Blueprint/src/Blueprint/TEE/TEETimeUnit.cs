/*
 * Timing step for automatic playback that only carries a standard time; every playback control
 * method is empty.
 */
using UnityEngine;

namespace Blueprint.TEE
{
    /// <summary>
    /// 计时单元，不影响播放过程
    /// </summary>
    public class TEETimeUnit : IAutoPlay
    {
        private float _standardTime;

        public float StandardTime
        {
            get { return _standardTime; }
        }

        public TEEMotionTyep Identifier
        {
            get { return TEEMotionTyep.Time; }
        }

        public TEETimeUnit() { }

        public TEETimeUnit(float time)
        {
            _standardTime = time;
        }

        public void Active(float current_time)
        {

        }

        /// <summary>
        /// TimesUp always returns true, IsTimesUp always returns false, and IsFinished always
        /// returns true.
        /// </summary>
        public bool TimesUp(float current_time)
        {
            return true;
        }

        public void Play()
        {
        }

        public void Pause(bool set_pause)
        {
        }

        public void SpeedUp()
        {
        }

        public void SlowDown()
        {
        }

        public void SpeedReset()
        {
        }

        public void Next()
        {
        }

        public void Back()
        {
        }

        public void Stop()
        {
        }

        public void ProcessControl(float process_rate)
        {
        }

        public bool IsTimesUp(float current_time)
        {
            return false;
        }

        public string[] ToRowString()
        {
            // Serialized as the row ["TIME", time], for example ["TIME", "2.5"] for a 2.5 second
            // unit.
            return new string[] { "TIME", _standardTime.ToString() };
        }

        public bool IsFinished()
        {
            return true;
        }
    }
}
