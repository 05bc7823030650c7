/*
 * Keeps a static record of the branch each step ended with. Keys are step names made of a letter
 * and a number such as "C5", because the code parses Substring(1). SetBranch stores a result, and
 * HaveBranch and GetBranchName read the step just before a given one. HaveBranchPosition and
 * GetBranchPosition search back for the latest non-empty branch. Clear removes all steps, while
 * ClearBranchDic keeps the steps and blanks their branches.
 */
using UnityEngine;
using System.Collections.Generic;

public class BranchManager
{
    static Dictionary<string, string> ExcelNameBranchNameDic = new Dictionary<string, string>();   
  
    public static void Clear()
    {
        ExcelNameBranchNameDic.Clear();
    }
    /// <summary>
    /// 作为实验重做时前面分支清除使用
    /// </summary>
    public static void ClearBranchDic()
    {
        // The keys are copied first, because assigning through the indexer while enumerating Keys
        // would invalidate the enumeration.
        List<string> excelNames = new List<string>(ExcelNameBranchNameDic.Keys);
        for (int i = 0; i < ExcelNameBranchNameDic.Count; i++)
        {
            ExcelNameBranchNameDic[excelNames[i]] = string.Empty;
        }
    }
    /// <summary>
    /// 完成分支后改变全局分支情况
    /// </summary>
    /// <param name="excelName"></param>
    /// <param name="tmpBranchName"></param>
    public static void SetBranch(string excelName, string tmpBranchName)
    {
        // Adds or overwrites, so a redone step replaces its earlier branch.
        if (!ExcelNameBranchNameDic.ContainsKey(excelName))
            ExcelNameBranchNameDic.Add(excelName, tmpBranchName);
        else
            ExcelNameBranchNameDic[excelName] = tmpBranchName;
    }
    /// <summary>
    /// 是否那一步存在分支可以处理
    /// </summary>
    /// <param name="excelName"></param>
    /// <returns></returns>
    public static bool HaveBranch(string excelName)
    {
        // "C5" parses to 5; a name that is not a letter followed by digits throws.
        int excelNameIndex = int.Parse(excelName.Substring(1));
        if (excelNameIndex <= 1)
            return false;
        // "C5" checks "C4"; the previous step must already be stored, or the lookup throws.
        string preExcelName = "C" + (excelNameIndex - 1);
        if (ExcelNameBranchNameDic[preExcelName] != string.Empty)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 返回上一步全局存储的分支情况
    /// </summary>
    /// <param name="excelName"></param>
    /// <returns></returns>
    public static string GetBranchName(string excelName)
    {
        int excelNameIndex = int.Parse(excelName.Substring(1));
        // Uses the same lookup without the step-1 guard, so "C1" reads "C0".
        string preExcelName = "C" + (excelNameIndex - 1);
        return ExcelNameBranchNameDic[preExcelName];
    }
    /// <summary>
    /// 求出上一次非空分支值
    /// </summary>
    /// <param name="excelName"></param>
    /// <returns></returns>
    public static bool HaveBranchPosition(string excelName)
    {
        int excelNameIndex = int.Parse(excelName.Substring(1));
        if (excelNameIndex <= 1)
            return false;
        string branchPosition = string.Empty;
        List<string> excelNames = new List<string>(ExcelNameBranchNameDic.Keys);
        // Walks the keys in enumeration order and stops at the first one whose number is not below
        // the step's, keeping the last non-empty branch seen. With C2="1", C3="" and C4="2", step
        // "C5" gives "2" and step "C4" gives "1". This relies on keys being added in ascending
        // step order.
        for (int i = 0; i < ExcelNameBranchNameDic.Count; i++)
        {
            int keyExcelIndex = int.Parse(excelNames[i].Substring(1));
            if (keyExcelIndex + 1 > excelNameIndex)
                break;
            if (ExcelNameBranchNameDic[excelNames[i]] != string.Empty)
                branchPosition = ExcelNameBranchNameDic[excelNames[i]];
        }
        if (branchPosition != string.Empty)
        {
            Debug.Log("HaveBranchPosition " + excelName + "的上一个分支是" + branchPosition);
            return true;
        }
        return false;
    }

    public static string GetBranchPosition(string excelName)
    {
        // Runs the same search without the guard for step 1 and returns empty when no earlier step
        // has a branch.
        int excelNameIndex = int.Parse(excelName.Substring(1));
        string branchPosition = string.Empty;
        List<string> excelNames = new List<string>(ExcelNameBranchNameDic.Keys);
        for (int i = 0; i < ExcelNameBranchNameDic.Count; i++)
        {
            int keyExcelIndex = int.Parse(excelNames[i].Substring(1));
            if (keyExcelIndex + 1 > excelNameIndex)
                break;
            if (ExcelNameBranchNameDic[excelNames[i]] != string.Empty)
                branchPosition = ExcelNameBranchNameDic[excelNames[i]];
        }
       Debug.Log("GetBranchPosition " + excelName + "的上一个分支是" + branchPosition);
        return branchPosition;
    }

    /// <summary>
    /// 更新分支
    /// </summary>
    public static void UpdateBranch()
    {
        // 当前任务的每个表格都有一条分支记录，未经过分支的为空
        foreach (string excelName in Motion.MotionPlatform.Motion_Data.TaskIDList)
        {
            if (!ExcelNameBranchNameDic.ContainsKey(excelName))
                ExcelNameBranchNameDic.Add(excelName, string.Empty);
        }
    }
}
