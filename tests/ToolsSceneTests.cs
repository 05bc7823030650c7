// Scene tools job (what the lesson's steps hand to the tools on the main object and on the parts):
// highlight by flashing (HighlightingControl) and by swapping materials (HighlightByChangeMatsControl),
// real/colour materials from 真实彩色材质.xls (RealColorMats), arrows recorded to and placed from the task's
// Arrow.json (ArrowMark), a GIF and a video on a part, particles following a variable, a persistent move while
// its variable is true, and a part's variable shown in the tip on a click (ShowVariable).
using System.Collections.Generic;
using System.IO;
using Blueprint.Data;
using Blueprint.extension.Tools;
using Expression.impl;
using Motion.MotionPlatform;
using Tests.Support;
using UnityEngine;
using Xunit;
using static Tests.Support.Sheets;

namespace Tests
{
    public class ToolsSceneTests
    {
        /// <summary>
        /// Builds a part whose material carries a known name, so later checks can tell material
        /// swaps apart by name; the BoxCollider lets mouse clicks hit it.
        /// </summary>
        static GameObject Part(string name, string material)
        {
            GameObject g = new GameObject(name);
            g.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard")) { name = material };
            g.AddComponent<BoxCollider>();
            return g;
        }

        [Fact]
        public void Highlights_AndRealColourMaterials()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                GameObject pump = Part("Pump", "Steel");
                GameObject main = new GameObject("MainScript");
                HighlightingControl flash = main.AddComponent<HighlightingControl>();
                main.AddComponent<HighlightByChangeMatsControl>();

                // Starts the part flashing between red and yellow; the colour read two frames
                // later must differ from the one five frames after that.
                flash.add(pump, Color.red, Color.yellow);
                Engine.Frames(2);
                HighlightableObject ho = pump.GetComponent<HighlightableObject>();
                Color c1 = ho.currentColor;
                Engine.Frames(5);
                Assert.True(ho.flashing);
                Assert.NotEqual(c1, ho.currentColor);
                // Destroy in Unity takes effect at the end of the frame, so one frame runs before
                // the controller is checked as gone.
                flash.delete(pump);
                Engine.Frames(1);
                Assert.Null(pump.GetComponent<CompoundObjectController>());
                Assert.Empty(flash.highlight_objs);

                // material blinking: original 0.2 s, highlight 0.2 s, ...; removing puts the original back
                Material red = new Material(Shader.Find("Standard")) { name = "Red" };
                HighlightByChangeMatsControl.AddHighlightOBJ(pump, new[] { red });
                // At 60 frames a second each 0.2 s phase lasts 12 frames. Frame 18 (0.3 s) falls
                // in the highlight phase (0.2–0.4 s), and frame 30 (0.5 s) falls back in the
                // original phase (0.4–0.6 s).
                Engine.Frames(18);
                Assert.Equal("Red", pump.GetComponent<Renderer>().sharedMaterials[0].name);
                Engine.Frames(12);
                Assert.NotEqual("Red", pump.GetComponent<Renderer>().sharedMaterials[0].name);
                HighlightByChangeMatsControl.DeleteHigglightOBJ(pump);
                // StartsWith allows for a suffix the engine may add to the restored material's
                // name.
                Assert.StartsWith("Steel", pump.GetComponent<Renderer>().sharedMaterials[0].name);

