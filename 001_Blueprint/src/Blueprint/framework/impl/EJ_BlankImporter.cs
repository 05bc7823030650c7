/*
 * Rebuilds an object tree from the text that the blank exporter writes. Import checks whether the
 * first line is the block marker and, if so, reads the file again with ImportAscii; any other
 * first line logs a warning and returns null. ImportAscii creates one GameObject per header line
 * and parents it through a name dictionary that fills as objects are finished. Normal and vertex
 * lines collect in lists that become a mesh when the next header or the end of file arrives. The
 * first object created is returned as the root.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;


namespace Blueprint.framework.impl
{
    /// <summary>
    /// 解析auw文件，支持快速预览
    /// </summary>
    public class EJ_BlankImporter
    {
        /// <summary>
        /// 物体集合字典，按名称
        /// </summary>
        private Dictionary<string, Transform> _blankTransSet = new Dictionary<string, Transform>();

        /// <summary>
        /// 构造
        /// </summary>
        public EJ_BlankImporter()
        {
        }

        /// <summary>
        /// 读取auw文件
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns></returns>
        public GameObject Import(string path)
        {
            // A missing file returns null before the dictionary is cleared, so the dictionary
            // keeps the previous import's entries.
            if (!File.Exists(path))
            {
                return null;
            }
            //读取文件
            _blankTransSet.Clear();
            // Only the first line is read here to choose the format; both streams are closed
            // before ImportAscii opens the file again.
            using (FileStream file_stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader stream_reader = new StreamReader(file_stream))
                {
                    string str = stream_reader.ReadLine();
                    //以__Transform__开头，则是明码文本文件，否则是二进制文件
                    if (str != null && str.StartsWith("__Transform__", System.StringComparison.CurrentCultureIgnoreCase))
                    {
                        stream_reader.Close();
                        file_stream.Close();
                        return ImportAscii(path);
                    }
                    else
                    {
                        stream_reader.Close();
                        file_stream.Close();
                        Debug.LogWarning("Binary is to be established...");
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 读取auw明文文件
        /// </summary>
        /// <param name="path">文件路径</param>
        private GameObject ImportAscii(string path)
        {
            GameObject root = null;
            using (StreamReader stream_reader = new StreamReader(path))
            {
                string line = stream_reader.ReadLine();
                List<Vector3> vertices = new List<Vector3>();
                List<Vector3> normals = new List<Vector3>();
                List<int> tris = new List<int>();
                bool is_mesh_containr = false;
                GameObject obj = null;

                // tri_point_idx counts the current mesh's vertices; every vertex line gets its own
                // index, so the triangles are 0,1,2 then 3,4,5 and so on, with no shared vertices.
                int tri_point_idx = -1;
                while (line != null)
                {
                    // The kind of a line is chosen by its first letter, ignoring case;
                    // "__Transform__" marker lines start with an underscore, match none of the
                    // branches and are skipped.
                    if (line.StartsWith("t", System.StringComparison.CurrentCultureIgnoreCase))
                    {
                        // A new header closes the previous object: it is registered under its name
                        // unless that name is already taken, and if it was flagged as a mesh
                        // holder its collected lists become a Mesh.
                        if (obj != null)
                        {
                            if (!_blankTransSet.ContainsKey(obj.name))
                            {
                                _blankTransSet.Add(obj.name, obj.transform);
                            }
                            if (is_mesh_containr)
                            {
                                // Vertices are assigned before triangles because Unity checks
                                // triangle indices against the current vertex count.
                                Mesh current_mesh = new Mesh();
                                current_mesh.indexFormat = UnityEngine.Rendering.IndexFormat.UInt32;
                                current_mesh.vertices = vertices.ToArray();
                                current_mesh.normals = normals.ToArray();
                                current_mesh.triangles = tris.ToArray();
                                obj.AddComponent<MeshFilter>();
                                obj.AddComponent<MeshRenderer>();
                                obj.GetComponent<MeshFilter>().mesh = current_mesh;
                                // The lists and the counter start over for the next object;
                                // objects without a mesh add nothing to them, so they stay empty
                                // until the next mesh.
                                vertices.Clear();
                                normals.Clear();
                                tris.Clear();
                                tri_point_idx = -1;
                                obj = null;
                            }
                        }

                        // Header fields are 0 marker, 1 name, 2 mesh flag, 3 parent name, 4 to 6
                        // world position and 7 to 9 Euler angles; for example
                        // "t,Cube,True,Root,0,1,0,0,90,0" makes Cube under Root at (0,1,0), turned
                        // 90 degrees around Y.
                        string[] splits = line.Split(',');
                        obj = new GameObject(splits[1]);
                        is_mesh_containr = bool.Parse(splits[2].Trim());

                        Transform parent_trans = null;
                        // The parent is searched only among objects already registered, that is
                        // earlier blocks; when none matches, the object stays at the scene root.
                        if (splits[3]!="null"&&_blankTransSet.ContainsKey(splits[3]))
                        {
                            parent_trans = _blankTransSet[splits[3]];
                        }
                        
                        // The parent is set first, and position and rotation are then set as world
                        // values, so the object lands where it was exported whatever its parent's
                        // transform is.
                        obj.transform.parent = parent_trans;
                        obj.transform.position = new Vector3(float.Parse(splits[4], CultureInfo.InvariantCulture),
                            float.Parse(splits[5], CultureInfo.InvariantCulture),
                            float.Parse(splits[6], CultureInfo.InvariantCulture));
                        obj.transform.eulerAngles = new Vector3(float.Parse(splits[7], CultureInfo.InvariantCulture),
                            float.Parse(splits[8], CultureInfo.InvariantCulture),
                            float.Parse(splits[9], CultureInfo.InvariantCulture));

                        //指定根挂节点
                        if (root == null)
                        {
                            // The first object becomes the root. If its recorded parent is found
                            // in the scene through GameObjectTools, the root is attached there,
                            // and Unity keeps its world position; otherwise it stays at the scene
                            // root.
                            root = obj;
                            if (splits[3]!="null")
                            {
                                GameObject parent_node = GameObjectTools.FindGameObject(splits[3]);
                                if (parent_node!=null)
                                {
                                    root.transform.parent = parent_node.transform;
                                }
                            }
                        }
                    }
                    else if (line.StartsWith("n", System.StringComparison.CurrentCultureIgnoreCase))
                    {
                        // The file has one normal per triangle; it is added three times so each of
                        // the triangle's three vertices gets a copy, which keeps the normal and
                        // vertex lists the same length, as the Mesh setters need.
                        string[] ns = line.Split(',');
                        Vector3 current_n = new Vector3(float.Parse(ns[1], CultureInfo.InvariantCulture), float.Parse(ns[2], CultureInfo.InvariantCulture), float.Parse(ns[3], CultureInfo.InvariantCulture));
                        normals.Add(current_n);
                        normals.Add(current_n);
                        normals.Add(current_n);
                    }
                    else if (line.StartsWith("v", System.StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Each vertex line adds one vertex and the next triangle index, so every
                        // three vertex lines form one triangle.
                        string[] vs = line.Split(',');
                        Vector3 current_v = new Vector3(float.Parse(vs[1], CultureInfo.InvariantCulture), float.Parse(vs[2], CultureInfo.InvariantCulture), float.Parse(vs[3], CultureInfo.InvariantCulture));
                        vertices.Add(current_v);
                        tri_point_idx++;
                        tris.Add(tri_point_idx);
                    }
                    line = stream_reader.ReadLine();
                }
                // The last object has no later header to close it, so the same closing steps run
                // once more at the end of the file.
                if (obj!=null)
                {
                    if (!_blankTransSet.ContainsKey(obj.name))
                    {
                        _blankTransSet.Add(obj.name, obj.transform);
                    }
                    if (is_mesh_containr)
                    {
                        Mesh current_mesh = new Mesh();
                        current_mesh.indexFormat = UnityEngine.Rendering.IndexFormat.UInt32;
                        current_mesh.vertices = vertices.ToArray();
                        current_mesh.normals = normals.ToArray();
                        current_mesh.triangles = tris.ToArray();
                        obj.AddComponent<MeshFilter>();
                        obj.AddComponent<MeshRenderer>();
                        obj.GetComponent<MeshFilter>().mesh = current_mesh;
                        vertices.Clear();
                        normals.Clear();
                        tris.Clear();
                        tri_point_idx = -1;
                        obj = null;
                    }
                }
            }
            // Null when the file contains no header line.
            return root;
        }
    }
}
