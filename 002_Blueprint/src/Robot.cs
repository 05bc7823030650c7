using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using UnityEngine;
using UnityEngine.UI;
using System.Threading;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

/// <summary>
/// One instance owns one program folder and one set of six JointMove objects; all of its state is
/// per instance except SystemWrong.
/// </summary>
public class Robot
{
    #region machine control data
    /// <summary>
    /// Fixed simulated time added to the active motion's clock on every Run call, whatever the real
    /// frame time is; a 2.03 s move therefore needs 68 calls, because 68 × 0.03 = 2.04 is the first
    /// total that reaches 2.03.
    /// </summary>
    private const float delt_time = 0.03f;

    /// <summary>
    /// Start and target of a joint move. The eight slots match the parser's path data width; the
    /// start comes from CurrentAngle_All, whose last two slots are always 0.
    /// </summary>
    private float[] movj_s = new float[8];
    private float[] movj_e = new float[8];

    /// <summary>
    /// Start and target of a linear move, filled the same way as the joint move arrays; movl turns
    /// both into Cartesian positions on every tick.
    /// </summary>
    private float[] movl_s = new float[8];
    private float[] movl_e = new float[8];
    /// <summary>
    /// Acceleration used by movl's trapezoid profile; the time to reach full speed is run_speed /
    /// movl_a, e.g. 0.15 / 5 = 0.03 s.
    /// </summary>
    private float movl_a = 5; //运动加速度 mm/s2

    /// <summary>
    /// Start, middle and end of an arc move, kept as double arrays because RBP_GetParse_MOVCPOINT
    /// writes all three straight into them.
    /// </summary>
    private double[] movc_s = new double[8];
    private double[] movc_m = new double[8];
    private double[] movc_e = new double[8];

    private int[] R_data = new int[100];
    /// <summary>
    /// Six values for each of 100 PX slots; Compile copies them into the parser one row at a time.
    /// </summary>
    private double[,] PX_data = new double[100, 6];

    /// <summary>
    /// Program file extension appended to every name passed to the file methods; only the GSK
    /// version assigns it in the constructor.
    /// </summary>
    private string suffix;            //程序后缀
    private string path;              //程序存储目录
    private JointMove[] joints;       //关节
    private Vector3[] joint_directs;   //关节运动方向
    /// <summary>
    /// Limits are stored in pairs: index 2i holds the positive limit of joint i and index 2i + 1
    /// the negative one.
    /// </summary>
    private int[] soft_limits;  //关节运动软限位

    /// <summary>
    /// Filled by auto_calculate from distances between joint objects in the scene, then passed to
    /// the IKA constructor in DefineRobot.
    /// </summary>
    private float a1;                 //机械结构常数
    private float a2;
    private float a3;
    private float d4;

    /// <summary>
    /// Elapsed simulated seconds of the current joint, linear and arc moves; each grows by
    /// delt_time per Run call and returns to zero when its move ends or when Compile runs.
    /// </summary>
    private float movj_t;     //自动运行时间常熟
    private float movl_t;
    private float movc_t;

    private InverseKinematicsAlgorithm IKA;  //逆解算法
    /// <summary>
    /// Last code returned by RBP_RunParse; Run sets it and motion_execute reads it to pick which
    /// interpolator to step.
    /// </summary>
    private int result;                     //程序语句分类结果
    /// <summary>
    /// Speed used by the current move. Run overwrites it from the statement's speed value at the
    /// start of every MOVJ, MOVL or MOVC, so a value set through SetSpeed lasts only until the next
    /// motion statement.
    /// </summary>
    private float run_speed = 0.5f;             //运行速度

    public float SetSpeed { set { run_speed = value; } }

    /// <summary>
    /// True while a motion or wait is in progress; while it is set, Run skips the parser and only
    /// advances the motion.
    /// </summary>
    private bool axis_running = false;              //自动状态监测
    public bool AxisRunning { get { return axis_running; } set { axis_running = value; } }

    /// <summary>
    /// Static, so every Robot instance shares one value.
    /// </summary>
    public static bool SystemWrong = false;
    #endregion

    #region robot compiler part
    /// <summary>
    /// Native parser entry points in the VR_RBP library, bound by their exact export names, so
    /// these strings must match the library's exports character for character. The bool parameters
    /// further down use default P/Invoke marshalling as a 4-byte value.
    /// </summary>
    [DllImport("VR_RBP", EntryPoint = "?RBP_InsertParse@@YAHQAHQANH@Z")]
    extern static int RBP_InsertParse(int[] data, double[] pathdata, int rowNum);
    [DllImport("VR_RBP", EntryPoint = "?RBP_Set_Path_Data@@YAHHQAN@Z")]
    extern static int RBP_Set_Path_Data(int num, double[] pathdata);

    [DllImport("VR_RBP", EntryPoint = "?RBP_CleanParse@@YAHXZ")]
    extern static int RBP_CleanParse();
    [DllImport("VR_RBP", EntryPoint = "?RBP_Set_RUNFileName@@YAHQAD@Z")]
    extern static int RBP_Set_RUNFileName(char[] name);
    /// <summary>
    /// Run passes a pathdata array of 8 doubles and an ipdata array of 50 ints for the parser to
    /// fill, plus the caller's nextNUM array.
    /// </summary>
    [DllImport("VR_RBP", EntryPoint = "?RBP_RunParse@@YAHHQAHHQAN0@Z")]
    extern static int RBP_RunParse(int runNum, int[] nextNUM, int dir, double[] pathdata, int[] ipdata);
    [DllImport("VR_RBP", EntryPoint = "?RBP_Get_RUNROW@@YAHXZ")]
    extern static int RBP_Get_RUNROW();

    [DllImport("VR_RBP", EntryPoint = "?RBP_Set_RUNROW@@YAHH@Z")]
    extern static int RBP_Set_RUNROW(int rowNum);
    /// <summary>
    /// Writes the three arc points into caller arrays; Run passes movc_s, movc_m and movc_e.
    /// </summary>
    [DllImport("VR_RBP", EntryPoint = "?RBP_GetParse_MOVCPOINT@@YAHQAN00@Z")]
    extern static int RBP_GetParse_MOVCPOINT(double[] p1, double[] p2, double[] p3);

    [DllImport("VR_RBP", EntryPoint = "?RBP_Set_IN_Data@@YAHH_N@Z")]
    extern static int RBP_Set_IN_Data(int num, bool value);
    [DllImport("VR_RBP", EntryPoint = "?RBP_Get_IN_Data@@YAHHAA_N@Z")]
    extern static int RBP_Get_IN_Data(int num, ref bool value);

    [DllImport("VR_RBP", EntryPoint = "?RBP_Get_OT_Data@@YAHHAA_N@Z")]
    extern static int RBP_Get_OT_Data(int num, ref bool value);
    [DllImport("VR_RBP", EntryPoint = "?RBP_Set_OT_Data@@YAHH_N@Z")]
    extern static int RBP_Set_OT_Data(int num, bool value);

    [DllImport("VR_RBP", EntryPoint = "?RBP_Get_PX_Data@@YAHHQAN@Z")]
    extern static int RBP_Get_PX_Data(int num, double[] pxdata);
    [DllImport("VR_RBP", EntryPoint = "?RBP_Set_PX_Data@@YAHHQAN@Z")]
    extern static int RBP_Set_PX_Data(int num, double[] pxdata);


    [DllImport("VR_RBP", EntryPoint = "?RBP_Get_I_Data@@YAHHAAH@Z")]
    extern static int RBP_Get_I_Data(int num, ref int value);
    [DllImport("VR_RBP", EntryPoint = "?RBP_Set_I_Data@@YAHHH@Z")]
    extern static int RBP_Set_I_Data(int num, int value);
    #endregion

