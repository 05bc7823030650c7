/*
 * Holds the timing for a panel shown for a set time. It does nothing while running and only
 * reports when EndTime has passed. At PostProcess it closes its window if the parser asked for
 * that. Its fields are set by the panel parser, and SpeedRate is the shared Motion_Data value.
 */
using UnityEngine;

namespace Motion.MotionPlatform
{
    public class PanelMotion : IMotion 
    {
        private CurrentState _state=CurrentState.Active;
        private float _standardTime;
        private float _startTime;
        private float _endTime;
        public string WindowName=string.Empty;
        public float SpeedRate
        {
            get { return Motion_Data.SpeedRate; }
            set { Motion_Data.SpeedRate = value; }
        }	
        
        public bool DisappearAtLast;
        public bool DisappearAfterGeneral;
        public CurrentState State
        {
            get { return _state; }
            set { _state = value; }
        }
        public float StandardTime
        {
            get { return _standardTime;}
            set {_standardTime=value;}
        }
        public float StartTime
        {
            get {return _startTime;}
            set {_startTime=value;}
        }
        public float EndTime
        {
            get {return _endTime;}
            set {_endTime=value;}
        }
        public void Init()
        {
        }
        public void Pause(bool play_status)
        {
            if(play_status==false)
            {
            }
            else if(play_status==true)
            {
            }
        }
        public void ChangeRate(float current_rate,float current_time)
        {
            // Rescales the time left by the old rate over the new rate. At current_time 2, EndTime
            // 8, SpeedRate 1 and current_rate 2, EndTime becomes 2 + 6 × 1 / 2 = 5. If
            // Motion_Data.SpeedRate already equals current_rate, the ratio is 1 and EndTime does
            // not move.
            EndTime=current_time+(EndTime-current_time)*SpeedRate/current_rate;
        }

        public void Move(float current_time,float speed_rate,float delta_time)
        {
        }
        
        public bool TimesUp(float current_time)
        {
            if(current_time>EndTime)
			{
				return true;
			}
			return false;
		}
        public void PostProcess()
        {
		    // A window flagged DisappearAfterGeneral was registered through
		    // PanelManager.AddFollowGeneral, so only timed panels with DisappearAtLast are closed
		    // here.
		    if(!DisappearAfterGeneral&&DisappearAtLast)
			{
			     PanelManager.DisappearWindow(WindowName);
			}
        }
    }
}
