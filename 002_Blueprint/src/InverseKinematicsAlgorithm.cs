/*
 * Kinematics of Robot's six-joint arm, in degrees and in the frame of joint 1 (its axis through the
 * origin, at the height of joint 2). The structure is the one Robot.DefineRobot measures and hands
 * on: joint 1 turns about y; joint 2 sits a1 along x from it and turns about z; joint 3 sits a2
 * above joint 2 and turns about z; the wrist centre (joint 5) sits d4 along x and a3 along y from
 * joint 3; joints 4 and 6 turn about -x and joint 5 about z (Robot's joint_directs). The TOOL
 * frame is the wrist centre with the orientation after joint 6.
 * SolutionOfKinematics gives the wrist position and SolutionOfKinematics_posture its orientation;
 * AcceptInterPointPosture gives the joint angles, within the soft limits and nearest to the current
 * ones, that put the wrist at a position with an orientation (the current angles when none does).
 */
using System;
using UnityEngine;

public class InverseKinematicsAlgorithm
{
    /// <summary>
    /// Link lengths as Robot measures them: a1 from joint 1 to joint 2 along x, a2 from joint 2 to
    /// joint 3 along y, and the wrist offset d4 along x and a3 along y from joint 3.
    /// </summary>
    private double a1, a2, a3, d4;
    /// <summary>
    /// Read by Nearest in pairs: soft_limits[2*i] is joint i's upper limit and soft_limits[2*i+1]
    /// its lower one, so twelve entries are needed.
    /// </summary>
    private int[] soft_limits;

    public InverseKinematicsAlgorithm(float a1, float a2, float a3, float d4, int[] soft_limits)
    {
        this.a1 = a1;
        this.a2 = a2;
        this.a3 = a3;
        this.d4 = d4;
        this.soft_limits = soft_limits;
    }

    #region 正解
    public Vector3 SolutionOfKinematics(float[] angles)
    {
        return Position(Array.ConvertAll(angles, x => (double)x));
    }

    public Vector3 SolutionOfKinematics_DOUBLE(double[] angles)
    {
        return Position(angles);
    }

    public Quaternion SolutionOfKinematics_posture(float[] angles)
    {
        return Posture(Array.ConvertAll(angles, x => (double)x));
    }

    public Quaternion SolutionOfKinematics_posture_DOUBLE(double[] angles)
    {
        return Posture(angles);
    }

    /// <summary>
    /// Sums the three links, each rotated by the joints before it; with all angles zero the wrist
    /// is at (a1 + d4, a2 + a3, 0). Joints 4 to 6 only turn the wrist about its own centre, so they
    /// do not enter.
    /// </summary>
    private Vector3 Position(double[] q)
    {
        double[,] R1 = Ry(q[0]);
        // Joints 2 and 3 both turn about z, so the link after joint 3 is turned by their sum in
        // one rotation.
        double[,] R3 = Mul(R1, Rz(q[1] + q[2]));
        double[] p = Apply(R1, new double[] { a1, 0, 0 });
        p = Add(p, Apply(Mul(R1, Rz(q[1])), new double[] { 0, a2, 0 }));
        p = Add(p, Apply(R3, new double[] { d4, a3, 0 }));
        return new Vector3((float)p[0], (float)p[1], (float)p[2]);
    }

    private Quaternion Posture(double[] q)
    {
        // Same order as Position, followed by the three wrist turns; Vector3.left makes joints 4
        // and 6 turn about -x.
        return Quaternion.AngleAxis((float)q[0], Vector3.up) * Quaternion.AngleAxis((float)(q[1] + q[2]), Vector3.forward)
            * Quaternion.AngleAxis((float)q[3], Vector3.left) * Quaternion.AngleAxis((float)q[4], Vector3.forward)
            * Quaternion.AngleAxis((float)q[5], Vector3.left);
    }
    #endregion

