/*
 * Loads the Variables sheet of the project's formula workbook and registers each row with
 * ExpressionManager. A row with Variable or Expression in its first column is a section header
 * that sets how the rows after it are handled. Other rows supply an id, a display name, a type, a
 * value or formula, decimal places and an output flag. Display names and output flags stay in
 * local dictionaries, while variable ids and decimal places go into VariableManager's shared
 * collections.
 */
using UnityEngine;
using System;
using System.IO;
using System.Net;
using Blueprint.Data;
using System.Collections.Generic;
using Motion.MotionPlatform;
using Expression.impl;

/// <summary> 对于表格变量进行测试 </summary>
public class VariableTest : MonoBehaviour {
    /// <summary> 变量文件路径 </summary>
    private string _variablePath = string.Empty;
    /// <summary>
    /// Maps each id to the display name in column 1; the first row with a given id wins.
    /// </summary>
    private Dictionary<string, string> _varNames = new Dictionary<string, string>();
    /// <summary>
    /// Maps each id to whether column 5 read TRUE in any letter case. Any other text, or a failure
    /// reading the cell, records false.
    /// </summary>
    private Dictionary<string, bool> _varOutput = new Dictionary<string, bool>();

    public bool show = false;

    void Start()
    {
        _variablePath = Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/公式表.xls";
        Initial(_variablePath);
        show = false;
        // show becomes true only when the machine's host name equals one fixed name.
        if (Dns.GetHostName() == "workstation-01.example")
        {
            show = true;
        }
    }

    public void Initial(string filePath)
    {
        // Without the workbook nothing is registered, and the method returns after a warning.
        if (!File.Exists(filePath))
        {
            Debug.LogWarning(filePath + "文件不存在，公式功能将无法使用！");
            return;
        }

        NewExcelOperator readExcelData = new NewExcelOperator();
        BlueTable table = readExcelData.ExcelReader(filePath, "Variables");

        if (table == null || table.RowCount == 0)
        {
            Debug.LogWarning(filePath + "文件不存在，或者里面不存在工作表Variables, 或者工作表Variables为空");
            return;
        }

        // Holds the current section and stays empty until the first header row. Data rows above
        // any header therefore create nothing, but they still get decimal places and output flags.
        string temptype = string.Empty;
        for (int i = 0; i < table.RowCount; i++)
        {
            if (table[i][0].ToString() == "Variable" || table[i][0].ToString() == "Expression")
            {
                temptype = table[i][0].ToString();
                continue;
            }
            if (table[i][0].ToString() == string.Empty)
            {
                continue;
            }
            // A row with neither a type nor a value is skipped entirely, including its decimal and
            // output columns.
            if (table[i][2].ToString() == string.Empty && table[i][3].ToString() == string.Empty)
            {
                continue;
            }
            if (temptype == "Variable")  //"变量"列类型为变量的话
            {
                // Column 2 holds the type name and column 3 the initial value, and both are passed
                // as text.
                ExpressionManager.CreateVariable(table[i][0].ToString(), table[i][2].ToString(), table[i][3].ToString());
                if (!_varNames.ContainsKey(table[i][0].ToString()))
                {
                    _varNames.Add(table[i][0].ToString(), table[i][1].ToString());
                }
                //如果该变量并没有放入到变量List里面
                if (!VariableManager._varList.Contains(table[i][0].ToString()))
                {
                    VariableManager._varList.Add(table[i][0].ToString());
                }
                if (ExpressionManager.Errors.Count > 0)
                {
                    PrintError(ExpressionManager.Errors);
                }
            }
            else if (temptype == "Expression")  //"变量"列类型为表达式的话
            {
                // For an expression only column 3, the formula text, is used, and the type column
                // is ignored.
                ExpressionManager.CreateExpression(table[i][0].ToString(), table[i][3].ToString());
                if (!_varNames.ContainsKey(table[i][0].ToString()))
                {
                    _varNames.Add(table[i][0].ToString(), table[i][1].ToString());
                }
                if (ExpressionManager.Errors.Count > 0)
                {
                    PrintError(ExpressionManager.Errors);
                }
            }
            if (table[i][4].ToString() != string.Empty)
            {
                // A blank column 4 stores -1, and a number such as 2 is stored as it is. Anything
                // else logs an error and stores nothing for that id.
                int decimalPlace = 0;
                if (int.TryParse(table[i][4].ToString(), out decimalPlace))
                {
                    VariableManager._varDecimalPlaces.Add(table[i][0].ToString(), decimalPlace);
                }
                else
                {
                    Debug.LogError("公式表里面ID为" + table[i][0].ToString() + "的变量的小数点位数填写出错。");
                }
            }
            else
            {
                VariableManager._varDecimalPlaces.Add(table[i][0].ToString(), -1);
            }
            // Any failure while reading column 5 falls to the catch below, which records false.
            try
            {
                string show = table[i][5].ToString();
                if (show.ToUpper() == "TRUE")
                {
                    if (!_varOutput.ContainsKey(table[i][0].ToString()))
                    {
                        _varOutput.Add(table[i][0].ToString(), true);
                    }
                }
                else
                {
                    if (!_varOutput.ContainsKey(table[i][0].ToString()))
                    {
                        _varOutput.Add(table[i][0].ToString(), false);
                    }
                }
            }
            catch
            {
                if (!_varOutput.ContainsKey(table[i][0].ToString()))
                {
                    _varOutput.Add(table[i][0].ToString(), false);
                }
            }
        }
    }

    //打印错误列表
    public void PrintError(List<ParseError> error_list)
    {
        for (int i = 0; i < error_list.Count; i++)
        {
            if (error_list[i].GetSeverity() == ParseError.Severity.ERROR)
            {
                Debug.LogError(error_list[i].GetMessage());
            }
            else
            {
                Debug.LogWarning(error_list[i].GetMessage());
            }
        }
    }

    void OnGUI()
    {
    }
}
