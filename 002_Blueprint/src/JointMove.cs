/*
 * One joint of the robot arm (Robot.DefineRobot makes six): the named scene object turns about its
 * local axis from the rotation it had when found; Angle is the joint's angle in degrees. Angles past
 * the soft limits (SoftLimit positive, _SoftLimit negative) are held at the limit and raise
 * Robot.SystemWrong.
 */
using UnityEngine;

public class JointMove
{
    private Transform joint;
    private Vector3 direct;
    private Quaternion oriRotation;
    private float angle;

    public float SoftLimit = 360;
    public float _SoftLimit = -360;

    public JointMove(string name, Vector3 direct)
    {
        GameObject obj = GameObject.Find(name);
        if (obj == null)
        {
            Debug.LogError("机器人关节不存在：" + name);
            return;
        }
        joint = obj.transform;
        this.direct = direct;
        oriRotation = joint.localRotation;
    }

    /// <summary>
    /// 当前关节角度（度）
    /// </summary>
    public float Angle
    {
        get { return angle; }
    }

    /// <summary>
    /// 关节直接转到目标角度
    /// </summary>
    public void RotateFixedAngle_FixedTime(float target)
    {
        if (target > SoftLimit || target < _SoftLimit)
        {
            Robot.SystemWrong = true;
            Debug.LogError("关节超出软限位：" + target);
            target = Mathf.Clamp(target, _SoftLimit, SoftLimit);
        }
        angle = target;
        if (joint != null)
            joint.localRotation = oriRotation * Quaternion.AngleAxis(angle, direct);
    }

    /// <summary>
    /// 三次多项式插值：time 秒内从 start 转到 end，起止速度 v_start、v_end，t 为已用时间
    /// </summary>
    public void JointInterpolation_3(float start, float end, float time, float t, float v_start, float v_end)
    {
        t = Mathf.Clamp(t, 0, time);
        float a2 = (3 * (end - start) - (2 * v_start + v_end) * time) / (time * time);
        float a3 = (-2 * (end - start) + (v_start + v_end) * time) / (time * time * time);
        RotateFixedAngle_FixedTime(start + v_start * t + a2 * t * t + a3 * t * t * t);
    }
}
