/*
 * Turns variable references in motion spreadsheet rows into values and, in editor mode, logs which
 * variables affect which scene objects. GetExcelVarValue is the entry point. It registers
 * random-expression variables through ProcessRandomVar and panel-input variables through
 * ProcessInputVar; both gather object names, record object positions and store values through
 * Variables.recordVars. It then reads the value with GetValue, swaps in a value recorded in
 * CheckVar when one applies, and records fresh random values per sheet row. The current sheet and
 * row come from MotionPlatformData, and the mode comes from the Motion_Data flags.
 */
using System;
using System.Collections.Generic;
using Expression.impl;
using Motion.MotionPlatform;
using Blueprint.Data;
using Motion.MotionPlatform.Tools;
using UnityEngine;

public class VariableManager {
    public static List<string> _varList = new List<string>();
    /// <summary>
    /// Decimal places per ID. GetValue indexes this directly for float and double values, so such
    /// IDs need an entry.
    /// </summary>
    public static Dictionary<string, int> _varDecimalPlaces = new Dictionary<string, int>();

    public static string triggerTeachingContent = "";

    /// <summary>
    /// 变量读取从该表格（如C1为第1个表格）的第2行开始
    /// </summary>
    public static void Set_Var_ID(string table_id) {
        Motion_Data.VarProcessTable = int.Parse(table_id.Substring(1));
        Motion_Data.VarProcessRow = 2;
    }

    public static void Clear() {
        _varList.Clear();
        _varDecimalPlaces.Clear();
    }

    /// <summary>
    /// 0 truncates toward zero through the int cast (2.7 gives "2", -2.7 gives "-2"). 1 to 7 format
    /// with that many decimals, rounding (3.14159 with 2 gives "3.14"). Any other count uses
    /// default formatting.
    /// </summary>
    private static string getDecimalPlacesStr(float str, int tmpInt) {
        if (tmpInt == 0) return ((int)str).ToString();
        else if (tmpInt == 1) return str.ToString("0.0");
        else if (tmpInt == 2) return str.ToString("0.00");
        else if (tmpInt == 3) return str.ToString("0.000");
        else if (tmpInt == 4) return str.ToString("0.0000");
        else if (tmpInt == 5) return str.ToString("0.00000");
        else if (tmpInt == 6) return str.ToString("0.000000");
        else if (tmpInt == 7) return str.ToString("0.0000000");
        else return str.ToString();
    }

    /// <summary>
    /// Returns a boxed float rounded to the ID's decimal places for float or double results, and
    /// the string form for any other type. Returns -1f after logging when the ID is unknown or the
    /// number does not parse.
    /// </summary>
    public static object GetValue(string ID) {
        if (ExpressionManager.IsCreated(ID)) {
            float result = 0;
            string valueText = ExpressionManager.GetValue(ID).ToString();
            if (ExpressionManager.GetCurrentType(ID) == typeof(float) || ExpressionManager.GetCurrentType(ID) == typeof(double)) {
                if (float.TryParse(valueText, out result)) {
                    return float.Parse(getDecimalPlacesStr(result, _varDecimalPlaces[ID]));
                } else {
                    Debug.LogError("参数表中ID为" + ID + "的变量的值有问题");
                    return -1f;
                }
            } else {
                return ExpressionManager.GetValue(ID).ToString();
            }
        } else {
            Debug.LogError("参数表中不存在ID为" + ID + "的变量或公式");
            return -1f;
        }
    }

