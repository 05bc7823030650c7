/*
 * Writes an object tree as line-based text for quick preview. Export empties the shared
 * StringBuilder, lets TransformRecusion append one block per object in depth-first order, and
 * writes the file when anything was appended. Each block has a marker line, then a comma-separated
 * line with name, MeshFilter flag, parent name, world position and Euler angles. Objects with a
 * mesh then add, per triangle, one averaged normal line and three vertex lines. With the binary
 * flag set, no mesh data is written; a warning is logged per triangle instead.
 */
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Blueprint.framework.impl
{
    /// <summary>
    /// 导出auw格式，用于快速预览
    /// </summary>
    public class EJ_BlankExporter
    {
        /// <summary>
        /// 字符串构建
        /// </summary>
        private StringBuilder _sb = new StringBuilder();

        /// <summary>
        /// 构造
        /// </summary>
        public EJ_BlankExporter()
        {
        }

        /// <summary>
        /// 导出到auw
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="trans">对象</param>
        /// <param name="is_binary">是否二进制</param>
        public bool Export(string path, Transform trans, bool is_binary)
        {
            // A null root is refused before the existing file is touched.
            if (trans == null)
            {
                Debug.LogError("模型不能为空！");
                return false;
            }
            //删除文件
            if (File.Exists(path)) 
            {
                File.Delete(path);
            }
            // The builder is kept between calls, so it is emptied first; otherwise a second export
            // would also contain the first export's text.
            _sb.Remove(0, _sb.Length);
            TransformRecusion(trans,is_binary);
            if (_sb.Length > 0)
            {
                File.WriteAllText(path, _sb.ToString());
                return true;
            }
            return false;
        }

        /// <summary>
        /// 递归对象
        /// </summary>
        /// <param name="trans">对象</param>
        /// <param name="is_binary">是否二进制</param>
        private void TransformRecusion(Transform trans,bool is_binary)
        {
            //-header
            _sb.AppendLine("__Transform__");
            // The literal "null" stands for "no parent", and the importer compares against exactly
            // this text.
            string parent_name = "null";
            bool is_mesh_container = true;
            if (trans.parent != null)
            {
                parent_name = trans.parent.name;
            }
            if (trans.GetComponent<MeshFilter>() == null)
            {
                is_mesh_container = false;
            }
            //- t(gameobject name), is_mesh_container(Mesh组件存在），parent name(父物体的名字，无则null), position i(x,y,z), rotation(x,y,z)
            _sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "t,{0},{1},{2},{3},{4},{5},{6},{7},{8}",
                 trans.name, is_mesh_container, parent_name, trans.position.x,
                trans.position.y, trans.position.z, trans.eulerAngles.x,
                trans.eulerAngles.y, trans.eulerAngles.z));
            // Fields are separated by commas and the parent is given only by name. A name
            // therefore must not contain a comma and should be unique in the tree for the links to
            // be rebuilt.
            if (is_mesh_container)
            {
                Mesh mesh = trans.GetComponent<MeshFilter>().mesh;
                Vector3[] vertices = mesh.vertices;
                Vector3[] normals = mesh.normals;
                int[] triangle_id = mesh.triangles;
                // Each triangle gives four lines, its averaged normal and then its three corners
                // in local coordinates, so a shared vertex is repeated once per triangle; a cube
                // mesh with 36 indices gives 48 lines.
                for (int j = 0, count = triangle_id.Length; j < count; j += 3)
                {
                    int c_a = triangle_id[j];
                    int c_b = triangle_id[j + 1];
                    int c_c = triangle_id[j + 2];
                    Vector3 normal = AvgNormal(normals[c_a], normals[c_b], normals[c_c]);
                    if (!is_binary)
                    {
                        // - n(nomals) x,y,z
                        _sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "n,{0},{1},{2}", normal.x, normal.y, normal.z));
                        // - v(vertices) a,b,c
                        _sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "v,{0},{1},{2}", vertices[c_a].x, vertices[c_a].y, vertices[c_a].z));
                        _sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "v,{0},{1},{2}", vertices[c_b].x, vertices[c_b].y, vertices[c_b].z));
                        _sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "v,{0},{1},{2}", vertices[c_c].x, vertices[c_c].y, vertices[c_c].z));
                    }
                    else
                    {
                        Debug.LogWarning("To be established...");
                    }
                }
            }
            // Children are written after their parent, so a parent's block always comes before its
            // children's; the importer needs this to find an already created parent by name.
            if (trans.childCount > 0)
            {
                foreach (Transform child in trans)
                {
                    TransformRecusion(child, is_binary);
                }
            }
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
            // Mean of the three vertex normals per component, without rescaling to unit length.
            return new Vector3((a.x + b.x + c.x) / 3, (a.y + b.y + c.y) / 3, (a.z + b.z + c.z) / 3);
        }

    }
}
