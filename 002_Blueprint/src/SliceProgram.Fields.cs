/*
 * The fields of the cross-section tool SliceProgram (its methods are in SliceProgram.cs and the
 * other SliceProgram.*.cs files) and its start: Awake runs myAwake for the models named
 * in NameList ('#' between names) and builds their section parameters. A model's section
 * parameters are its original mesh (SectionOriMesh), one FaceData per triangle (RelatedFaceList:
 * vertex indices in winding order, the triangle across each edge point[k]-point[k+1] or -1, and the
 * extent along x, y and z in the mesh's own coordinates) and its shown mesh (SectionFlag 0).
 */
using UnityEngine;
using System.Collections.Generic;

public partial class SliceProgram : MonoBehaviour
{
    /// <summary>
    /// 可剖切模型名称，以#分隔
    /// </summary>
    public string NameList = string.Empty;
    /// <summary>
    /// 当前剖切的模型
    /// </summary>
    public List<GameObject> SectionObj = new List<GameObject>();
    /// <summary>
    /// 全部可剖切模型，与RelatedFaceList、SectionOriMesh、SectionFlag一一对应
    /// </summary>
    List<GameObject> TotalObj = new List<GameObject>();
    List<List<FaceData>> RelatedFaceList = new List<List<FaceData>>();
    List<Mesh> SectionOriMesh = new List<Mesh>();
    List<int> SectionFlag = new List<int>();
    List<Mesh> SectionNewMesh = new List<Mesh>();

    //剖切面及其窗口
    GameObject BasicPlane;
    bool ready = false;
    bool Up = false;
    bool Down = false;
    Rect speed_rect = new Rect(20, 100, 320, 140);
    Rect UpRect = new Rect(120, 82, 40, 40);
    Rect DownRect = new Rect(170, 82, 40, 40);
    GUIStyle guist = new GUIStyle();
    float TimeScaleControl = 0;
    /// <summary>
    /// 剖切轴：1为X，2为Y，3为Z
    /// </summary>
    int OrientationFlag = 1;
    Vector3 PlanePos = Vector3.zero;
    float LocationOfAxis = 0;
    bool TextureFlag = false;

    //单个模型剖切的工作数据
    List<FaceData> RelatedFace = new List<FaceData>();
    List<FaceData> TempFaceData = new List<FaceData>();
    List<List<Vector3>> PointCollection = new List<List<Vector3>>();
    List<ContourData> SectioningValue = new List<ContourData>();
    List<ContourData> MiddleSectioningValue = new List<ContourData>();
    List<int> TargetTriangles = new List<int>();
    List<int> TargetTriangles2 = new List<int>();
    List<Vector3> newVertices = new List<Vector3>();
    List<Vector3> newNormals = new List<Vector3>();
    List<Vector2> newUV = new List<Vector2>();
    List<Range> RangeList = new List<Range>();
    List<Operate> OperateList = new List<Operate>();
    int OperateIndex = 0;
    Vector3 ContourNormal = Vector3.zero;
    float BorderUpMax = 0;
    float BorderUpMin = 0;
    float BorderRightMax = 0;
    float BorderRightMin = 0;

    void Awake()
    {
        if (NameList == string.Empty)
            return;
        myAwake();
        for (int i = 0; i < TotalObj.Count; i++)
        {
            MeshFilter filter = TotalObj[i] == null ? null : TotalObj[i].GetComponent<MeshFilter>();
            Mesh mesh = filter == null ? new Mesh() : filter.sharedMesh;
            SectionOriMesh.Add(mesh);
            RelatedFaceList.Add(FaceDataOf(mesh));
            SectionFlag.Add(0);
        }
    }

    /// <summary>
    /// 模型的三角面数据：顶点、相邻面（按顶点位置相连的边）、XYZ范围
    /// </summary>
    List<FaceData> FaceDataOf(Mesh mesh)
    {
        Vector3[] v = mesh.vertices;
        int[] t = mesh.triangles;
        Dictionary<string, int> edgeFace = new Dictionary<string, int>();
        for (int f = 0; f < t.Length / 3; f++)
            for (int k = 0; k < 3; k++)
                edgeFace[Key(v[t[f * 3 + k]]) + "|" + Key(v[t[f * 3 + (k + 1) % 3]])] = f;
        List<FaceData> faces = new List<FaceData>();
        for (int f = 0; f < t.Length / 3; f++)
        {
            Vector3 a = v[t[f * 3]], b = v[t[f * 3 + 1]], c = v[t[f * 3 + 2]];
            int[] near = new int[3];
            for (int k = 0; k < 3; k++)
            {
                // 相邻面的同一条边方向相反
                string back = Key(v[t[f * 3 + (k + 1) % 3]]) + "|" + Key(v[t[f * 3 + k]]);
                near[k] = edgeFace.ContainsKey(back) ? edgeFace[back] : -1;
            }
            faces.Add(new FaceData(f, t[f * 3], t[f * 3 + 1], t[f * 3 + 2], near[0], near[1], near[2],
                Mathf.Min(a.x, b.x, c.x), Mathf.Max(a.x, b.x, c.x), Mathf.Min(a.y, b.y, c.y), Mathf.Max(a.y, b.y, c.y),
                Mathf.Min(a.z, b.z, c.z), Mathf.Max(a.z, b.z, c.z)));
        }
        return faces;
    }

    static string Key(Vector3 p)
    {
        return p.x.ToString("R") + "," + p.y.ToString("R") + "," + p.z.ToString("R");
    }
}
