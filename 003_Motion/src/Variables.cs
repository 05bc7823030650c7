/*
 * Stores per-step variable values in tmpVariable.json under the task's "C" folder, keyed by
 * strings such as "sheet_row" or "Trigger_sheet_row". It reads them back to recover a trigger's
 * variable ID or to restore variable values.
 */
using System.IO;

using Blueprint.Data;
using Motion.MotionPlatform;
using Motion.MotionPlatform.Tools;
using UnityEngine;
using Blueprint.extension.Tools;

public class Variables {
    /// <summary>
    /// Writes one row holding the variable ID and its current value from VariableManager.GetValue.
    /// Nothing is written when the task folder does not exist.
    /// </summary>
    public static void recordVars(string str, string tmpVar) {
        string workPath = MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/";
        if (Directory.Exists(workPath)) {
            JsonOperator jsonOperator = new JsonOperator();
            string[] jsonKeys = new string[] {
                            "VARNAME",
                            "VARVALUE"
                            };
            string[,] jsonValues = new string[2, 1] {
                {tmpVar},
                {VariableManager.GetValue(tmpVar).ToString()} };
            jsonOperator.JsonWriter(workPath + "C/" + "tmpVariable.json", str, jsonKeys, jsonValues, false);
        }
    }

    /// <summary>
    /// Returns the VARNAME of the first row stored under str, or "" when the file or the entry is
    /// missing.
    /// </summary>
    public static string getTriggerRelatedVar(string str) {
        string varID = "";

        JsonOperator jsonOperator = new JsonOperator();
        string workPath = MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/";
        if (!File.Exists(workPath + "C/" + "tmpVariable.json")) return varID;
        //下面的Column就是Json中的属性<列名和对应的列值>
        BlueTable table = jsonOperator.Blue_JsonReader(workPath + "C/" + "tmpVariable.json", str);
        if (table == null) {
            Debug.LogWarning(workPath + "C/" + "tmpVariable.json文件中不存在" + str);
            return varID;
        }

        varID = table[0][0].ToString();

        return varID;
    }

    public static void setVars(string str) {
        JsonOperator jsonOperator = new JsonOperator();
        string workPath = MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/";
        if (!File.Exists(workPath + "C/" + "tmpVariable.json")) return;
        //下面的Column就是Json中的属性<列名和对应的列值>
        BlueTable table = jsonOperator.Blue_JsonReader(workPath + "C/" + "tmpVariable.json", str);
        if (table == null) {
            Debug.LogWarning(workPath + "C/" + "tmpVariable.json文件中不存在" + str);
            return;
        }
        // The first cell of each row is a variable ID and the second is its value, passed as the
        // cell object without conversion.
        for (int i = 0; i < table.RowCount; i++) {
            BlueTableRow row = table[i];
            string aimName = row[0].ToString();
            object value = row[1];
            
            VariableManager.SetValue(aimName, value, false);
        }
    }
}