    #region public function
    /// <summary>
    /// 重置功能
    /// </summary>
    public void DefaultPara()
    {
        // Returns every motion clock, the speed, the acceleration and the running flag to their
        // starting values and swaps in new zeroed R_data and PX_data arrays; joints, limits and
        // the IKA solver stay as they are.
        result = 0;
        movj_t = 0.0f;
        movl_t = 0.0f;
        movl_a = 5;
        movc_t = 0.0f;
        run_speed = 0.5f;
        axis_running = false;

        R_data = new int[100];
        PX_data = new double[100, 6];
    }

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="version">机器人种类</param>
    /// <param name="streampath"></param>
    public Robot(string version, string streampath)
    {
        // Only the GSK version maps to an extension, .prl; any other version leaves suffix unset.
        switch (version)
        {
            case "GSK": suffix = ".prl"; break;
        }
        // Programs live in streampath/Programs/version, e.g. version GSK gives a folder named GSK
        // under Programs.
        path = streampath + "/Programs/" + version;
        // Rotation axis for each joint, in order 1 to 6; DefineRobot hands each one to the
        // matching JointMove.
        joint_directs = new Vector3[] { new Vector3(0, 1, 0), new Vector3(0, 0, 1), new Vector3(0, 0, 1), new Vector3(-1, 0, 0), new Vector3(0, 0, 1), new Vector3(-1, 0, 0) };
        // Default limits as positive/negative pairs: joint 1 ±180, joint 2 120/-80, joint 3
        // 80/-120, joint 4 ±170, joint 5 ±130, joint 6 ±360.
        soft_limits = new int[] { 180, -180, 120, -80, 80, -120, 170, -170, 130, -130, 360, -360 };
        // Only the array is created here and DefineRobot fills it, so the motion methods need
        // DefineRobot to have run first.
        joints = new JointMove[6];
    }

    /// <summary>
    /// 定义机器人臂转轴向量 数组长度必须为 6 进入顺序为1-2-3-4-5-6为自上而下
    /// </summary>
    /// <param name="names">自上而下的名称</param>
    public void DefineRobot(string[] names)
    {
        // With fewer than six names this logs an error and returns without touching the joints;
        // names beyond the sixth are ignored.
        if (names.Length < 6) { Debug.LogError("请输入机器人六个臂的名称"); return; }

        for (int i = 0; i < 6; i++)
        {
            joints[i] = new JointMove(names[i], joint_directs[i]);
            // Limits are copied as values at this point, so a later SetSoftLimit call does not
            // reach joints that already exist; e.g. joint index 1 takes soft_limits[2] = 120 and
            // soft_limits[3] = -80.
            joints[i].SoftLimit = soft_limits[i * 2];
            joints[i]._SoftLimit = soft_limits[i * 2 + 1];
        }
        // Must run before the IKA solver is built, because it fills a1, a2, a3 and d4.
        auto_calculate(names);
        // IKA receives the soft_limits array as it stands at this moment.
        IKA = new InverseKinematicsAlgorithm(a1, a2, a3, d4, soft_limits);
    }

    /// <summary>
    /// 设置机器人软限位 正负
    /// </summary>
    public void SetSoftLimit(int[] limit)
    {
        // Only the first 12 entries are used, and a shorter array logs an error and changes
        // nothing. Call this before DefineRobot if the JointMove limits should pick up the new
        // values.
        if (limit.Length >= 12)
        {
            for (int i = 0; i < 12; i++)
            {
                soft_limits[i] = limit[i];
            }

        }
        else
        {
            Debug.LogError("请输入机器人六个臂的12个运动极限");
        }

    }

    /// <summary>
    /// 程序编译
    /// </summary>
    /// <param name="name"></param>
    public void Compile(string name)
    {
        name += suffix;
        char[] name_c = new char[100];
        // name_c holds exactly the characters of the name plus extension, with nothing appended.
        name_c = name.ToCharArray();
        RBP_Set_RUNFileName(name_c);
        // The clear happens after the file name is set and before any point or slot data is sent.
        RBP_CleanParse();
        PointAnalysis(name);
        KeyAnalysis(name);

        for (int j = 0; j < 100; j++)
        {
            double[] data_PX = new double[6];
            for (int k = 0; k < 6; k++)
            {
                data_PX[k] = PX_data[j, k];
            }
            RBP_Set_PX_Data(j, data_PX);
            RBP_Set_I_Data(j, R_data[j]);
        }

        // Slots 0 and 1 are then set to fixed values, replacing what the loop just sent for them.
        RBP_Set_PX_Data(0, new double[] { 2, 2, 2, 0, 0, 0 });
        RBP_Set_PX_Data(1, new double[] { 2, 2, 2, 0, 0, 0 });
        // Motion clocks are zeroed so the first move after compiling starts from time 0.
        movj_t = 0.0f;
        movl_t = 0.0f;
        movc_t = 0.0f;
        Debug.Log("compile success");
    }

    /// <summary>
    /// 运行一句程序指令
    /// </summary>
    /// <param name="runNum">点击行</param>
    /// <param name="direct">跳转方向 1向下 -1向上</param>
    /// <param name="next_num">自动运行中转下一行</param>
    /// <returns></returns>
    public string Run(int runNum, int direct, int[] next_num)
    {
        // Run is the per-tick entry point: when idle it fetches and classifies one statement, and
        // on every call it advances whatever motion is active.
        string message = string.Empty;
        // Both buffers are fresh on each call; pathdata receives 8 target values and ipdata 50
        // integer parameters from the parser.
        double[] pathdata = new double[8];
        int[] ipdata = new int[50];
        if (!axis_running)
        {
            // runNum is the row to run and direct the step direction; the parser fills next_num,
            // pathdata and ipdata.
            result = RBP_RunParse(runNum, next_num, direct, pathdata, ipdata);
            switch (result)
            {
                // Negative codes become messages: -1 reports a format error, -2 an arc statement
                // error, -5 a label that cannot be found; 0 and -6 give an empty message.
                case -1:
                    message = "格式错误";
                    break;
                case 0:
                    message = string.Empty;
                    break;
                case -2:
                    message = "圆弧指令错误";
                    break;
                case -5:
                    message = "找不到标志号";
                    break;
                case -6:
                    message = string.Empty;
                    break;
                case 1:
                    // The move starts from the current pose, so the first tick begins exactly
                    // where the model stands.
                    movj_s = CurrentAngle_All();
                    for (int i = 0; i < 8; i++)
                        movj_e[i] = (float)pathdata[i];
                    // MOVJ speed scales ipdata[0] by 0.3 / 2000; e.g. ipdata[0] = 1000 gives
                    // run_speed 0.15.
                    run_speed = 0.3f * ipdata[0] * 1.0f / 2000;
                    axis_running = true;
                    break;
                case 2:
                    movl_s = CurrentAngle_All();
                    for (int i = 0; i < 8; i++)
                        movl_e[i] = (float)pathdata[i];
                    // MOVL and MOVC use divisor 100 instead, so ipdata[0] = 50 gives 0.15.
                    run_speed = 0.3f * ipdata[0] * 1.0f / 100;
                    axis_running = true;
                    break;
                case 3:
                    // The arc's start, middle and end come straight from the parser, not from the
                    // current pose.
                    RBP_GetParse_MOVCPOINT(movc_s, movc_m, movc_e);
                    run_speed = 0.3f * ipdata[0] * 1.0f / 100;
                    axis_running = true;
                    break;
                // ipdata[2] is a time in milliseconds: wait() starts a timer for it, and
                // axis_running is cleared once it runs out. With ipdata[2] equal to zero no wait
                // happens here.
                case 202:
                    axis_running = true;
                    if (ipdata[2] != 0)
                    {
                        wait(ipdata[2]);
                    }
                    break;
                // Waits ipdata[0] milliseconds through wait(); axis_running is cleared when the
                // time is up, so a later call fetches a new statement.
                case 203:
                    axis_running = true;
                    wait(ipdata[0]);
                    break;
                // Code 205 leaves the machine idle.
                case 205:
                    axis_running = false;
                    break;
                // Codes 501 to 503, 701 and 702 are accepted with an empty message and start no
                // motion.
                case 501:
                    break;
                case 502:
                    break;
                case 503:
                    break;
                case 701:
                    break;
                case 702:
                    break;
                // Any other code produces the not-found message with the number appended, e.g.
                // code 999 ends the message with 999.
                default:
                    message = "没有找到相关指令：" + result;
                    break;
            }
            Debug.Log(result);
        }
        // Runs on every call, including calls made while a motion is already underway; it does
        // nothing unless axis_running is set and result is 1, 2, 3, 202 or 203.
        motion_execute();
        return message;
    }
    /// <summary>
    /// 新建功能
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public int NewBuilt(string name)
    {
        // Returns 2 and leaves the file alone when one with this name and extension exists;
        // otherwise it creates a file holding the two lines MAIN; and END; and returns 0.
        name += suffix;
        if (File.Exists(path + "//" + name))
            return 2;

        FileStream fs = new FileStream(path + "//" + name, FileMode.CreateNew);
        StreamWriter sw = new StreamWriter(fs);
        sw.WriteLine("MAIN;");
        sw.WriteLine("END;");
        // Closing the writer flushes both lines to the stream before the stream itself is closed.
        sw.Close();
        fs.Close();

        return 0;
    }

