/*
 * An extension-line (label) step. The labels waiting to be voiced are in the second set of lists
 * (Label_*2); MotionCoroutine.ShowExtensionLines moves them one at a time into the live lists
 * (Label_*), which hold the labels drawn on the scene, and voices each name. labelCount counts the
 * labels moved so far. The step itself takes no time.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Motion.MotionPlatform
{
    public class DoLabelMotion : IMotion
    {
        public static List<int> Label_layer = new List<int>();
        public static List<GameObject> Label_obj = new List<GameObject>();
        public static List<string> Label_name = new List<string>();
        public static List<Vector3> Label_pos = new List<Vector3>();

        public static List<int> Label_layer2 = new List<int>();
        public static List<GameObject> Label_obj2 = new List<GameObject>();
        public static List<string> Label_name2 = new List<string>();
        public static List<Vector3> Label_pos2 = new List<Vector3>();

        public int labelCount = 0;

        private CurrentState _state = CurrentState.Active;
        private float _standardTime;
        private float _startTime;
        private float _endTime;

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

        public void Init()
        {
        }

        public void Pause(bool play_status)
        {
        }

        public void ChangeRate(float current_rate, float current_time)
        {
        }

        public void Move(float current_time, float speed_rate, float delta_time)
        {
        }

        public bool TimesUp(float current_time)
        {
            return current_time > EndTime;
        }

        public void PostProcess()
        {
        }
    }
}