    #region 逆解
    /// <summary>
    /// 给定腕部位置与姿态，求最接近当前角度且在软限位内的六个关节角
    /// </summary>
    public float[] AcceptInterPointPosture(Vector3 pos, Quaternion posture, float[] current)
    {
        // The posture's rotated axes are the columns of its rotation matrix M.
        Vector3 ex = posture * Vector3.right, ey = posture * Vector3.up, ez = posture * Vector3.forward;
        double[,] M = { { ex.x, ey.x, ez.x }, { ex.y, ey.y, ez.y }, { ex.z, ey.z, ez.z } };
        // r is the wrist's horizontal distance from joint 1's axis; L and beta are the length, and
        // the angle above x, of the fixed offset from joint 3 to the wrist.
        double r = Math.Sqrt(pos.x * pos.x + pos.z * pos.z);
        double L = Math.Sqrt(d4 * d4 + a3 * a3), beta = Math.Atan2(a3, d4);
        double[] best = null;
        double bestCost = double.MaxValue;
        // back 0 points the arm at the wrist; back 1 turns joint 1 a further half turn, so the
        // wrist lies behind and its horizontal distance becomes -r.
        for (int back = 0; back < 2; back++)
        {
            // Ry(q1) carries x to (cos q1, 0, -sin q1), hence atan2(-z, x).
            double q1 = Math.Atan2(-pos.z, pos.x) + back * Math.PI;
            // u and v place the wrist relative to joint 2 in the arm's plane.
            double u = (back == 0 ? r : -r) - a1, v = pos.y;
            // Law of cosines for the triangle of joint 2, joint 3 and the wrist; cd is the cosine
            // of the bend delta between link a2 and the offset L. Above 1 in size the wrist is out
            // of reach for this branch; the tiny tolerance admits rounding, which the clamp
            // removes so Acos stays defined.
            double cd = (u * u + v * v - a2 * a2 - L * L) / (2 * a2 * L);
            if (Math.Abs(cd) > 1 + 1e-9) continue;
            cd = Math.Max(-1, Math.Min(1, cd));
            for (int elbow = -1; elbow <= 1; elbow += 2)
            {
                // The two signs of elbow give the two bends of the elbow.
                double delta = elbow * Math.Acos(cd);
                // alpha is the direction of link a2 in the plane; a2 points along y at q2 = 0, so
                // q2 is alpha less a quarter turn. The offset then points at alpha + delta, and
                // its own angle beta is taken off to give q3.
                double alpha = Math.Atan2(v, u) - Math.Atan2(L * Math.Sin(delta), a2 + L * Math.Cos(delta));
                double q2 = alpha - Math.PI / 2;
                double q3 = alpha + delta - beta - q2;
                // W is the rotation still needed from the wrist, seen from the frame after joint
                // 3; it must equal Rx(a)·Rz(b)·Rx(c) with a = -q4, b = q5, c = -q6, whose [0,0]
                // entry is cos b.
                double[,] W = Mul(Transpose(Mul(Ry(q1 * Mathf.Rad2Deg), Rz((q2 + q3) * Mathf.Rad2Deg))), M);
                for (int flip = -1; flip <= 1; flip += 2)
                {
                    // flip gives the two wrist solutions, with b of either sign.
                    double b = flip * Math.Acos(Math.Max(-1, Math.Min(1, W[0, 0]))), sb = Math.Sin(b), a, c;
                    if (Math.Abs(sb) > 1e-6)
                    {
                        a = Math.Atan2(W[2, 0] / sb, W[1, 0] / sb);
                        c = Math.Atan2(W[0, 2] / sb, -W[0, 1] / sb);
                    }
                    else
                    {
                        // 奇异位置：关节4保持不动，由关节6补足
                        a = -current[3] * Mathf.Deg2Rad;
                        // With sin b near zero the axes of joints 4 and 6 line up and only their
                        // combined turn is fixed; at b = 0 the turns add and at 180 degrees they
                        // subtract, so c takes what remains after a.
                        c = W[0, 0] > 0 ? Math.Atan2(W[2, 1], W[1, 1]) - a : a - Math.Atan2(-W[2, 1], -W[1, 1]);
                    }
                    // The signs undo the -x axes of joints 4 and 6; the values are still radians
                    // here.
                    double[] q = { q1, q2, q3, -a, b, -c };
                    double cost = 0;
                    for (int i = 0; i < 6 && q != null; i++)
                    {
                        // Nearest converts each angle to degrees within the limits and nearest the
                        // current one; a NaN drops the whole candidate, otherwise the squared
                        // degree differences add up to its cost.
                        q[i] = Nearest(q[i] * Mathf.Rad2Deg, current[i], i);
                        if (double.IsNaN(q[i])) q = null;
                        else cost += (q[i] - current[i]) * (q[i] - current[i]);
                    }
                    // The cheapest of up to eight candidates (two bases, two elbows, two wrists)
                    // is kept.
                    if (q != null && cost < bestCost)
                    {
                        bestCost = cost;
                        best = q;
                    }
                }
            }
        }
        float[] result = new float[6];
        // When no candidate is both reachable and within the limits, the current angles are
        // returned unchanged.
        if (best == null)
        {
            Debug.LogError("目标位姿不可达：" + pos + " " + posture);
            Array.Copy(current, result, 6);
            return result;
        }
        for (int i = 0; i < 6; i++)
            result[i] = (float)best[i];
        return result;
    }

