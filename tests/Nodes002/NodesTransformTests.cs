// Transform nodes (set and animate, read back) and hierarchy/GameObject nodes, each through a project
// loaded as Main loads it: every action here is switched on by its initial value, so it runs at load.
using Blueprint.framework.impl;
using Tests.Support;
using UnityEngine;
using Xunit;
using static Tests.Support.Sheets;

namespace Tests.Nodes002
{
    /// <summary>
    /// Each test builds plain objects, loads a project whose action rows start switched on, steps a
    /// few frames and compares transforms and variables. The hierarchy test also relies on the
    /// order in which its actions run.
    /// </summary>
    public class NodesTransformTests
    {
        /// <summary>
        /// Vectors are compared by distance, with 0.01 allowed, and both vectors go into the
        /// failure message.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", got " + actual);
        }

        [Fact]
        public void TransformActions_MoveTurnScaleAndReadBack()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                GameObject cube = new GameObject("Cube");
                GameObject box = new GameObject("Box");
                GameObject ball = new GameObject("Ball");
                GameObject eye = new GameObject("Eye");
                GameObject turner = new GameObject("Turner");
                GameObject tilter = new GameObject("Tilter");
                GameObject plate = new GameObject("Plate");                       // turned and scaled: a vertex (1,0,0) lies at (10,0,-2)
                // Traced through: scale 2 takes (1,0,0) to (2,0,0), the 90-degree turn about y
                // takes that to (0,0,-2), and the position adds (10,0,0). That gives the (10,0,-2)
                // GET_VERTEX_POSITION must report in World space.
                plate.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { new Vector3(1, 0, 0) } };
                plate.transform.position = new Vector3(10, 0, 0);
                plate.transform.eulerAngles = new Vector3(0, 90, 0);
                plate.transform.localScale = new Vector3(2, 2, 2);
                // Target lies straight along +x from Eye at the origin, so looking at it gives the
                // yaw of 90 degrees checked below.
                new GameObject("Target").transform.position = new Vector3(10, 0, 0);
                // Spin, Turn and Tilt have their every-frame cell set to true, so they act again
                // on each frame while on. The other actions act once.
                NodesProject p = new NodesProject
                {
                    Formulas = new[] { R("BlueVar"), R("pos", "vector3", "0,0,0"), R("corner", "vector3", "0,0,0") },
                    Actions = new[] {
                        R("Spin", "ROTATE", "Cube,(0,90,0),Self,false", "true"),
                        R("Move", "TRANSLATE", "Cube,(1,0,0),World,false"),
                        R("Put", "SET_POSITION", "Box,World,vector3,(5,6,7)"),
                        R("Scale", "SET_RANDOM_SCALE", "Ball,Self,(2,3),old,(4,4)"),
                        R("Look", "LOOK_AT", "Eye,true,Target,(0,1,0)"),
                        R("Read", "GET_POSITION", "Box,World,vector3,*pos"),
                        // turn only, from zero rotation: 90 degrees at 45 a second
                        R("Turn", "RANDOM_MOVE", "Turner,1,45,Turner,(0,0,0),(0,90,0)", "true"),
                        // a new x past 90 each update, y and z kept
                        R("Tilt", "SET_RANDOM_ANGLE", "Tilter,Self,(95,100),old,old", "true"),
                        R("Corner", "GET_VERTEX_POSITION", "Plate,0,World,*corner"),
                    },
                    States = new[] {
                        R("Obj", "Cube"),
                        R("", "#响应", "Spin", "bool", "true"),
                        R("", "#响应", "Move", "bool", "true"),
                        R("", "#响应", "Put", "bool", "true"),
                        R("", "#响应", "Scale", "bool", "true"),
                        R("", "#响应", "Look", "bool", "true"),
                        R("", "#响应", "Read", "bool", "true"),
                        R("", "#响应", "Turn", "bool", "true"),
                        R("", "#响应", "Tilt", "bool", "true"),
                        R("", "#响应", "Corner", "bool", "true"),
                    },
                };
                p.Load(data);
                Engine.Frames(2);
                Assert.Empty(Engine.Errors());
                // Init turned it once, then one turn a frame (the load's frame and two more)
                Assert.Equal(270f, cube.transform.eulerAngles.y, 1);
                // Move has no every-frame cell, so the cube has been pushed one unit along +x just
                // once.
                Near(new Vector3(1, 0, 0), cube.transform.position);
                Near(new Vector3(5, 6, 7), box.transform.position);
                // x comes from the range (2,3). y is old and keeps its 1. The range (4,4) leaves z
                // no value but 4.
                Assert.InRange(ball.transform.localScale.x, 2f, 3f);
                Assert.Equal(1f, ball.transform.localScale.y);
                Assert.Equal(4f, ball.transform.localScale.z);
                Assert.Equal(90f, eye.transform.eulerAngles.y, 1);
                // pos is read back from Box after SET_POSITION placed it.
                Near(new Vector3(5, 6, 7), ((BlueVector3)BlueVarManager.GetBlueVar("pos")).Value);
                Near(new Vector3(10, 0, -2), ((BlueVector3)BlueVarManager.GetBlueVar("corner")).Value);
                // Together with the frames already run, 58 more come to about a second. At 45
                // degrees a second, the turn toward 90 stands near 45.
                Engine.Frames(58);                                                // about 1 s: half way round
                Assert.InRange(turner.transform.eulerAngles.y, 40f, 50f);
                // 70 more frames carry it past the two seconds the turn needs. It ends on 90
                // exactly rather than going beyond.
                Engine.Frames(70);
                Assert.Equal(90f, turner.transform.eulerAngles.y, 1);
                // When the turn is done, its on-value is false, read here under its full name
                // #响应.Obj.Turn in project P.
                Assert.False((bool)FrameworkFormula.GetStateVariable("P", "#响应.Obj.Turn").GetValue());
                // Tilt sets a new x from 95 to 100 and keeps y and z. The angle between the
                // object's forward and world forward matches that x only while y and z stay zero.
                // Checking two updates in a row shows the second does not build on angles the
                // first left behind in another form.
                for (int i = 0; i < 2; i++)                                       // two updates in a row: each keeps the tilt about x alone
                {
                    Engine.Frames(1);
                    Assert.InRange(Vector3.Angle(Vector3.forward, tilter.transform.forward), 94.9f, 100.1f);
                }
            }
        }

        /// <summary>
        /// Each action runs once at load. The later part destroys the created copy and runs Make a
        /// second time through a trigger.
        /// </summary>
        [Fact]
        public void HierarchyActions_FindRenameParentActivateAndComponents()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                GameObject root = new GameObject("Root");
                GameObject child = new GameObject("Child");
                GameObject leaf = new GameObject("Leaf");
                // Leaf sits under Child, so once Child is parented to Root, FIND_CHILD on Root has
                // to look below Root's direct children to find it.
                leaf.transform.SetParent(child.transform);
                GameObject lamp = new GameObject("Lamp");
                GameObject old = new GameObject("Old");
                GameObject box = new GameObject("Box");
                GameObject[] kept = { new GameObject("Keep1"), new GameObject("Keep2"), new GameObject("Keep3") };
                // Box gets three children so the destroy with true can be seen to leave them at
                // the top level.
                foreach (GameObject k in kept) k.transform.SetParent(box.transform);
                // An empty file named Crate.prefab under Resources is what CREATE_OBJECT is given
                // by the name Crate.
                System.IO.File.WriteAllText(data.File("Resources/Crate.prefab"), "");
                // again starts at 0, so the Again trigger (again > 0) does not hold at load. Tag
                // and Off name the lamp as Light1, the name Name gives it, so they depend on Name
                // running first.
                NodesProject p = new NodesProject
                {
                    Formulas = new[] { R("BlueVar"), R("found", "gameobject", ""), R("deep", "gameobject", ""),
                                       R("made", "gameobject", ""), R("again", "float", "0") },
                    Triggers = new[] { R("Again", "FLOAT_COMPARE", "*again,0,0,>") },
                    Actions = new[] {
                        R("Parent", "SET_PARENT", "(Child),Root"),
                        R("Find", "FIND", "Root,false,*found"),
                        R("FindChild", "FIND_CHILD", "Root,Leaf,*deep"),
                        R("Name", "SET_NAME", "Lamp,Light1"),
                        R("Tag", "SET_TAG", "Light1,Player"),
                        R("Off", "SET_ACTIVE", "Light1"),
                        R("Add", "ADD_COMPONENT", "Root,RepeatPressEventTrigger"),
                        R("Kill", "DESTROY_OBJECT", "Old,0,false"),
                        R("Empty", "DESTROY_OBJECT", "Box,0,true"),
                        R("Make", "CREATE_OBJECT", "Crate,Crate1,(1,2,3),none,*made"),
                    },
                    States = new[] {
                        R("Obj", "Root"),
                        R("", "#响应", "Parent", "bool", "true"),
                        R("", "#响应", "Find", "bool", "true"),
                        R("", "#响应", "FindChild", "bool", "true"),
                        R("", "#响应", "Name", "bool", "true"),
                        R("", "#响应", "Tag", "bool", "true"),
                        R("", "#响应", "Off", "bool", "false"),
                        R("", "#响应", "Add", "bool", "true"),
                        R("", "#响应", "Kill", "bool", "true"),
                        R("", "#响应", "Empty", "bool", "true"),
                        R("", "#响应", "Make", "bool", "true"),
                        R("", "#触发", "Again", "", "Obj.S"),
                        R("", "S", "bool", "false", "ActiveTrigger==\"Obj.Again\"", "state>true", "Obj.Make>true"),
                    },
                };
                p.Load(data);
                Engine.Frames(2);
                Assert.Empty(Engine.Errors());
                Assert.Same(root.transform, child.transform.parent);
                Assert.Same(root, ((BlueGameObject)BlueVarManager.GetBlueVar("found")).Value);
                Assert.Same(leaf, ((BlueGameObject)BlueVarManager.GetBlueVar("deep")).Value);
                Assert.Equal("Light1", lamp.name);
                Assert.Equal("Player", lamp.tag);
                Assert.False(lamp.activeSelf);
                Assert.NotNull(root.GetComponent<RepeatPressEventTrigger>());
                // Unity's == reports a destroyed object as null, which is how both destroys are
                // seen.
                Assert.True(old == null);
                Assert.True(box == null);
                // Box was destroyed with its third cell true, and each of its three children is
                // still there with no parent.
                Assert.All(kept, k => Assert.True(k != null && k.transform.parent == null));   // every child was detached first
                Assert.Same(GameObject.Find("Crate1"), ((BlueGameObject)BlueVarManager.GetBlueVar("made")).Value);
                // The copy is destroyed and a frame passes. Then again is set to 1 so Again holds;
                // S turns true and switches Make on, which makes Crate1 anew and writes the new
                // object into made.
                Object.Destroy(GameObject.Find("Crate1"));                        // the copy is gone, then made again
                Engine.Frames(1);
                ((BlueFloat)BlueVarManager.GetBlueVar("again")).Value = 1;
                Engine.Frames(1);
                Assert.Empty(Engine.Errors());
                // Find can only return the new copy, since the first one was destroyed.
                Assert.Same(GameObject.Find("Crate1"), ((BlueGameObject)BlueVarManager.GetBlueVar("made")).Value);
            }
        }
    }
}
