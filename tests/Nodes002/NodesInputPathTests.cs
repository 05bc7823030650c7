// Input, mouse and screen nodes (GET_AXIS, MOUSE_PICK, MOUSE_DRAG, SCREEN_TO_WORLD_POINT), the grouping
// node COMBINATION and the visual path (VISUAL_PATH over a CRSpline), through a project loaded as Main
// loads it.
using System.IO;
using Blueprint.framework.impl;
using Tests.Support;
using UnityEngine;
using Xunit;
using static Tests.Support.Sheets;

namespace Tests.Nodes002
{
    public class NodesInputPathTests
    {
        /// <summary>
        /// Reads a blueprint variable's current value by name.
        /// </summary>
        static object Var(string name) { return BlueVarManager.GetBlueVar(name).GetValue(); }

        static void Near(Vector3 expected, Vector3 actual)
        {
            // Points count as equal within 0.01 units.
            Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", got " + actual);
        }

        [Fact]
        public void InputMouseAndScreenActions()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                new GameObject("Host");
                Camera cam = new GameObject("Main Camera").AddComponent<Camera>();
                cam.tag = "MainCamera";
                cam.transform.position = new Vector3(0, 0, -10);
                GameObject cube = new GameObject("Cube");
                cube.AddComponent<BoxCollider>();
                // the pick is made at load, with the mouse on the cube
                Input.mousePosition = cam.WorldToScreenPoint(Vector3.zero);
                // The screen's centre at depth 10 from a camera at z = -10 lies on the world
                // origin.
                Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 10);
                NodesValueTests.AllOn(new[] { R("BlueVar"), R("h", "float", "0"), R("picked", "bool", "false"),
                                              R("what", "gameobject", ""), R("where", "vector3", "0,0,0"), R("far", "float", "0"),
                                              R("world", "vector3", "1,1,1") },
                    R("Axis", "GET_AXIS", "Horizontal,*h", "true"),
                    R("Pick", "MOUSE_PICK", "*picked,*what,*where,*far,Main Camera"),
                    R("Drag", "MOUSE_DRAG", "World,0,x"),
                    R("Point", "SCREEN_TO_WORLD_POINT", "(" + centre.x + "," + centre.y + ",10),*world")).Load(data);
                Assert.True((bool)Var("picked"));
                Assert.Same(cube, Var("what"));
                // The camera looks along +z from z = -10, so the ray hits the unit box collider's
                // near face at z = -0.5, about 9.5 units from the camera, which the next check
                // allows for.
                Near(new Vector3(0, 0, -0.5f), (Vector3)Var("where"));
                Assert.InRange((float)Var("far"), 9f, 9.6f);
                Near(Vector3.zero, (Vector3)Var("world"));

                Input.SetAxis("Horizontal", 0.5f);
                Input.SetMouseButton(0, true);                                    // press on the cube
                Engine.Frames(1);
                Input.mousePosition = cam.WorldToScreenPoint(new Vector3(2, 1, 0));
                // The mouse is over (2, 1, 0), but the drag's x argument keeps only x, so the cube
                // should reach (2, 0, 0).
                Engine.Frames(2);                                                 // dragged along x only
                Assert.Empty(Engine.Errors());
                Assert.Equal(0.5f, (float)Var("h"));
                Near(new Vector3(2, 0, 0), cube.transform.position);
                Input.SetMouseButton(0, false);
                Input.mousePosition = cam.WorldToScreenPoint(new Vector3(-3, 0, 0));
                // With the button up the drag no longer follows the mouse.
                Engine.Frames(2);                                                 // let go: it stays
                Near(new Vector3(2, 0, 0), cube.transform.position);
            }
        }

        [Fact]
        public void Combination_SwitchesItsGroupsOfActions()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                GameObject red = new GameObject("Red");
                GameObject green = new GameObject("Green");
                new NodesProject
                {
                    // The FLOAT_COMPARE trigger fires once go is above 0.
                    Formulas = new[] { R("BlueVar"), R("go", "float", "0") },
                    Triggers = new[] { R("Next", "FLOAT_COMPARE", "*go,0,0,>") },
                    Actions = new[] {
                        R("ShowRed", "SET_ACTIVE", "Red"),
                        R("ShowGreen", "SET_ACTIVE", "Green"),
                        // group A1: red on, green off; group A2 the other way round
                        R("Lights", "COMBINATION", "(A1:ShowRed~true~false,ShowGreen~false~true),(A2:ShowRed~false~true,ShowGreen~true~false)"),
                    },
                    States = new[] {
                        R("Obj", "Red"),
                        R("", "#触发", "Next", "", "Obj.S"),
                        R("", "#响应", "Lights", "string", "A1"),
                        R("", "S", "bool", "false", "ActiveTrigger==\"Obj.Next\"", "state>true", "Obj.Lights>\"A2\""),
                    },
                }.Load(data);
                // After one frame group A1 is applied: red is active and green is not.
                Engine.Frames(1);
                Assert.True(red.activeSelf);
                Assert.False(green.activeSelf);
                ((BlueFloat)BlueVarManager.GetBlueVar("go")).Value = 1;
                Engine.Frames(1);
                Assert.Empty(Engine.Errors());
                Assert.False(red.activeSelf);
                Assert.True(green.activeSelf);
            }
        }

        [Fact]
        public void VisualPath_FollowsTheSplineAndEndsOnTheLastPoint()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                // the path, relative to the camera's place at the start
                File.WriteAllText(data.Project("P") + "/PathControl.json",
                    "{\"Fly\":[{\"pos\":\"0,0,0\",\"rot\":\"0,0,0\",\"view\":\"60\"}," +
                    "{\"pos\":\"5,0,0\",\"rot\":\"0,45,0\",\"view\":\"50\"}," +
                    "{\"pos\":\"10,0,0\",\"rot\":\"0,90,0\",\"view\":\"40\"}]}");
                new GameObject("Host");
                Camera cam = new GameObject("Eye").AddComponent<Camera>();
                cam.transform.position = new Vector3(0, 2, 0);
                // The path starts from the camera's place, so each point is offset by (0, 2, 0).
                NodesValueTests.AllOn(new string[0][], R("Fly", "VISUAL_PATH", "Eye,Fly,5", "true")).Load(data);
                // At speed 5, 10 units take 2 s; 60 frames count here as one second, so the checks
                // use ranges around the middle point.
                Engine.Frames(60);                                                // 10 units at 5 a second: half way
                Assert.Empty(Engine.Errors());
                Assert.InRange(cam.transform.position.x, 4f, 6f);
                Assert.Equal(2f, cam.transform.position.y, 3);
                Assert.InRange(cam.transform.eulerAngles.y, 30f, 60f);
                Assert.InRange(cam.fieldOfView, 45f, 55f);
                // 130 frames in all run past the 2 s end, so the camera should rest on the last
                // point with its angle and view.
                Engine.Frames(70);
                Near(new Vector3(10, 2, 0), cam.transform.position);
                Assert.Equal(90f, cam.transform.eulerAngles.y, 1);
                Assert.Equal(40f, cam.fieldOfView);
                // The action's response variable reads false once the path has ended.
                Assert.False((bool)FrameworkFormula.GetStateVariable("P", "#响应.Obj.Fly").GetValue());
            }
        }
    }
}
