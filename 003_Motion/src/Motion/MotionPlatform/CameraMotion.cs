/*
 * The camera the motion platform currently looks through. The camera state class points it at
 * whichever camera a restore turns on, so the platform's camera steps know which one is active.
 */
using UnityEngine;

namespace Motion.MotionPlatform
{
    public class CameraMotion
    {
        /// <summary>
        /// 当前使用的相机
        /// </summary>
        public static Camera CurrentCamera = null;
    }
}
