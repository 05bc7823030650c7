/*
 * Starts or sets up a particle effect on one object at Init through a ParticleControl component,
 * then waits for its end time like the other step motions. The caller fills obj, the emit flag,
 * size, rate, gravity multiplier and dicRelatedVars before Init. Init passes all of them to
 * ParticleControl.StartParticle. Move keeps the last frame time that TimesUp compares with
 * EndTime, and speed and pause settings are the shared Motion_Data values.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Motion.MotionPlatform
{
    public class Motion_Particle : IMotion
    {
        private CurrentState _state = CurrentState.Active;
        private float _standardTime;
        private float _startTime;
        private float _endTime;
        public MotionType CurrentMotion;
        private float currentTimeRate;
        public float startTimeRate;
        private float restTime;
        private float postTime;
        private float lastFrameTime;
        public GameObject obj;
        /// <summary>
        /// Passed unchanged to StartParticle and never read by this class.
        /// </summary>
        public Dictionary<string, string> dicRelatedVars = new Dictionary<string, string>();
        public bool isEmit;
        public float particleSize;
        public float particleRate;
        public float gravityMultiplier;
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
            // Adding the component on demand lets any scene object take a particle step. The
            // second lookup makes sure the component just added is the one that gets configured.
            if (obj.GetComponent<ParticleControl>() == null)
            {
                obj.AddComponent<ParticleControl>();
            }
            obj.GetComponent<ParticleControl>().StartParticle(isEmit, particleSize, particleRate, gravityMultiplier, dicRelatedVars);
            postTime = StartTime;
            restTime = EndTime - StartTime;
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

        public void Move(float current_time,float speed_rate, float delta_time){ 
            // Frames after completion are ignored, meaning a rate above 1.001 or a time past
            // EndTime. Any earlier frame is recorded in lastFrameTime.
            if (TimeRate(current_time) > 1.001f || current_time > EndTime)
            {
                return;
            }

            lastFrameTime = current_time;
        }

        private float TimeRate(float current_time)
        {
            // For example, startTimeRate 0, postTime 3, restTime 6 and current_time 6 give 0.5.
            currentTimeRate = startTimeRate + (current_time - postTime) / restTime;
            return currentTimeRate;
        }

        public bool TimesUp(float current_time) 
        {
            // Strictly after EndTime. With EndTime 2 and the last frame at 1.99, TimeCorrection
            // gets 0.01 before true is returned.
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
        }

        private void TimeCorrection(float delta_time, float speed_rate) {
        }
		
    }
}
