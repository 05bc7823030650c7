// The motion platform's jobs (003_Motion), one test a job, through its own code: the registry from the
// shipped PlatformExtension.xls, a lesson's MAIN row built into steps and played, state save and
// restore, location snapshots, the auto disassembly tables, variables and expressions, the licence.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Blueprint.Data;
using Blueprint.extension.Tools;
using Motion.Location;
using Motion.MotionPlatform;
using Motion.StateControl;
using Tests.Support;
using UnityEngine;
using Xunit;
using static Tests.Support.Sheets;
using static Tests.Motion003.MotionLesson;

namespace Tests.Motion003
{
    /// <summary>
    /// Each test opens its own TempData scope and calls MotionLesson.Reset first, so no test relies
    /// on what another one left in the platform's static tables, variables or scene.
    /// </summary>
    public class MotionJobTests
    {
        /// <summary>
        /// Spot-checks a few registry entries, then walks every function in FunctionList and
        /// resolves its parse class and each of its step classes by name. The function or step name
        /// is the assert message, so a failure names the entry that did not resolve.
        /// </summary>
        [Fact]
        public void Registry_MapsEverySymbolToItsClass()
        {
            using (TempData data = new TempData())
            {
                MotionLesson.Reset();
                Assert.Contains("EXCEL", Motion_Data.AllSheetName);
                Assert.Contains("PROGRAM", Motion_Data.MainIDRow);
                // GENERAL sits at index 5, the sixth cell. The lessons below follow this: their
                // MAIN title rows put "GENERAL" after the 序号, ID and three empty cells.
                Assert.Equal(5, Motion_Data.MainColIndex["GENERAL"]);
                Assert.True(Motion_Data.MainIsSynchronized["GENERAL"]);
                Assert.True(Motion_Data.MainCollumnFunctionAllow("GENERAL", "PICTURE", 2));
                // The inner dictionary is keyed by the symbol in capitals: PROGRAM's SETTOOLPOS
                // maps to a class name without the namespace, which the loop below prefixes.
                Assert.Equal("Motion_Program_SetToolPos", Motion_Data.MotionFunctionClassDic["PROGRAM"]["SETTOOLPOS"]);
                foreach (string function in Motion_Data.FunctionList)
                {
                    // Registry entries hold bare class names, so the namespace is added before the
                    // lookup; the dictionary name is used exactly as the registry spells it.
                    Type parser = Motion_TypeGet.MotionTypeGet("Motion.MotionPlatform." + Motion_Data.FucntionParseDic[function]);
                    // IsAssignableFrom returns false for a null type, so a class name that does
                    // not resolve fails here as well as one that resolves to the wrong kind of
                    // class.
                    Assert.True(typeof(IMotionInfoManager).IsAssignableFrom(parser), function);
                    foreach (string step in Motion_Data.MotionFunctionClassDic[function].Values)
                    {
                        // Every step class listed under a function must be a step-info type, not
                        // only the first, so the whole Values collection is checked.
                        Assert.True(typeof(IMotionFunctionInfo).IsAssignableFrom(Motion_TypeGet.MotionTypeGet("Motion.MotionPlatform." + step)), step);
                    }
                }
                // Resolving the types must not have logged anything; a lookup that only logs and
                // returns a type would still fail the test here.
                Assert.Empty(Engine.Errors());
            }
        }

