/*
 * Exports all meshes under a transform into one STL file, in either binary or text form. Export
 * walks the hierarchy depth first with MeshRecusion, which fills two lists in step: the meshes and
 * their objects' world positions. WriterFile then writes each triangle with a normal averaged from
 * its three vertex normals. Vertices of every mesh after the first are shifted by that object's
 * position relative to the first mesh's object. Every failure returns false: a null transform, a
 * tree without meshes, or any exception while writing, which is logged.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Blueprint.framework.impl
{
    /// <summary>
    /// 导出STL文件的类
    /// </summary>
    public class EJ_STLExporter
    {
        /// <summary>
        /// 导出绑定对象的Mesh数据
        /// </summary>
        /// <param name="path">导出文件的路径</param>
        /// <param name="trans">Mesh数据对象</param>
        /// <param name="is_binary">是否导出为二进制</param>
        /// <returns></returns>
        public bool Export(string path, Transform trans, bool is_binary)
        {
            // A null transform or a tree without any MeshFilter returns false before the file is
            // touched, so an existing file at path survives both cases.
            if (trans == null)
            {
                return false;
            }
            // The two lists grow together, so mesh_list[i] came from the object whose world
            // position is trans_pos[i]; WriterFile relies on that pairing for its offsets.
            List<Mesh> mesh_list = new List<Mesh>();
            List<Vector3> trans_pos = new List<Vector3>();
            MeshRecusion(trans, mesh_list, trans_pos);
            if (mesh_list.Count == 0)
            {
                Debug.LogWarning("物体：" + trans.name + "，该物体及其子物体没有Mesh组件！");
                return false;
            }
            return WriterFile(path, mesh_list, is_binary, trans.name, trans_pos);
        }

        /// <summary>
        /// 递归查找当前对象的所有Mesh组件
        /// </summary>
        /// <param name="parent_trans">Mesh数据对象</param>
        /// <param name="meshes">返回Mesh集合</param>
        /// <param name="trans_pos">返回位置集合</param>
        private void MeshRecusion(Transform parent_trans, List<Mesh> meshes, List<Vector3> trans_pos)
        {
            // A parent is visited before its children, so when the root itself has a MeshFilter
            // its mesh takes index 0 and its position becomes the reference for all other meshes.
            if (parent_trans.GetComponent<MeshFilter>() != null)
            {
                meshes.Add(parent_trans.GetComponent<MeshFilter>().mesh);
                trans_pos.Add(parent_trans.position);
            }
            if (parent_trans.childCount > 0)
            {
                foreach (Transform child in parent_trans)
                {
                    MeshRecusion(child, meshes, trans_pos);
                }
            }
        }

        /// <summary>
        /// 写入文件
        /// </summary>
        /// <param name="path">写入路径</param>
        /// <param name="meshes">Mesh组列表</param>
        /// <param name="is_binary">是否导出二进制</param>
        /// <param name="name">文件名称</param>
        /// <param name="trans_pos">位置集合</param>
        /// <returns></returns>
        private bool WriterFile(string path, List<Mesh> meshes, bool is_binary, string name, List<Vector3> trans_pos)
        {
            try
            {
                // The old file is removed first; if that throws (for example when the file is
                // locked), the catch below logs it and returns false.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                //写入二进制文件
                if (is_binary)
                {
                    using (BinaryWriter writer = new BinaryWriter(File.Open(path, FileMode.Create), new System.Text.ASCIIEncoding()))
                    {
                        // The binary layout is an 80-byte header, a 32-bit face count, then 50
                        // bytes per face: 12 floats for the normal and three corners plus a 16-bit
                        // attribute word. Only three header bytes are set and the rest stay zero.
                        byte[] stl_head = new byte[80];
                        stl_head[16] = 0xAB;
                        stl_head[49] = 0xCD;
                        stl_head[64] = 0xEF;
                        writer.Write(stl_head);
                        // Each face uses three indices, so the count is the total index count
                        // divided by three; meshes with 36 and 6 indices give 14 faces, which
                        // matches the records the loops below write.
                        uint face_number = (uint)(meshes.Sum(x => x.triangles.Length) / 3);
                        writer.Write(face_number);
                        Vector3 a = Vector3.zero;
                        Vector3 b = Vector3.zero;
                        Vector3 c = Vector3.zero;
                        //依次铺写所有点的数据
                        for (int i = 0; i < meshes.Count; i++)
                        {
                            Vector3[] current_points = meshes[i].vertices;
                            // Normals are read with the vertex indices, so a mesh whose normals
                            // array is shorter than its vertices throws here and the export ends
                            // in the catch with false.
                            Vector3[] normals = meshes[i].normals;
                            int[] triangle_id = meshes[i].triangles;
                            // The index list is walked three entries at a time, and each step
                            // produces exactly one face record.
                            for (int j = 0, count = triangle_id.Length; j < count; j += 3)
                            {
                                int c_a = triangle_id[j];
                                int c_b = triangle_id[j + 1];
                                int c_c = triangle_id[j + 2];
                                //三角面片点的法线
                                Vector3 normal = AvgNormal(normals[c_a], normals[c_b], normals[c_c]);
                                a = current_points[c_a];
                                b = current_points[c_b];
                                c = current_points[c_c];
                                //非第一个Mesh时候，坐标偏移
                                if (i != 0)
                                {
                                    a = current_points[c_a] + trans_pos[i] - trans_pos[0];
                                    b = current_points[c_b] + trans_pos[i] - trans_pos[0];
                                    c = current_points[c_c] + trans_pos[i] - trans_pos[0];
                                }
                                writer.Write(normal.x);
                                writer.Write(normal.y);
                                writer.Write(normal.z);
                                writer.Write(a.x);
                                writer.Write(a.y);
                                writer.Write(a.z);
                                writer.Write(b.x);
                                writer.Write(b.y);
                                writer.Write(b.z);
                                writer.Write(c.x);
                                writer.Write(c.y);
                                writer.Write(c.z);
                                //非第一个Mesh第一个物体时候，开始头片偏移
                                if (i != 0 && j == 0)
                                {
                                    writer.Write((ushort)7);
                                }
                                else
                                    writer.Write((ushort)0);
                            }
                        }
                    }
                    // The binary branch returns here, so the text branch below runs only when
                    // is_binary is false.
                    return true;
                }
                //写入ACSII明码文件
                StringBuilder sb = new StringBuilder();
                // The text form is built completely in memory and written in one call at the end;
                // each face adds seven lines.
                sb.AppendLine(string.Format("solid {0}", name + "_ABCDEF"));
                Vector3 a1 = Vector3.zero;
                Vector3 b1 = Vector3.zero;
                Vector3 c1 = Vector3.zero;
                for (int i = 0; i < meshes.Count; i++)
                {
                    Vector3[] current_points = meshes[i].vertices;
                    Vector3[] normals = meshes[i].normals;
                    int[] triangle_id = meshes[i].triangles;
                    for (int j = 0, count = triangle_id.Length; j < count; j += 3)
                    {
                        int c_a = triangle_id[j];
                        int c_b = triangle_id[j + 1];
                        int c_c = triangle_id[j + 2];
                        Vector3 normal = AvgNormal(normals[c_a], normals[c_b], normals[c_c]);
                        a1 = current_points[c_a];
                        b1 = current_points[c_b];
                        c1 = current_points[c_c];
                        // Same offset rule as the binary branch, relative to the first mesh's
                        // object.
                        if (i != 0)
                        {
                            a1 = current_points[c_a] + trans_pos[i] - trans_pos[0];
                            b1 = current_points[c_b] + trans_pos[i] - trans_pos[0];
                            c1 = current_points[c_c] + trans_pos[i] - trans_pos[0];
                        }
                        sb.AppendLine(string.Format("facet normal {0} {1} {2}", normal.x, normal.y, normal.z));
                        sb.AppendLine("outer loop");
                        sb.AppendLine(string.Format("\t vertex {0} {1} {2}", a1.x, a1.y, a1.z));
                        sb.AppendLine(string.Format("\t vertex {0} {1} {2}", b1.x, b1.y, b1.z));
                        sb.AppendLine(string.Format("\t vertex {0} {1} {2}", c1.x, c1.y, c1.z));
                        sb.AppendLine("endloop");
                        sb.AppendLine("endfacet");
                    }
                }
                sb.AppendLine(string.Format("endsolid {0}", name));
                File.WriteAllText(path, sb.ToString());
            }
            catch (System.Exception e)
            {
                // Any exception from deleting, opening or writing ends here; after a failure in
                // the middle of a binary write, the partly written file stays on disk.
                Debug.LogError("导出STL文件出错，错误信息：" + e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unity坐标系左手向量转换为右手向量
        /// </summary>
        /// <param name="v">点集合</param>
        /// <returns></returns>
        private Vector3[] Left2RightCoordinate(Vector3[] v)
        {
            //按Z轴进行镜像
            Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, -1));
            // The result goes into a new array and the input is left unchanged; (1,2,3) becomes
            // (1,2,-3).
            Vector3[] out_v = new Vector3[v.Length];
            for (int i = 0; i < v.Length; i++)
            {
                out_v[i] = matrix.MultiplyPoint3x4(v[i]);
            }
            return out_v;
        }

        /// <summary>
        /// Unity坐标系左手点转换为右手点
        /// </summary>
        /// <param name="v">点</param>
        /// <returns></returns>
        private Vector3 Left2RightCoordinate(Vector3 v)
        {
            // Single-point form of the same Z mirror: (4,0,5) gives (4,0,-5).
            Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, -1));
            return matrix.MultiplyPoint3x4(v);
        }

        /// <summary>
        /// 计算顶点法向量
        /// </summary>
        /// <param name="a">顶点1</param>
        /// <param name="b">顶点2</param>
        /// <param name="c">顶点3</param>
        /// <returns></returns>
        private Vector3 AvgNormal(Vector3 a, Vector3 b, Vector3 c)
        {
            // Component-wise mean of the three normals, returned without rescaling; (0,1,0),
            // (0,1,0) and (1,0,0) give (1/3, 2/3, 0).
            return new Vector3((a.x + b.x + c.x) / 3, (a.y + b.y + c.y) / 3, (a.z + b.z + c.z) / 3);
        }

    }
}
