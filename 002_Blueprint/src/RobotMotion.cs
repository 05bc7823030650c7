/*
 * Drives the six arm joints from their current local Euler angles to requested target angles over
 * a set time. StartMotion stores the targets and raises the static Switch flag. The next Update
 * snapshots the current pose, works out a per-second rate for each joint and launches the Move
 * coroutine. Move steps every joint in 0.01 s ticks, then snaps all of them to the exact targets.
 * The static isMotion flag stays true from StartMotion until Move ends or Stop is called, so other
 * code can poll it to wait for the arm.
 */
using System.Collections;
using Blueprint.framework;
using Motion.MotionPlatform;
using Motion.MotionPlatform.Tools;
using UnityEngine;

public class RobotMotion:MonoBehaviour
{
    public static bool Switch = false;                                  // 启动机器人运动
    private GameObject First;                                           // 1轴
    private GameObject Second;                                          // 2轴
    private GameObject Third;                                           // 3轴
    private GameObject Fourth;                                          // 4轴
    private GameObject Fifth;                                           // 5轴
    private GameObject Sixth;                                           // 6轴
    private Vector3[] _diffAngle = new Vector3[6];                      // 差值角度  
    private Vector3[] _vecSpeed = new Vector3[6];                       // 速度
    private Vector3[] _finalPos = new Vector3[6];                       // 最终位置
    public static bool isMotion ;                                        //   是否运动中

    /// <summary>
    /// Duration in seconds of one motion, replaced by each StartMotion call; it divides every
    /// joint's angle difference, so it must be above zero.
    /// </summary>
    private float Speed=2.5f;                                           //   机器人时间
    private int _times = 250;                                           //   循环次数
    public bool IsEditor =true;                                         //   只在编辑器中存在
    private Vector3[] _startPos = new Vector3[6];                       // 起始角度
    private Vector3[] _currentMotion = new Vector3[6];                  // 当前运动角度
    private Vector3[] _motionAxis = new Vector3[6];                     // 各轴的方向。

    private void Awake()
    {
        _startPos[0] = Vector3.zero;
        _startPos[1] = Vector3.zero;
        _startPos[2] = Vector3.zero;
        _startPos[3] = Vector3.zero;
        _startPos[4] = Vector3.zero;
        _startPos[5] = Vector3.zero;

        First = GameObject.Find("Arm_11");
        Second = GameObject.Find("Arm_21");
        Third = GameObject.Find("Arm_31");
        Fourth = GameObject.Find("Arm_41");
        Fifth = GameObject.Find("Arm_51");
        Sixth = GameObject.Find("Arm_61");
        // Each joint turns about one local axis: joint 1 about Y, joints 4 and 6 about X, the
        // others about Z. StartMotion multiplies a joint's angle onto its axis, so angle2 = 30
        // becomes (0, 0, 30) for the second joint.
        _motionAxis[0] = new Vector3(0f, 1f, 0f);
        _motionAxis[1] = new Vector3(0f, 0f, 1f);
        _motionAxis[2] = new Vector3(0f, 0f, 1f);
        _motionAxis[3] = new Vector3(1f, 0f, 0f);
        _motionAxis[4] = new Vector3(0f, 0f, 1f);
        _motionAxis[5] = new Vector3(1f, 0f, 0f);

        if (IsEditor)
        {
            gameObject.AddComponent<test>();
        }
    }


    // 机器人停止运转
    public void Stop()
    {
        // Ends any running Move at once and leaves the joints wherever the last tick put them;
        // unlike a finished Move, it does not snap them to the targets.
        isMotion = false;
        Switch = false;
        StopAllCoroutines();
    }

    public void StartMotion(float angle1, float angle2, float angle3, float angle4, float angle5, float angle6,
        float tmpSpeed)
    {
        Switch = true;
        isMotion = true;
        _currentMotion[0] = _motionAxis[0] * angle1;
        _currentMotion[1] = _motionAxis[1] * angle2;
        _currentMotion[2] = _motionAxis[2] * angle3;
        _currentMotion[3] = _motionAxis[3] * angle4;
        _currentMotion[4] = _motionAxis[4] * angle5;
        _currentMotion[5] = _motionAxis[5] * angle6;
        Speed = tmpSpeed;
    }

