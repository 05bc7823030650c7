/*
 * Copies a scene object's world or local position into a formula variable as one step of a motion
 * table. Motion_Program_GetOBJPosInfo.InfoGet reads the object, the world or local choice and the
 * target variable from a row, then queues a Motion_GetOBJPosInfo. Its Init writes the position
 * once when the step starts; Move and TimesUp only track playback time, and the other methods do
 * nothing.
 */
using Blueprint.Data;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Motion.MotionPlatform
{
    public class Motion_GetOBJPosInfo : IMotion
    {
        private CurrentState _state = CurrentState.Active;
        public CurrentState State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        private float _standardTime;
        public float StandardTime
        {
            get
            {
                return _standardTime;
            }
            set
            {
                _standardTime = value;
            }
        }

        private float _startTime;
        public float StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                _startTime = value;
            }
        }

        private float _endTime;
        public float EndTime
        {
            get
            {
                return _endTime;
            }
            set
            {
                _endTime = value;
            }
        }

        public float SpeedRate
        {
            get
            {
                return Motion_Data.SpeedRate;
            }
            set
            {
                Motion_Data.SpeedRate = value;
            }
        }

        public bool PauseControl
        {
            get
            {
                return Motion_Data.PauseControl;
            }
            set
            {
                Motion_Data.PauseControl = value;
            }
        }
        public MotionType CurrentMotion;
        private float currentTimeRate = 0;
        public float startTimeRate = 0;
        private float restTime = 0;
        private float postTime = 0;
        private float lastFrameTime = 0;
        /// <summary>
        /// myOBJ, isWorld and variableString are filled by InfoGet before the step runs.
        /// </summary>
        public GameObject myOBJ;
        public bool isWorld = false;
        public string variableString;
        public void Init()
        {
            string pos = string.Empty;
            if (isWorld)
            {
                // Components are joined with commas, so an object at (1.5, 0, 2) is written as the
                // text 1.5,0,2.
                pos = myOBJ.transform.position.x.ToString(CultureInfo.InvariantCulture) + "," + myOBJ.transform.position.y.ToString(CultureInfo.InvariantCulture) + "," + myOBJ.transform.position.z.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                pos = myOBJ.transform.localPosition.x.ToString(CultureInfo.InvariantCulture) + "," + myOBJ.transform.localPosition.y.ToString(CultureInfo.InvariantCulture) + "," + myOBJ.transform.localPosition.z.ToString(CultureInfo.InvariantCulture);
            }
            VariableManager.SetValue(variableString, pos, false);
            
        }

        public void Pause(bool play_status)
        {
        }

        public void ChangeRate(float current_rate, float current_time)
        {
           
       }

        public void Move(float current_time, float speed_rate, float delta_time)
        {
            // Frames past a time rate of 1.001 or past EndTime are ignored and leave lastFrameTime
            // unchanged.
            if (TimeRate(current_time) > 1.001f || current_time > EndTime)
            {
                return;
            }
            lastFrameTime = current_time;
        }

        private float TimeRate(float current_time)
        {
            // Fraction of the step done: startTimeRate 0, postTime 1 and restTime 2 at
            // current_time 2 give 0 + (2 - 1) / 2 = 0.5.
            currentTimeRate = startTimeRate + (current_time - postTime) / restTime;
            return currentTimeRate;
        }

        public bool TimesUp(float current_time)
        {
            if (current_time > EndTime)
            {
                // The gap between the last handled frame and EndTime goes to TimeCorrection:
                // EndTime 1.0 after a last frame at 0.95 passes 0.05.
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

        private void TimeCorrection(float delta_time, float speed_rate)
        {
        }
    }

    public class Motion_Program_GetOBJPosInfo : IMotionFunctionInfo
    {
        public Motion_Program_GetOBJPosInfo()
        {
            
        }

        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            Motion_GetOBJPosInfo motion_getOBJPos = new Motion_GetOBJPosInfo();
            string gameobjectstring = data_row[3].ToString();
            // GameObject.Find searches only active objects by name or path, so an inactive object
            // counts as missing.
            motion_getOBJPos.myOBJ = GameObject.Find(gameobjectstring);
            if (motion_getOBJPos.myOBJ == null)
            {
                Debug.LogError(gameobjectstring + "物体在场景中不存在");
                return false;
            }
            // Only the word world, in any letter case, selects world position; any other value
            // means local position.
            string isworldstring = data_row[4].ToString().ToLower();
            motion_getOBJPos.isWorld = false;
            if (isworldstring == "world")
            {
                motion_getOBJPos.isWorld = true;
            }



            string variableString = data_row[5].ToString();
            // The variable must already exist in the formula table, or the row is rejected.
            if (!Expression.impl.ExpressionManager.IsCreatedVariable(variableString))
            {
                Debug.LogError(variableString + "参数在公式表里面不存在");
                return false;
            }
            else
            {
                motion_getOBJPos.variableString = variableString;
            }
            // The step's standard time is fixed at 0.1 whatever the row holds.
            motion_getOBJPos.StandardTime = 0.1f;

            motion_list.Add(motion_getOBJPos);




            return true;
        }
    }

}
