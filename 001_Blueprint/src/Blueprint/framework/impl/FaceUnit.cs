/*
 * Holds one STL facet: a normal, three corner points, a face number and a 16-bit attribute word,
 * the same fields as a binary STL face record, plus a readable one-line form.
 */
using UnityEngine;


namespace Blueprint.framework.impl
{
    /// <summary>
    /// 面片单元三角面信息
    /// </summary>
    public struct FaceUnit
    {
        /// <summary>
        /// 面片的法向量
        /// </summary>
        public Vector3 Normal;
        /// <summary>
        /// 顶点a坐标
        /// </summary>
        public Vector3 a;
        /// <summary>
        /// 顶点b坐标
        /// </summary>
        public Vector3 b;
        /// <summary>
        /// 顶点c坐标
        /// </summary>
        public Vector3 c;
        /// <summary>
        /// 面片的编号
        /// </summary>
        public uint FaceIndex;
        /// <summary>
        /// 面片的属性构成：（1）r、g、b 以及 p方式（rgb指像素数据是其真实颜色，p指像素数据是颜色查找表的指针）
        /// （2）分辨率（red_mas保存红色分辨率被限制的位数，green_mask保存绿色分辨率被限制的位数。光所有模型颜色的总位数不得超过15位。）
        /// （3）保留值必须为0
        /// </summary>
        public ushort Attribute;
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="face_index">面片编号</param>
        public FaceUnit(uint face_index)
        {
            // A struct constructor must assign every field, so all are set here: the normal
            // defaults to up, the corners to the origin and the attribute to 0.
            FaceIndex = face_index;
            Normal = Vector3.up;
            a = Vector3.zero;
            b = Vector3.zero;
            c = Vector3.zero;
            Attribute = 0;
        }

        public override string ToString()
        {
            // Prints the index and each vector with three decimals, for example "3: (0.000, 1.000,
            // 0.000), (0.000, 0.000, 0.000), ..." for a fresh face.
            return $"{FaceIndex}: {Normal:F3}, {a:F3}, {b:F3}, {c:F3}";
        }
    }
}
