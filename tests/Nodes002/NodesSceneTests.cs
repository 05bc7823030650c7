// Camera, light, material, highlight and transparency nodes; application, scene and system nodes;
// debug; speech (the stand-in speech program) — through a project loaded as Main loads it.
using System.Globalization;
using System.Linq;
using System.Threading;
using Blueprint.framework.impl;
using Tests.Support;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.Support.Sheets;

namespace Tests.Nodes002
{
    /// <summary>
    /// Each test resets the engine, builds its scene objects by hand, loads a project whose state
    /// rows name those objects, steps frames and then reads the engine's error log and the changed
    /// components or variables.
    /// </summary>
    public class NodesSceneTests
    {
        [Fact]
        public void CameraLightMaterialHighlightAndTransparency()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                new GameObject("Host");
                Camera cam1 = new GameObject("Cam1").AddComponent<Camera>();
                Camera cam2 = new GameObject("Cam2").AddComponent<Camera>();
                // Cam1 starts off and Cam2 on, so the asserts after the frame show ACTIVE_CAMERA
                // "Cam1,Cam2" enabling the first camera listed and disabling the second.
                cam1.enabled = false;
                Light sun = new GameObject("Sun").AddComponent<Light>();
                GameObject cube = new GameObject("Cube");
                Renderer r = cube.AddComponent<MeshRenderer>();
                // Each renderer gets its own Standard material, so the colour writes below have a
                // material to change and read back.
                r.material = new Material(Shader.Find("Standard"));
                GameObject glass = new GameObject("Glass");
                Renderer g = glass.AddComponent<MeshRenderer>();
                g.material = new Material(Shader.Find("Standard"));
                // The paint colour is given in 0 to 255 channels: (255,0,0,255) is checked below
                // as Color.red, that is 1,0,0,1.
                NodesProject p = NodesValueTests.AllOn(new[] { R("BlueVar"), R("mat", "material", "") },
                    R("Cam", "ACTIVE_CAMERA", "Cam1,Cam2"),
                    R("Light", "SET_LIGHT_INTENSITY", "Sun,2.5"),
                    R("Shadow", "SET_SHADOW_STRENGTH", "Sun,0.5"),
                    R("Paint", "SET_MATERIAL_COLOR", "Cube,0,none,_Color,(255,0,0,255)"),
                    R("Glow", "OBJ_HighLighting", "Cam1,Cube,(255,0,0),(255,255,0),false"),
                    R("Fade", "OBJ_Transparent", "Glass,0.5"),
                    R("Line", "DRAW_LINE", "(0,255,0),(0,0,0),(1,1,1)"),
                    R("GetMat", "GET_MATERIAL", "Cube,0,true,*mat"));
                // highlight and transparency are switched on by a state change (Active): a trigger that always holds
                p.Triggers = new[] { R("Go", "FLOAT_COMPARE", "1,0,0,>") };
                // S starts false and turns true on the first frame Go is the active trigger. Its
                // last cell then switches Glow and Fade on, and that change is what runs them.
                p.States = p.States.Concat(new[] {
                    R("", "#触发", "Go", "", "Obj.S"),
                    R("", "S", "bool", "false", "ActiveTrigger==\"Obj.Go\"", "state>true", "Obj.Glow>true,Obj.Fade>true") }).ToArray();
                p.Load(data);
                Engine.Frames(1);
                Assert.Empty(Engine.Errors());
                Assert.True(cam1.enabled);
                Assert.False(cam2.enabled);
                Assert.Equal(2.5f, sun.intensity);
                Assert.Equal(0.5f, sun.shadowStrength);
                Assert.Equal(Color.red, r.material.color);
                Assert.NotNull(cam1.GetComponent<HighlightingEffect>());
                Assert.NotNull(cube.GetComponent<CompoundObjectController>());
                Assert.Equal(0.5f, g.material.color.a, 3);
                // Assert.Same shows GET_MATERIAL wrote the renderer's own shared material object
                // into mat.
                Assert.Same(r.sharedMaterial, BlueVarManager.GetBlueVar("mat").GetValue());   // a literal index

