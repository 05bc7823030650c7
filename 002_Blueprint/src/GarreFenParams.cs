/*
 * Holds process-wide static state that GarreFenNet fills from the launch file and that other
 * components read. It covers the acceptance flag, the task, the student fields, the custom ID map,
 * the web paths and the path of the task switch file. Nothing here resets the values, so they
 * persist until they are overwritten.
 */
using UnityEngine;
using System.Collections.Generic;

public class GarreFenParams {
    /// <summary>
    /// 打开文档启动
    /// </summary>
    public static bool IsSuccess = false;
    /// <summary>
    /// CaseID
    /// </summary>
    public static string STU_TASK = string.Empty;
    /// <summary>
    /// CustomID
    /// </summary>
    public static string CUSTOMID=string.Empty;
    /// <summary>
    /// 学生姓名
    /// </summary>
    public static string STU_NAME=string.Empty;
    /// <summary>
    /// 学生身份
    /// </summary>
    public static string STU_ID=string.Empty;
    /// <summary>
    /// 考核分数
    /// </summary>
    public static float Score = 0;
    /// <summary>
    /// 考核时间
    /// </summary>
    public static string CopyTimeNow = string.Empty;
    /// <summary>
    /// 物理考试分数
    /// </summary>
    public static string Updata = string.Empty;

    public static string ExamLength = string.Empty;//考试时长
    public static string ExamScore = string.Empty;//考试得分

    /// <summary>
    /// 环保考试分数
    /// </summary>
    public static string ExamInfo2Updata = string.Empty;

    public static string ResourceID = string.Empty;
    /// <summary>
    /// 开始时间与结束时间
    /// </summary>
    public static float Start_Time = 0;
    public static float Finish_Time = 0;

    /// <summary>
    /// 调用浏览器参数
    /// </summary>
    public static string PathWeb = string.Empty;
    public static string FileWeb = string.Empty;
    /// <summary>
    /// 启动文本文档
    /// </summary>
    public static string StartInfPath = string.Empty;
    /// <summary>
    /// Maps each task ID to its custom ID and is filled from the customId launch field; Add throws
    /// if a task key repeats.
    /// </summary>
    public static Dictionary<string, string> TASK_CUSTOMID = new Dictionary<string, string>();
    /// <summary>
    /// 启动参数
    /// </summary>
    public static List<string> INTRODUCE_INDEX=new List<string>(){string.Empty,string.Empty,string.Empty};
}
