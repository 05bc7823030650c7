/*
 * Turns STL files into scene objects and sends scene objects back out to STL. The importer's
 * meshes become one GameObject holding the first mesh, plus one child object for each further
 * mesh, all sharing one material. Export hands a Transform to the STL exporter. A single importer
 * and a single exporter serve every call made on this manager.
 */
using UnityEngine;

namespace Blueprint.framework.impl {
    public class ModelManager  {
                
        EJ_STLImporter _importer = new EJ_STLImporter();
        EJ_STLExporter _exporter = new EJ_STLExporter();
        public ModelManager() {

        }

        public GameObject Import(string path,string name,Material ma = null)
        {
            
            // Places the model at the world origin with no rotation.
            return Import(path, name, Vector3.zero,Vector3.zero, ma);
        }

        public GameObject Import(string path, string name, Vector3 position, Vector3 eulerangle,Material ma = null)
        {
            Mesh[] meshs = _importer.Import(path);
            // A missing file or a file with no facets yields null and creates no objects.
            if (meshs == null || meshs.Length == 0){
                return null;
            }
            if(ma == null) {
                // With no material given, a temporary cube is made only to borrow Unity's default
                // material, and DestroyImmediate removes it at once so it never stays in the
                // scene.
                GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
                ma = cube.GetComponent<MeshRenderer>().sharedMaterial;
                GameObject.DestroyImmediate(cube);
            }

            GameObject obj = new GameObject(name);
            obj.transform.position = position;
            obj.transform.eulerAngles = eulerangle;
            obj.AddComponent<MeshFilter>();
            obj.AddComponent<MeshRenderer>();

            obj.GetComponent<MeshFilter>().mesh = meshs[0];
            obj.GetComponent<MeshRenderer>().sharedMaterial = ma;

            // Large models come back as several meshes; each extra mesh becomes a child named
            // "name_1", "name_2" and so on, with zero local offset and rotation, so it lines up
            // with the parent.
            for (int i = 1; i < meshs.Length; i++)
            {
                GameObject obj_child = new GameObject(name+"_"+i);
                obj_child.transform.SetParent(obj.transform);
                obj_child.transform.localPosition = Vector3.zero;
                obj_child.transform.localEulerAngles = Vector3.zero;
                obj_child.AddComponent<MeshFilter>();
                obj_child.AddComponent<MeshRenderer>();
                obj_child.GetComponent<MeshFilter>().mesh = meshs[i];
                obj_child.GetComponent<MeshRenderer>().sharedMaterial = ma;
            }

            return obj;
        }

        public bool Export(string path,Transform trans,bool is_binary)
        {
            // Returns whatever success flag the exporter reports.
            return _exporter.Export(path, trans, is_binary);

        }
    } 
}
