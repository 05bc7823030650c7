/*
 * Collects exam result rows in a static nested dictionary and, during an exam, writes them into a
 * copy of an Excel template on the desktop. The template is copied to the output name when that
 * file is missing. Each sheet key's rows are then joined and passed to ExcelOperatorAdd in
 * batches. Clear empties the collected data between runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Motion.MotionPlatform;

/// <summary>
/// 数据接口
/// </summary>
public class DataManager
{
    /// <summary>
    /// [表头,[key,string(单元号+数据内容)]]
    /// </summary>
    public static Dictionary<string, Dictionary<string, List<string>>> _newDataDic = new Dictionary<string, Dictionary<string, List<string>>>();

    /// <summary>
    /// 清空数据
    /// </summary>
    public static void Clear()
    {
        // Drops every template's rows but keeps the dictionary instance itself.
        _newDataDic.Clear();
    }

    /// <summary>
    /// 导出数据（新的数据写入方式）
    /// </summary>
    public static void DataExport(string tmpFileName, string tmpMobanName)
    {
        // Outside the Examining state the call does nothing, so no file is created.
        if (FuncPara.currentMotion == MotionState.Examining)
        {
            string tmpString = string.Empty;
            tmpString += DateTime.Now.Year + "_";// 当前年份
            tmpString += DateTime.Now.Month + "_";// 当前月份
            tmpString += DateTime.Now.Day + "_";// 当前日期
            tmpString += DateTime.Now.Hour + "_";
            tmpString += DateTime.Now.Minute + "_";
            tmpString += DateTime.Now.Second;// 当前秒数
            // The prefix is student name, ID and a timestamp whose parts are not zero-padded,
            // ending with '-' before the file name.
            string title = FuncPara.studentName + "-" + FuncPara.studentID + "-" + tmpString + "-";



            string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            // The template at taskRootPath plus the template name is copied when the output
            // file is missing. It goes to the prefixed name, or to the plain file name when
            // IsSuccess is true.
            if (!File.Exists(desktopPath + "/" + (GarreFenParams.IsSuccess == false ? title : string.Empty) + tmpFileName + ".xls"))
            {
                if (GarreFenParams.IsSuccess == false)
                    File.Copy(MotionPlatformData.taskRootPath + tmpMobanName + ".xls", desktopPath + "/" + title + tmpFileName + ".xls", true);
                else
                    File.Copy(MotionPlatformData.taskRootPath + tmpMobanName + ".xls", desktopPath + "/" + tmpFileName + ".xls", true);
            }
            ExcelOperatorAdd excel = new ExcelOperatorAdd();
            Debug.Log("_newDataDic :" + _newDataDic.Count);
            // The template name must already be a key, or the dictionary indexer throws. Each
            // inner key is passed on as the target for its rows.
            foreach (var mobanItem in _newDataDic[tmpMobanName])//获取表头
            {
                string tmpcellContentString_Content = string.Empty;
                string tmpcellContentString_Alive = string.Empty;
                string tmpcellContentString_Unique = string.Empty;
                for (int i = 0; i < mobanItem.Value.Count; i++)// 一个表头表格的每行内容
                {
                    // Each stored row is 'content~alive~unique', and the three parts are gathered
                    // into three parallel '|'-joined strings.
                    string[] tmpSplitItem = mobanItem.Value[i].Split('~');
                    if (tmpcellContentString_Content == string.Empty)
                    {
                        tmpcellContentString_Content = tmpSplitItem[0];
                        tmpcellContentString_Alive = tmpSplitItem[1];
                        tmpcellContentString_Unique = tmpSplitItem[2];
                    }
                    else
                    {
                        tmpcellContentString_Content += "|" + tmpSplitItem[0];
                        tmpcellContentString_Alive += "|" + tmpSplitItem[1];
                        tmpcellContentString_Unique += "|" + tmpSplitItem[2];
                    }
                    // Writes at every hundredth row and at the last row. For example, 250 rows
                    // give calls at indexes 99, 199 and 249, carrying 100, 100 and 50 entries.
                    if ((i + 1) % 100 == 0 || i == mobanItem.Value.Count - 1)// 100条写入一次
                    {
                        if (GarreFenParams.IsSuccess == false)
                            excel.addCellContent(desktopPath + "/" + title + tmpFileName + ".xls", mobanItem.Key, tmpcellContentString_Content, tmpcellContentString_Alive, tmpcellContentString_Unique);
                        else
                            excel.addCellContent(desktopPath + "/" + tmpFileName + ".xls", mobanItem.Key, tmpcellContentString_Content, tmpcellContentString_Alive, tmpcellContentString_Unique);
                        // Sleeps one second on the calling thread after each batch, so large
                        // exports pause the caller for that long per batch.
                        Thread.Sleep(1000);
                        tmpcellContentString_Content = string.Empty;
                        tmpcellContentString_Alive = string.Empty;
                        tmpcellContentString_Unique = string.Empty;
                    }
                }
            }
        }
    }              
}