    public static string GetExcelVarValue(string tmpStr, List<string> data_row, string motion_symbol, BlueTable group_table) {
        string paraname = tmpStr.Substring(1);

        //存储当前直接值
        string tmpReturnValue = "";
        if (paraname.Contains("$")) {
            string[] var_value = paraname.Split('$');
            paraname = var_value[0];
            if (ExpressionManager.IsCreatedVariable(var_value[1])) {
                tmpReturnValue = "$" + var_value[1];
            } else {
                Debug.LogError(MotionPlatformData.excelName + "的表格行EXCEL@" + data_row[1] + "中的变量" + var_value[1] + "在公式表中不存在");
            }
        }

        if (ExpressionManager.IsCreated(paraname)) {
            //随机变量
            if (ExpressionManager.IsCreatedExpression(paraname) && ExpressionManager.GetExpression(paraname).ToString().Contains("RANDOM") && !Motion_Data.IsVarProcess && Motion_Data.isEditor) {
                ProcessRandomVar(paraname, data_row, motion_symbol, group_table, tmpReturnValue);
            }

            //面板输入变量
            if (Motion_Data.isEditor && !Motion_Data.IsVarProcess) {
                bool isInputVar = false;//是否是输入变量
                int indexInputVar = 0;//该变量出现在CheckVar的序号
                // Searches from the end, so the newest PANEL entry wins. A match is either the
                // panel variable itself or one whose related expressions include this ID.
                for (int i = CheckVar._SpecialVars.Count - 1; i >= 0; i--) {
                    if (CheckVar._SpecialVars[i].ExcelContent.StartsWith("PANEL")) {
                        if (CheckVar._SpecialVars[i].VarID == paraname) {
                            isInputVar = true;
                            indexInputVar = i;
                            break;
                        }
                        if (CheckVar._SpecialVars[i].relatedExps.Contains(paraname)) {
                            isInputVar = true;
                            indexInputVar = i;
                            break;
                        }
                    }
                }
                if (isInputVar) {
                    ProcessInputVar(paraname, data_row, motion_symbol, group_table, tmpReturnValue, indexInputVar);
                }
            }

            object value = GetValue(paraname);
            if (CheckVar._ChangedVars.ContainsKey(paraname)) {
                if (Motion_Data.IsVarProcess) {
                    //每列工序的级别按照宏运动表格$Table1$Row1->1->1
                    Dictionary<string, object> dic = CheckVar._AllChangedVars[paraname];
                    List<string> rowKeys = new List<string>(dic.Keys);
                    int tmpTable = 1;
                    int tmpRow = 2;
                    for (int i = 0; i < rowKeys.Count; i++) {
                        string[] keyParts = rowKeys[i].Split('_');
                        int keyTable = int.Parse(keyParts[0].Substring(1));
                        int keyRow = int.Parse(keyParts[1]);
                        if (Motion_Data.VarProcessTable > keyTable || (Motion_Data.VarProcessTable == keyTable && Motion_Data.VarProcessRow > keyRow)) {
                            if (keyTable > tmpTable || (keyTable == tmpTable && keyRow >= tmpRow)) {
                                tmpTable = keyTable;
                                tmpRow = keyRow;
                                value = dic[rowKeys[i]];
                            }
                        }
                    }
                } else if (!Motion_Data.IsVarProcess) {
                    // Outside replay, plain variables and non-random expressions take their stored
                    // value. Random expressions keep the freshly computed one, which the next
                    // block records.
                    if (ExpressionManager.IsCreatedVariable(paraname) || (ExpressionManager.IsCreatedExpression(paraname) && !ExpressionManager.GetExpression(paraname).ToString().Contains("RANDOM"))) {
                        value = CheckVar._ChangedVars[paraname];
                    }
                }
            }
            // Records a random result under "excelName_row", using the same +2 row offset as
            // ProcessRandomVar, and as the latest value in _ChangedVars, overwriting any value
            // already stored for that row. Unlike the registration above, this step runs outside
            // the editor too.
            if (ExpressionManager.IsCreatedExpression(paraname) && ExpressionManager.GetExpression(paraname).ToString().Contains("RANDOM") && !Motion_Data.IsVarProcess) {
                string excelName = MotionPlatformData.excelName;
                int row = MotionPlatformData.mainRowNumber + 2;
                if (!CheckVar._AllChangedVars.ContainsKey(paraname)) {
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    dic.Add(excelName + "_" + row, value);
                    CheckVar._AllChangedVars.Add(paraname, dic);
                } else {
                    if (!CheckVar._AllChangedVars[paraname].ContainsKey(excelName + "_" + row)) {
                        CheckVar._AllChangedVars[paraname].Add(excelName + "_" + row, value);
                    } else {
                        CheckVar._AllChangedVars[paraname][excelName + "_" + row] = value;
                    }
                }
                if (!CheckVar._ChangedVars.ContainsKey(paraname)) {
                    CheckVar._ChangedVars.Add(paraname, value);
                } else {
                    CheckVar._ChangedVars[paraname] = value;
                }
            }
            return value.ToString() + tmpReturnValue;       
        } else {
            Debug.LogError("参数表中不存在ID为" + paraname + "的变量或公式");
            return "";
        }
    }

