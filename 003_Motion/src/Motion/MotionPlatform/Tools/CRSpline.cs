/*
 * Catmull-Rom path through a list of control points, used by the visual path motions. The caller
 * fills controlPoints (world positions), rotationList (Euler angles, already unwrapped) and
 * cameraViewList (camera view size) with one entry per control point, then calls
 * PathControlPointGenerator to build pts (the control points with one extra point at each end),
 * TimeGet for the duration at a given speed, and TimeRateGenerator for the rate at which each
 * control point is passed. Interp, EulerAngleLerp and ViewLerp then sample the path at a rate
 * from 0 (start) to 1 (end).
 */
using System.Collections.Generic;
using UnityEngine;

namespace Motion.MotionPlatform.Tools
{
    public class CRSpline
    {
        public List<Vector3> controlPoints = new List<Vector3>();
        public List<Vector3> rotationList = new List<Vector3>();
        public List<float> cameraViewList = new List<float>();
        public Vector3[] pts = new Vector3[0];

        // 每个控制点在路径上对应的时间比例（0到1）
        private List<float> timeRateList = new List<float>();
        // 计算路径长度时每段的采样数
        private const int SAMPLES_PER_SECTION = 20;

        /// <summary>
        /// 生成曲线计算用的点：首尾各延长一个点，使曲线通过第一个和最后一个控制点
        /// </summary>
        public Vector3[] PathControlPointGenerator(Vector3[] path)
        {
            if (path.Length == 0) return new Vector3[0];
            Vector3[] result = new Vector3[path.Length + 2];
            System.Array.Copy(path, 0, result, 1, path.Length);
            if (path.Length == 1)
            {
                result[0] = path[0];
                result[2] = path[0];
                return result;
            }
            result[0] = path[0] + (path[0] - path[1]);
            result[result.Length - 1] = path[path.Length - 1] + (path[path.Length - 1] - path[path.Length - 2]);
            return result;
        }

        /// <summary>
        /// 按速度求走完路径的时间：路径长度除以速度
        /// </summary>
        public float TimeGet(Vector3[] path_pts, float speed)
        {
            Vector3[] saved = pts;
            pts = path_pts;
            float length = 0;
            int count = Mathf.Max(1, (path_pts.Length - 3) * SAMPLES_PER_SECTION);
            Vector3 prev = Interp(0);
            for (int i = 1; i <= count; i++)
            {
                Vector3 cur = Interp((float)i / count);
                length += Vector3.Distance(prev, cur);
                prev = cur;
            }
            pts = saved;
            return length / speed;
        }

        /// <summary>
        /// 生成每个控制点的时间比例；Interp按段均分，第i个点在i/(count-1)处经过
        /// </summary>
        public void TimeRateGenerator(int count)
        {
            timeRateList.Clear();
            for (int i = 0; i < count; i++)
            {
                timeRateList.Add(count > 1 ? (float)i / (count - 1) : 1f);
            }
        }

        /// <summary>
        /// 路径上比例t处的位置
        /// </summary>
        public Vector3 Interp(float t)
        {
            if (pts.Length < 4)
            {
                return pts.Length == 3 ? pts[1] : Vector3.zero;
            }
            t = Mathf.Clamp01(t);
            int numSections = pts.Length - 3;
            int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
            float u = t * numSections - currPt;
            Vector3 a = pts[currPt];
            Vector3 b = pts[currPt + 1];
            Vector3 c = pts[currPt + 2];
            Vector3 d = pts[currPt + 3];
            return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
                + (2f * a - 5f * b + 4f * c - d) * (u * u)
                + (-a + c) * u
                + 2f * b);
        }

        /// <summary>
        /// 路径上比例t处的角度：在相邻两个控制点的角度间线性插值。
        /// current_index保存上次所在的段，rate返回该段内的比例，供连续调用使用
        /// </summary>
        public Vector3 EulerAngleLerp(float t, ref int current_index, ref float rate)
        {
            if (rotationList.Count == 0) return Vector3.zero;
            if (!FindSection(t, ref current_index, ref rate))
            {
                return rotationList[current_index];
            }
            return Vector3.LerpUnclamped(rotationList[current_index], rotationList[current_index + 1], rate);
        }

        /// <summary>
        /// 路径上比例t处的相机视野大小
        /// </summary>
        public float ViewLerp(float t)
        {
            if (cameraViewList.Count == 0) return 0;
            int index = 0;
            float rate = 0;
            if (!FindSection(t, ref index, ref rate) || index + 1 >= cameraViewList.Count)
            {
                return cameraViewList[Mathf.Min(index, cameraViewList.Count - 1)];
            }
            return Mathf.LerpUnclamped(cameraViewList[index], cameraViewList[index + 1], rate);
        }

        // 找到t所在的段：index为段起点，rate为段内比例；只有一个点时返回false
        private bool FindSection(float t, ref int index, ref float rate)
        {
            if (timeRateList.Count != rotationList.Count)
            {
                TimeRateGenerator(rotationList.Count);
            }
            t = Mathf.Clamp01(t);
            if (timeRateList.Count < 2)
            {
                index = 0;
                rate = 0;
                return false;
            }
            if (index < 0 || index > timeRateList.Count - 2 || t < timeRateList[index])
            {
                index = 0;
            }
            while (index < timeRateList.Count - 2 && t > timeRateList[index + 1])
            {
                index++;
            }
            float span = timeRateList[index + 1] - timeRateList[index];
            rate = span > 0 ? (t - timeRateList[index]) / span : 1f;
            return true;
        }
    }
}
