/*
 * Keeps static registries of spreadsheet variables and what they affect. Initial loads saved
 * records from the "Variables" sheet into a list and into a dictionary keyed
 * "VarID_ExcelName_ExcelRow". getSpecialVar searches that dictionary for a variable's latest
 * earlier record. VariableManager fills _SpecialVars while steps are evaluated and shares the
 * value maps _ChangedVars and _AllChangedVars. OutputCheckVar writes _SpecialVars back in the
 * column layout that Initial reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Blueprint.Data;
using Motion.MotionPlatform;
using UnityEngine;

public class CheckVar : MonoBehaviour {
    public static List<SpecialVar> _SpecialVars = new List<SpecialVar>();
    public static List<SpecialVar> _RecordSpecialVars = new List<SpecialVar>();
    public static Dictionary<string, SpecialVar> _DicRecordSpecialVars = new Dictionary<string, SpecialVar>();
    public static Dictionary<string, object> _ChangedVars = new Dictionary<string, object>();
    /// <summary>
    /// Maps a variable ID to a map from "ExcelName_row" to the value recorded at that sheet row.
    /// </summary>
    public static Dictionary<string, Dictionary<string, object>> _AllChangedVars = new Dictionary<string, Dictionary<string, object>>();

    /// <summary>
    /// A missing file or an empty sheet returns early and keeps the records already loaded; only a
    /// non-empty sheet clears and replaces them.
    /// </summary>
    public static void Initial(string filePath) {
        if (!File.Exists(filePath))
            return;

        NewExcelOperator excelOperator = new NewExcelOperator();
        BlueTable table = excelOperator.ExcelReader(filePath, "Variables");
        if (table == null || table.RowCount == 0)
            return;

        _RecordSpecialVars.Clear();
        _DicRecordSpecialVars.Clear();
        for (int i = 0; i < table.RowCount; i++) {
            BlueTableRow row = table[i];

            SpecialVar var = new SpecialVar();
            var.VarID = row[0].ToString();
            var.ExcelName = row[1].ToString();
            var.ExcelRow = int.Parse(row[2].ToString());
            var.ExcelContent = row[3].ToString();
            // Empty pieces are dropped, so "a,,b" or a trailing comma yields just a and b.
            string[] s = row[4].ToString().Split(','); //relatedObj
            for (int j = 0; j < s.Length; j++) {
                if (s[j] != "") {
                    var.relatedObj.Add(s[j]);
                }
            }
            s = row[5].ToString().Split(','); //relatedExps
            for (int j = 0; j < s.Length; j++) {
                if (s[j] != "") {
                    var.relatedExps.Add(s[j]);
                }
            }
            s = row[6].ToString().Split(','); //relatedExcel
            for (int j = 0; j < s.Length; j++) {
                if (s[j] != "") {
                    var.relatedExcel.Add(s[j]);
                }
            }

            _RecordSpecialVars.Add(var);
            _DicRecordSpecialVars.Add(var.VarID + "_" + var.ExcelName + "_" + var.ExcelRow, var);
        }
    }

    /// <summary>
    /// Expects name_XT_R, skipping the character after the first underscore; stored keys are parsed
    /// the same way. Returns the record of the same name at the latest position strictly before (T,
    /// R), or an empty SpecialVar with null fields when none is earlier.
    /// </summary>
    public static SpecialVar getSpecialVar(string tmpStr) {
        SpecialVar v = new SpecialVar();

        string[] s = tmpStr.Split('_');
        string name = s[0];
        int tmpTable = int.Parse(s[1].Substring(1));
        int tmpRow = int.Parse(s[2]);

        List<string> kes = new List<string>(_DicRecordSpecialVars.Keys);
        for (int i = 0; i < kes.Count; i++) {
            string[] ss = kes[i].Split('_');
            string tmpname = ss[0];
            int type = int.Parse(ss[1].Substring(1));
            int tmpint = int.Parse(ss[2]);
            // Example: records for v at 1/10, 2/3 and 2/8, with a request for 2/5. 1/10 and then
            // 2/3 are taken, and 2/8 breaks the loop, giving 2/3. The break assumes each name's
            // keys are enumerated in ascending order.
            if (tmpname == name) {
                if (tmpTable > type || (tmpTable == type && tmpRow > tmpint)) {
                    v = _DicRecordSpecialVars[kes[i]];
                    continue;
                } else {
                    break;
                }
            }
        }
        return v;
    }

    /// <summary>
    /// Each list is joined with commas, matching the split in Initial, so the output can be loaded
    /// again.
    /// </summary>
    public static void OutputCheckVar(string fileName) {
        NewExcelOperator excelOperator = new NewExcelOperator();
        string filePath = fileName;
        string sheetName = "Variables";
        List<string> liTitle = new List<string>();
        liTitle.Add("变量名");
        liTitle.Add("出现表格");
        liTitle.Add("出现行");
        liTitle.Add("出现内容");
        liTitle.Add("影响到的物体");
        liTitle.Add("影响到的公式");
        liTitle.Add("影响到的表格行");
        List<List<string>> dataList = new List<List<string>>();
        for (int i = 0; i < _SpecialVars.Count; i++) {
            List<string> li = new List<string>();

            li.Add(_SpecialVars[i].VarID);
            li.Add(_SpecialVars[i].ExcelName);
            li.Add(_SpecialVars[i].ExcelRow.ToString());
            li.Add(_SpecialVars[i].ExcelContent);

            string tmpStr = "";
            for (int j = 0; j < _SpecialVars[i].relatedObj.Count; j++) {
                if (j == 0) {
                    tmpStr = _SpecialVars[i].relatedObj[j];
                } else {
                    tmpStr = tmpStr + "," + _SpecialVars[i].relatedObj[j];
                }
            }
            li.Add(tmpStr);
            tmpStr = "";
            for (int j = 0; j < _SpecialVars[i].relatedExps.Count; j++) {
                if (j == 0) {
                    tmpStr = _SpecialVars[i].relatedExps[j];
                } else {
                    tmpStr = tmpStr + "," + _SpecialVars[i].relatedExps[j];
                }
            }
            li.Add(tmpStr);
            tmpStr = "";
            for (int j = 0; j < _SpecialVars[i].relatedExcel.Count; j++) {
                if (j == 0) {
                    tmpStr = _SpecialVars[i].relatedExcel[j];
                } else {
                    tmpStr = tmpStr + "," + _SpecialVars[i].relatedExcel[j];
                }
            }
            li.Add(tmpStr);

            dataList.Add(li);
        }
        excelOperator.ExcelWriter(filePath, sheetName, liTitle, dataList, true);
    }
}
public class SpecialVar {
    public string VarID;
    public string ExcelName;
    public int ExcelRow;
    public string ExcelContent;
    public List<string> relatedObj = new List<string>();
    public List<string> relatedExps = new List<string>();
    public List<string> relatedExcel = new List<string>();
}