                // a transparency written with a dot, loaded on a machine whose culture writes a decimal comma
                Renderer pane = new GameObject("Pane").AddComponent<MeshRenderer>();
                pane.material = new Material(Shader.Find("Standard"));
                // The thread's culture is saved first so the finally block can put it back
                // whatever the load does.
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                // de-DE writes a comma as the decimal separator and a dot as the group separator,
                // so a culture-dependent parse of 0.25 would not give a quarter. The asserts at
                // the end expect 0.25 and 0.5 exactly.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    // A second project, Q, is written into the same data folder beside P and
                    // reuses the always-holding trigger. Fade starts off and is switched on only
                    // by S's change.
                    new NodesProject
                    {
                        Triggers = p.Triggers,
                        Actions = new[] { R("Fade", "OBJ_Transparent", "Pane,0.25"), R("Tip", "SET_RANDOM_ANGLE", "Pane,Self,(0.5,0.5),old,old") },
                        States = new[] { R("Obj", "Pane"), R("", "#响应", "Fade", "bool", "false"), R("", "#触发", "Go", "", "Obj.S"),
                                         R("", "#响应", "Tip", "bool", "true"),
                                         R("", "S", "bool", "false", "ActiveTrigger==\"Obj.Go\"", "state>true", "Obj.Fade>true") },
                    }.Load(data, "Q");
                    // The frame runs before the culture is restored, so the state change and the
                    // node runs it causes also see the comma culture.
                    Engine.Frames(1);
                }
                finally
                {
                    // Restoring in finally means a failing load cannot leave the comma culture on
                    // this thread.
                    Thread.CurrentThread.CurrentCulture = culture;
                }
                Assert.Empty(Engine.Errors());
                Assert.Equal(0.25f, pane.material.color.a, 3);
                // The random x range (0.5,0.5) holds a single value, so the angle is exactly 0.5
                // degrees when the dot-written range is read correctly.
                Assert.Equal(0.5f, pane.transform.localEulerAngles.x, 2);
            }
        }

        [Fact]
        public void ApplicationSceneSystemAndDebug()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                new GameObject("Host");
                // now is a string variable that GET_SYSTEM_DATA_TIME fills with the current time
                // in the yyyy format, the four-digit year.
                NodesProject p = NodesValueTests.AllOn(new[] { R("BlueVar"), R("now", "string", "") },
                    R("Slow", "SET_TIMESCALE", "0.5"),
                    R("Clock", "GET_SYSTEM_DATA_TIME", "*now,yyyy"),
                    R("Say", "DEBUG", "Log,hello + world"),
                    R("Quit", "QUIT", "x"),
                    R("Level", "LOAD_LEVEL", "Lesson2,true,true"));
                // QUIT acts on a state change (Active): a trigger that always holds
                p.Triggers = new[] { R("Go", "FLOAT_COMPARE", "1,0,0,>") };
                // Rows shorter than three cells, such as the Obj row, are kept before r[2] is
                // read, which would otherwise be out of range. Any Quit row already in the states
                // is dropped and replaced by one starting false, so QUIT runs only through S.
                p.States = p.States.Where(r => r.Length < 3 || r[2] != "Quit").Concat(new[] {
                    R("", "#响应", "Quit", "bool", "false"),
                    R("", "#触发", "Go", "", "Obj.S"),
                    R("", "S", "bool", "false", "ActiveTrigger==\"Obj.Go\"", "state>true", "Obj.Quit>true") }).ToArray();
                p.Load(data);
                Engine.Frames(1);
                Assert.Empty(Engine.Errors());
                Assert.Equal(0.5f, Time.timeScale);
                Assert.Equal(System.DateTime.Now.ToString("yyyy"), (string)BlueVarManager.GetBlueVar("now").GetValue());
                Assert.Contains("hello world", Engine.Logged(LogType.Log));
                Assert.True(SceneManager.GetSceneByName("Lesson2").isLoaded, "scene");   // added to the scene
                // QUIT is observed through the EngineLoop.Quitting flag.
                Assert.True(EngineLoop.Quitting, "quit");
            }
        }

        [Fact]
        public void WindowsVoice_StartsTheSpeechProgramWithTheText()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                new GameObject("Host");
                // Voice's on-value is a string that starts empty. S's last cell writes the text
                // into it on the first frame, because FLOAT_COMPARE of 1 against 0 with > holds at
                // once. The test then expects exactly that one text among the spoken texts.
                new NodesProject
                {
                    Triggers = new[] { R("Go", "FLOAT_COMPARE", "1,0,0,>") },
                    Actions = new[] { R("Voice", "WindowsVoice", "x") },
                    States = new[] {
                        R("Obj", "Host"),
                        R("", "#触发", "Go", "", "Obj.S"),
                        R("", "#响应", "Voice", "string", ""),
                        R("", "S", "bool", "false", "ActiveTrigger==\"Obj.Go\"", "state>true", "Obj.Voice>\"你好世界\""),
                    },
                }.Load(data);
                Engine.Frames(1);
                Assert.Empty(Engine.Errors());
                // the build put the speech program where the shipped Voice路径.txt points a player build
                Assert.Equal(new[] { "你好世界" }, data.Spoken(1));
            }
        }
    }
}