    /// <summary>
    /// 插入行
    /// </summary>
    public void InsertProgram(string name, string content, int line)
    {
        // The index counts only non-blank lines, because Contents skips empty ones, and the file
        // is written back without blank lines. line must lie between 0 and Count, or List.Insert
        // throws ArgumentOutOfRangeException; e.g. inserting at 1 into MAIN; END; gives MAIN;, the
        // new line, END;.
        List<string> list = Contents(name);
        list.Insert(line, content);
        writeContents(list, name + suffix);
    }

    /// <summary>
    /// 输入一行程序
    /// </summary>
    /// <returns></returns>
    public string InputKey()
    {
        // Always returns an empty string.
        return string.Empty;
    }

    /// <summary>
    /// 程序目录
    /// </summary>
    /// <returns></returns>
    public List<string> Catalog()
    {
        // Entries have the form index,name,size in bytes,creation date as yyyy-MM-dd, numbered
        // from 1 in newest-first order; e.g. a newest file A.prl of 24 bytes yields 1,A.prl,24,
        // followed by its date.
        DirectoryInfo theFolder = new DirectoryInfo(path);
        List<string> catalog = new List<string>();

        FileInfo[] thefileInfo = theFolder.GetFiles();
        SortAsFileCreationTime(ref thefileInfo);
        int count = 0;
        if (thefileInfo.Length > 0)
        {
            for (int j = 0; j < thefileInfo.Length; j++)
            {
                // A name qualifies when it contains the extension anywhere and does not contain
                // .meta; count only grows for qualifying files, so the numbering has no gaps.
                if (thefileInfo[j].Name.IndexOf(".meta") == -1 && thefileInfo[j].Name.IndexOf(suffix) != -1)
                {
                    count++;
                    catalog.Add(count + "," + thefileInfo[j].Name + "," + thefileInfo[j].Length.ToString() + "," + thefileInfo[j].CreationTime.ToString("yyyy-MM-dd"));
                }
            }
        }
        return catalog;
    }

    /// <summary>
    /// 获取剩余储存空间
    /// </summary>
    /// <returns></returns>
    public long GetMemotySize()
    {
        // Returns the total size in bytes of every file directly in the program folder, including
        // files with other extensions; GetFiles lists only this level, so subfolders add nothing.
        DirectoryInfo theFolder = new DirectoryInfo(path);

        FileInfo[] thefileInfo = theFolder.GetFiles();
        long size = 0;
        for (int j = 0; j < thefileInfo.Length; j++)
        {
            size += thefileInfo[j].Length;
        }

        return size;
    }

    /// <summary>
    /// 所有文件目录
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public List<string> Contents(string name)
    {
        // Reads the program line by line and drops empty lines, so list indices differ from file
        // line numbers when the file has blank lines; if the file is missing, FileStream throws.
        name += suffix;
        List<string> contents = new List<string>();

        FileStream fs = new FileStream(path + "//" + name, FileMode.Open, FileAccess.Read);
        StreamReader reader = new StreamReader(fs);
        string contents_str = null;
        while ((contents_str = reader.ReadLine()) != null)
        {
            if (contents_str != string.Empty)
                contents.Add(contents_str);
        }
        reader.Close();
        fs.Close();

        return contents;
    }

    /// <summary>
    /// 获取当前机器人各轴度数 弧度制
    /// </summary>
    /// <returns>j1~j6</returns>
    public float[] CurrentAngle_All()
    {
        // Eight slots to match the path data width: the six joint angles followed by two zeros.
        return new float[] { joints[0].Angle, joints[1].Angle, joints[2].Angle, joints[3].Angle, joints[4].Angle, joints[5].Angle, 0, 0 };
    }
    #endregion

    #region tools part
    //自动计算机械常数
    private void auto_calculate(string[] names)
    {
        // Each constant is the absolute difference of one coordinate between the world positions
        // of two named objects: a1 along x from joint 1 to joint 2, a2 along y from 2 to 3, a3
        // along y from 3 to 4. GameObject.Find returns null for a missing or inactive object, and
        // this line then throws.
        a1 = Mathf.Abs(GameObject.Find(names[0]).transform.position.x - GameObject.Find(names[1]).transform.position.x);
        a2 = Mathf.Abs(GameObject.Find(names[1]).transform.position.y - GameObject.Find(names[2]).transform.position.y);
        a3 = Mathf.Abs(GameObject.Find(names[2]).transform.position.y - GameObject.Find(names[3]).transform.position.y);
        // d4 skips joint 4 and measures along x from joint 3 to joint 5.
        d4 = Mathf.Abs(GameObject.Find(names[2]).transform.position.x - GameObject.Find(names[4]).transform.position.x);
    }

    //运动支持函数
    private void motion_execute()
    {
        // Each call adds one delt_time to the clock of the active move type before stepping it;
        // 202 and 203 check the wait timer, and any other result advances nothing here.
        if (axis_running)
            switch (result)
            {
                case 1: movj_t += delt_time; movj(); break;
                case 2: movl_t += delt_time; movl(); break;
                case 3: movc_t += delt_time; movc(); break;
                case 202:
                case 203:
                    if (waiting && Time.realtimeSinceStartup >= wait_end) { waiting = false; axis_running = false; }
                    break;
            }
    }

    //Movj支持函数
    private void movj()
    {
        // Recomputed on every tick from the same start, end and speed, so the value stays the same
        // for the whole move.
        float s_time = CalculateTime(movj_s, movj_e);
        // A zero duration skips interpolation, and the check below then ends the move on its first
        // tick.
        if (s_time != 0)
        {
            // All six joints are driven with the same duration and the same elapsed time.
            for (int i = 0; i < 6; i++)
                joints[i].JointInterpolation_3(movj_s[i], movj_e[i], s_time, movj_t, 0, 0);
        }
        // The move ends once the clock reaches the duration; e.g. with s_time 2.0 it ends on the
        // 67th tick, when movj_t first reaches 2.01.
        if (movj_t >= s_time)
        {
            axis_running = false;
            movj_t = 0.0f;
        }
    }

    //机械臂关节姿态运动至零度姿态
    public void VectorZero()
    {
        // IKA.GetPosture returns six values for the current angles between the base and TOOL
        // frames.
        float[] a = IKA.GetPosture(CurrentAngle_All(), "base", "TOOL");
        // Values 3 to 5 above 90 or below -90 are shifted by 180 toward zero, e.g. 135 becomes -45
        // and -120 becomes 60; values 0 to 2 are kept as they are.
        for (int i = 3; i < 6; i++)
        {
            if (a[i] > 90)
            {
                a[i] -= 180;
            }
            else if (a[i] < -90)
            {
                a[i] += 180;
            }
        }
        for (int i = 0; i < 6; i++)
        {
            // Each value then goes to the matching joint's RotateFixedAngle_FixedTime.
            joints[i].RotateFixedAngle_FixedTime(a[i]);
        }
        Debug.Log("(" + a[0] + "," + a[1] + "," + a[2] + "," + a[3] + "," + a[4] + "," + a[5] + ")");
    }

    public void test2()
    {

    }

