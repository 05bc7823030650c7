// Cross-section job: with the pick dialog open for "Slice", a click picks a part (ObjSelect, ChooseGroup),
// the confirm button hands it to SliceProgram, which places its plane from the task's _剖面/PouMian.json;
// holding "+" after choosing an axis moves the plane and the release cuts the part: what lies below the
// plane stays and the cut is capped by a second submesh; moving the plane past the part gives it back. A box
// dragged while the dialog is open picks the shown parts that lie wholly inside it (SelectByRectangle).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Blueprint.extension.Tools;
using Motion.MotionPlatform;
using Tests.Support;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ToolsSliceTests
    {
        /// <summary>A unit cube around its pivot, four vertices a face, wound as the engine's meshes are.</summary>
        internal static Mesh Cube()
        {
            Vector3[][] faces = {
                new[] { Vector3.right, Vector3.up, Vector3.forward }, new[] { Vector3.left, Vector3.forward, Vector3.up },
                new[] { Vector3.up, Vector3.forward, Vector3.right }, new[] { Vector3.down, Vector3.right, Vector3.forward },
                new[] { Vector3.forward, Vector3.right, Vector3.up }, new[] { Vector3.back, Vector3.up, Vector3.right } };
            List<Vector3> v = new List<Vector3>(), n = new List<Vector3>();
            List<Vector2> uv = new List<Vector2>();
            List<int> t = new List<int>();
            foreach (Vector3[] f in faces)
            {
                int i = v.Count;
                v.Add((f[0] - f[1] - f[2]) * 0.5f); v.Add((f[0] + f[1] - f[2]) * 0.5f);
                v.Add((f[0] - f[1] + f[2]) * 0.5f); v.Add((f[0] + f[1] + f[2]) * 0.5f);
                for (int k = 0; k < 4; k++) n.Add(f[0]);
                uv.Add(new Vector2(0, 0)); uv.Add(new Vector2(1, 0)); uv.Add(new Vector2(0, 1)); uv.Add(new Vector2(1, 1));
                t.AddRange(new[] { i, i + 1, i + 2, i + 1, i + 3, i + 2 });
            }
            Mesh mesh = new Mesh();
            mesh.name = "Cube";
            mesh.vertices = v.ToArray();
            mesh.normals = n.ToArray();
            mesh.uv = uv.ToArray();
            mesh.triangles = t.ToArray();
            return mesh;
        }

        static float Area(Vector3[] v, int[] t)
        {
            float a = 0;
            for (int i = 0; i < t.Length; i += 3) a += Vector3.Cross(v[t[i + 1]] - v[t[i]], v[t[i + 2]] - v[t[i]]).magnitude / 2;
            return a;
        }

        static void Hold(Rect button, int frames)
        {
            // the window runs at the screen's origin in the stand-in, so the window-local button is where the mouse goes
            Input.mousePosition = new Vector3(button.center.x, Screen.height - button.center.y, 0);
            Input.SetMouseButton(0, true);
            Engine.Frames(frames);
            Input.SetMouseButton(0, false);
            Engine.Frames(1);
        }

        [Fact]
        public void PickedPart_IsCutAndCapped_ThenGivenBack()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                MotionPlatformData.taskRootPath = data.Root + "/Task/";
                Directory.CreateDirectory(MotionPlatformData.taskRootPath + "_剖面");
                new JsonOperator().JsonWriter(MotionPlatformData.taskRootPath + "_剖面/PouMian.json", "PouMian",
                    new[] { "名称", "位置", "宽", "高" }, new string[,] { { "剖面" }, { "0,0.1,0" }, { "0.3" }, { "0.3" } }, true);

                GameObject cam = new GameObject("Main Camera");
                cam.tag = "MainCamera";
                cam.AddComponent<Camera>();
                cam.transform.position = new Vector3(0, 1, -5);
                GameObject.CreatePrimitive(PrimitiveType.Plane).name = "SlicePlane";
                GameObject part = new GameObject("Part");
                part.AddComponent<MeshFilter>().sharedMesh = Cube();
                part.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
                part.AddComponent<BoxCollider>();
                part.AddComponent<ObjSelect>();
                FuncPara.mat_red = new Material(Shader.Find("Standard")) { name = "red" };

                GameObject main = new GameObject("MainScript");
                main.SetActive(false);
                FuncPara.Main_GameObject = main;
                main.AddComponent<ChooseGroup>();
                TreeStructure tree = main.AddComponent<TreeStructure>();
                tree.objs = new[] { "Part" };
                tree.slice_enable = new[] { true };
                main.AddComponent<SliceProgram>().NameList = "Part";
                main.SetActive(true);
                Engine.Frames(1);

                // the tool opens the pick dialog for Slice; the mouse goes over the part and clicks it
                ChooseGroup.show = true;
                ChooseGroup.cmd = "Slice";
                Input.mousePosition = Camera.main.WorldToScreenPoint(part.transform.position);
                Engine.Frames(1);
                Assert.Equal("red", part.GetComponent<Renderer>().sharedMaterials[0].name);
                Input.ClickMouse(0);
                Engine.Frames(1);
                Assert.Contains(part, main.GetComponent<ChooseGroup>().my_choose.Cast<GameObject>());

                GUIInput.PendingClick = "确定";
                Engine.Frames(1);
                GameObject plane = GameObject.Find("SlicePlane");
                Assert.False(ChooseGroup.show);
                Assert.Equal(new Vector3(0, 0.1f, 0), plane.transform.position);   // from PouMian.json
                Assert.Equal(new Vector3(0.3f, 1, 0.3f), plane.transform.localScale);

                // axis Y, hold "+" for one second: the plane rises 0.05, the release cuts at y 0.15
                GUIInput.PendingClick = "Y";
                Engine.Frames(1);
                Hold(new Rect(120, 82, 40, 40), 60);
                float cut = plane.transform.position.y;
                Assert.InRange(cut, 0.14f, 0.16f);
                Mesh mesh = part.GetComponent<MeshFilter>().sharedMesh;
                Assert.Equal(2, mesh.subMeshCount);
                Assert.Equal(2, part.GetComponent<Renderer>().sharedMaterials.Length);
                Vector3[] v = mesh.vertices;
                int[] kept = mesh.GetTriangles(0), cap = mesh.GetTriangles(1);
                Assert.All(kept, i => Assert.True(v[i].y <= cut + 1e-4f));
                Assert.All(cap, i => Assert.Equal(cut, v[i].y, 3));
                Assert.Equal(1f, Area(v, cap), 3);                      // the cap closes the 1 x 1 section
                Assert.Equal(1 + 4 * (cut + 0.5f), Area(v, kept), 3);   // bottom, and the sides up to the cut

                // axis X, "-" held until the plane has passed the part's far side: nothing is left; "+" back past it gives the part back
                GUIInput.PendingClick = "X";
                Engine.Frames(1);
                Hold(new Rect(170, 82, 40, 40), 700);
                Assert.Empty(part.GetComponent<MeshFilter>().sharedMesh.triangles);
                Hold(new Rect(120, 82, 40, 40), 1400);
                Assert.Equal(12, part.GetComponent<MeshFilter>().sharedMesh.triangles.Length / 3);
                Assert.Empty(Engine.Errors());
            }
        }

        [Fact]
        public void DragBox_PicksTheShownPartsWhollyInside()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                File.WriteAllText(data.File("Resources/_Sketch/Materials/GLLineMat.mat"), "");
                GameObject cam = new GameObject("Main Camera");
                cam.transform.SetParent(new GameObject("_Sketch").transform, false);
                cam.tag = "MainCamera";
                cam.AddComponent<Camera>();
                cam.transform.position = new Vector3(0, 0, -10);
                FuncPara.mat_red = new Material(Shader.Find("Standard")) { name = "red" };
                GameObject[] parts = new GameObject[2];
                for (int i = 0; i < 2; i++)
                {
                    parts[i] = new GameObject("Part" + i);
                    parts[i].transform.position = new Vector3(i == 0 ? -2 : 2, 0, 0);
                    parts[i].AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
                    parts[i].AddComponent<BoxCollider>();
                    parts[i].AddComponent<ObjSelect>();
                }
                GameObject main = new GameObject("MainScript");
                main.SetActive(false);
                FuncPara.Main_GameObject = main;
                ChooseGroup group = main.AddComponent<ChooseGroup>();
                main.AddComponent<TreeStructure>();
                main.AddComponent<SelectByRectangle>();
                main.SetActive(true);
                Engine.Frames(1);

                // both parts are shown (the Show command's list); the dialog is open for Slice
                group.show_set_Group(new System.Collections.ArrayList(parts));
                ChooseGroup.show = true;
                ChooseGroup.cmd = "Slice";
                Camera c = cam.GetComponent<Camera>();
                Input.mousePosition = c.WorldToScreenPoint(new Vector3(-3, -1, -1));
                Input.SetMouseButton(0, true);
                Engine.Frames(1);
                Input.mousePosition = c.WorldToScreenPoint(new Vector3(-1, 1, -1));
                Engine.Frames(1);
                Input.SetMouseButton(0, false);
                Engine.Frames(1);
                Assert.Equal(new object[] { parts[0] }, group.my_choose.ToArray());
                Assert.Equal("red", parts[0].GetComponent<Renderer>().sharedMaterials[0].name);
                Assert.NotEqual("red", parts[1].GetComponent<Renderer>().sharedMaterials[0].name);
                Assert.Empty(Engine.Errors());
            }
        }
    }
}