                // real and colour materials
                MotionPlatformData.projectName = "Pump";
                // Sheet "Color" has a header row and one row mapping part Pump to real material
                // Steel and colour material Blue.
                Write(data.Root + "/Resources/_Sketch/Pump/真实彩色材质.xls", "Color", R("物体", "真实材质", "彩色材质"), R("Pump", "Steel", "Blue"));
                // An empty Blue.mat under Color_Material is the asset found when the colour
                // material is loaded by name.
                File.WriteAllText(data.File("Resources/_Sketch/Color_Material/Blue.mat"), "");
                ConfigrationControl.IsRealMat = true;
                RealColorMats.isReal = true;
                RealColorMats colors = main.AddComponent<RealColorMats>();
                // One frame so the new component's start-up runs before it is toggled.
                Engine.Frames(1);
                // Each call switches mode: the first puts on the colour material Blue, the second
                // puts Steel back.
                colors.ChangeRealColor();
                Assert.Equal("Blue", pump.GetComponent<Renderer>().sharedMaterials[0].name);
                colors.ChangeRealColor();
                Assert.StartsWith("Steel", pump.GetComponent<Renderer>().sharedMaterials[0].name);
                // started again (a scene load) after colour was on, with colour configured
                RealColorMats.isReal = false;
                ConfigrationControl.IsRealMat = false;
                main.AddComponent<RealColorMats>();
                Engine.Frames(1);
                ConfigrationControl.IsRealMat = true;
                Assert.Equal("Blue", pump.GetComponent<Renderer>().sharedMaterials[0].name);
                Assert.Empty(Engine.Errors());
            }
        }

        [Fact]
        public void Arrows_GifVideoParticles_PersistentMove_AndVariableTip()
        {
            Engine.Reset();
            // The static decimal-places table and the tip flag are reset so values from earlier
            // tests do not leak in, and so the click below is what sets componentDisplay.
            VariableManager._varDecimalPlaces.Clear();
            FuncPara.componentDisplay = false;
            using (TempData data = new TempData())
            {
                GameObject pump = Part("Pump", "Steel");
                pump.transform.position = Vector3.up;          // level with the camera
                global::Roots.Cameras();
                GameObject main = new GameObject("MainScript", typeof(FunctionManager));   // it finds the camera rig
                ArrowMark arrows = main.AddComponent<ArrowMark>();
                Engine.Frames(1);

                // an arrow recorded for step C1 row 7 is placed where Arrow.json says
                MotionPlatformData.taskRootPath = data.Root + "/Task/";
                MotionPlatformData.taskName = "T1";
                MotionPlatformData.excelName = "C1";
                MotionPlatformData.mainRowNumber = 5;
                Directory.CreateDirectory(data.Root + "/Task/T1");
                string arrowFile = data.Root + "/Task/T1/Arrow.json";
                string[] fields = { "ID", "Object_Name", "Texture_Name", "Angle", "Size", "Position" };
                // One record of six fields, one value each, stored under the key "C1_7".
                new JsonOperator().JsonWriter(arrowFile, "C1_7", fields, new string[,] { { "7_1" }, { "Pump" }, { "arrow" }, { "45" }, { "0.5" }, { "1,2,0" } }, false);
                // The texture and its size are registered in static tables under the texture name
                // that the record refers to.
                ArrowMark.arrowTextures["arrow"] = new Texture2D(32, 128);
                ArrowMark.arrowTexturesSize["arrow"] = new Vector2(32, 128);
                arrows.Add(pump, "arrow", 0, 1, "7_1");
                Engine.Frames(1);
                // Recording to a second file and reading it back shows the arrow took its angle
                // 45, size 0.5 and position 1,2,0 from Arrow.json's record.
                arrows.recordArrow(data.Root + "/again.json", CameraObserver.MainCamera_Follow);
                BlueTable again = new JsonOperator().Blue_JsonReader(data.Root + "/again.json", "C1_7");
                Assert.Equal("45", again[0][3].ToString());
                Assert.Equal("0.5", again[0][4].ToString());
                string[] pos = again[0][5].ToString().Split(',');
                Assert.True(Vector3.Distance(new Vector3(1, 2, 0), new Vector3(float.Parse(pos[0]), float.Parse(pos[1]), float.Parse(pos[2]))) < 1e-3f);

                // a GIF (its first frame) and a video on the part's material; stopping gives the material back
                byte[] redCorner = System.Convert.FromBase64String("R0lGODdhAgACAIAAAAAAAPgAACwAAAAAAgACAIAAAAD4AAACAgxeADs=");   // 2 x 2, red top left
                // The same bytes are written to two paths: the resource folder, and the path
                // handed to StartGIFOnOBJ.
                File.WriteAllBytes(data.File("Resources/_Sketch/Texture/2.gif"), redCorner);
                File.WriteAllBytes(data.File("Gif/run.gif"), redCorner);
                Texture2D steel = new Texture2D(4, 4);
                // A known texture is set first, so stopping can be checked with Assert.Same.
                pump.GetComponent<Renderer>().material.mainTexture = steel;
                GIFOnOBJ gif = pump.AddComponent<GIFOnOBJ>();
                gif.StartGIFOnOBJ("/Gif/run.gif", true, 10);
                Engine.Frames(1);
                Texture2D frame = (Texture2D)pump.GetComponent<Renderer>().material.mainTexture;
                // Pixel y counts from the bottom, so in a 2 × 2 texture (0, 1) is the top-left
                // pixel.
                Assert.True(frame.GetPixel(0, 1).r > 0.9f && frame.GetPixel(0, 1).g < 0.1f);
                // Passing false stops the GIF and puts the earlier texture back.
                gif.StartGIFOnOBJ("/Gif/run.gif", false, 10);
                Assert.Same(steel, pump.GetComponent<Renderer>().material.mainTexture);

                File.WriteAllText(data.File("Resources/_Sketch/Vedio/intro.mp4"), "");
                VedioOnOBJ video = main.AddComponent<VedioOnOBJ>();
                video.StartVedioOnOBJ(pump, "intro", true, true);
                MovieTexture movie = (MovieTexture)pump.GetComponent<Renderer>().materials[0].mainTexture;
                Assert.True(movie.isPlaying);
                Assert.NotNull(pump.GetComponent<AudioSource>());
                video.StartVedioOnOBJ(pump, "intro", false, true);
                Assert.False(movie.isPlaying);
                main.AddComponent<VedioOnOBJ>().StartVedioOnOBJ(pump, "intro", false, true, 1f);   // a fading stop before any play does nothing

                // particles follow their variable; the move runs while its variable is true
                ExpressionManager.CreateVariable("flow", "float", 12f);
                ExpressionManager.CreateVariable("run", "bool", true);
                VariableManager._varDecimalPlaces["flow"] = -1;
                GameObject smoke = new GameObject("Smoke");
                smoke.AddComponent<ParticleSystem>();
                ParticleControl particles = smoke.AddComponent<ParticleControl>();
                // The "Rate" setting is bound to variable flow, so the emission rate reads 12,
                // that variable's value.
                particles.StartParticle(true, 2, 30, 0.5f, new Dictionary<string, string> { { "Rate", "flow" } });
                Engine.Frames(1);
                Assert.True(smoke.GetComponent<ParticleSystem>().isPlaying);
                Assert.Equal(12f, smoke.GetComponent<ParticleSystem>().emission.rateOverTime.constant);

                // Speed 3 upward in world space while run is true: 20 frames at 60 a second give 3
                // × 20 / 60 = 1 unit. Once run turns false, the next 20 frames add nothing, so y
                // stays at 1.
                main.AddComponent<PersistentMove>().AddPersistentMove(smoke, 3, Vector3.up, "world", null, "run");
                Engine.Frames(20);
                ExpressionManager.ChangeValue("run", false);
                Engine.Frames(20);
                Assert.Equal(1f, smoke.transform.position.y, 3);

                // the part's variable in the tip, on a click over it
                pump.AddComponent<ShowVariable>().Initial("流量：", "flow");
                // The mouse is put on the pump's screen point a frame before the click, so the
                // click lands over the part.
                Input.mousePosition = Camera.main.WorldToScreenPoint(pump.transform.position);
                Engine.Frames(1);
                Input.ClickMouse(0);
                Engine.Frames(1);
                Assert.True(FuncPara.componentDisplay);
                // The tip text is the label followed by flow's value, 12.
                Assert.Equal("流量：12", FuncPara.componentString);
                Assert.Empty(Engine.Errors());
            }
        }
    }
}