    //Movl支持函数
    private void movl()
    {
        // Moves along a straight line between the Cartesian positions of start and end with an
        // accelerate, cruise, decelerate profile in normalized time; orientation is slerped by the
        // same fraction.
        float t = movl_t;
        Vector3 A1 = IKA.SolutionOfKinematics(movl_s);
        Vector3 A2 = IKA.SolutionOfKinematics(movl_e);

        // These locals hide the a1, a2 and a3 fields inside this method.
        Quaternion a1 = IKA.SolutionOfKinematics_posture(movl_s);
        Quaternion a2 = IKA.SolutionOfKinematics_posture(movl_e);

        // a is the time spent accelerating and s_acc the distance covered while doing so; e.g.
        // run_speed 0.15 and movl_a 5 give a = 0.03 and s_acc = 0.00225.
        float a = run_speed / movl_a;
        float s_acc = 0.5f * movl_a * a * a;

        float len = Vector3.Distance(A1, A2);
        // Total time is both ramps plus the remaining distance at full speed; with len 0.3 the
        // example gives tc = 0.06 + 0.2955 / 0.15 = 2.03.
        float tc = 2 * a + (len - 2 * s_acc) / (run_speed);

        if (tc != 0)
        {
            // rampDist is the ramp distance as a fraction of the path, rampTime the ramp time as a
            // fraction of tc, and normAccel the normalized acceleration that covers rampDist in
            // rampTime; in the example rampDist = 0.0075, rampTime ≈ 0.0148 and normAccel ≈ 68.7.
            float rampDist = s_acc / len;
            float rampTime = a / tc;

            float normAccel = 2 * rampDist / (rampTime * rampTime);

            // From here t is the fraction of the move's time: 0 at the start, 1 at tc.
            t /= tc;

            float l = 0;
            // The three pieces join without jumps, and at t = 1 the last formula gives
            // normAccel·rampTime·(1 − rampTime), which equals 1 because 2·s_acc equals run_speed·a; in
            // the example 68.7 × 0.0148 × 0.985 ≈ 1.0.
            if (t >= 0 && t <= rampTime)
            {
                l = 0.5f * normAccel * t * t;
            }
            else if (t > rampTime && t <= (1 - rampTime))
            {
                l = 0.5f * normAccel * rampTime * rampTime + normAccel * rampTime * (t - rampTime);
            }
            else if (t > (1 - rampTime) && t <= 1)
            {
                l = 0.5f * normAccel * rampTime * rampTime + normAccel * rampTime * (t - rampTime) - 0.5f * normAccel * (t + rampTime - 1) * (t + rampTime - 1);
            }
            else if (t > 1)
            {
                // Past the end the fraction is pinned to exactly 1, which triggers completion
                // below; a tick that lands exactly on t = 1 takes the previous branch instead.
                l = 1;
            }

            // l blends both position and orientation, and IKA.AcceptInterPointPosture turns the
            // resulting pose into six joint values, given the current angles.
            Vector3 A3 = Vector3.Lerp(A1, A2, l); //计算插值
            Quaternion a3 = Quaternion.Slerp(a1, a2, l);
            float[] angle = IKA.AcceptInterPointPosture(A3, a3, CurrentAngle_All());
            for (int i = 0; i < 6; i++)
            {
                joints[i].RotateFixedAngle_FixedTime(angle[i]);
            }
            // Exact equality only holds after the t > 1 branch ran, so the move ends on the first
            // tick after its time is used up.
            if (l == 1)
            {
                axis_running = false;
                movl_t = 0;
            }
        }
        else
        {
            // When tc is zero the move is done in joint space with CalculateTime instead and ends
            // the same way as movj.
            tc = CalculateTime(movl_s, movl_e);
            if (tc != 0)
            {
                for (int i = 0; i < 6; i++)
                    joints[i].JointInterpolation_3(movl_s[i], movl_e[i], tc, t, 0, 0);
            }
            if (t >= tc)
            {
                axis_running = false;
                movl_t = 0;
            }

        }
    }

    //movc支持函数
    private bool movc()
    {
        // t keeps the unclamped clock for orientation, while fraction below is clamped for position.
        float t = movc_t;
        // Start, middle and end positions and orientations come from the three double arrays that
        // Run filled.
        Vector3 A1 = IKA.SolutionOfKinematics_DOUBLE(movc_s);
        Vector3 A2 = IKA.SolutionOfKinematics_DOUBLE(movc_m);
        Vector3 A3 = IKA.SolutionOfKinematics_DOUBLE(movc_e);

        Quaternion a1 = IKA.SolutionOfKinematics_posture_DOUBLE(movc_s);
        Quaternion a2 = IKA.SolutionOfKinematics_posture_DOUBLE(movc_m);
        Quaternion a3 = IKA.SolutionOfKinematics_posture_DOUBLE(movc_e);


        //求过三个点的圆的圆心半径和转角
        float detD;
        // detD is the determinant of the matrix whose rows are the three positions; it is zero
        // when the three points and the world origin lie in one plane, and the method then returns
        // false without moving any joint.
        detD = A1.x * A2.y * A3.z + A1.y * A2.z * A3.x + A2.x * A3.y * A1.z - A1.z * A2.y * A3.x - A1.y * A2.x * A3.z - A1.x * A2.z * A3.y;
        if (detD == 0)
        {
            axis_running = false;
            movc_t = 0;
            return false;
        }
        float Ca, Cb, Cc, D;
        // (Ca, Cb, Cc) is the cross product of A1 − A3 and A2 − A3, the normal of the arc's plane,
        // and D makes A3 satisfy Ca·x + Cb·y + Cc·z + D = 0.
        Ca = (A1.y - A3.y) * (A2.z - A3.z) - (A2.y - A3.y) * (A1.z - A3.z);
        Cb = (A2.x - A3.x) * (A1.z - A3.z) - (A1.x - A3.x) * (A2.z - A3.z);
        Cc = (A1.x - A3.x) * (A2.y - A3.y) - (A2.x - A3.x) * (A1.y - A3.y);
        D = -(A3.x * Ca + Cb * A3.y + Cc * A3.z);

        float Ea, Eb, Ec, EE;
        // E describes the plane of points equally far from A1 and A2, Ea·x + Eb·y + Ec·z + EE = 0
        // with EE = −(|A2|² − |A1|²) / 2; F does the same for A2 and A3.
        Ea = A2.x - A1.x;
        Eb = A2.y - A1.y;
        Ec = A2.z - A1.z;
        EE = -(A2.x * A2.x - A1.x * A1.x + (A2.y * A2.y - A1.y * A1.y) + (A2.z * A2.z - A1.z * A1.z)) / 2;

        float Fa, Fb, Fc, FF;
        Fa = A3.x - A2.x;
        Fb = A3.y - A2.y;
        Fc = A3.z - A2.z;
        FF = -(A3.x * A3.x - A2.x * A2.x + (A3.y * A3.y - A2.y * A2.y) + (A3.z * A3.z - A2.z * A2.z)) / 2;


        // The centre lies on all three planes, so it solves B·c = −(D, EE, FF); the 4x4 matrices
        // hold this 3x3 system with a 1 in the corner so B can be inverted, and column 0 of A is
        // the answer.
        Matrix4x4 A = new Matrix4x4();
        Matrix4x4 B = new Matrix4x4();
        Matrix4x4 C = new Matrix4x4();

        B.SetRow(0, new Vector4(Ca, Cb, Cc, 0));
        B.SetRow(1, new Vector4(Ea, Eb, Ec, 0));
        B.SetRow(2, new Vector4(Fa, Fb, Fc, 0));
        B.SetRow(3, new Vector4(0, 0, 0, 1));
        C.SetColumn(0, new Vector4(-D, -EE, -FF, 0));
        C.SetColumn(1, new Vector4(0, 0, 0, 0));
        C.SetColumn(2, new Vector4(0, 0, 0, 0));
        C.SetColumn(3, new Vector4(0, 0, 0, 1));

        A = (B.inverse) * C;

        float xo, yo, zo, r;
        // Column 0 of the product is the centre; the radius is its distance from the start point.
        xo = A[0, 0];
        yo = A[1, 0];
        zo = A[2, 0];
        r = Mathf.Sqrt((A1.x - xo) * (A1.x - xo) + (A1.y - yo) * (A1.y - yo) + (A1.z - zo) * (A1.z - zo));//求出半径

        //设置圆的变换矩阵

        Matrix4x4 T = new Matrix4x4();
        // The arc frame has the plane normal as z, the direction from centre to start as x, z × x
        // as y, and the centre as origin; T maps frame coordinates to world coordinates.
        Vector3 n1 = Vector3.Normalize(new Vector3(Ca, Cb, Cc));
        Vector3 n2 = Vector3.Normalize(new Vector3(A1.x - xo, A1.y - yo, A1.z - zo));
        Vector3 n3 = Vector3.Cross(n1, n2);
        T.SetColumn(0, new Vector4(n2.x, n2.y, n2.z));
        T.SetColumn(1, new Vector4(n3.x, n3.y, n3.z));
        T.SetColumn(2, new Vector4(n1.x, n1.y, n1.z));
        T.SetColumn(3, new Vector4(xo, yo, zo, 1));

        //whileupdate的机器人程序插值器程序
        //求出转角
        Vector3 n4 = TransFromOld(A2, T);
        // Middle and end are expressed in the arc frame, where the arc starts on the +x axis at
        // angle 0.
        Vector3 n5 = TransFromOld(A3, T);
        //求起点相对于x轴的转角
        float midAngle = 0;
        float endAngle = 0;
        if (n4.y >= 0)
        {
            midAngle = Mathf.Atan2(n4.y, n4.x);
        }
        else
        {
            midAngle = Mathf.Atan2(n4.y, n4.x) + 2 * Mathf.PI;
        }
        // The end angle is taken in [0, 2π): negative Atan2 results get 2π added, so travel always
        // runs from +x toward +y; e.g. an end at local (0, −r) gives 3π/2.
        if (n5.y >= 0)
        {
            endAngle = Mathf.Atan2(n5.y, n5.x);
        }
        else
        {
            endAngle = Mathf.Atan2(n5.y, n5.x) + 2 * Mathf.PI;
        }

        //计算运行时间
        float tc = endAngle * r / run_speed;
        // tc is arc length over speed, e.g. r = 0.2, endAngle = π/2 and run_speed 0.15 give about 2.09
        // s; tt is the time at which orientation switches from the start-middle blend to the
        // middle-end blend.
        float tt = midAngle * r / run_speed;
        //运动插值器
        float fraction = movc_t;
        // fraction is the fraction of tc used so far; reaching 1 clamps it and ends the move on this
        // tick, after the final pose below is applied.
        fraction /= tc;
        float v = 0;
        if (fraction >= 1)//运行完成的统一操作
        {
            fraction = 1;
            axis_running = false;
            movc_t = 0;
        }
        // The fraction of the end angle gives the current angle; in the example, at half time v =
        // π/4 and the local point is (0.141, 0.141, 0).
        v = fraction * endAngle;
        float xn = r * Mathf.Cos(v);
        float zn = r * Mathf.Sin(v);
        // The local point lies in the frame's xy plane with z = 0, and TransFromNew brings it back
        // to world coordinates.
        Vector3 An = TransFromNew(new Vector3(xn, zn, 0), T);

        //四元数插值
        Quaternion an;
        // Orientation is slerped from start to middle until tt, then from middle to end over the
        // rest of tc.
        if (t < tt)
        {
            an = Quaternion.Slerp(a1, a2, t / tt);
        }
        else
        {
            an = Quaternion.Slerp(a2, a3, (t - tt) / (tc - tt));
        }

        // As in movl, the pose becomes joint values based on the current angles and is applied to
        // every joint.
        float[] angle = IKA.AcceptInterPointPosture(An, an, CurrentAngle_All());
        for (int i = 0; i < 6; i++)
        {
            joints[i].RotateFixedAngle_FixedTime(angle[i]);
        }

        return true;


    }