        /// <summary>
        /// A lesson whose MAIN row holds move, rotate, set position, visual path, move-and-rotate, show/hide,
        /// material, music, highlight, transparency, marker, set variable, picture and picture-in-picture
        /// items: the parse classes make the right steps, and played together each one changes its objects
        /// over its time.
        /// </summary>
        [Fact]
        public void StepBuilding_MainRowBecomesSteps_ThatMoveAndChangeTheirObjects()
        {
            using (TempData data = new TempData())
            {
                MotionLesson.Reset();
                string task = Task(data);
                // Start positions are chosen so each step's end can be worked out by hand. Box at
                // the origin moved by 4,0,0 ends at (4,0,0), and Lid, one above it, ends at
                // (4,1,0).
                GameObject box = Obj("Box", Vector3.zero, typeof(MeshRenderer), typeof(BoxCollider));
                GameObject lid = Obj("Lid", new Vector3(0, 1, 0));
                GameObject wheel = Obj("Wheel", new Vector3(0, 0, 5));
                GameObject cam = Obj("Cam", new Vector3(10, 0, 0), typeof(Camera));
                GameObject lamp = Obj("Lamp", new Vector3(0, 3, 0), typeof(MeshRenderer), typeof(BoxCollider));
                GameObject tool = Obj("Tool", new Vector3(5, 5, 5));
                GameObject gear = Obj("Gear", new Vector3(0, 0, -5));
                // Box and Lamp get separate materials: ChangeMats swaps Box's material, and the
                // fade works on Lamp's. Because Lamp's material is a copy, neither change reaches
                // the other object.
                Material steel = new Material("");
                steel.name = "Steel";
                steel.color = Color.white;
                box.GetComponent<Renderer>().material = steel;
                lamp.GetComponent<Renderer>().material = new Material(steel);
                global::Roots.Cameras();
                // Creating MainScript with a FunctionManager is what makes
                // MotionPlatformData.Main_GameObject available on the next line; the music step
                // plays through its AudioSource.
                Obj("MainScript", Vector3.zero, typeof(AudioSource), typeof(FunctionManager));   // the main object, the PiP camera
                MotionPlatformData.Main_GameObject.GetComponent<AudioSource>().loop = true;   // plays until the step stops it
                Obj("Reflection", Vector3.zero, typeof(ReflectionManager));
                Obj("Effects", Vector3.zero, typeof(HighlightingControl), typeof(Transparent));
                string res = "Resources/_Sketch/P1/";
                // These empty files let the name lookups of ChangeMats (Glass), Mark (Arrow),
                // Music (beep) and the picture step (pic1) find an asset. The Arrow loaded from
                // Resources gets a MeshRenderer so the mark's renderer can be checked at the end.
                File.WriteAllText(data.File(res + "_材质及预制件/Glass.mat"), "");
                File.WriteAllText(data.File(res + "_材质及预制件/Arrow.prefab"), "");
                ((GameObject)Resources.Load("_Sketch/P1/_材质及预制件/Arrow")).AddComponent<MeshRenderer>();
                File.WriteAllText(data.File("Resources/_Sketch/MP3/beep.mp3"), "");
                File.WriteAllText(data.File(res + "T1/_图片/pic1.png"), "");
                Directory.CreateDirectory(task + "/_图片");
                // An empty JSON object is a valid picture store; PicInitialize then reads it for
                // task T1.
                File.WriteAllText(task + "/_图片/PictureStore.json", "{}");
                PictureControler.Picture.PicInitialize("T1");
                // speed starts at 1.5 with one decimal place. The SetVariable row doubles it,
                // which is why 3 is expected after playback.
                Expression.impl.ExpressionManager.CreateVariable("speed", "float", "1.5");
                VariableManager._varList.Add("speed");
                VariableManager._varDecimalPlaces.Add("speed", 1);
                // Path P1 has three points, each with a position, an euler angle and a view angle.
                // Cam starts at (10,0,0) and is expected at (15,0,5), which is its start plus the
                // last point 5,0,5; it is also expected to end at yaw 180 and a field of view of
                // 30.
                new JsonOperator().JsonWriter(task + "/PathControl.json", "P1", new[] { "POS", "EULER", "VIEW" },
                    new string[,] { { "0,0,0", "0,0,5", "5,0,5" }, { "0,0,0", "0,90,0", "0,180,0" }, { "60", "40", "30" } }, true);

                string lesson = data.File("Tasks/T1/C/C1.xls");
                // The single MAIN row lists fourteen items in its GENERAL cell, separated by |,
                // with time 0. Build turns each item into one step, in the order written.
                Write(lesson, "MAIN", R("序号", "ID", "", "", "", "GENERAL", "TRIGGER", "时间"),
                    R("1", "M1", "", "", "", "EXCEL@1|EXCEL@2|EXCEL@3|EXCEL@4|EXCEL@5|PROGRAM@1|PROGRAM@2|PROGRAM@3|PROGRAM@4|PROGRAM@5|PROGRAM@6|PROGRAM@7|PICTURE@1|PIP@1", "", "0"));
                // A group's number is its column after the first: G0 holds Box and, in the next
                // row, Lid, so Lid moves with Box. The others are G1 Wheel, G2 Cam, G3 Lamp, G4
                // Tool and G5 Gear, and the 组 cells of the EXCEL and PROGRAM rows refer to these
                // numbers.
                Write(lesson, "Group", R("组", "G0", "G1", "G2", "G3", "G4", "G5"),
                    R("", "Box", "Wheel", "Cam", "Lamp", "Tool", "Gear"),
                    R("", "Lid", "", "", "", "", ""));
                // Worked times: SimpleMove covers 4 at speed 2 in 2 s. SimpleRotate turns 90° at
                // 45°/s in 2 s. MoveAndRotate moves Gear 2 along z at speed 1 while turning 180°
                // about z at 90°/s, both in 2 s. SetPos puts Tool at 1,2,3 / 0,90,0, and
                // VisualPath runs Cam along P1 at speed 10.
                Write(lesson, "EXCEL", R("序号", "ID", "组", "类型", "加速", "速度", "向量", "轴", "", "角速度", "角度", "参考", "位置", "角度"),
                    R("1", "1", "0", "SimpleMove", "", "2", "4,0,0", "", "", "", "", "", "", ""),
                    R("2", "2", "1", "SimpleRotate", "", "", "", "0,1,0", "", "45", "90", "", "", ""),
                    R("3", "3", "4", "SetPos", "", "", "", "", "", "", "", "", "1,2,3", "0,90,0"),
                    R("4", "4", "2", "VisualPath", "P1", "10", "", "", "", "", "", "", "", ""),
                    R("5", "5", "5", "MoveAndRotate", "", "1", "0,0,2", "0,0,1", "", "90", "180", "", "", ""));
                // HideShow, ToolHighlighting and ToolTransparent all use group 3 (Lamp), which is
                // what the flags in the play loop watch. Mark hangs Arrow 0,1,0 above Box, so it
                // ends at (4,1,0) once Box has moved.
                Write(lesson, "PROGRAM", R("序号", "ID", "类型", "组", "", "", "", "", "", ""),
                    R("1", "1", "HideShow", "3", "true", "", "", "", "", ""),
                    R("2", "2", "ChangeMats", "Box", "Steel", "Glass", "", "", "", ""),
                    R("3", "3", "Music", "beep", "false", "1", "true", "", "", ""),
                    R("4", "4", "ToolHighlighting", "3", "true", "false", "1", "true", "255,0,0", "0,255,0"),
                    R("5", "5", "ToolTransparent", "3", "0.3", "false", "1", "true", "", ""),
                    R("6", "6", "Mark", "Box", "Arrow", "0,1,0", "0,0,0", "1,1,1", "true", ""),
                    R("7", "7", "SetVariable", "speed", "speed*2", "", "", "", "", ""));
                Write(lesson, "PICTURE", R("序号", "ID", "图片", "比例", "跟随", "时间", "消失"), R("1", "1", "pic1", "", "false", "1", "true"));
                // PIP at right_up with size 0.3,0.2 places the camera's viewport at x = 1 − 0.3
                // and y = 1 − 0.2, giving the Rect (0.7, 0.8, 0.3, 0.2) checked at the end. Its
                // time is 2 and 消失 is TRUE.
                Write(lesson, "PIP", R("序号", "ID", "位置", "大小", "时间", "参考", "位置", "角度", "视野", "照准", "消失", "方形"),
                    R("1", "1", "right_up", "0.3,0.2", "2", "", "0,5,-10", "10,0,0", "40", "", "TRUE", "FALSE"));

                // Every other sheet name the registry knows is written with only a title row, so
                // the lesson holds all the sheets in AllSheetName.
                foreach (string sheet in Motion_Data.AllSheetName.Except(new[] { "MAIN", "Group", "EXCEL", "PROGRAM", "PICTURE", "PIP" }))
                {
                    Write(lesson, sheet, R("序号", "ID"));
                }

                BlueTableSet set = Read(lesson);
                List<IMotion> steps = new List<IMotion>();
                // Build gets the GENERAL cell of the first MAIN row, found through the registry's
                // column index rather than a fixed number. It must return true and fill steps; a
                // fresh list is passed for the other list argument.
                Assert.True(Build(set, "GENERAL", set["MAIN"][0][Motion_Data.MainColIndex["GENERAL"]], steps, new List<IList<IMotion>>()));
                // Five EXCEL items become BasicMotion, seven PROGRAM items become FunctionMotion,
                // and the picture and PIP items become one step each: fourteen steps in MAIN-row
                // order.
                Assert.Equal(new[] { "BasicMotion", "BasicMotion", "BasicMotion", "BasicMotion", "BasicMotion",
                    "FunctionMotion", "FunctionMotion", "FunctionMotion", "FunctionMotion", "FunctionMotion", "FunctionMotion", "FunctionMotion",
                    "PictureMotion", "PIPInfoClass" }, steps.Select(m => m.GetType().Name));
                // 4 units at speed 2 gives an end time of 2, compared to three decimal places.
                Assert.Equal(2f, steps[0].EndTime, 3);

                // Each effect holds for only part of the run, so each flag is OR-ed in every
                // frame. They are compared together afterwards so a failure shows which ones
                // stayed False.
                bool checkedHalf = false, lampHidden = false, highlighted = false, faded = false, pictureShown = false, pipShown = false, playing = false;
                Play(steps, 30f, time =>
                {
                    // Lamp only counts as hidden when its renderer and its collider are both off.
                    lampHidden |= !lamp.GetComponent<Renderer>().enabled && !lamp.GetComponent<Collider>().enabled;
                    highlighted |= lamp.GetComponent("HighlightableObject") != null;
                    faded |= Mathf.Abs(lamp.GetComponent<Renderer>().materials[0].color.a - 0.3f) < 0.01f;
                    pictureShown |= PictureControler.Picture.PicSwitch["pic1"];
                    pipShown |= MotionPlatformData.PipCameraObj.GetComponent<Camera>().enabled;
                    playing |= MotionPlatformData.Main_GameObject.GetComponent<AudioSource>().isPlaying;
                    // The mid-point check runs once, in the first frame at or after 1 s, when each
                    // 2 s step is half done.
                    if (!checkedHalf && time >= 1f)
                    {
                        checkedHalf = true;
                        Assert.InRange(box.transform.position.x, 1.9f, 2.1f);          // half way along 4,0,0 at speed 2
                        Assert.InRange(lid.transform.position.x, 1.9f, 2.1f);          // the child goes with it
                        Assert.InRange(wheel.transform.eulerAngles.y, 43f, 47f);       // 45 of 90 degrees
                        // At 1 s Gear has moved 1 of its 2 (z from −5 to −4) and turned 90 of its
                        // 180°.
                        Assert.InRange(gear.transform.position.z, -4.1f, -3.9f);
                        Assert.InRange(gear.transform.eulerAngles.z, 88f, 92f);
                        // Unity names material instances with " (Instance)", so it is stripped
                        // before the name is compared.
                        Assert.Equal("Glass", box.GetComponent<Renderer>().materials[0].name.Replace(" (Instance)", ""));
                    }
                });
                // The seven values are joined into one string so a single assert reports the whole
                // set.
                Assert.Equal("True True True True True True True", string.Join(" ", checkedHalf, lampHidden, highlighted, faded, pictureShown, pipShown, playing));
                Engine.Frames(1);                                                      // Destroy takes effect at the frame's end
                Near(new Vector3(4, 0, 0), box.transform.position);
                Near(new Vector3(4, 1, 0), lid.transform.position);
                Assert.Null(lid.transform.parent);                                     // handed back to its own parent
                NearEuler(new Vector3(0, 90, 0), wheel.transform.eulerAngles);
                Near(new Vector3(1, 2, 3), tool.transform.position);
                NearEuler(new Vector3(0, 90, 0), tool.transform.eulerAngles);
                // Cam ends at its start (10,0,0) plus P1's last position 5,0,5.
                Near(new Vector3(15, 0, 5), cam.transform.position);
                NearEuler(new Vector3(0, 180, 0), cam.transform.eulerAngles);
                // The field of view ends at the last VIEW value of the path, 30.
                Assert.Equal(30f, cam.GetComponent<Camera>().fieldOfView, 2);
                Near(new Vector3(0, 0, -3), gear.transform.position);
                NearEuler(new Vector3(0, 0, 180), gear.transform.eulerAngles);
                // The mark is a child of Box named "Box~Arrow", the object name and the prefab
                // name joined by ~.
                Transform mark = box.transform.Find("Box~Arrow");
                Near(new Vector3(4, 1, 0), mark.position);
                Assert.True(mark.GetComponent<Renderer>().enabled);
                Assert.Equal(3f, (float)VariableManager.GetValue("speed"));
                Assert.False(MotionPlatformData.Main_GameObject.GetComponent<AudioSource>().isPlaying);
                Assert.Null(lamp.GetComponent("HighlightableObject"));   // highlighting ends with its time
                Assert.Equal(1f, lamp.GetComponent<Renderer>().materials[0].color.a);   // and so does the fade
                Assert.False(PictureControler.Picture.PicSwitch["pic1"]);
                Assert.False(MotionPlatformData.PipCameraObj.GetComponent<Camera>().enabled);
                Assert.Equal(new Rect(0.7f, 0.8f, 0.3f, 0.2f), MotionPlatformData.PipCameraObj.GetComponent<Camera>().rect);
                Assert.Empty(Engine.Errors());
            }
        }