    /// <summary>
    /// Every call appends a new SpecialVar to CheckVar._SpecialVars, even for a variable and row
    /// already seen. For "EXCEL" rows, data_row[2] plus one selects a column of group_table, and
    /// names are read from row 0 down to the first empty cell. Each named object and all its
    /// descendants are added to relatedObj, while only the named objects' transforms go to
    /// Positions.recordLocations. Other motion symbols record just the ID, sheet, row and related
    /// expressions.
    /// </summary>
    private static void ProcessRandomVar(string str, List<string> data_row, string motion_symbol, BlueTable group_table, string tmpReturnValue) {
        Debug.Log("出现随机变量:" + str + "," + MotionPlatformData.excelName + "," + MotionPlatformData.mainRowNumber);
        SpecialVar svar = new SpecialVar();
        svar.VarID = str;
        svar.ExcelName = MotionPlatformData.excelName;
        svar.ExcelRow = MotionPlatformData.mainRowNumber + 2;

        bool reIsOk = true;
        if (motion_symbol == "EXCEL") {
            svar.ExcelContent = "EXCEL@" + data_row[1];

            List<Transform> li = new List<Transform>();
            int tmpInt = Motion_Compute.IntConversion(data_row[2], ref reIsOk) + 1;
            string tmpStr = "";
            tmpStr = group_table[0][tmpInt].ToString();
            if (!svar.relatedObj.Contains(tmpStr)) {
                GameObject aim = GameObject.Find(tmpStr);
                if (aim == null) {
                    Debug.LogError(MotionPlatformData.excelName + "文件中Group" + data_row[2] + "物体组中" + tmpStr + "物体在场景中不存在");
                } else {
                    TransformRecursion(aim.transform, svar.relatedObj);
                    li.Add(GameObject.Find(tmpStr).transform);
                }
            }
            for (int i = 1; i < group_table.RowCount; i++) {
                tmpStr = group_table[i][tmpInt].ToString();
                if (tmpStr == "") {
                    break;
                }

                GameObject aim = GameObject.Find(tmpStr);
                if (aim == null) {
                    Debug.LogError(MotionPlatformData.excelName + "文件中Group" + data_row[2] + "物体组中" + tmpStr + "物体在场景中不存在");
                    continue;
                }
                li.Add(aim.transform);

                if (!svar.relatedObj.Contains(tmpStr)) {
                    TransformRecursion(aim.transform, svar.relatedObj);
                }
            }

            Debug.Log("记录位置信息:" + svar.ExcelName + "_" + svar.ExcelRow);
            Positions.recordLocations(svar.ExcelName + "_" + svar.ExcelRow + "_" + svar.ExcelContent, "C", li);

            if (tmpReturnValue != "") {
                Variables.recordVars(svar.ExcelName + "_" + svar.ExcelRow, tmpReturnValue.Substring(1));
            }
            // Stores the variable ID under "Trigger_sheet_row" when the current content appears in
            // triggerTeachingContent; Variables.getTriggerRelatedVar reads it back.
            if (triggerTeachingContent.Contains(svar.ExcelContent)) {
                Variables.recordVars("Trigger_" + svar.ExcelName + "_" + svar.ExcelRow, svar.VarID);
            }
        }

        svar.relatedExps = ExpressionManager.AssociatedExpression(svar.VarID);
        CheckVar._SpecialVars.Add(svar);
    }

