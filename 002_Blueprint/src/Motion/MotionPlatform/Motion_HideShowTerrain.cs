/*
 * Applies one hide-or-show step to a list of scene objects. At Init it turns their Terrain and
 * Collider components off or on, then stays idle until its end time passes. A parser fills
 * my_choose and isHide and sets EndTime before the step runs. The timing members only track the
 * last frame seen, so TimesUp can report when the step is over. Speed and pause settings live in
 * the shared Motion_Data, not in the instance.
 */
using UnityEngine;
using System.Collections;

namespace Motion.MotionPlatform
{
    public class Motion_HideShowTerrain : IMotion
    {
        private CurrentState _state = CurrentState.Active;
        private float _standardTime;
        private float _startTime;
        private float _endTime;
        public MotionType CurrentMotion;
        /// <summary>
        /// Holds GameObjects. Init casts every entry to GameObject, so an entry of any other type
        /// throws there.
        /// </summary>
        public ArrayList my_choose = new ArrayList();
        private float currentTimeRate;
        public float startTimeRate;
        private float restTime;
        private float postTime;
        private float lastFrameTime;
        public bool generalMotion_Disappear;
        public bool isHide;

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

        public float SpeedRate
        {
            // Reads and writes the shared Motion_Data.SpeedRate, so setting it on one motion
            // changes the rate seen by every motion.
            get { return Motion_Data.SpeedRate; }
            set { Motion_Data.SpeedRate = value; }
        }

        public bool PauseControl
        {
            get { return Motion_Data.PauseControl; }
            set { Motion_Data.PauseControl = value; }
        }

        public void Init()
        {
            // Only Terrain and Collider components are switched, each only when present. Renderers
            // are left alone, so with isHide true a mesh that has a Collider stays visible but
            // stops taking collisions.
            for (int k = 0; k < my_choose.Count; k++)
            {
                if (((GameObject)my_choose[k]).GetComponent<Terrain>() != null)
                {
                    ((GameObject)my_choose[k]).GetComponent<Terrain>().enabled = !isHide;
                }
                if (((GameObject)my_choose[k]).GetComponent<Collider>() != null)
                {
                    ((GameObject)my_choose[k]).GetComponent<Collider>().enabled = !isHide;
                }
            }



        }

        public void Pause(bool play_status)
        {
            if (!play_status)
            {
            }
            else
            {
            }
        }

        public void ChangeRate(float current_rate, float current_time)
        {
        }

        public void Move(float current_time,float speed_rate, float delta_time)
        {
            // Stops early once the time rate passes 1.001 or current_time is beyond EndTime.
            // Otherwise it remembers current_time, which TimesUp uses to measure how far the last
            // frame fell short of EndTime.
            if (TimeRate(current_time) > 1.001f || current_time > EndTime)
            {
                return;
            }

            lastFrameTime = current_time;

        }

        private float TimeRate(float current_time)
        {
            // Linear progress from postTime. For example, startTimeRate 0, postTime 2, restTime 4
            // and current_time 4 give 0 + 2 / 4 = 0.5.
            currentTimeRate = startTimeRate + (current_time - postTime) / restTime;
            return currentTimeRate;
        }

        public bool TimesUp(float current_time)
        {
            // The comparison is strict: with EndTime 3, a time of 3 returns false and 3.02 returns
            // true. If the last Move frame was at 2.98, the 0.02 gap is passed to TimeCorrection
            // before reporting done.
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

        public void PostProcess()
        {

            if (!generalMotion_Disappear)
            {
                
            }
        }

        private void TimeCorrection(float delta_time, float speed_rate)
        {
        }
    }
}
