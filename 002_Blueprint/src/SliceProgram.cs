/*
 * Runs an on-screen cross-section tool. An IMGUI window picks the cutting axis and sets flags
 * while the mouse holds a move button; Update slides the plane and calls Slice when the button is
 * released. Slice turns the plane position into an offset along the chosen axis for each listed
 * model, resets the shared working lists, loads that model's faces and original mesh, and hands
 * off to MainFunction. MainFunction either finds the model wholly on one side of the plane or cuts
 * it into a two-submesh mesh whose second submesh is the cut face. SectionFlag records per model
 * which mesh is shown, so later slices know what to clear or destroy.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using Motion.MotionPlatform;
using Motion.MotionPlatform.Tools;
using Blueprint.Data;
using System.Collections.Generic;
using Blueprint.extension.Tools;


public partial class SliceProgram : MonoBehaviour
{
    //剖面窗口
    private void DoMyWindow(int windowID)
    {
        //标签
        GUI.Label(new Rect(20, 45, 120, 32), "剖面位置");
        // Inside a GUI.Window callback all rects and Event.current.mousePosition are relative to
        // the window, so UpRect and DownRect are window-local.
        GUI.Label(new Rect(20, 90, 120, 32), "剖面移动");

        //按钮
        GUI.RepeatButton(UpRect, "+");
        // The RepeatButton results are ignored; they only draw the buttons, and the press itself
        // is detected by the rect test below.
        GUI.RepeatButton(DownRect, "-");

        // The Event.current.button check limits each axis choice to a left click. The Z-axis 270°
        // roll turns the plane's local up vector to +X, which is the direction Update translates
        // along.
        if (GUI.Button(new Rect(120, 32, 40, 40), "X") && Event.current.button == 0)
        {
            OrientationFlag = 1;
            BasicPlane.GetComponent<Renderer>().enabled = true;
            BasicPlane.transform.eulerAngles = new Vector3(0, 0, 270);
        }
        if (GUI.Button(new Rect(170, 32, 40, 40), "Y") && Event.current.button == 0)
        {
            // With no rotation the plane's local up is +Y, so "+" moves it up the Y axis.
            OrientationFlag = 2;
            BasicPlane.GetComponent<Renderer>().enabled = true;
            BasicPlane.transform.eulerAngles = new Vector3(0, 0, 0);
        }
        if (GUI.Button(new Rect(220, 32, 40, 40), "Z") && Event.current.button == 0)
        {
            OrientationFlag = 3;
            BasicPlane.GetComponent<Renderer>().enabled = true;
            // Unity applies Z, then X, then Y, so Z 270 sends local up to +X and Y 270 then sends
            // it to +Z.
            BasicPlane.transform.eulerAngles = new Vector3(0, 270, 270);
        }
        //点击事件
        if (UpRect.Contains(Event.current.mousePosition) && Input.GetMouseButtonDown(0))
        {
            // Up stays true across frames until Update sees the left button released, so holding
            // the mouse keeps moving the plane.
            Up = true;
            BasicPlane.GetComponent<Renderer>().enabled = true;
        }
        if (DownRect.Contains(Event.current.mousePosition) && Input.GetMouseButtonDown(0))
        {
            Down = true;
            BasicPlane.GetComponent<Renderer>().enabled = true;
        }


        // A 26-pixel button in the window's top-right corner closes the tool: clearing ready stops
        // OnGUI from drawing the window at all.
        if (GUI.Button(new Rect(294, 0, 26, 26), string.Empty, guist))
        {
            ready = false;
            BasicPlane.GetComponent<Renderer>().enabled = false;
        }

        // Called last so the buttons above receive their clicks first; any other press inside the
        // window drags it.
        GUI.DragWindow();
    }

    public void SubjointExit()
    {
        // Empties every shared working list, including SectionObj, so Slice does nothing until
        // myAwake refills the model list.
        SectionNewMesh.Clear();//新创建的Mesh
        PointCollection.Clear();
        TempFaceData.Clear();
        TargetTriangles.Clear();
        SectioningValue.Clear();
        MiddleSectioningValue.Clear();
        TargetTriangles2.Clear();
        RangeList.Clear();//XYZ范围列表，或者说min-max列表
        OperateList.Clear();
        RelatedFace.Clear();//工作台面,符合XYZ区间范围的face
        newVertices.Clear();
        newNormals.Clear();
        newUV.Clear();
        SectionObj.Clear();
    }

    /// <summary>
    /// Shows and enables the plane, resets it to the origin on the X axis, then applies the
    /// position and size stored in the settings file.
    /// </summary>
    public void SubjointInitialize()
    {
        BasicPlane.GetComponent<Renderer>().enabled = true;
        BasicPlane.GetComponent<Collider>().enabled = true;
        BasicPlane.transform.position = new Vector3(0f, 0f, 0f);
        BasicPlane.transform.eulerAngles = new Vector3(0, 0, 270);
        OrientationFlag = 1;
        ready = true;
        JsonOperator temp = new JsonOperator();
        // Creates a settings file containing only "{}" when none exists. File.Create throws if the
        // "_剖面" folder is missing.
        if (!File.Exists(MotionPlatformData.taskRootPath + "_剖面/PouMian.json"))
        {
            string tempStr = "{}";
            using (FileStream fs = File.Create(MotionPlatformData.taskRootPath + "_剖面/PouMian.json"))
            {
                // GetBytes never writes the byte-order mark, so the file holds exactly the two
                // brace characters.
                Byte[] info = new UTF8Encoding(true).GetBytes(tempStr);
                fs.Write(info, 0, info.Length);
            }
        }
        BlueTable PouMian = temp.Blue_JsonReader(MotionPlatformData.taskRootPath + "_剖面/PouMian.json", "PouMian");
        // If the table is absent, the reset position and rotation set above stay in effect.
        if (PouMian == null)
        {
            UnityEngine.Debug.LogError(MotionPlatformData.taskRootPath + "_剖面/PouMian.json不存在PouMian剖面数据");
            return;
        }
        // The same flag is passed by ref to all three conversions, so the values are applied only
        // if it is still true after all of them.
        bool SecFlag = true;
        // Row 0 of the table is read with column 1 as the position and columns 2 and 3 as width
        // and height.
        Vector3 pos = Motion_Compute.Vector3Conversion(PouMian[0][1].ToString(), ref SecFlag);
        float width = Motion_Compute.FloatConversion(PouMian[0][2].ToString(), ref SecFlag);
        float height = Motion_Compute.FloatConversion(PouMian[0][3].ToString(), ref SecFlag);
        if (SecFlag)
        {
            BasicPlane.transform.position = pos;
            // Width and height go to the plane's X and Z scale, while its Y scale is kept.
            BasicPlane.transform.localScale = new Vector3(width, BasicPlane.transform.localScale.y, height);
        }
        else
        {
            UnityEngine.Debug.LogError(MotionPlatformData.taskRootPath + "_剖面/PouMian.json文件中剖面的面的信息填写错误");
            BasicPlane.transform.position = new Vector3(0, 0, 0);
            // Fallback size when the settings cannot be read.
            BasicPlane.transform.localScale = new Vector3(0.05f, 1, 0.05f);
        }
    }

    public void myAwake()
    {
        BasicPlane = GameObject.Find("SlicePlane");
        // NameList holds object names joined by '#'. GameObject.Find returns null for a name it
        // cannot find, and that null is still added.
        string[] NameArray = NameList.Split('#');
        for (int i = 0; i < NameArray.Length; i++)
        {
            TotalObj.Add(GameObject.Find(NameArray[i]));
        }
        // Both lists are filled from the same names in the same order, so an index into SectionObj
        // matches the same object in TotalObj.
        for (int i = 0; i < NameArray.Length; i++)
        {
            SectionObj.Add(GameObject.Find(NameArray[i]));
        }
        
    }

    void OnGUI()
    {
        if (ready)
        {
            GUI.skin = FuncPara.defaultSkin;
            GUI.skin.font = FuncPara.defaultFont;
            // Assigning the returned rect back to speed_rect keeps the window where the user
            // dragged it.
            speed_rect = GUI.Window(26, speed_rect, DoMyWindow, "\u5256\u9762");
        }
    }

    void Update()
    {
        //速度调整
        if (Time.timeScale == 0)
        {
            // With time paused deltaTime is zero, so a fixed 0.01 factor still moves the plane
            // 0.0005 units per frame.
            TimeScaleControl = 0.01f;
        }
        else
        {
            // deltaTime divided by timeScale keeps the plane at 0.05 units per real second
            // whatever the game speed. For example, at timeScale 0.5 with deltaTime 0.01, the
            // factor is 0.02.
            TimeScaleControl = (1 / Time.timeScale) * Time.deltaTime;
        }

        if (Up)
        {
            // Space.Self moves along the plane's local up vector, which the axis buttons point
            // along +X, +Y or +Z.
            BasicPlane.transform.Translate(new Vector3(0.0f, 0.05f, 0.0f) * TimeScaleControl, Space.Self);
        }
        if (Down)
        {
            BasicPlane.transform.Translate(new Vector3(0.0f, -0.05f, 0.0f) * TimeScaleControl, Space.Self);
        }

        if (Up && (Input.GetMouseButtonUp(0)))
        {
            Up = false;
            // On release, the plane is hidden and its final world position is stored as the cut
            // position used by Slice.
            PlanePos = BasicPlane.transform.position;
            BasicPlane.GetComponent<Renderer>().enabled = false;
            Slice();
        }
        if (Down && (Input.GetMouseButtonUp(0)))
        {
            Down = false;
            PlanePos = BasicPlane.transform.position;
            BasicPlane.GetComponent<Renderer>().enabled = false;
            Slice();
        }
    }

    public void Slice()
    {
        SectionNewMesh.Clear();//新创建的Mesh
        // Each model's cut position is the world offset from its pivot to the plane, taking only
        // the chosen axis's component.
        Vector3 PosDiff = new Vector3(0, 0, 0);
        for (int sectionObjIndex = 0; sectionObjIndex < SectionObj.Count; sectionObjIndex++)//第i个模型的剖面操作
        {
            //取剖面位置
            int i = 0;
            PosDiff = PlanePos - SectionObj[sectionObjIndex].transform.position;
            if (OrientationFlag == 1)
            {
                LocationOfAxis = PosDiff.x;
            }
            else if (OrientationFlag == 2)
            {
                LocationOfAxis = PosDiff.y;
            }
            else
            {
                LocationOfAxis = PosDiff.z;
            }

            //全局变量初始化
            i = TotalObj.IndexOf(SectionObj[sectionObjIndex]);
            PointCollection.Clear();
            TempFaceData.Clear();
            TargetTriangles.Clear();
            SectioningValue.Clear();
            MiddleSectioningValue.Clear();
            TargetTriangles2.Clear();
            RangeList.Clear();//XYZ范围列表，或者说min-max列表
            OperateList.Clear();
            RelatedFace.Clear();//工作台面,符合XYZ区间范围的face
            newVertices.Clear();
            newNormals.Clear();
            newUV.Clear();
            // This check runs after the lists are cleared, so a missing parameter set leaves them
            // empty.
            if (RelatedFaceList.Count == 0)
            {
                Debug.LogError("无剖面参数，剖面功能无法启动！");
                return;
            }

            // A copy is taken so the stored face list for model i is never changed by the
            // per-slice work.
            RelatedFace = new List<FaceData>(RelatedFaceList[i]);
            // The new vertex, normal and UV lists start as the original mesh's data, so the
            // original triangle indices stay valid in the rebuilt mesh.
            newVertices = SectionOriMesh[i].vertices.ToList();
            newNormals = SectionOriMesh[i].normals.ToList();
            newUV = SectionOriMesh[i].uv.ToList();

            MainFunction(SectionObj[sectionObjIndex].name, i);
        }
    }

    /// <summary>
    /// SectionFlag values set here are 0 for the original mesh shown, 1 for a cut two-submesh mesh
    /// and 2 for an empty mesh.
    /// </summary>
    private void MainFunction(string MeshName, int Num)
    {
        MeshName = "New" + MeshName;//剖面内侧模型名称
        List<List<ContourData>> ContourAlready = new List<List<ContourData>>();
        Mesh SectionNewMeshTemp = null;
        Mesh Mesh1 = null;
        Material[] slicemat = new Material[2];
        float FirstPlane = 0, SecondPlane = 0;  //平面范围
                                                //获取平面范围
        switch (OrientationFlag)
        {
            case 1:
                // Min and Max throw on an empty sequence, so RelatedFace must hold at least one
                // face. The two values are the model's extent along the chosen axis.
                FirstPlane = RelatedFace.Select(c => c.x_min).Min();
                SecondPlane = RelatedFace.Select(c => c.x_max).Max();
                break;
            case 2:
                FirstPlane = RelatedFace.Select(c => c.y_min).Min();
                SecondPlane = RelatedFace.Select(c => c.y_max).Max();
                break;
            case 3:
                FirstPlane = RelatedFace.Select(c => c.z_min).Min();
                SecondPlane = RelatedFace.Select(c => c.z_max).Max();
                break;
            default:
                Debug.Log("Out Of Axis Flag Range_01, Plz Check Ur Program!");
                break;
        }

        // A plane at or below the lowest face leaves nothing on the kept side, so the model gets
        // an empty mesh. For example, with extent -0.5 to 0.8 and plane at -0.7, it gets an empty
        // mesh.
        if (LocationOfAxis <= FirstPlane)//剖面在模型左下位置
        {
            // A previous cut mesh is released before the empty one replaces it.
            if (SectionFlag[Num] == 1)
            {
                SectionNewMeshTemp = (TotalObj[Num].GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
                Destroy(SectionNewMeshTemp);
                SectionNewMeshTemp.Clear();
            }
            SectionFlag[Num] = 2;
            (TotalObj[Num].GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = new Mesh();
            SectionNewMesh.Add(new Mesh());
        }
        else if (LocationOfAxis >= SecondPlane)//剖面在模型右上位置
        {
            Material[] mats = new Material[1];
            mats[0] = TotalObj[Num].GetComponent<Renderer>().materials[0];
            if (SectionFlag[Num] == 1)
            {
                SectionNewMeshTemp = (TotalObj[Num].GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
                Destroy(SectionNewMeshTemp);
                SectionNewMeshTemp.Clear();
                SectionFlag[Num] = 0;
                (TotalObj[Num].GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = SectionOriMesh[Num];
                TotalObj[Num].GetComponent<Renderer>().materials = mats;
                SectionNewMesh.Add(SectionOriMesh[Num]);
            }
            else
            {
                (TotalObj[Num].GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = SectionOriMesh[Num];
                TotalObj[Num].GetComponent<Renderer>().materials = mats;
                SectionNewMesh.Add(SectionOriMesh[Num]);
                SectionFlag[Num] = 0;
            }
        }
        else
        {
            // The returned position may be nudged past a face lying flat in the plane, and the
            // later steps use that nudged value.
            LocationOfAxis = GetIntersectedFaces(LocationOfAxis);//默认：LocationOfAxis是靠前的
            AcquireIntersectedLoops(LocationOfAxis);
            ContourAlready = UnnecessaryPointsRemove(PointCollection);
            SectioningValue = PreparedForSectioning(ContourAlready, out MiddleSectioningValue);
            ContourAlready.Clear();
            // Fewer than three cut points cannot bound a face. A positive offset then restores the
            // whole model, and any other offset empties it.
            if (SectioningValue.Count < 3)//不能形成闭合区域
            {
                if (LocationOfAxis > 0)
                {
                    Material[] mats = new Material[1];
                    mats[0] = TotalObj[Num].GetComponent<Renderer>().materials[0];
                    if (SectionFlag[Num] == 1)
                    {
                        SectionNewMeshTemp = (TotalObj[Num].GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
                        Destroy(SectionNewMeshTemp);
                        SectionNewMeshTemp.Clear();
                        SectionFlag[Num] = 0;
                        (TotalObj[Num].GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = SectionOriMesh[Num];
                        TotalObj[Num].GetComponent<Renderer>().materials = mats;
                        SectionNewMesh.Add(SectionOriMesh[Num]);
                    }
                    else
                    {
                        (TotalObj[Num].GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = SectionOriMesh[Num];
                        TotalObj[Num].GetComponent<Renderer>().materials = mats;
                        SectionNewMesh.Add(SectionOriMesh[Num]);
                        SectionFlag[Num] = 0;
                    }
                    return;
                }
                if (SectionFlag[Num] == 1)
                {
                    SectionNewMeshTemp = (TotalObj[Num].GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
                    Destroy(SectionNewMeshTemp);
                    SectionNewMeshTemp.Clear();
                }
                SectionFlag[Num] = 2;
                (TotalObj[Num].GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = new Mesh();
                SectionNewMesh.Add(new Mesh());
            }
            else
            {
                //Sectioning
                Sectioning();

                //剖切界面材质
                slicemat[0] = TotalObj[Num].GetComponent<Renderer>().materials[0];
                TextureFlag = true;
                if (TotalObj[Num].GetComponent<Renderer>().materials[0].name == "redd (Instance)")
                {
                    TextureFlag = true;
                }

                if (TextureFlag)
                {
                    // Submesh 1, the cut face, uses the model's own first material.
                    slicemat[1] = TotalObj[Num].GetComponent<Renderer>().materials[0];
                }
                else
                {
                    slicemat[1] = FuncPara.slice_mat;
                    Color Slice_Color = TotalObj[Num].GetComponent<Renderer>().materials[0].color;
                    if (Slice_Color.a < 1.0f)
                    {
                        slicemat[1].shader = Shader.Find("Transparent/Diffuse");
                        slicemat[1].SetColor("_Color", Slice_Color);
                    }
                    else
                    {
                        slicemat[1].shader = Shader.Find("Bumped Diffuse");
                    }
                }

                if (SectionFlag[Num] == 1)
                {
                    // A previous cut mesh is destroyed and a fresh mesh is built, rather than
                    // reusing its buffers.
                    SectionNewMeshTemp = (TotalObj[Num].GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;//临时变量
                    Mesh OldSectionMesh2 = SectionNewMeshTemp;
                    Destroy(OldSectionMesh2);
                    SectionNewMeshTemp = new Mesh();
                    SectionNewMeshTemp.Clear();
                    (TotalObj[Num].GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = SectionNewMeshTemp;
                    // subMeshCount must be 2 before triangles are set for index 1, and vertices
                    // must be set before any triangles because SetTriangles checks indices against
                    // the current vertex array.
                    SectionNewMeshTemp.subMeshCount = 2;
                    SectionNewMeshTemp.name = MeshName;
                    SectionNewMeshTemp.vertices = newVertices.ToArray();
                    SectionNewMeshTemp.normals = newNormals.ToArray();
                    SectionNewMeshTemp.uv = newUV.ToArray();
                    // Submesh 0 holds the kept faces and submesh 1 the cut face, matching
                    // slicemat[0] and slicemat[1].
                    SectionNewMeshTemp.SetTriangles(TargetTriangles.ToArray(), 0);
                    SectionNewMeshTemp.SetTriangles(TargetTriangles2.ToArray(), 1);
                    TotalObj[Num].GetComponent<Renderer>().materials = slicemat;
                    SectionNewMesh.Add(SectionNewMeshTemp);
                }
                else
                {
                    Mesh1 = new Mesh();
                    Mesh1.name = MeshName;
                    (TotalObj[Num].GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = Mesh1;
                    Mesh1.subMeshCount = 2;
                    Mesh1.vertices = newVertices.ToArray();
                    Mesh1.normals = newNormals.ToArray();
                    Mesh1.uv = newUV.ToArray();
                    Mesh1.SetTriangles(TargetTriangles.ToArray(), 0);
                    Mesh1.SetTriangles(TargetTriangles2.ToArray(), 1);
                    TotalObj[Num].GetComponent<Renderer>().materials = slicemat;
                    SectionNewMesh.Add(Mesh1);
                }
                // Either path leaves a cut mesh, so the next slice of this model will destroy it.
                SectionFlag[Num] = 1;
            }
        }
        return;
    }

    //获取与平面相交的faces
    private float GetIntersectedFaces(float LocationValue)
    {
        // Collects into TargetTriangles the vertex indices of faces lying entirely on the low side
        // of the plane, then leaves in TempFaceData the faces the plane crosses.
        TargetTriangles.Clear();
        bool Repeat = true;
        while (Repeat)
        {
            Repeat = false;
            TempFaceData.Clear();
            switch (OrientationFlag)
            {
                case 1:
                    var Temp = from c in RelatedFace where c.x_max <= LocationValue select c;
                    TempFaceData = Temp.ToList();
                    if (TempFaceData.Count != 0)
                    {
                        // A face with max at or below the value and min equal to the value has min
                        // and max equal, so it lies flat in the plane. The value is nudged by
                        // 0.0001 and the search repeats. For example, a face at x 1.0 moves the
                        // value to 1.0001, after which the face counts as below.
                        if (TempFaceData.Select(c => c.x_min).Max() == LocationValue)
                        {
                            LocationValue += 0.0001f;
                            Debug.Log("Appear special circumstances: parallel surface of X");
                            Repeat = true;
                        }
                    }
                    break;
                case 2:
                    var Temp2 = from c in RelatedFace where c.y_max <= LocationValue select c;
                    TempFaceData = Temp2.ToList();
                    if (TempFaceData.Count != 0)
                    {
                        if (TempFaceData.Select(c => c.y_min).Max() == LocationValue)
                        {
                            LocationValue += 0.0001f;
                            Debug.Log("Appear special circumstances: parallel surface of Y");
                            Repeat = true;
                        }
                    }
                    break;
                case 3:
                    var Temp3 = from c in RelatedFace where c.z_max <= LocationValue select c;
                    TempFaceData = Temp3.ToList();
                    if (TempFaceData.Count != 0)
                    {
                        if (TempFaceData.Select(c => c.z_min).Max() == LocationValue)
                        {
                            LocationValue += 0.0001f;
                            Debug.Log("Appear special circumstances: parallel surface of Z");
                            Repeat = true;
                        }
                    }
                    break;
                default:
                    Debug.Log("Out Of Axis Flag Range_03, Plz Check Ur Program!");
                    break;
            }
        }

        for (int i = 0; i < TempFaceData.Count; i++)
        {
            // Each face adds its three vertex indices, so TargetTriangles always grows in whole
            // triangles.
            TargetTriangles.Add(TempFaceData[i].point[0]);
            TargetTriangles.Add(TempFaceData[i].point[1]);
            TargetTriangles.Add(TempFaceData[i].point[2]);
        }
        TempFaceData.Clear();
        switch (OrientationFlag)
        {
            case 1:
                // Faces that strictly start below the value and reach it or beyond cross the
                // plane; faces ending exactly at the value were already kept as below.
                var Temp = from c in RelatedFace where c.x_min < LocationValue where c.x_max >= LocationValue select c;
                TempFaceData = Temp.ToList();
                break;
            case 2:
                var Temp2 = from c in RelatedFace where c.y_min < LocationValue where c.y_max >= LocationValue select c;
                TempFaceData = Temp2.ToList();
                break;
            case 3:
                var Temp3 = from c in RelatedFace where c.z_min < LocationValue where c.z_max >= LocationValue select c;
                TempFaceData = Temp3.ToList();
                break;
            default:
                Debug.Log("Out Of Axis Flag Range_04, Plz Check Ur Program!");
                break;
        }
        return LocationValue;
    }
}