    /// <summary>
    /// Extends the matched panel entry instead of creating a new one. It adds this row as
    /// "sheet_row_EXCEL@content" to relatedExcel without duplicates and merges the object names.
    /// Positions and values are recorded under the panel entry's own sheet, row and content, so
    /// every row affected by the same panel variable uses one key. Nothing happens for rows that
    /// are not "EXCEL".
    /// </summary>
    private static void ProcessInputVar(string str, List<string> data_row, string motion_symbol, BlueTable group_table, string tmpReturnValue, int indexInputVar) {
        Debug.Log("出现输入变量或输入变量所影响到的变量:" + str + "," + MotionPlatformData.excelName + "," + MotionPlatformData.mainRowNumber);
        
        bool reIsOk = true;
        if (motion_symbol == "EXCEL") {
            string excelName = MotionPlatformData.excelName;
            int row = MotionPlatformData.mainRowNumber + 2;
            string tmpExcelContent = excelName + "_" + row + "_" + "EXCEL@" + data_row[1];
            if (!CheckVar._SpecialVars[indexInputVar].relatedExcel.Contains(tmpExcelContent)) {
                CheckVar._SpecialVars[indexInputVar].relatedExcel.Add(tmpExcelContent);
            }

            List<Transform> li = new List<Transform>();
            int tmpInt = Motion_Compute.IntConversion(data_row[2], ref reIsOk) + 1;
            string tmpStr = "";
            tmpStr = group_table[0][tmpInt].ToString();
            GameObject aim = GameObject.Find(tmpStr);
            if (aim == null) {
                Debug.LogError(MotionPlatformData.excelName + "文件中Group" + data_row[2] + "物体组中" + tmpStr + "物体在场景中不存在");
            } else {
                li.Add(GameObject.Find(tmpStr).transform);
                if (!CheckVar._SpecialVars[indexInputVar].relatedObj.Contains(tmpStr)) {
                    TransformRecursion(aim.transform, CheckVar._SpecialVars[indexInputVar].relatedObj);
                }
            }

            for (int i = 1; i < group_table.RowCount; i++) {
                tmpStr = group_table[i][tmpInt].ToString();
                if (tmpStr == "") {
                    break;
                }

                aim = GameObject.Find(tmpStr);
                if (aim == null) {
                    Debug.LogError(MotionPlatformData.excelName + "文件中Group" + data_row[2] + "物体组中" + tmpStr + "物体在场景中不存在");
                    continue;
                }
                li.Add(aim.transform);

                if (!CheckVar._SpecialVars[indexInputVar].relatedObj.Contains(tmpStr)) {
                    TransformRecursion(aim.transform, CheckVar._SpecialVars[indexInputVar].relatedObj);
                }
            }

            Positions.recordLocations(CheckVar._SpecialVars[indexInputVar].ExcelName + "_" + CheckVar._SpecialVars[indexInputVar].ExcelRow + "_" + CheckVar._SpecialVars[indexInputVar].ExcelContent, "C", li);

            if (tmpReturnValue != "") {
                Variables.recordVars(CheckVar._SpecialVars[indexInputVar].ExcelName + "_" + CheckVar._SpecialVars[indexInputVar].ExcelRow, tmpReturnValue.Substring(1));
            }
        }
    }

    /// <summary>
    /// Adds the object's name and its descendants' names depth first, skipping names already
    /// present, so distinct objects sharing a name appear once.
    /// </summary>
    public static void TransformRecursion(Transform aimTrans, List<string> al) {
        if (!al.Contains(aimTrans.gameObject.name)) {
            al.Add(aimTrans.gameObject.name);
        }
        if (aimTrans.childCount > 0) {
            foreach (Transform t in aimTrans) {
                TransformRecursion(t, al);
            }
        }
    }

    /// <summary>
    /// Only variables can be assigned; expression IDs and unknown IDs are logged and left
    /// unchanged.
    /// </summary>
    public static void SetValue(string ID, object value, bool changeRelated) {
        if (Expression.impl.ExpressionManager.IsCreatedVariable(ID)) {
            Expression.impl.ExpressionManager.ChangeValue(ID, value);
        } else {
            Debug.LogError("参数表中不存在ID为" + ID + "的变量");
        }
    }
}