    void Update()
    {
        // 启动机器人拖动
        if (Switch)
        {
            // The start pose is read from the joints when the motion begins, so each motion goes
            // from wherever the arm currently is.
            _startPos[0] = First.transform.localEulerAngles;
            _startPos[1] = Second.transform.localEulerAngles;
            _startPos[2] = Third.transform.localEulerAngles;
            _startPos[3] = Fourth.transform.localEulerAngles;
            _startPos[4] = Fifth.transform.localEulerAngles;
            _startPos[5] = Sixth.transform.localEulerAngles;
            // The target is passed by ref, so GetAngleDiff may adjust it; _finalPos is copied
            // after these calls and so holds the target as they left it.
            _diffAngle[0] = Motion_Compute.GetAngleDiff(_startPos[0], ref _currentMotion[0]);
            _diffAngle[1] = Motion_Compute.GetAngleDiff(_startPos[1], ref _currentMotion[1]);
            _diffAngle[2] = Motion_Compute.GetAngleDiff(_startPos[2], ref _currentMotion[2]);
            _diffAngle[3] = Motion_Compute.GetAngleDiff(_startPos[3], ref _currentMotion[3]);
            _diffAngle[4] = Motion_Compute.GetAngleDiff(_startPos[4], ref _currentMotion[4]);
            _diffAngle[5] = Motion_Compute.GetAngleDiff(_startPos[5], ref _currentMotion[5]);
            // Rate in degrees per second per axis. For example, a 90 degree difference with Speed
            // 2.5 gives 36 deg/s, which is 0.36 degrees per 0.01 s tick in Move.
            _vecSpeed[0] = _diffAngle[0] /Speed;
            _vecSpeed[1] = _diffAngle[1] /Speed;
            _vecSpeed[2] = _diffAngle[2] /Speed;
            _vecSpeed[3] = _diffAngle[3] /Speed;
            _vecSpeed[4] = _diffAngle[4] /Speed;
            _vecSpeed[5] = _diffAngle[5] /Speed;
            _finalPos[0] = _currentMotion[0];
            _finalPos[1] = _currentMotion[1];
            _finalPos[2] = _currentMotion[2];
            _finalPos[3] = _currentMotion[3];
            _finalPos[4] = _currentMotion[4];
            _finalPos[5] = _currentMotion[5];
            _times = (int)(Speed / 0.01f);

            Switch = false;
            StopAllCoroutines();
            StartCoroutine(this.Move());
        }
    }

    private IEnumerator Move()
    {
        // Runs _times + 1 ticks. Each tick waits at least 0.01 s, and WaitForSeconds is checked
        // once per frame, so low frame rates stretch the motion past Speed seconds; the tick
        // count, not elapsed time, sets the distance covered.
        for (int tmpTimes = 0; tmpTimes <= _times; ++tmpTimes)
        {
            yield return new WaitForSeconds(0.01f);
            // If either automatic mode flag in Motion_Data is set, stepping stops early, but the
            // joints still jump to their final targets below.
            if (Motion_Data.IsAutoTime||Motion_Data.IsAutoAssemble)
            {
                break;
            }
            First.transform.localEulerAngles = _startPos[0] + _vecSpeed[0] * 0.01f;
            _startPos[0] = First.transform.localEulerAngles;

            Second.transform.localEulerAngles = _startPos[1] + _vecSpeed[1] * 0.01f;
            _startPos[1] = Second.transform.localEulerAngles;

            Third.transform.localEulerAngles = _startPos[2] + _vecSpeed[2] * 0.01f;
            _startPos[2] = Third.transform.localEulerAngles;

            Fourth.transform.localEulerAngles = _startPos[3] + _vecSpeed[3] * 0.01f;
            _startPos[3] += _vecSpeed[3] * 0.01f;

            Fifth.transform.localEulerAngles = _startPos[4] + _vecSpeed[4] * 0.01f;
            _startPos[4] = Fifth.transform.localEulerAngles;

            Sixth.transform.localEulerAngles = _startPos[5] + _vecSpeed[5] * 0.01f;
            _startPos[5] += _vecSpeed[5] * 0.01f;
        }
        // The final snap removes any rounding or overshoot left by the ticks so the joints end
        // exactly on the targets, and only then is isMotion cleared.
        First.transform.localEulerAngles = _finalPos[0];
        Second.transform.localEulerAngles = _finalPos[1];
        Third.transform.localEulerAngles = _finalPos[2];
        Fourth.transform.localEulerAngles = _finalPos[3];
        Fifth.transform.localEulerAngles = _finalPos[4];
        Sixth.transform.localEulerAngles = _finalPos[5];
        isMotion = false;
    }
}
