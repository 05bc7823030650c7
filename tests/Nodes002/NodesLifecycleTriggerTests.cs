// Application and scene lifecycle triggers (APPLICATION_FOCUS/PAUSE/QUIT, LEVEL_LOADED, ON_ENABLE,
// ON_DISABLE) and the remaining trigger groups (axis and mouse position polling, BECAME_VISIBLE, the
// trigger volume's TRIGGER_ENTER/STAY/EXIT), driving their states through a project loaded as Main loads it.
using System.Collections.Generic;
using System.Linq;
using Blueprint.framework.impl;
using Tests.Support;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.Support.Sheets;

namespace Tests.Nodes002
{
    public class NodesLifecycleTriggerTests
    {
        /// <summary>
        /// Reads a state variable of project P as a bool.
        /// </summary>
        static bool State(string name) { return (bool)FrameworkFormula.GetStateVariable("P", name).GetValue(); }

        static object Var(string name) { return BlueVarManager.GetBlueVar(name).GetValue(); }

        /// <summary>Each trigger drives a state "S" + its ID that turns true when it fires.</summary>
        static NodesProject Project(string sceneObject, string[][] formulas, params string[][] triggers)
        {
            List<string[]> states = new List<string[]> { R("Obj", sceneObject) };
            // A #触发 row per trigger links trigger ID to its own state Obj.S + ID.
            foreach (string[] t in triggers) states.Add(R("", "#触发", t[0], "", "Obj.S" + t[0]));
            // Each state starts false and turns true once ActiveTrigger names its trigger.
            foreach (string[] t in triggers) states.Add(R("", "S" + t[0], "bool", "false", "ActiveTrigger==\"Obj." + t[0] + "\"", "state>true"));
            return new NodesProject { Formulas = formulas, Triggers = triggers, States = states.ToArray() };
        }

        [Fact]
        public void ApplicationAndSceneLifecycleTriggers()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                new GameObject("Host");
                GameObject panel = new GameObject("Panel");
                Project("Host", new[] { R("BlueVar"), R("focused", "bool", "true"), R("paused", "bool", "false") },
                    R("Focus", "APPLICATION_FOCUS", "*focused"),
                    R("Resume", "APPLICATION_PAUSE", "*paused"),
                    R("Quit", "APPLICATION_QUIT", ""),
                    R("Level", "LEVEL_LOADED", "2"),
                    R("On", "ON_ENABLE", "Panel"),
                    R("Off", "ON_DISABLE", "Panel")).Load(data);
                Engine.Frames(1);
                string[] all = { "Obj.SFocus", "Obj.SResume", "Obj.SQuit", "Obj.SLevel", "Obj.SOn", "Obj.SOff" };
                // After one frame no trigger should have fired, including Focus and Resume, whose
                // flags start true and false.
                Assert.All(all, s => Assert.False(State(s), s));

                // losing focus and pausing keep their flags but fire nothing; another level fires nothing
                EngineLoop.SendApplicationFocus(false);
                EngineLoop.SendApplicationPause(true);
                // Loading level 1 fires nothing, since LEVEL_LOADED waits for level 2.
                SceneManager.LoadScene(1);
                Assert.False((bool)Var("focused"));
                Assert.True((bool)Var("paused"));
                Assert.All(all, s => Assert.False(State(s), s));

                EngineLoop.SendApplicationFocus(true);
                EngineLoop.SendApplicationPause(false);
                SceneManager.LoadScene(2);
                // Turning the panel off fires ON_DISABLE at once, and ON_ENABLE only when it is
                // turned back on.
                panel.SetActive(false);
                Assert.True(State("Obj.SOff"));
                Assert.False(State("Obj.SOn"));
                panel.SetActive(true);
                EngineLoop.SendApplicationQuit();
                Assert.Empty(Engine.Errors());
                // Every state is true by now: focus and pause fired when the flags returned, level
                // 2 loaded, and the panel was turned off and on before the quit.
                Assert.All(all, s => Assert.True(State(s), s));
                Assert.True((bool)Var("focused"));
                Assert.False((bool)Var("paused"));
            }
        }

        [Fact]
        public void AxisMousePositionVisibilityAndTriggerVolume()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                Camera cam = new GameObject("Main Camera").AddComponent<Camera>();
                cam.tag = "MainCamera";
                cam.transform.position = new Vector3(0, 0, -10);
                GameObject gate = new GameObject("Gate");
                gate.AddComponent<BoxCollider>().isTrigger = true;
                GameObject ball = new GameObject("Ball");
                ball.transform.position = new Vector3(5, 0, 0);
                ball.AddComponent<BoxCollider>();
                ball.AddComponent<Rigidbody>();
                GameObject ghost = new GameObject("Ghost");
                MeshRenderer look = ghost.AddComponent<MeshRenderer>();
                look.enabled = false;
                Project("Gate", new[] { R("BlueVar"), R("h", "float", "0"), R("mouse", "vector3", "0,0,0"),
                                        R("entered", "gameobject", ""), R("left", "gameobject", "") },
                    R("Axis", "GET_AXIS", "Horizontal,*h"),
                    R("Mouse", "GET_MOUSE_XY", "*mouse"),
                    R("Seen", "BECAME_VISIBLE", "Ghost"),
                    R("Enter", "TRIGGER_ENTER", "*entered"),
                    R("Stay", "TRIGGER_STAY", "None,Ball"),
                    R("Exit", "TRIGGER_EXIT", "*left,None,Gate")).Load(data);
                // recorded triggers (the axis) update in the Empty play state, which the TEE sets
                StateGlobalVar.CurrentPlayState = PlayState.Empty;
                // Two frames with nothing changed must leave every trigger quiet, as the next
                // check shows.
                Engine.Frames(2);
                string[] fired = { "Obj.SAxis", "Obj.SSeen", "Obj.SEnter", "Obj.SStay" };
                Assert.All(fired.Concat(new[] { "Obj.SExit" }), s => Assert.False(State(s), s));

                Input.SetAxis("Horizontal", 0.7f);
                Input.mousePosition = new Vector3(100, 200, 0);
                // Turning on Ghost's renderer is what fires BECAME_VISIBLE.
                look.enabled = true;
                // The ball has a rigidbody and the gate a trigger collider, so moving the ball to
                // the origin starts the enter and stay events.
                ball.transform.position = Vector3.zero;                           // into the gate
                Engine.Frames(2);
                Assert.Empty(Engine.Errors());
                Assert.All(fired, s => Assert.True(State(s), s));
                Assert.False(State("Obj.SExit"));
                Assert.Equal(0.7f, (float)Var("h"));
                // The stored mouse y counts from the top of the screen, Screen.height - 200, while
                // x stays 100.
                Assert.Equal(new Vector3(100, Screen.height - 200, 0), (Vector3)Var("mouse"));
                Assert.Same(ball, Var("entered"));

                ball.transform.position = new Vector3(5, 0, 0);                   // and out again
                Engine.Frames(1);
                // Moving the ball back to x = 5 fires TRIGGER_EXIT, which also writes the ball
                // into the variable left.
                Assert.True(State("Obj.SExit"));
                Assert.Same(ball, Var("left"));
            }
        }
    }
}