    //计算轨迹段时间 单位秒！
    private float CalculateTime(float[] A1, float[] A2)
    {
        // Duration is the larger of two estimates: Cartesian distance over run_speed, and the
        // largest slot difference over 40 × run_speed. E.g. distance 0.3, largest difference 60
        // and run_speed 0.15 give 2.0 and 10.0, so 10.0 is returned.
        Vector3 a1 = IKA.SolutionOfKinematics(A1);
        Vector3 a2 = IKA.SolutionOfKinematics(A2);

        float temp_angle = 0;

        float distance = Vector3.Distance(a1, a2);  //计算出两个三维点之间的距离
        float time = distance / run_speed;
        // All eight slots are compared, including the two extra path slots.
        for (int i = 0; i < 8; i++)
        {
            if (Mathf.Abs(A1[i] - A2[i]) > temp_angle)
                temp_angle = Mathf.Abs(A1[i] - A2[i]);
        }
        float final_time = temp_angle / (run_speed * 40f);  //2 * 180 * run_speed / 360

        // Returns 0 only when both estimates are 0, which movj and movl treat as a move that ends
        // at once.
        if (time < final_time)
            return final_time;
        else
            return time;
    }

    //坐标系解耦 新坐标系到旧坐标系点
    private Vector3 TransFromOld(Vector3 Point, Matrix4x4 TT)
    {
        // Multiplies the inverse of TT with the point as a homogeneous column (w = 1), which turns
        // a world point into coordinates of the frame TT describes; movc uses it to find where the
        // middle and end lie on the circle.
        Vector3 a = Vector3.zero;
        Matrix4x4 resultMatrix = new Matrix4x4();
        Matrix4x4 pointMatrix = new Matrix4x4();
        pointMatrix.SetColumn(0, new Vector4(Point.x, Point.y, Point.z, 1));
        pointMatrix.SetColumn(3, new Vector4(0, 0, 0, 1));
        resultMatrix = TT.inverse * pointMatrix;
        a.x = resultMatrix[0, 0];
        a.y = resultMatrix[1, 0];
        a.z = resultMatrix[2, 0];
        return a;
    }
    //坐标系解耦 旧坐标系到新坐标点
    private Vector3 TransFromNew(Vector3 Point, Matrix4x4 TT)
    {
        // Same as TransFromOld without the inverse, so it maps frame coordinates back to world
        // coordinates.
        Vector3 a = Vector3.zero;
        Matrix4x4 resultMatrix = new Matrix4x4();
        Matrix4x4 pointMatrix = new Matrix4x4();
        pointMatrix.SetColumn(0, new Vector4(Point.x, Point.y, Point.z, 1));
        pointMatrix.SetColumn(3, new Vector4(0, 0, 0, 1));
        resultMatrix = TT * pointMatrix;
        a.x = resultMatrix[0, 0];
        a.y = resultMatrix[1, 0];
        a.z = resultMatrix[2, 0];
        return a;
    }

    /// <summary>
    /// 根据创建时间降序排序
    /// </summary>
    private void SortAsFileCreationTime(ref FileInfo[] arrFi)
    {
        // Comparing y to x reverses the order, so the newest file comes first; Array.Sort is not
        // stable, so files with equal creation times can come in any order.
        Array.Sort(arrFi, delegate (FileInfo x, FileInfo y)
        {
            return y.CreationTime.CompareTo(x.CreationTime);
        });
    }


    /// <summary>
    /// 程序文件中抽出按顺序执行的程序语句
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private List<string> GetOrderContents(string name)
    {
        // Keeps every non-empty line except point declarations, which start with P and three
        // digits, so lines such as PX1 = ... or PULSE stay; name must already include the
        // extension.
        List<string> contents = new List<string>();

        FileStream fs = new FileStream(path + "//" + name, FileMode.Open, FileAccess.Read);
        StreamReader reader = new StreamReader(fs);
        string contents_str = null;
        while ((contents_str = reader.ReadLine()) != null)
        {
            if (!Regex.IsMatch(contents_str, @"^P[0-9]{3}") && contents_str != string.Empty)
                contents.Add(contents_str);
        }
        reader.Close();
        fs.Close();
        return contents;
    }

    /// <summary>
    /// 程序文件中抽出所有点位声明语句
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private List<string> GetPointContents(string name)
    {
        // The opposite filter of GetOrderContents: only lines starting with P and three digits,
        // such as P001=..., are kept.
        List<string> contents = new List<string>();

        FileStream fs = new FileStream(path + "//" + name, FileMode.Open);
        StreamReader reader = new StreamReader(fs);
        string contents_str = null;
        while ((contents_str = reader.ReadLine()) != null)
        {
            if (Regex.IsMatch(contents_str, @"^P[0-9]{3}") && contents_str != string.Empty)
                contents.Add(contents_str);
        }
        reader.Close();
        fs.Close();
        return contents;
    }

    /// <summary>
    /// 将语句集合写入文件中
    /// </summary>
    /// <param name="fcontents"></param>
    /// <param name="name"></param>
    private void writeContents(List<string> fcontents, string name)
    {
        // FileMode.Create truncates an existing file, so the list fully replaces its contents, one
        // line per entry; name must include the extension.
        FileStream fs = new FileStream(path + "//" + name, FileMode.Create, FileAccess.Write);
        StreamWriter writer = new StreamWriter(fs);
        for (int i = 0; i < fcontents.Count; i++)
        {
            writer.WriteLine(fcontents[i]);
        }
        writer.Close();
        fs.Close();
    }

