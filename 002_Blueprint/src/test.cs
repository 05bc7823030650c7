/*
 * Helper added by RobotMotion when IsEditor is set: on Start it builds a Robot over the six arm
 * joints using the StreamingAssets path and runs its setup calls. It draws a button that calls
 * VectorZero, a field for a program name, a button that compiles that program and a toggle that
 * runs it one statement after another.
 */
using Motion.MotionPlatform;
using UnityEngine;

public class test : MonoBehaviour
{
    private Robot gsk;
    private string[] names;
    private bool run;
    private string str;
    private int[] NextNum = new int[2];

    private void Start()
    {
        names = new string[] {"Arm_11", "Arm_21", "Arm_31", "Arm_41", "Arm_51", "Arm_61"};

        gsk = new Robot("GSK", Application.streamingAssetsPath);

        gsk.DefineRobot(names);
        gsk.Catalog();
        gsk.GetMemotySize();
    }

    private void Update()
    {
        if (run)
            gsk.Run(NextNum[0], 0, NextNum);
    }

    private void OnGUI()
    {
        if (GUI.Button(new Rect(0, Screen.height / 2 - 15, 200, 30), "机械臂到达TOOL位置"))
        {
            gsk.VectorZero();
        }
        // 程序名（StreamingAssets/Programs/GSK 下，不含后缀）、编译、连续运行
        str = GUI.TextField(new Rect(0, Screen.height / 2 + 20, 200, 30), str ?? string.Empty);
        if (GUI.Button(new Rect(0, Screen.height / 2 + 55, 200, 30), "编译程序"))
        {
            gsk.Compile(str);
            NextNum[0] = 0;
        }
        run = GUI.Toggle(new Rect(0, Screen.height / 2 + 90, 200, 30), run, "运行程序");
    }
}
