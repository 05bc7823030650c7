/*
 * PIPInfoClass is the runtime step for a picture-in-picture view. Init passes the screen layout to
 * the minmap component through reflection. It then places the shared PiP camera either at a world
 * pose or at a pose relative to ref_obj, sets its size and enables it. If focus_obj is set, it
 * also parents the camera to that object so the view follows it. PostProcess undoes the enabling
 * and the focus parenting when isDisappear is set.
 */
using UnityEngine;
using System.Reflection;
using Blueprint.Data;

namespace  Motion.MotionPlatform
{
    // 画中画运动类
    public class PIPInfoClass : IMotion
    {
        private CurrentState _state = CurrentState.Active;

        public string position;//位置
        public float screen_size;//大小
        public float screen_size2;//长宽
        public string ref_obj;//参考物体
        public Vector3 camera_pos;//相机位置
        public Vector3 camera_elu;//相机角度
        public float camera_size;//相机大小
        public string focus_obj;//跟随物体
        public bool isDisappear;
        public bool isSquare;

        public CurrentState State { get { return _state; } set { _state = value; } }
        public float SpeedRate { get { return Motion_Data.SpeedRate; } set { Motion_Data.SpeedRate = value; } }

        private float _standardTime;
        private float _startTime;
        private float _endTime;
        public float StandardTime { get { return _standardTime; } set { _standardTime = value; } }
        public float StartTime { get { return _startTime; } set { _startTime = value; } }
        public float EndTime { get { return _endTime; } set { _endTime = value; } }

        /// <summary>
        /// Holds the camera's parent from just before it was attached to focus_obj, so PostProcess
        /// can put it back.
        /// </summary>
        Transform parent;
        GameObject pip_obj;

        public void Init()
        {
            System.Type minmapType = Motion_TypeGet.MotionTypeGet("minmap");
            //防止查找失败
            if (!MotionPlatformData.st_minmap && minmapType != null)
            {
                MotionPlatformData.st_minmap = (MonoBehaviour)GameObject.FindObjectOfType(minmapType);
            }


            if (MotionPlatformData.st_minmap && minmapType != null)
            {
                // The layout values are passed in this order: position, screen_size, screen_size2,
                // isSquare.
                MethodInfo tempMethodInfo = minmapType.GetMethod("RelectionSetPara");
                BindingFlags tempBindFlags = BindingFlags.Instance | BindingFlags.Public;
                object[] tempObjectArray = new object[] { position, screen_size, screen_size2,isSquare };
                tempMethodInfo.Invoke(MotionPlatformData.st_minmap, tempBindFlags, null, tempObjectArray, null);
            }

            // The camera object is shared through MotionPlatformData, so any later PiP step moves
            // and reconfigures the same camera.
            pip_obj = MotionPlatformData.PipCameraObj;
            if (ref_obj != "")
            {
                // The camera is parented to the reference only long enough to apply the local
                // pose, then detached, which leaves it at the resulting world pose.
                pip_obj.transform.parent = GameObject.Find(ref_obj).transform;
                pip_obj.transform.localPosition = camera_pos;
                pip_obj.transform.localEulerAngles = camera_elu;
                pip_obj.transform.parent = null;
            }
            else
            {
                pip_obj.transform.position = camera_pos;
                pip_obj.transform.eulerAngles = camera_elu;

            }

            // camera_size is read as the orthographic size for an orthographic camera and as the
            // field of view otherwise.
            if (pip_obj.GetComponent<Camera>().orthographic)
                pip_obj.GetComponent<Camera>().orthographicSize = camera_size;
            else
                pip_obj.GetComponent<Camera>().fieldOfView = camera_size;

            pip_obj.GetComponent<Camera>().enabled = true;

            if (focus_obj != "")
            {
                // After the ref_obj branch, the camera has no parent, so the saved parent is null
                // in that case.
                parent = pip_obj.transform.parent;
                pip_obj.transform.parent = GameObject.Find(focus_obj).transform;
            }
        }

        public void Pause(bool play_status)
        { }

        public void ChangeRate(float current_rate, float current_time)
        {
            EndTime = current_time + (EndTime - current_time) * SpeedRate / current_rate;
        }

        public void Move(float current_time, float speed_rate, float delta_time)
        { }

        public bool TimesUp(float current_time)
        {

            // Unlike PictureMotion, this has no special case for EndTime 0; the step ends on the
            // first check where current_time is greater than EndTime.
            if (current_time > EndTime)
                return true;
            return false;
        }

        public void PostProcess()
        {
            // Without isDisappear, the camera stays enabled and stays attached to the focus object
            // after the step ends.
            if (isDisappear)
            {
                pip_obj.GetComponent<Camera>().enabled = false;
                if (focus_obj != "")
                    pip_obj.transform.parent = parent;
            }
        }
    }

}
