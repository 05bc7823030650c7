// Character controller and physics nodes (CHARACTER_MOVE, IS_GROUNDED, PRECISE_COLLISION) and the
// animation, audio and video nodes (Animator_Play, Blue_Action_AudioPlay, Blue_Action_Vedio), through a
// project loaded as Main loads it.
using System.Linq;
using Blueprint.extension.Tools;
using Blueprint.framework.impl;
using Tests.Support;
using UnityEngine;
using Xunit;
using static Tests.Support.Sheets;

namespace Tests.Nodes002
{
    public class NodesPhysicsMediaTests
    {
        static object Var(string name) { return BlueVarManager.GetBlueVar(name).GetValue(); }

        [Fact]
        public void CharacterMoveGroundedJumpAndPreciseCollision()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                GameObject ground = new GameObject("Ground");
                ground.AddComponent<BoxCollider>();
                ground.transform.localScale = new Vector3(40, 1, 40);            // top at y = 0.5
                ground.GetComponent<BoxCollider>().sharedMaterial = new PhysicMaterial("Floor");   // named, as the hit info reads it
                GameObject hero = new GameObject("Hero");
                hero.transform.position = new Vector3(0, 1.5f, 0);               // standing on it
                CharacterController cc = hero.AddComponent<CharacterController>();
                // the precise collision pair, away from the ground
                GameObject box = new GameObject("Box");
                box.transform.position = new Vector3(-5, 10, 0);
                box.AddComponent<BoxCollider>();
                box.AddComponent<MeshRenderer>();
                GameObject wall = new GameObject("Wall");
                wall.transform.position = new Vector3(0, 10, 0);
                wall.AddComponent<BoxCollider>();
                wall.AddComponent<MeshRenderer>();
                new NodesProject
                {
                    Formulas = new[] { R("BlueVar"), R("grounded", "bool", "false"), R("hitAt", "vector3", "0,0,0"),
                                       R("touched", "gameobject", "") },
                    // a trigger that holds every frame and a state that counts up: the walk (one Move per
                    // Active, that is per state change) runs each frame
                    Triggers = new[] { R("Go", "FLOAT_COMPARE", "1,0,0,>") },
                    Actions = new[] {
                        R("Walk", "CHARACTER_MOVE", "Hero,(3,0,0),World,true"),
                        R("Ground", "IS_GROUNDED", "Hero,*grounded", "true"),
                        R("Probe", "PRECISE_COLLISION", "Box,Wall,World,(1,0,0),*hitAt"),
                        R("Hits", "CHARACTER_HIT_INFO", "Hero,*touched,none,none,none,none,none"),
                    },
                    States = new[] {
                        R("Obj", "Hero"),
                        R("", "#触发", "Go", "", "Obj.S"),
                        R("", "#响应", "Walk", "int", "0"),
                        R("", "#响应", "Ground", "bool", "true"),
                        R("", "#响应", "Probe", "bool", "true"),
                        R("", "#响应", "Hits", "bool", "false"),
                        R("", "S", "int", "0", "ActiveTrigger==\"Obj.Go\"", "state>Obj.S + 1", "Obj.Walk>1"),
                    },
                }.Load(data);
                Engine.Frames(90);                                                 // the probe bisects over ~65 frames
                Assert.Empty(Engine.Errors());
                Assert.InRange(hero.transform.position.x, 4.4f, 4.6f);            // 3 units a second
                Assert.Equal(1.5f, hero.transform.position.y, 2);                  // held up by the ground
                Assert.True((bool)Var("grounded"));
                Assert.Null(Var("touched"));                                       // hit info switched off: the ground contacts are not recorded
                // the box pushed along +x first touches the wall with its centre at x = -1
                Vector3 hit = (Vector3)Var("hitAt");
                Assert.True((hit - new Vector3(-1, 10, 0)).magnitude < 0.01f, "hit at " + hit);
                Assert.Contains("精确碰撞检测成功!", Engine.Logged(LogType.Log));

                Input.SetKeyDown(KeyCode.Space);                                   // jump
                Engine.Frames(2);
                Assert.True(hero.transform.position.y > 9f, "y " + hero.transform.position.y);
                Assert.False((bool)Var("grounded"));
            }
        }

        [Fact]
        public void AnimatorAudioAndVideo_PlayOverFrames()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                System.IO.File.WriteAllBytes(data.File("Resources/_Blueprint/MP3/bell.wav"), new byte[16]);
                System.IO.File.WriteAllBytes(data.File("Resources/_Blueprint/Vedio/intro.mp4"), new byte[16]);
                GameObject host = new GameObject("Host");
                GameObject screen = new GameObject("Screen");
                Animator animator = new GameObject("Robot").AddComponent<Animator>();
                animator.runtimeAnimatorController = new RuntimeAnimatorController();
                animator.runtimeAnimatorController.animationClips = new[] { new AnimationClip { length = 2f } };
                new NodesProject
                {
                    Actions = new[] {
                        R("Anim", "Animator_Play", "Robot,0,1,true", "false"),
                        R("Sound", "Blue_Action_AudioPlay", "bell,true,0.5"),
                        R("Movie", "Blue_Action_Vedio", "intro,(10,20),(320,240),true"),
                    },
                    States = new[] {
                        R("Obj", "Host"),
                        R("", "#响应", "Anim", "bool", "true"),
                        R("", "#响应", "Sound", "bool", "true"),
                        R("Tv", "Screen"),
                        R("", "#响应", "Movie", "bool", "true"),
                    },
                }.Load(data);
                Engine.Frames(30);
                Assert.Empty(Engine.Errors());
                // the animator's recorded clip plays forward at speed 1
                Assert.InRange(animator.playbackTime, 0.4f, 0.6f);
                AudioSource audio = host.GetComponent<AudioSource>();
                Assert.Equal("bell", audio.clip.name);
                Assert.True(audio.loop && audio.isPlaying);
                Assert.Equal(0.5f, audio.volume);
                Assert.NotNull(screen.GetComponent<VedioPlay>());
                Assert.True(VedioPlay._movieTexDic["intro"].isPlaying);
                Engine.Frames(120);
                // no loop: it stops on the last recorded frame
                Assert.InRange(animator.playbackTime, 1.9f, 2.05f);
            }
        }
    }
}
