/*
 * PictureMotion is the runtime step for a picture row. Init shows the picture by calling
 * ReflectionManager through reflection, and for timed pictures that must disappear, PostProcess
 * hides it again. The step does no per-frame work; it only ends by comparing the clock with
 * EndTime, which ChangeRate rescales when the playback rate changes.
 */
using UnityEngine;
using System.Reflection;

namespace  Motion.MotionPlatform
{
    public enum PictureDisplay
    {
        Motion,// 连续运动
        Time,// 限时显示
    }
    // 图片运动类
    public class PictureMotion : IMotion
    {
        private CurrentState _state = CurrentState.Active;

        public string PictureName = "";//图片名称
        public bool NeedDispear = true;//是否需要消失
        public CurrentState State { get { return _state; } set { _state = value; } }

        private float _standardTime;
        private float _startTime;
        private float _endTime;
        public float StandardTime { get { return _standardTime; } set { _standardTime = value; } }
        public float StartTime { get { return _startTime; } set { _startTime = value; } }
        public float EndTime { get { return _endTime; } set { _endTime = value; } }

        /// <summary>
        /// This reads and writes the shared Motion_Data.SpeedRate, so setting it on one motion
        /// changes the rate seen by every motion.
        /// </summary>
        public float SpeedRate { get { return Motion_Data.SpeedRate; } set { Motion_Data.SpeedRate = value; } }
        public bool PauseControl { get { return Motion_Data.PauseControl; } set { Motion_Data.PauseControl = value; } }

        public PictureDisplay Display = PictureDisplay.Motion;

        /// <summary>
        /// The ReflectionManager type is found by name, and its scene instance is cached in
        /// MotionPlatformData.st_ReflectionManager, so FindObjectOfType only runs until an instance
        /// has been found. If either the type or the instance is missing, nothing is shown.
        /// </summary>
        public void Init()
        {
            {
                //通过反射调用ReflectionManager中的方法
                System.Type ReflectionManagerType = Motion_TypeGet.MotionTypeGet("ReflectionManager");
                //防止查找失败
                if (!MotionPlatformData.st_ReflectionManager && ReflectionManagerType != null)
                {
                    MotionPlatformData.st_ReflectionManager = (MonoBehaviour)GameObject.FindObjectOfType(ReflectionManagerType);
                }
                if (MotionPlatformData.st_ReflectionManager && ReflectionManagerType != null)
                {
                    MethodInfo tempMethodInfo = ReflectionManagerType.GetMethod("ReflectionPictureValid");
                    BindingFlags tempBindFlags = BindingFlags.Instance | BindingFlags.Public;
                    object[] tempObjectArray = new object[1]
                    {PictureName};

                    tempMethodInfo.Invoke(MotionPlatformData.st_ReflectionManager, tempBindFlags, null, tempObjectArray, null);
                }
            }
        }

        public void Pause(bool play_status)
        { }

        public void ChangeRate(float current_rate, float current_time)
        {
            // The remaining time is rescaled from the shared rate to the new rate. For example, at
            // time 2 with EndTime 6, SpeedRate 1 and a current_rate of 2, EndTime becomes 2 +
            // 4·1/2 = 4.
            EndTime = current_time + (EndTime - current_time) * SpeedRate / current_rate;
        }

        public void Move(float current_time, float speed_rate, float delta_time)
        { }

        public bool TimesUp(float current_time)
        {
            // An EndTime of 0 ends the step at once; the parser leaves it at 0 for Motion pictures
            // and for timed pictures with no time given.
            if (EndTime == 0)
            {
                return true;
            }
            if (current_time > EndTime)
                return true;
            return false;
        }

        public void PostProcess()
        {
            // Motion pictures are never hidden here, so they stay on screen after the step ends.
            if (Display == PictureDisplay.Time) 
            {
                if (NeedDispear)
                {
                    //通过反射调用ReflectionManager中的方法
                    System.Type ReflectionManagerType = Motion_TypeGet.MotionTypeGet("ReflectionManager");
                    //防止查找失败
                    if (!MotionPlatformData.st_ReflectionManager && ReflectionManagerType != null)
                    {
                        MotionPlatformData.st_ReflectionManager = (MonoBehaviour)GameObject.FindObjectOfType(ReflectionManagerType);
                    }
                    if (MotionPlatformData.st_ReflectionManager && ReflectionManagerType != null)
                    {
                        MethodInfo tempMethodInfo = ReflectionManagerType.GetMethod("ReflectionPictureInvalid");
                        BindingFlags tempBindFlags = BindingFlags.Instance | BindingFlags.Public;
                        object[] tempObjectArray = new object[1]
                    {PictureName};

                        tempMethodInfo.Invoke(MotionPlatformData.st_ReflectionManager, tempBindFlags, null, tempObjectArray, null);
                    }
                }
            }
        }
    }
}