        /// <summary>
        /// Every State_* kind: the states the steps of sheet row 3 record, the start states InitState takes
        /// at row 1, both written to StateIndex.json / StateControl.json; a new run reads them back and
        /// jumps to row 4 (after the steps) and back to row 2 (the start).
        /// </summary>
        [Fact]
        public void StateSaveAndRestore_JumpsToAStepAndBack()
        {
            using (TempData data = new TempData())
            {
                MotionLesson.Reset();
                string root = Task(data) + "/";
                // The StateControl.xls path is the same for every StateManager here; it is handed
                // to ParaInitialize along with the task root and the C/ folder.
                string xls = data.StreamingAssets + "/Sketch/StateControl/StateControl.xls";
                GameObject box = Obj("Box", Vector3.zero, typeof(MeshRenderer), typeof(BoxCollider));
                Material steel = new Material("");
                steel.name = "Steel";
                box.GetComponent<Renderer>().material = steel;
                GameObject ground = Obj("Ground", Vector3.zero, typeof(Terrain), typeof(BoxCollider));
                Camera cam = Obj("Cam", Vector3.zero, typeof(Camera)).GetComponent<Camera>();
                Light lamp = Obj("Lamp", Vector3.zero, typeof(Light)).GetComponent<Light>();
                GameObject holder = Obj("Holder", Vector3.zero);
                GameObject part = Obj("Part", Vector3.zero);
                GameObject gear = Obj("Gear", Vector3.zero);
                Animation anim = Obj("Door", Vector3.zero, typeof(Animation)).GetComponent<Animation>();
                anim.clip = new AnimationClip { name = "Open", length = 2f };
                // With no FunctionManager in this scene, Main_GameObject is set directly so the
                // music state has an AudioSource to play on.
                MotionPlatformData.Main_GameObject = Obj("MainScript", Vector3.zero, typeof(AudioSource));
                MotionPlatformData.Main_GameObject.GetComponent<AudioSource>().loop = true;
                File.WriteAllText(data.File("Resources/_Sketch/P1/_材质及预制件/Glass.mat"), "");
                File.WriteAllText(data.File("Resources/_Sketch/P1/_材质及预制件/Arrow.prefab"), "");
                ((GameObject)Resources.Load("_Sketch/P1/_材质及预制件/Arrow")).AddComponent<MeshRenderer>();
                File.WriteAllText(data.File("Resources/_Sketch/MP3/beep.mp3"), "");
                Expression.impl.ExpressionManager.CreateVariable("speed", "float", "1.5");
                VariableManager._varList.Add("speed");
                VariableManager._varDecimalPlaces.Add("speed", 1);

                StateManager record = new StateManager();
                record.ParaInitialize(root, "C/", xls);
                // Every recorded state goes to table C1, row 3; only the kind, the object and its
                // parameters differ.
                Action<string, string, Hashtable> add = (id, value, para) => record.AddState("C1", 3, id, value, para);
                add("State_Variables", "Variables", new Hashtable { { "speed", 3f } });
                add("State_HideShow", "Box", new Hashtable { { "IsHide", true } });
                add("State_HideShowTerrain", "Ground", new Hashtable { { "IsHide", true } });
                add("State_CameraEnable", "Cam", new Hashtable { { "Enable", false } });
                add("State_CameraView", "Cam", new Hashtable { { "View", 30f } });
                add("State_ChangeMats", "Box", new Hashtable { { "OldMats", "Steel" }, { "NewMats", "Glass" } });
                add("State_LightControl", "Lamp", new Hashtable { { "IsLightOn", false } });
                // A mark state names the mark "Box~Arrow" and records the parent object, the
                // prefab, its local position, euler angles and scale, and whether it shows.
                add("State_Mark", "Box~Arrow", new Hashtable { { "Gamobject", "Box" }, { "Prefab", "Arrow" }, { "Pos", "0,1,0" }, { "Eul", "0,0,0" }, { "Scale", "1,1,1" }, { "Show", "true" } });
                add("State_Max", "Door", new Hashtable { { "AnimationName", "Open" }, { "State", "End" } });
                add("State_Music", "Music", new Hashtable { { "File", "beep" }, { "isPlaying", true } });
                add("State_SetOBJParent", "Part", new Hashtable { { "SetOBJ", "Part" }, { "ParentOBJ", "Holder" } });
                add("State_Zoom", "Gear", new Hashtable { { "Value", "2,2,2" } });
                // WriteState writes what was added; nothing so far has changed the scene.
                record.WriteState();

                StateManager start = new StateManager();                 // the next run records the start at row 1
                start.ParaInitialize(root, "C/", xls);
                // InitState runs while the scene is still as built: Box and Ground shown, Cam on
                // with Unity's default 60° field of view, Steel on Box, the light on, and speed
                // 1.5. That is why the jump back to row 2 expects exactly these values.
                start.InitState("C1", 1);
                start.WriteState();
                Assert.True(File.Exists(root + "StateIndex.json") && File.Exists(root + "C/StateControl.json"));

                StateManager play = new StateManager();
                play.ParaInitialize(root, "C/", xls);
                // Jumping to row 4, past row 3, applies every state recorded at row 3. Each
                // following assert checks one State_* kind.
                play.SetState("C1", 4);
                Assert.Equal(3f, (float)VariableManager.GetValue("speed"));
                Assert.False(box.GetComponent<Renderer>().enabled);
                Assert.False(ground.GetComponent<Terrain>().enabled);
                Assert.False(cam.enabled);
                Assert.Equal(30f, cam.fieldOfView);
                Assert.Equal("Glass", box.GetComponent<Renderer>().materials[0].name.Replace(" (Instance)", ""));
                Assert.False(lamp.enabled);
                Assert.Equal(new Vector3(0, 1, 0), box.transform.Find("Box~Arrow").localPosition);
                // State "End" for the Open clip leaves the animation at its last frame, a
                // normalized time of 1.
                Assert.Equal(1f, anim["Open"].normalizedTime);
                Assert.True(MotionPlatformData.Main_GameObject.GetComponent<AudioSource>().isPlaying);
                Assert.Equal(holder.transform, part.transform.parent);
                Assert.Equal(new Vector3(2, 2, 2), gear.transform.localScale);

                // Jumping to row 2 puts back the start states recorded at row 1, undoing each
                // change the row-4 jump made.
                play.SetState("C1", 2);
                Assert.Equal(1.5f, (float)VariableManager.GetValue("speed"));
                Assert.True(box.GetComponent<Renderer>().enabled && box.GetComponent<Collider>().enabled);
                Assert.True(ground.GetComponent<Terrain>().enabled && ground.GetComponent<Collider>().enabled);
                Assert.True(cam.enabled);
                Assert.Equal(60f, cam.fieldOfView);
                Assert.Equal("Steel", box.GetComponent<Renderer>().materials[0].name.Replace(" (Instance)", ""));
                Assert.True(lamp.enabled);
                // The mark made by the row-4 jump did not exist at the start; after the jump back
                // it is still there, with its renderer off.
                Assert.False(box.transform.Find("Box~Arrow").GetComponent<Renderer>().enabled);
                Assert.Equal(0f, anim["Open"].normalizedTime);
                Assert.Null(part.transform.parent);
                Assert.Equal(Vector3.one, gear.transform.localScale);
                Assert.Empty(Engine.Errors());

                // A state whose object is not in the scene is logged at each jump, not thrown.
                MotionPlatformData.Main_GameObject.AddComponent<Transparent>();
                // The state is added at row 5 and the jump goes to row 6, after it. Jumping twice
                // checks that the second jump also only logs.
                play.AddState("C1", 5, "State_Transparent", "Gone", new Hashtable { { "Transparent_Percent", 0.5f }, { "isTransparent", true } });
                play.SetState("C1", 6);
                play.SetState("C1", 6);
                Assert.Contains(Engine.Errors(), e => e.Contains("State_Transparent"));
                play.InitState("C1", 1);                                  // the start record logs it too

                // A particle state from an empty gravity cell is logged at the jump, and the rest is set.
                ParticleSystem smoke = Obj("Smoke", Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
                // Size and Rate are filled but Gravity is empty. The jump must still set the start
                // size to 2 and log the gravity message.
                play.AddState("C1", 7, "State_Particle", "Smoke", new Hashtable { { "IsEmit", true }, { "Size", "2" }, { "Gravity", "" }, { "Rate", "30" } });
                play.SetState("C1", 8);
                Assert.Equal(2f, smoke.main.startSize.constant);
                Assert.Contains(Engine.Errors(), e => e.Contains("粒子特效的重力影响填写错误"));

                // A zoom over "Gone~Holder~Shade" recorded at the start, with Gone missing and Shade hidden, gives
                // Holder its own scale back and leaves Shade's alone once shown.
                GameObject shade = Obj("Shade", Vector3.zero);
                shade.SetActive(false);
                StateManager zoom = new StateManager();
                zoom.ParaInitialize(root, "C/", xls);
                // The three names and three scales are both joined by ~ and matched up in order.
                // Gone has no object in the scene.
                zoom.AddState("C1", 7, "State_Zoom", "Gone~Holder~Shade", new Hashtable { { "Value", "3,3,3~3,3,3~3,3,3" } });
                // The start scales are recorded while Holder's scale is 1 and Shade is inactive.
                zoom.InitState("C1", 1);
                // Holder is scaled to 4 after the start was recorded and Shade is switched on, so
                // the jump to row 2 must restore Holder to 1 and leave Shade at its own scale of
                // 1.
                holder.transform.localScale = new Vector3(4, 4, 4);
                shade.SetActive(true);
                zoom.SetState("C1", 2);
                Assert.Equal(Vector3.one, holder.transform.localScale);
                Assert.Equal(Vector3.one, shade.transform.localScale);
            }
        }

        /// <summary>
        /// The second case's states: with continuous recording the StateManager's new index entries go to
        /// CaseStateIndex.json too; CaseInit records the scene for the current case into
        /// CaseStateControl.json, and a new run's CaseInit(true) puts it back.
        /// </summary>
        [Fact]
        public void CaseStates_RecordPerCaseAndRestore()
        {
            using (TempData data = new TempData())
            {
                MotionLesson.Reset();
                string root = Task(data) + "/";
                string xls = data.StreamingAssets + "/Sketch/StateControl/StateControl.xls";
                GameObject box = Obj("Box", Vector3.zero, typeof(MeshRenderer));
                Light lamp = Obj("Lamp", Vector3.zero, typeof(Light)).GetComponent<Light>();
                Renderer screen = Obj("Screen", Vector3.zero, typeof(MeshRenderer)).GetComponent<Renderer>();
                screen.material = new Material("");
                GameObject ground = Obj("Ground", Vector3.zero, typeof(Terrain), typeof(BoxCollider));
                ground.GetComponent<Terrain>().enabled = false;                     // Case1 starts with the terrain hidden
                // Continuous recording has to be on before the StateManager adds states for the
                // new index entries to reach CaseStateIndex.json.
                MotionPlatformData.IsStateContinuous = true;
                File.WriteAllText(root + "CaseStateIndex.json", "");   // an empty index file reads as an empty index
                // EquipInit is called before the StateManager records its states, with the same
                // task root and StateControl.xls.
                CaseStateManager.EquipInit(root, xls);
                StateManager states = new StateManager();
                states.ParaInitialize(root, "C/", xls);
                states.AddState("C1", 3, "State_HideShow", "Box", new Hashtable { { "IsHide", true } });
                states.AddState("C1", 3, "State_LightControl", "Lamp", new Hashtable { { "IsLightOn", false } });
                // A video state for Screen; restoring the case start only has to leave a
                // VedioOnOBJ on it, with nothing playing.
                states.AddState("C1", 3, "State_VedioOnOBJ", "Screen", new Hashtable { { "VedioName", "clip" }, { "IsPlay", true }, { "IsLoop", false } });
                states.AddState("C1", 3, "State_HideShowTerrain", "Ground", new Hashtable { { "IsHide", false } });

                CaseStateManager.TaskName = "Case1";
                // CaseInit(false) records the scene for the case named in TaskName, Case1;
                // WriteState then writes both case files.
                CaseStateManager.CaseInit(false);
                CaseStateManager.WriteState();
                Assert.True(File.Exists(root + "CaseStateIndex.json") && File.Exists(root + "CaseStateControl.json"));

                // The scene is changed after recording, so CaseInit(true) has something to undo:
                // Box's renderer and the light are switched back on.
                box.GetComponent<Renderer>().enabled = false;
                lamp.enabled = false;
                CaseStateManager.EquipInit(root, xls);
                CaseStateManager.CaseInit(true);
                Assert.True(box.GetComponent<Renderer>().enabled);
                Assert.True(lamp.enabled);
                Assert.NotNull(screen.GetComponent<VedioOnOBJ>());                  // the case start's video entry: none playing
                Assert.Empty(Engine.Errors());
                // Case1 was recorded with the terrain hidden, so its restore also switches
                // Ground's collider off.
                Assert.False(ground.GetComponent<Collider>().enabled);
                CaseStateManager.TaskName = "Case2";                                // Case2 starts with it shown
                ground.GetComponent<Terrain>().enabled = true;
                // Recording Case2 with the terrain shown and restoring it at once switches the
                // collider back on, so each case keeps its own record.
                CaseStateManager.CaseInit(false);
                CaseStateManager.CaseInit(true);
                Assert.True(ground.GetComponent<Collider>().enabled);

                // A state whose object is not in the scene is recorded, then restored with a logged error.
                states.AddState("C1", 3, "State_Animator", "Gone", new Hashtable { { "IsSequence", false } });
                // The record made here includes the Animator state for the missing object Gone;
                // only the restore logs its error.
                CaseStateManager.CaseInit(false);
                CaseStateManager.CaseInit(true);
                Assert.Contains(Engine.Errors(), e => e.Contains("Gone"));
            }
        }

        /// <summary>LocationWrite keeps the start column and each later column's moved objects in NewLocation.json; LocationSet of a new run puts them back.</summary>
        [Fact]
        public void LocationSnapshots_WriteAndSetByColumn()
        {
            using (TempData data = new TempData())
            {
                MotionLesson.Reset();
                string root = Task(data) + "/C/";
                GameObject box = Obj("Box", Vector3.zero);
                GameObject lid = Obj("Lid", new Vector3(0, 1, 0));
                List<string> names = new List<string> { "Box", "Lid" };
                Dictionary<string, Transform> objects = new Dictionary<string, Transform> { { "Box", box.transform }, { "Lid", lid.transform } };

                LocationEntrance writer = new LocationEntrance();
                // Each call passes a column and the column before it: (2,2) for the start, then
                // (3,2), (4,3) and later (13,12).
                writer.LocationWrite(names, objects, "C1", 2, 2, root, true);
                box.transform.position = new Vector3(1, 0, 0);
                box.transform.eulerAngles = new Vector3(0, 90, 0);
                writer.LocationWrite(names, objects, "C1", 3, 2, root, true);
                lid.transform.position = new Vector3(0, 4, 0);
                // At column 4 only Lid has moved since column 3; Box is already at (1,0,0).
                writer.LocationWrite(names, objects, "C1", 4, 3, root, true);
                Assert.True(File.Exists(root + "C1NewLocation.json"));

                box.transform.position = new Vector3(9, 9, 9);
                LocationEntrance reader = new LocationEntrance();
                // Column 3 brings back Box's move and turn while Lid stays at its start position,
                // even though Box was pushed to 9,9,9.
                reader.LocationSet(names, objects, "C1", 3, root);
                Near(new Vector3(1, 0, 0), box.transform.position);
                NearEuler(new Vector3(0, 90, 0), box.transform.eulerAngles);
                Near(new Vector3(0, 1, 0), lid.transform.position);
                // Column 4 keeps Box where column 3 left it and adds Lid's move, so a later column
                // carries the earlier columns' moves.
                reader.LocationSet(names, objects, "C1", 4, root);
                Near(new Vector3(1, 0, 0), box.transform.position);
                Near(new Vector3(0, 4, 0), lid.transform.position);
                // Going back to column 2 returns both objects to their start positions.
                reader.LocationSet(names, objects, "C1", 2, root);
                Near(Vector3.zero, box.transform.position);
                Near(new Vector3(0, 1, 0), lid.transform.position);
                Assert.Empty(Engine.Errors());

                // "Arm1" moved at column 3 and "Arm" at column 13 keep their own records.
                GameObject arm = Obj("Arm", Vector3.zero);
                GameObject arm1 = Obj("Arm1", Vector3.zero);
                List<string> arms = new List<string> { "Arm", "Arm1" };
                Dictionary<string, Transform> armObjects = new Dictionary<string, Transform> { { "Arm", arm.transform }, { "Arm1", arm1.transform } };
                writer.LocationWrite(arms, armObjects, "C2", 2, 2, root, true);
                arm1.transform.position = new Vector3(3, 0, 0);
                writer.LocationWrite(arms, armObjects, "C2", 3, 2, root, true);
                arm.transform.position = new Vector3(5, 0, 0);
                // Arm is only written at column 13, so setting column 3 must give Arm1's move and
                // leave Arm at the origin; "Arm1" must not be confused with "Arm" plus a column
                // number.
                writer.LocationWrite(arms, armObjects, "C2", 13, 12, root, true);
                reader.LocationSet(arms, armObjects, "C2", 3, root);
                Near(new Vector3(3, 0, 0), arm1.transform.position);
                Near(Vector3.zero, arm.transform.position);
            }
        }

        /// <summary>
        /// The disassembly tables: ZID.xls from CID.xls with keys Z1..Zn in reverse, each C table copied to its
        /// mirrored Z number with the MAIN key column reversed, and a step parsed in auto-assembly mode
        /// writing its reverse row into that Z table.
        /// </summary>
        [Fact]
        public void AutoAssembly_MakesReversedZTables()
        {
            using (TempData data = new TempData())
            {
                MotionLesson.Reset();
                string task = Task(data);
                // ChartZIDInit and ChartZNInit read the task folder and the table count from these
                // static fields, so they are set before either call.
                Motion_Data.taskRootPath = task;
                Motion_Data.IDChartCount = 2;
                Write(task + "/C/CID.xls", "ID", R("表", "说明"), R("C1", "拆外壳"), R("C2", "拆齿轮"));
                foreach (string c in new[] { "C1", "C2" })
                {
                    // Each C table gets two MAIN rows keyed "<table>-a" and "<table>-b". Only the
                    // first carries EXCEL@1 in its GENERAL cell.
                    Write(task + "/C/" + c + ".xls", "MAIN", R("序号", "ID", "", "", "", "GENERAL"), R("1", c + "-a", "", "", "", "EXCEL@1"), R("2", c + "-b", "", "", "", ""));
                    Write(task + "/C/" + c + ".xls", "EXCEL", R("序号", "ID", "组", "类型", "加速", "速度", "向量", "轴", "", "角速度", "角度", "参考", "位置", "角度"),
                        R("1", "1", "0", "SimpleMove", "", "2", "4,0,0", "", "", "", "", "", "", ""));
                    Write(task + "/C/" + c + ".xls", "Group", R("组", "G0"), R("", "Box"));
                }
                Obj("Box", Vector3.zero);

                // ZID is built before the Z tables; the Z tables are then written into the Z
                // folder next to C.
                Motion_AutoAssemblyAndTime.ChartZIDInit();
                Motion_AutoAssemblyAndTime.ChartZNInit();
                NewExcelOperator excel = new NewExcelOperator();
                BlueTable zid = excel.ExcelReader(task + "/Z/ZID.xls", "ID");
                // With two tables the numbering is mirrored: C1 becomes Z2 and C2 becomes Z1, and
                // ZID lists Z2 first, keeping C1's description 拆外壳.
                Assert.Equal(new[] { "Z2", "Z1" }, new[] { zid[0][0], zid[1][0] });
                Assert.Equal("拆外壳", zid[0][1]);
                BlueTable z2 = excel.ExcelReader(task + "/Z/Z2.xls", "MAIN");
                // In Z2 the MAIN keys run C1-b, C1-a. EXCEL@1 stays in the GENERAL cell (index 5)
                // of the row that now comes first.
                Assert.Equal(new[] { "C1-b", "C1-a" }, new[] { z2[0][1], z2[1][1] });
                Assert.Equal("EXCEL@1", z2[0][5]);
                Assert.True(File.Exists(task + "/Z/Z1.xls"));

                Motion_Data.IsAutoAssemble = true;
                // CurrentExcelIndex 0 is C1, so the reverse row goes into Z2 and the move 4,0,0 is
                // written as −4,0,0.
                Motion_Data.CurrentExcelIndex = 0;
                BlueTable c1 = excel.ExcelReader(task + "/C/C1.xls", "EXCEL");
                Assert.True(new Motion_Excel_SimpleMove().InfoGet(c1[0], "1", excel.ExcelReader(task + "/C/C1.xls", "Group"), new List<IMotion>(), new List<IList<IMotion>>()));
                Assert.Equal("-4,0,0", excel.ExcelReader(task + "/Z/Z2.xls", "EXCEL")[0][6]);   // the move back

                Expression.impl.ExpressionManager.CreateVariable("len", "float", "0");   // a move bound to a variable
                VariableManager._varDecimalPlaces.Add("len", 0);
                // Index 1 is C2, mirrored to Z1.
                Motion_Data.CurrentExcelIndex = 1;
                BlueTable c2 = excel.ExcelReader(task + "/C/C2.xls", "EXCEL");
                // The move is bound to len with a $ suffix; the reverse row holds only the negated
                // vector, 0,0,−4.
                c2[0][6] = "0,0,4$len";
                Assert.True(new Motion_Excel_SimpleMove().InfoGet(c2[0], "1", excel.ExcelReader(task + "/C/C2.xls", "Group"), new List<IMotion>(), new List<IList<IMotion>>()));
                Assert.Equal("0,0,-4", excel.ExcelReader(task + "/Z/Z1.xls", "EXCEL")[0][6]);
                Assert.Empty(Engine.Errors());
            }
        }

        /// <summary>
        /// Variables and functional expressions: VariableManager reads values rounded to their decimals and
        /// sets them, `$var` cells give the value, expressions with built-in functions follow their
        /// variables, Variables keeps a step's value in tmpVariable.json and puts it back, and CheckVar's
        /// output sheet loads again.
        /// </summary>
        [Fact]
        public void Variables_GetSetRecordAndExpressions()
        {
            using (TempData data = new TempData())
            {
                MotionLesson.Reset();
                string task = Task(data);
                // speed has one decimal place, so 1.26 reads back as 1.3.
                Expression.impl.ExpressionManager.CreateVariable("speed", "float", "1.26");
                // dist follows speed: with speed set to 3, SQRT(3·3) + ABS(0−2) = 3 + 2 = 5, read
                // with two decimals.
                Expression.impl.ExpressionManager.CreateExpression("dist", "SQRT(speed*speed)+ABS(0-2)");
                VariableManager._varList.Add("speed");
                VariableManager._varDecimalPlaces.Add("speed", 1);
                VariableManager._varDecimalPlaces.Add("dist", 2);

                Assert.Equal(1.3f, (float)VariableManager.GetValue("speed"));
                VariableManager.SetValue("speed", 3f, false);
                Assert.Equal(5f, (float)VariableManager.GetValue("dist"));
                // A "$speed" cell resolves to speed's current value, written "3" without decimals.
                Assert.Equal("3", VariableManager.GetExcelVarValue("$speed", new List<string> { "1", "1", "0" }, "EXCEL", null));

                // The value of speed (3) is recorded under key C1_3. Setting speed to 7 and then
                // calling setVars under the same key puts it back to 3.
                Variables.recordVars("C1_3", "speed");
                VariableManager.SetValue("speed", 7f, false);
                Variables.setVars("C1_3");
                Assert.Equal(3f, (float)VariableManager.GetValue("speed"));
                Assert.Equal("speed", Variables.getTriggerRelatedVar("C1_3"));

                // The special variable is tied to table C1, row 3, cell EXCEL@1, with Box and Lid
                // as its related objects.
                SpecialVar special = new SpecialVar { VarID = "speed", ExcelName = "C1", ExcelRow = 3, ExcelContent = "EXCEL@1" };
                special.relatedObj.AddRange(new[] { "Box", "Lid" });
                CheckVar._SpecialVars.Add(special);
                // The list is written to CheckVar.xls and read back. The loaded copy keeps the
                // related objects in order, and looking up "speed_C1_5" returns an entry with
                // ExcelRow 3.
                CheckVar.OutputCheckVar(task + "/CheckVar.xls");
                CheckVar.Initial(task + "/CheckVar.xls");
                Assert.Equal(new[] { "Box", "Lid" }, CheckVar._RecordSpecialVars[0].relatedObj);
                Assert.Equal(3, CheckVar.getSpecialVar("speed_C1_5").ExcelRow);
                Assert.Empty(Engine.Errors());
            }
        }

        /// <summary>The motion platform's own licence check stays locked without a valid Sketch_Key.txt.</summary>
        [Fact]
        public void Licence_MotionToolsStaysLocked()
        {
            using (TempData data = new TempData())
            {
                MotionLesson.Reset();
                // TypeInitializer.Invoke runs Motion_Tools' static constructor again, so each
                // check starts from this folder's contents.
                typeof(Motion_Tools).TypeInitializer.Invoke(null, null);
                Assert.False(Motion_Tools.IsAllow);
                Assert.Contains(Engine.Errors(), e => e.Contains("Sketch_Key.txt"));

                // An unreadable key file is written into the data root, where the missing-file
                // message at the first check pointed.
                File.WriteAllText(data.Root + "/Sketch_Key.txt", "not a key");
                bool allowed;
                try
                {
                    typeof(Motion_Tools).TypeInitializer.Invoke(null, null);
                    allowed = Motion_Tools.IsAllow;
                }
                catch (System.Reflection.TargetInvocationException)
                {
                    allowed = false;
                }
                Assert.False(allowed);
            }
        }
    }
}