    /// <summary>
    /// 将可执行语句转换为string[]集合，去除无用字符
    /// </summary>
    private List<List<string>> KeySplit(string name)
    {
        // Splits each statement into tokens: every semicolon and colon is removed, the line is
        // split on spaces, lone commas and empty pieces are dropped, and one leading comma per
        // token is stripped. E.g. MOVJ P001 ,V50 ,Z0; gives MOVJ, P001, V50, Z0, and LAB1: gives
        // LAB1.
        List<List<string>> contents = new List<List<string>>();
        List<string> order = GetOrderContents(name); //获取全部可执行语句
        for (int i = 0; i < order.Count; i++)
        {
            // Removes every semicolon in the line, not only a final one.
            string a = Regex.Replace(order[i], ";", string.Empty, RegexOptions.IgnoreCase); //剔除指令结尾分号
            a = Regex.Replace(a, ":", string.Empty, RegexOptions.IgnoreCase);               //剔除标签结尾冒号
            string[] value = a.Split(' ');                                                  //按空格拆分指令
            List<string> temp = new List<string>();
            for (int j = 0; j < value.Length; j++)
            {
                if (value[j] != "," && value[j] != string.Empty)
                {
                    value[j] = Regex.Replace(value[j], @"^,", string.Empty, RegexOptions.IgnoreCase);//剔除指令开头的逗号
                    temp.Add(value[j]);
                }
            }
            contents.Add(temp);
        }
        return contents;
    }

    /// <summary>
    /// 点位声明指令处理
    /// </summary>
    private void PointAnalysis(string name)
    {
        // Each declaration's number comes from the three characters after P, and its values from
        // the text after = up to an optional final semicolon; e.g. P001=1,2,3,4,5,6,0,0; sends
        // slot 1 with those eight values to the parser.
        double[] pathdata = new double[8];
        List<string> pointContents = GetPointContents(name); //获取所有点位声明语句
        if (pointContents.Count > 0)
        {
            for (int i = 0; i < pointContents.Count; i++)
            {
                // Substring(1, 3) depends on the three-digit form, which the line filter already
                // requires.
                int pointNum = Convert.ToInt16(pointContents[i].Substring(1, 3));//获得点位编号
                string point = Regex.Replace(pointContents[i], @"^P\d+=", string.Empty, RegexOptions.IgnoreCase);
                point = Regex.Replace(point, @";$", string.Empty, RegexOptions.IgnoreCase);
                // pathdata_ needs at least eight comma-separated numbers; any beyond the eighth
                // are ignored.
                pathdata = pathdata_(point);
                RBP_Set_Path_Data(pointNum, pathdata);
            }
        }
    }