    /// <summary>
    /// from 坐标系的姿态下，to 坐标系（TOOL）保持当前位置时的六个关节角（腕部取零度附近的解）
    /// </summary>
    public float[] GetPosture(float[] current, string from, string to)
    {
        Quaternion posture;
        // "base" asks for the world orientation (identity) and "TOOL" for the current one; the
        // wrist position stays the current one either way.
        if (from == "base")
            posture = Quaternion.identity;
        else if (from == "TOOL")
            posture = SolutionOfKinematics_posture(current);
        else
        {
            Debug.LogError("没有该坐标系：" + from);
            // For an unknown frame the solve uses the current position, orientation and angles.
            return AcceptInterPointPosture(SolutionOfKinematics(current), SolutionOfKinematics_posture(current), current);
        }
        // Any other target frame is only logged; the solve still moves TOOL.
        if (to != "TOOL")
            Debug.LogError("只能移动TOOL坐标系：" + to);
        // 腕部三轴取最接近零度的解
        float[] reference = { current[0], current[1], current[2], 0, 0, 0 };
        // Zeros as the reference for joints 4 to 6 make the cost favour the wrist solution near
        // zero degrees.
        return AcceptInterPointPosture(SolutionOfKinematics(current), posture, reference);
    }

    // 与当前角度相差最小、且在软限位内的等价角度；没有则为 NaN
    private double Nearest(double angle, double current, int joint)
    {
        // Shifts angle by whole turns to within half a turn of current, e.g. 350 against current
        // -5 becomes -10; trying one turn either side then keeps the value nearest current inside
        // the limits, with 1e-6 slack. With limits ±180, -10 is kept.
        angle += 360 * Math.Round((current - angle) / 360);
        double best = double.NaN;
        for (int k = -1; k <= 1; k++)
        {
            double x = angle + 360 * k;
            if (x <= soft_limits[joint * 2] + 1e-6 && x >= soft_limits[joint * 2 + 1] - 1e-6
                && (double.IsNaN(best) || Math.Abs(x - current) < Math.Abs(best - current)))
                best = x;
        }
        return best;
    }
    #endregion

    #region 矩阵
    /// <summary>
    /// Rotation about y by deg degrees, turned into radians first; Rz does the same about z.
    /// </summary>
    private static double[,] Ry(double deg)
    {
        double c = Math.Cos(deg * Mathf.Deg2Rad), s = Math.Sin(deg * Mathf.Deg2Rad);
        return new double[,] { { c, 0, s }, { 0, 1, 0 }, { -s, 0, c } };
    }

    private static double[,] Rz(double deg)
    {
        double c = Math.Cos(deg * Mathf.Deg2Rad), s = Math.Sin(deg * Mathf.Deg2Rad);
        return new double[,] { { c, -s, 0 }, { s, c, 0 }, { 0, 0, 1 } };
    }

    /// <summary>
    /// 3×3 product; C starts zeroed, so the sums can build up in it.
    /// </summary>
    private static double[,] Mul(double[,] A, double[,] B)
    {
        double[,] C = new double[3, 3];
        for (int i = 0; i < 3; i++)
            for (int j = 0; j < 3; j++)
                for (int k = 0; k < 3; k++)
                    C[i, j] += A[i, k] * B[k, j];
        return C;
    }

    /// <summary>
    /// For a rotation the transpose is its inverse, used to take out the first three joints.
    /// </summary>
    private static double[,] Transpose(double[,] A)
    {
        double[,] T = new double[3, 3];
        for (int i = 0; i < 3; i++)
            for (int j = 0; j < 3; j++)
                T[i, j] = A[j, i];
        return T;
    }

    /// <summary>
    /// Matrix times column vector.
    /// </summary>
    private static double[] Apply(double[,] A, double[] v)
    {
        return new double[] { A[0, 0] * v[0] + A[0, 1] * v[1] + A[0, 2] * v[2], A[1, 0] * v[0] + A[1, 1] * v[1] + A[1, 2] * v[2], A[2, 0] * v[0] + A[2, 1] * v[1] + A[2, 2] * v[2] };
    }

    private static double[] Add(double[] a, double[] b)
    {
        return new double[] { a[0] + b[0], a[1] + b[1], a[2] + b[2] };
    }
    #endregion
}
