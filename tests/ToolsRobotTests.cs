// Robot arm job, from the arm's panel (test, which RobotMotion brings): a GSK program (.prl under
// StreamingAssets/Programs/GSK) compiled by Robot through the interpreter stand-in VR_RBP runs statement by
// statement: joint moves reach their points, registers, labels and a conditional jump steer it, END holds it;
// inverse kinematics turns the tool to the base orientation in place; RobotMotion turns the joints to angles.
using System.IO;
using Tests.Support;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ToolsRobotTests
    {
        static readonly string[] Names = { "Arm_11", "Arm_21", "Arm_31", "Arm_41", "Arm_51", "Arm_61" };

        /// <summary>The six joints nested as in a robot scene: a1 0.1, a2 0.6, a3 0.1, d4 0.5.</summary>
        static void MakeArm()
        {
            Vector3[] pos = { new Vector3(0, 0, 0), new Vector3(0.1f, 0.3f, 0), new Vector3(0.1f, 0.9f, 0),
                new Vector3(0.3f, 1f, 0), new Vector3(0.6f, 1f, 0), new Vector3(0.7f, 1f, 0) };
            Transform parent = null;
            for (int i = 0; i < 6; i++)
            {
                GameObject g = new GameObject(Names[i]);
                g.transform.position = pos[i];
                if (parent != null) g.transform.SetParent(parent, true);
                parent = g.transform;
            }
        }

        static readonly Vector3[] Axes = { Vector3.up, Vector3.forward, Vector3.forward, Vector3.left, Vector3.forward, Vector3.left };

        /// <summary>Whether every joint of the scene stands at these angles (degrees about its axis).</summary>
        static bool At(params float[] angles)
        {
            for (int i = 0; i < 6; i++)
                if (Quaternion.Angle(GameObject.Find(Names[i]).transform.localRotation, Quaternion.AngleAxis(angles[i], Axes[i])) > 0.01f) return false;
            return true;
        }

        [Fact]
        public void Program_CompiledAndRunFromTheArmsPanel_ReachesItsPoints()
        {
            Engine.Reset();
            Robot.SystemWrong = false;
            using (TempData data = new TempData())
            {
                MakeArm();
                File.WriteAllLines(data.File("StreamingAssets/Programs/GSK/demo.prl"), new[] {
                    "P001=10,20,-30,15,25,40,0,0;",
                    "P002=-5,0,10,0,-20,0,0,0;",
                    "MAIN;",
                    "MOVJ P001 ,V2000 ,Z0;",
                    "DELAY T0.5;",
                    "R1 = 2;",
                    "LAB1:",
                    "DEC R1;",
                    "JUMP LAB1 IF R1 > 0;",
                    "MOVJ P002 V2000 Z0;",
                    "END;" });
                // the main object's RobotMotion brings the arm's panel (test) with it
                new GameObject("MainScript").AddComponent<RobotMotion>();
                Engine.Frames(1);
                GUIInput.Type("#0", "demo");
                GUIInput.PendingClick = "编译程序";
                Engine.Frames(1);
                GUIInput.PendingClick = "运行程序";
                int frames = 0;
                while (!At(10, 20, -30, 15, 25, 40) && frames++ < 1000) Engine.Frames(1);
                Assert.True(frames < 1000);
                Engine.Frames(20);
                Assert.True(At(10, 20, -30, 15, 25, 40));   // DELAY T0.5 holds the arm for half a second of frames
                Engine.Frames(400);
                Assert.True(At(-5, 0, 10, 0, -20, 0));
                Assert.False(Robot.SystemWrong);

                // an arc lying in the arm's own plane (joint 1 at 0) is not drawn: the program goes on past it
                File.WriteAllLines(data.File("StreamingAssets/Programs/GSK/arc.prl"), new[] {
                    "P001=0,10,0,0,0,0,0,0;", "P002=0,20,-10,0,0,0,0,0;", "P003=0,30,0,0,0,0,0,0;", "P004=0,0,0,0,0,0,0,0;",
                    "MAIN;", "MOVJ P001 V2000 Z0;", "MOVC P002 P003 V20 Z0;", "MOVJ P004 V2000 Z0;", "END;" });
                GUIInput.Type("#0", "arc");
                GUIInput.PendingClick = "编译程序";
                Engine.Frames(600);
                Assert.True(At(0, 0, 0, 0, 0, 0));
                Assert.Empty(Engine.Errors());
            }
        }

        [Fact]
        public void ArmsPanel_TurnsTheToolToTheBaseOrientation_AndRobotMotionTurnsTheJoints()
        {
            Engine.Reset();
            using (TempData data = new TempData())
            {
                MakeArm();
                File.WriteAllLines(data.File("StreamingAssets/Programs/GSK/pose.prl"), new[] {
                    "P001=30,10,-20,40,30,-50,0,0;", "MAIN;", "MOVJ P001 V2000 Z0;", "END;" });
                RobotMotion motion = new GameObject("MainScript").AddComponent<RobotMotion>();
                Engine.Frames(1);
                GUIInput.Type("#0", "pose");
                GUIInput.PendingClick = "编译程序";
                Engine.Frames(1);
                GUIInput.PendingClick = "运行程序";
                Engine.Frames(300);
                Assert.True(At(30, 10, -20, 40, 30, -50));

                // inverse kinematics: the wrist keeps its place and the tool takes the base's orientation
                Transform wrist = GameObject.Find("Arm_51").transform, tool = GameObject.Find("Arm_61").transform;
                Vector3 before = wrist.position;
                GUIInput.PendingClick = "机械臂到达TOOL位置";
                Engine.Frames(1);
                Assert.True(Vector3.Distance(before, wrist.position) < 1e-3f);
                Assert.True(Quaternion.Angle(Quaternion.identity, tool.rotation) < 0.1f);

                // RobotMotion: the joints turn to the angles given, over the time given
                motion.StartMotion(20, 30, 0, 0, 45, 0, 0.5f);
                Engine.Frames(2);
                Assert.True(RobotMotion.isMotion);
                Engine.Frames(60);
                Assert.False(RobotMotion.isMotion);
                Assert.True(Vector3.Distance(new Vector3(0, 20, 0), GameObject.Find("Arm_11").transform.localEulerAngles) < 1e-3f);
                Assert.True(Vector3.Distance(new Vector3(0, 0, 45), GameObject.Find("Arm_51").transform.localEulerAngles) < 1e-3f);

                // joint 4 (about x) turned past 90 degrees keeps turning on to its angle
                motion.StartMotion(20, 30, 0, 150, 45, 0, 0.5f);
                Engine.Frames(41);
                Assert.True(Quaternion.Angle(Quaternion.AngleAxis(120, Vector3.right), GameObject.Find("Arm_41").transform.localRotation) < 1f);
                // a new motion asked for on the way replaces the one underway
                motion.StartMotion(20, 30, 0, 0, 45, 0, 0.5f);
                Engine.Frames(30);
                Assert.True(RobotMotion.isMotion);
                Engine.Frames(30);
                Assert.False(RobotMotion.isMotion);
                Assert.True(Quaternion.Angle(Quaternion.identity, GameObject.Find("Arm_41").transform.localRotation) < 1e-2f);
                Assert.Empty(Engine.Errors());
            }
        }

    }
}
