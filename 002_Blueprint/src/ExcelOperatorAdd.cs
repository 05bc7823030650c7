/*
 * Runs an external helper executable with command-line arguments to change a spreadsheet's
 * columns, rows and cells. Each method builds the argument string as an operation name followed by
 * path, sheet, position and content. It then starts a new hidden process and returns without
 * waiting for it or reading its result. Every method first resets the executable path to
 * Resources/ReleaseFile/EXE under the data folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using UnityEngine;

public class ExcelOperatorAdd
{
    private Process _myProcess;
    /// <summary>
    /// Reassigned before every launch, so this starting value is never used.
    /// </summary>
    private string _excelExePath = "D:\\ExcelDebug\\ExcelOpration.exe";
    
    public ExcelOperatorAdd()
    {
    }
    /// <summary>
    /// addColumn filePath sheetName columnNum content1&content2  中间符&用来连接多个字符串
    /// </summary>
    public void addColumn(string filePath, string sheetName, int columnNum, List<string> strList)
    {
        string arguments = "addColumn";
        filePath = filePath.Replace(" ","%");//对于路径含有空格
        sheetName = sheetName.Replace(" ","%");
        arguments += " " + filePath;
        arguments += " " + sheetName;
        arguments += " " + columnNum;
        string joinedContent = strList[0];
        for (int i = 1; i < strList.Count; i++)
        {
            joinedContent += "&" + strList[i];
        }
        arguments += " " + joinedContent;
        // A new Process per call replaces the previous reference; earlier launches keep running on
        // their own.
        if (_myProcess != null) _myProcess.Dispose();
        _myProcess = new Process();
        try
        {
            //可执行程序路径
            _excelExePath = Application.dataPath + "/Plugins/EXE/ExcelOpration.exe";
            //发布时需要加入
            _excelExePath = Application.dataPath + "/Resources/ReleaseFile/EXE/ExcelOpration.exe";
            // Converted to backslashes to form a Windows path.
            _excelExePath = _excelExePath.Replace("/", "\\");
            //参数
            ProcessStartInfo info = new ProcessStartInfo(_excelExePath, arguments);
            info.WindowStyle = ProcessWindowStyle.Hidden;
            _myProcess.StartInfo = info;
            _myProcess.Start();
        }
        catch (Exception e)
        {
            Debug.Log(e.Message + "路径：" + _excelExePath);
        }
    }
    /// <summary>
    /// Quotes path and sheet instead of replacing spaces. There is no try, so a failed launch
    /// throws to the caller.
    /// </summary>
    public void deleteRow(string filePath,string sheetName,int rowNum)
    {
        string arguments = "deleteRow";
        arguments += " " + "\"" + filePath + "\"";
        arguments += " " + "\"" + sheetName + "\"";
        arguments += " " + rowNum;
        if (_myProcess != null) _myProcess.Dispose();
        _myProcess = new Process();
        //可执行程序路径
        _excelExePath = Application.dataPath + "/Plugins/EXE/ExcelOpration.exe";
        //发布时需要加入
        _excelExePath = Application.dataPath + "/Resources/ReleaseFile/EXE/ExcelOpration.exe";
        _excelExePath = _excelExePath.Replace("/", "\\");
        Debug.Log(_excelExePath);
        //参数
        ProcessStartInfo info = new ProcessStartInfo(_excelExePath, arguments);
        info.WindowStyle = ProcessWindowStyle.Hidden;
        _myProcess.StartInfo = info;
        _myProcess.Start();
    }
    /// <summary>
    /// Row and column are passed as text. tmpContent goes unquoted, so the helper receives content
    /// that contains spaces as several arguments.
    /// </summary>
    public void addCellContent(string filePath, string sheetName,string rowNum,string columnNum,string tmpContent)
    {
        string arguments = "addCellContent";
        arguments += " " + "\"" + filePath + "\"";
        arguments += " " + "\"" + sheetName + "\"";
        arguments += " " + rowNum;
        arguments += " " + columnNum;
        arguments += " " + tmpContent;
        if (_myProcess != null) _myProcess.Dispose();
        _myProcess = new Process();
        try
        {
            //可执行程序路径
            _excelExePath = Application.dataPath + "/Plugins/EXE/ExcelOpration.exe";
            //发布时需要加入
            _excelExePath = Application.dataPath + "/Resources/ReleaseFile/EXE/ExcelOpration.exe";
            _excelExePath = _excelExePath.Replace("/", "\\");
            // Logs the full command line for checking what the helper received.
            Debug.Log(_excelExePath + "," + arguments);
            //参数
            ProcessStartInfo info = new ProcessStartInfo(_excelExePath, arguments);
            info.WindowStyle = ProcessWindowStyle.Hidden;
            _myProcess.StartInfo = info;
            _myProcess.Start();
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
}