    /// <summary>
    /// 将程序语句转换为编译需要的机械码
    /// </summary>
    /// <param name="name"></param>
    private void KeyAnalysis(string name)
    {
        // Encodes each statement as a list of integers: a leading triple (2, group, op) names the
        // instruction, and operands follow as (2, kind, value), operators as (1, code), and
        // element references as (3, 80, slot, index).
        List<List<int>> value = new List<List<int>>();
        List<double[]> inlinePoints = new List<double[]>();

        // Tokens come from KeySplit, so the first token of each statement is its keyword;
        // typeResult then picks the operand loop below, and 0 means the codes are already
        // complete.
        List<List<string>> thefileInfo = KeySplit(name);
        //情况1 typeResult = 1 ；情况2 typeResult = 2 ；情况3 typeResult = 3；情况4 typeResult = 4；
        int typeResult = 0;
        string str = string.Empty;
        for (int i = 0; i < thefileInfo.Count; i++)
        {
            List<int> v_temp = new List<int>();
            double[] inline = new double[8];
            str = thefileInfo[i][0];
            // The first matching prefix wins, so a keyword tested earlier claims every later
            // keyword that starts with the same letters.
            if (Regex.IsMatch(str, @"^MOVJ"))
            {
                typeResult = 1;
            }
            else if (Regex.IsMatch(str, @"^MOVL"))
            {
                typeResult = 2;
            }
            else if (Regex.IsMatch(str, @"^MOVC"))
            {
                typeResult = 3;
            }
            else if (Regex.IsMatch(str, @"^DOUT"))
            {
                typeResult = 4;
            }
            else if (Regex.IsMatch(str, @"^WAIT"))
            {
                typeResult = 5;
            }
            else if (Regex.IsMatch(str, @"^DELAY"))
            {
                typeResult = 6;
            }
            else if (Regex.IsMatch(str, @"^DIN"))
            {
                typeResult = 7;
            }
            else if (Regex.IsMatch(str, @"^PULSE"))
            {
                typeResult = 8;
            }
            else if (Regex.IsMatch(str, @"^LAB\d+"))
            {
                typeResult = 9;
            }
            else if (Regex.IsMatch(str, @"^JUMP"))
            {
                typeResult = 10;
            }
            else if (Regex.IsMatch(str, @"^#"))
            {
                // # lines get (2, 3, 3), END gets (2, 3, 4) and MAIN gets (2, 3, 5), with no
                // operands.
                typeResult = 0;
                v_temp.Add(2);
                v_temp.Add(3);
                v_temp.Add(3);
            }
            else if (Regex.IsMatch(str, @"^END"))
            {
                typeResult = 0;
                v_temp.Add(2);
                v_temp.Add(3);
                v_temp.Add(4);
            }
            else if (Regex.IsMatch(str, @"^MAIN"))
            {
                typeResult = 0;
                v_temp.Add(2);
                v_temp.Add(3);
                v_temp.Add(5);
            }
            else if (Regex.IsMatch(str, @"^R"))
            {
                typeResult = 11;
            }
            else if (Regex.IsMatch(str, @"^INC"))
            {
                typeResult = 12;
            }
            else if (Regex.IsMatch(str, @"^DEC"))
            {
                typeResult = 13;
            }
            else if (Regex.IsMatch(str, @"^PX"))
            {
                typeResult = 14;
            }
            else if (Regex.IsMatch(str, @"^SHIFTON"))
            {
                typeResult = 15;
            }
            else if (Regex.IsMatch(str, @"^SHIFTOFF"))
            {
                typeResult = 16;
            }
            else if (Regex.IsMatch(str, @"^MSHIFT"))
            {
                typeResult = 17;
            }
            else if (Regex.IsMatch(str, @"^ADD"))
            {
                typeResult = 18;
            }
            else if (Regex.IsMatch(str, @"^SUB"))
            {
                typeResult = 19;
            }
            else if (Regex.IsMatch(str, @"^MUL"))
            {
                typeResult = 20;
            }
            else if (Regex.IsMatch(str, @"^DIV"))
            {
                typeResult = 21;
            }
            else if (Regex.IsMatch(str, @"^SET(?!E)"))
            {
                typeResult = 22;
            }
            else if (Regex.IsMatch(str, @"^SETE"))
            {
                typeResult = 23;
            }
            else if (Regex.IsMatch(str, @"^GETE"))
            {
                typeResult = 24;
            }
            else if (Regex.IsMatch(str, @"^AND"))
            {
                typeResult = 25;
            }
            else if (Regex.IsMatch(str, @"^OR"))
            {
                typeResult = 26;
            }
            else if (Regex.IsMatch(str, @"^NOT"))
            {
                typeResult = 27;
            }
            else if (Regex.IsMatch(str, @"^XOR"))
            {
                typeResult = 28;
            }
            else if (Regex.IsMatch(str, @"^ARCON"))
            {
                typeResult = 29;
            }
            else if (Regex.IsMatch(str, @"^ARCOF"))
            {
                typeResult = 30;
            }
            else
            {
                // Unknown keywords are logged and encoded like a # line, as (2, 3, 3).
                Debug.Log("not found: " + str);
                typeResult = 0;
                v_temp.Add(2);
                v_temp.Add(3);
                v_temp.Add(3);
            }
            switch (typeResult)
            {
                // MOVJ, MOVL and MOVC differ only in op 1, 2 or 3; operands are points P (kind 1),
                // Z (kind 3) and V (kind 4). E.g. MOVJ P001 V50 Z0 gives 2,1,1, 2,1,1, 2,4,50,
                // 2,3,0.
                case 1:
                    v_temp.Add(2);
                    v_temp.Add(1);
                    v_temp.Add(1);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^P\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(1);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "P", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^P\*\(.+"))
                        {
                            // A token starting with P*( adds only the marker pair (1, 2).
                            v_temp.Add(1);
                            v_temp.Add(2);
                            str = Regex.Replace(str, @"^P\*\(", string.Empty, RegexOptions.IgnoreCase);
                            str = Regex.Replace(str, @"\)$", string.Empty, RegexOptions.IgnoreCase);
                            inline = pathdata_(str);
                        }
                        else if (Regex.IsMatch(str, @"^Z\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(3);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "Z", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^V\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(4);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "V", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else
                        {
                            // Tokens that match none of the forms are logged and left out of the
                            // code.
                            Debug.Log(str);
                        }
                    }
                    break;
                case 2:
                    v_temp.Add(2);
                    v_temp.Add(1);
                    v_temp.Add(2);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^P\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(1);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "P", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^P\*\(.+"))
                        {
                            v_temp.Add(1);
                            v_temp.Add(2);
                            str = Regex.Replace(str, @"^P\*\(", string.Empty, RegexOptions.IgnoreCase);
                            str = Regex.Replace(str, @"\)$", string.Empty, RegexOptions.IgnoreCase);
                            inline = pathdata_(str);
                        }
                        else if (Regex.IsMatch(str, @"^Z\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(3);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "Z", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^V\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(4);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "V", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                case 3:
                    v_temp.Add(2);
                    v_temp.Add(1);
                    v_temp.Add(3);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^P\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(1);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "P", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^P\*\(.+"))
                        {
                            v_temp.Add(1);
                            v_temp.Add(2);
                            str = Regex.Replace(str, @"^P\*\(", string.Empty, RegexOptions.IgnoreCase);
                            str = Regex.Replace(str, @"\)$", string.Empty, RegexOptions.IgnoreCase);
                            inline = pathdata_(str);
                        }
                        else if (Regex.IsMatch(str, @"^Z\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(3);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "Z", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^V\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(4);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "V", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                // DOUT takes an output number as kind 5 and a state as OFF (15, 0) or ON (16, 1);
                // e.g. DOUT OT3 ON gives 2,2,1, 2,5,3, 2,16,1.
                case 4:
                    v_temp.Add(2);
                    v_temp.Add(2);
                    v_temp.Add(1);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^OT\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(5);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "OT", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^OFF$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(15);
                            v_temp.Add(0);
                        }
                        else if (Regex.IsMatch(str, @"^ON$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(16);
                            v_temp.Add(1);
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                // WAIT accepts inputs (kind 11), a time (kind 12) and ON or OFF.
                case 5:
                    v_temp.Add(2);
                    v_temp.Add(2);
                    v_temp.Add(2);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^IN\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(11);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "IN", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^T\d+$|^T\d+\.\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(12);
                            // Times are stored in thousandths; e.g. T2 becomes 2000.
                            float temp = Convert.ToSingle(Regex.Replace(str, "T", string.Empty, RegexOptions.IgnoreCase));
                            v_temp.Add(Mathf.RoundToInt(temp * 1000));
                        }
                        else if (Regex.IsMatch(str, @"^OFF$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(15);
                            v_temp.Add(0);
                        }
                        else if (Regex.IsMatch(str, @"^ON$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(16);
                            v_temp.Add(1);
                        }
                        else
                        {
                            // Unmatched WAIT tokens log the statement index as well as the token.
                            Debug.Log(i);
                            Debug.Log(str);
                        }
                    }
                    break;
                // DELAY takes only a time; e.g. DELAY T3 gives 2,2,3, 2,12,3000.
                case 6:
                    v_temp.Add(2);
                    v_temp.Add(2);
                    v_temp.Add(3);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^T\d+$|^T\d+\.\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(12);
                            float temp = Convert.ToSingle(Regex.Replace(str, "T", string.Empty, RegexOptions.IgnoreCase));
                            v_temp.Add(Mathf.RoundToInt(temp * 1000));
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                // DIN takes a register R as kind 10 and an input IN as kind 11.
                case 7:
                    v_temp.Add(2);
                    v_temp.Add(2);
                    v_temp.Add(4);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^R\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(10);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "R", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^IN\d+"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(11);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "IN", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                // PULSE takes an output as kind 5 and a time as kind 12.
                case 8:
                    v_temp.Add(2);
                    v_temp.Add(2);
                    v_temp.Add(5);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^OT\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(5);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "OT", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^T\d+$|^T\d+\.\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(12);
                            float temp = Convert.ToSingle(Regex.Replace(str, "T", string.Empty, RegexOptions.IgnoreCase));
                            v_temp.Add(Mathf.RoundToInt(temp * 1000));
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                // A label uses its own keyword token: LAB3 gives 2,3,1, 2,17,3, and the rest of
                // the line is ignored.
                case 9:
                    v_temp.Add(2);
                    v_temp.Add(3);
                    v_temp.Add(1);
                    v_temp.Add(2);
                    v_temp.Add(17);
                    v_temp.Add(Convert.ToInt32(Regex.Replace(str, "LAB", string.Empty, RegexOptions.IgnoreCase)));
                    break;
                // JUMP accepts a target label (kind 13), registers (10), numbers (17), inputs
                // (11), ON/OFF, comparisons (1, 50) to (1, 55) and IF as (1, 58). E.g. JUMP LAB2
                // IF R1 == 5 gives 2,3,2, 2,13,2, 1,58, 2,10,1, 1,50, 2,17,5.
                case 10:
                    v_temp.Add(2);
                    v_temp.Add(3);
                    v_temp.Add(2);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^LAB\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(13);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "LAB", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^R\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(10);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "R", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(17);
                            v_temp.Add(Convert.ToInt32((str)));
                        }
                        else if (Regex.IsMatch(str, @"^==$"))
                        {
                            v_temp.Add(1);
                            v_temp.Add(50);
                        }
                        else if (Regex.IsMatch(str, @"^>=$"))
                        {
                            v_temp.Add(1);
                            v_temp.Add(51);
                        }
                        else if (Regex.IsMatch(str, @"^<=$"))
                        {
                            v_temp.Add(1);
                            v_temp.Add(52);
                        }
                        else if (Regex.IsMatch(str, @"^>$"))
                        {
                            v_temp.Add(1);
                            v_temp.Add(53);
                        }
                        else if (Regex.IsMatch(str, @"^<$"))
                        {
                            v_temp.Add(1);
                            v_temp.Add(54);
                        }
                        else if (Regex.IsMatch(str, @"^<>$"))
                        {
                            v_temp.Add(1);
                            v_temp.Add(55);
                        }
                        else if (Regex.IsMatch(str, @"^IF$"))
                        {
                            v_temp.Add(1);
                            v_temp.Add(58);
                        }
                        else if (Regex.IsMatch(str, @"^IN\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(11);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "IN", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^OFF$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(15);
                            v_temp.Add(0);
                        }
                        else if (Regex.IsMatch(str, @"^ON$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(16);
                            v_temp.Add(1);
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                // Register assignment takes the register from the keyword token itself, and = puts
                // (2, 6, 1) in front; e.g. R5 = 10 gives 2,6,1, 2,10,5, 2,17,10.
                case 11:
                    v_temp.Add(2);
                    v_temp.Add(10);
                    v_temp.Add(Convert.ToInt32(Regex.Replace(str, "R", string.Empty, RegexOptions.IgnoreCase)));
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^=$"))
                        {
                            // Inserting 1, 6, 2 at index 0 in that order leaves 2, 6, 1 at the
                            // start.
                            v_temp.Insert(0, 1);
                            v_temp.Insert(0, 6);
                            v_temp.Insert(0, 2);
                        }
                        else if (Regex.IsMatch(str, @"^\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(17);
                            v_temp.Add(Convert.ToInt32(str));
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                // INC and DEC (ops 1 and 2) accept R (10), B (7), I (8) and D (9) operands.
                case 12:

                    v_temp.Add(2);
                    v_temp.Add(4);
                    v_temp.Add(1);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^R\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(10);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "R", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^B\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(7);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "B", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^I\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(8);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "I", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^D\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(9);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "D", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                case 13:
                    v_temp.Add(2);
                    v_temp.Add(4);
                    v_temp.Add(2);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^R\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(10);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "R", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^B\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(7);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "B", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^I\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(8);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "I", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^D\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(9);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "D", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                // PX assignment works like R assignment: PX1 = PX2 + PX3 gives 2,6,1, 2,14,1,
                // 2,14,2, 1,56, 2,14,3.
                case 14:
                    v_temp.Add(2);
                    v_temp.Add(14);
                    v_temp.Add(Convert.ToInt32(Regex.Replace(str, "PX", string.Empty, RegexOptions.IgnoreCase)));
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^=$"))
                        {
                            v_temp.Insert(0, 1);
                            v_temp.Insert(0, 6);
                            v_temp.Insert(0, 2);
                        }
                        else if (Regex.IsMatch(str, @"^PX\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(14);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "PX", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^\+$"))
                        {
                            v_temp.Add(1);
                            v_temp.Add(56);
                        }
                        else if (Regex.IsMatch(str, @"^\-$"))
                        {
                            v_temp.Add(1);
                            v_temp.Add(57);
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                // SHIFTON is op 1 with one PX operand; SHIFTOFF is op 2 with no operands; MSHIFT
                // is op 3 and accepts PX and P.
                case 15:
                    v_temp.Add(2);
                    v_temp.Add(5);
                    v_temp.Add(1);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^PX\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(14);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "PX", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                case 16:
                    v_temp.Add(2);
                    v_temp.Add(5);
                    v_temp.Add(2);
                    break;
                case 17:
                    //MSHIFT
                    v_temp.Add(2);
                    v_temp.Add(5);
                    v_temp.Add(3);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^PX\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(14);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "PX", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^P\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(1);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "P", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                // ADD, SUB, MUL, DIV and SET share one operand set, R, B, I, D and integer
                // constants, and differ only in op 3 to 7; e.g. ADD R1 5 gives 2,4,3, 2,10,1,
                // 2,17,5.
                case 18:
                    v_temp.Add(2);
                    v_temp.Add(4);
                    v_temp.Add(3);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^R\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(10);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "R", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^B\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(7);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "B", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^I\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(8);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "I", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^D\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(9);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "D", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(17);
                            v_temp.Add(Convert.ToInt32(str));
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                case 19:
                    v_temp.Add(2);
                    v_temp.Add(4);
                    v_temp.Add(4);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^R\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(10);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "R", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^B\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(7);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "B", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^I\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(8);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "I", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^D\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(9);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "D", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(17);
                            v_temp.Add(Convert.ToInt32(str));
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                case 20:
                    v_temp.Add(2);
                    v_temp.Add(4);
                    v_temp.Add(5);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^R\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(10);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "R", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^B\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(7);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "B", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^I\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(8);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "I", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^D\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(9);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "D", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(17);
                            v_temp.Add(Convert.ToInt32(str));
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                case 21:
                    v_temp.Add(2);
                    v_temp.Add(4);
                    v_temp.Add(6);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^R\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(10);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "R", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^B\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(7);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "B", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^I\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(8);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "I", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^D\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(9);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "D", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(17);
                            v_temp.Add(Convert.ToInt32(str));
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                case 22:
                    v_temp.Add(2);
                    v_temp.Add(4);
                    v_temp.Add(7);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^R\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(10);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "R", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^B\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(7);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "B", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^I\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(8);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "I", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^D\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(9);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "D", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(17);
                            v_temp.Add(Convert.ToInt32(str));
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                // SETE and GETE encode an element reference PXn(m) as 3, 80, n, m; e.g. PX2(4)
                // splits at the bracket into PX2 and 4), which gives 3,80,2,4.
                case 23:
                    v_temp.Add(2);
                    v_temp.Add(4);
                    v_temp.Add(8);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^PX\d+\(\d+\)$"))
                        {
                            v_temp.Add(3);
                            v_temp.Add(80);
                            string[] temp = str.Split('(');
                            v_temp.Add(Convert.ToInt32(Regex.Replace(temp[0], @"[PX]", string.Empty, RegexOptions.IgnoreCase)));
                            v_temp.Add(Convert.ToInt32(Regex.Replace(temp[1], @"[\)]", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^D\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(9);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "D", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(17);
                            v_temp.Add(Convert.ToInt32(str));
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                case 24:
                    v_temp.Add(2);
                    v_temp.Add(4);
                    v_temp.Add(9);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^PX\d+\(\d+\)$"))
                        {
                            v_temp.Add(3);
                            v_temp.Add(80);
                            string[] temp = str.Split('(');
                            v_temp.Add(Convert.ToInt32(Regex.Replace(temp[0], @"[PX]", string.Empty, RegexOptions.IgnoreCase)));
                            v_temp.Add(Convert.ToInt32(Regex.Replace(temp[1], @"[\)]", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^D\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(9);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "D", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                // AND, OR, NOT and XOR (ops 10 to 13) take B operands and integer constants.
                case 25:
                    v_temp.Add(2);
                    v_temp.Add(4);
                    v_temp.Add(10);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^B\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(7);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "B", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(17);
                            v_temp.Add(Convert.ToInt32(str));
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                case 26:
                    v_temp.Add(2);
                    v_temp.Add(4);
                    v_temp.Add(11);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^B\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(7);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "B", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(17);
                            v_temp.Add(Convert.ToInt32(str));
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                case 27:
                    v_temp.Add(2);
                    v_temp.Add(4);
                    v_temp.Add(12);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^B\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(7);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "B", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(17);
                            v_temp.Add(Convert.ToInt32(str));
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                case 28:
                    v_temp.Add(2);
                    v_temp.Add(4);
                    v_temp.Add(13);
                    for (int j = 1; j < thefileInfo[i].Count; j++)
                    {
                        str = thefileInfo[i][j];
                        if (Regex.IsMatch(str, @"^B\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(7);
                            v_temp.Add(Convert.ToInt32(Regex.Replace(str, "B", string.Empty, RegexOptions.IgnoreCase)));
                        }
                        else if (Regex.IsMatch(str, @"^\d+$"))
                        {
                            v_temp.Add(2);
                            v_temp.Add(17);
                            v_temp.Add(Convert.ToInt32(str));
                        }
                        else
                        {
                            Debug.Log(str);
                        }
                    }
                    break;
                // ARCON emits a fixed code sequence that ignores the statement's tokens, starting
                // with 2,7,1; ARCOF starts with 2,7,2 and leaves out the (2, 4, 50) group.
                case 29:
                    //ARCON
                    v_temp.Add(2);
                    v_temp.Add(7);
                    v_temp.Add(1);
                    v_temp.Add(2);
                    v_temp.Add(18);
                    v_temp.Add(200);
                    v_temp.Add(2);
                    v_temp.Add(19);
                    v_temp.Add(20);
                    v_temp.Add(2);
                    v_temp.Add(4);
                    v_temp.Add(50);
                    v_temp.Add(2);
                    v_temp.Add(12);
                    v_temp.Add(1);
                    break;
                case 30:
                    //ARCOF
                    v_temp.Add(2);
                    v_temp.Add(7);
                    v_temp.Add(2);
                    v_temp.Add(2);
                    v_temp.Add(18);
                    v_temp.Add(200);
                    v_temp.Add(2);
                    v_temp.Add(19);
                    v_temp.Add(20);
                    v_temp.Add(2);
                    v_temp.Add(12);
                    v_temp.Add(1);
                    break;
            }
            // Each statement's codes are collected in order in value.
            value.Add(v_temp);
            inlinePoints.Add(inline);
        }
        // Each statement goes to the parser at its row, its codes ended by -1 (codes are never negative), with its inline point.
        for (int i = 0; i < value.Count; i++)
        {
            value[i].Add(-1);
            RBP_InsertParse(value[i].ToArray(), inlinePoints[i], i);
        }
    }

    //输入 格式为‘数字,数字,数字,数字,数字,数字,数字，数字’string类型的字符串转换为8长度的单精度浮点型数组
    private double[] pathdata_(string str)
    {
        string[] strArr = str.Split(',');
        double[] pathdata = new double[8];
        for (int i = 0; i < 8; i++)
        {
            pathdata[i] = Convert.ToDouble(strArr[i]);
        }
        return pathdata;
    }

    //延时 time为毫秒数
    private float wait_end;
    private bool waiting = false;
    private void wait(int time)
    {
        // Starts a timer that motion_execute checks on each Run call; axis_running is cleared
        // once the time is up, so the calling thread keeps running meanwhile.
        wait_end = Time.realtimeSinceStartup + time / 1000f;
        waiting = true;
    }

    #endregion

}
