/*
 * Builds static caches from the project's standard-parts workbook and uses them to fill a
 * parameter form from a matching part. Initial reads the "Sheets" index, then loads each listed
 * part sheet. Each row is keyed by the names of the group it refers to, which GetGroupNames
 * resolves through the workbook's "Group" sheet. SetValue finds the cached row whose group covers
 * the form's group value and copies its cells into the form. On the way it turns "Group:" cells
 * into group numbers through GetGroupNumer, which may add a column to the Group sheet. Because
 * Initial only adds entries, Clear must run before a repeated Initial.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Motion.MotionPlatform;
using Blueprint.Data;

public class StandardComponent
{


    /// <summary>
    /// Keyed by the index sheet's third-column value, then the part sheet name, then a row's
    /// '#'-joined group names, mapping to all of that row's cell texts.
    /// </summary>
    public static Dictionary<string, Dictionary<string, Dictionary<string, List<string>>>> dicComponents = new Dictionary<string, Dictionary<string, Dictionary<string, List<string>>>>();
    /// <summary>
    /// Same two outer keys, mapping to the part-sheet column that holds the group number.
    /// </summary>
    public static Dictionary<string, Dictionary<string, int>> dicComponentKey = new Dictionary<string, Dictionary<string, int>>();

    public static void Clear()
    {
        dicComponents.Clear();
        dicComponentKey.Clear();
    }

    public static void Initial()
    {
        // A missing or empty workbook only logs a warning and leaves the caches as they were.
        if (!File.Exists(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/" + "标准件.xls"))
        {
            UnityEngine.Debug.LogWarning("路径：" + Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/" + "标准件.xls，标准件表格不存在，若要使用该功能，请添加该表格！");
            return;
        }

        NewExcelOperator excel = new NewExcelOperator();
        BlueTable table = excel.ExcelReader(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/" + "标准件.xls", "Sheets");

        if (table == null || table.RowCount == 0)
        {
            UnityEngine.Debug.LogWarning("路径：" + Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/" + "标准件.xls，标准件表格为空，若要使用该功能，请添加该表格！");
            return;
        }
        for (int i = 0; i < table.RowCount; i++)
        {
            BlueTableRow row = table[i];
            string tablekey = row[0].ToString();
            bool sucess = true;
            //获取标准件类型表中group索引
            int indexGroup = Motion.MotionPlatform.Motion_Compute.IntConversion(row[1].ToString(), ref sucess);
            if (!sucess)
            {
                UnityEngine.Debug.Log("路径：" + Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/" + "标准件.xls，该表格中第"+i+"行主键列填写错误");
            }

            Dictionary<string, List<string>> value = new Dictionary<string, List<string>>();
            BlueTable subTable = excel.ExcelReader(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/" + "标准件.xls", tablekey);

            for (int subRowId = 0; subRowId < subTable.RowCount; subRowId++)
            {
                List<string> values = new List<string>();

                string groupNames = string.Empty;
                // Cells are stored as raw text, the group cell included; only the row key uses the
                // resolved names.
                for (int j = 0; j < subTable.ColumnCount; j++)
                {
                    //如果为存在group的索引，则取其group组名
                    if (j == indexGroup)
                    {
                        groupNames = subTable[subRowId][j].ToString();
                        int groupId = Motion.MotionPlatform.Motion_Compute.IntConversion(groupNames, ref sucess);
                        if (!sucess)
                        {
                            UnityEngine.Debug.Log("路径：" + Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/" + "标准件.xls，该表格中"+tablekey+"第" + subRowId + "行" + j + "列Group组号填写错误");
                        }
                        groupNames = GetGroupNames(groupId, Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/" + "标准件.xls");
                    }
                    values.Add(subTable[subRowId][j].ToString());
                }
                // Two rows whose groups resolve to the same names make Add throw.
                value.Add(groupNames, values);
            }



            string subTableKey = row[2].ToString();
            // Several part sheets may share one third-column key, but a part sheet listed twice
            // under the same key throws.
            if (dicComponentKey.ContainsKey(subTableKey))
            {
                dicComponentKey[subTableKey].Add(tablekey, indexGroup);
                dicComponents[subTableKey].Add(tablekey,value);
            }
            else
            {
                Dictionary<string, int> dicindex = new Dictionary<string, int>();
                dicindex.Add(tablekey, indexGroup);
                dicComponentKey.Add(subTableKey, dicindex);

                Dictionary<string, Dictionary<string, List<string>>> dicvalue = new Dictionary<string, Dictionary<string, List<string>>>();
                dicvalue.Add(tablekey, value);
                dicComponents.Add(subTableKey, dicvalue);
            }
        }
    }

     /// <summary>
    /// 得到group起始索引, 如果设置为标准件的group中无此物体对应的group,则new一个新的group
    /// </summary>
    /// <returns></returns>
    public static int GetGroupNumer(string objName, string filaPath)
    {
        // Appends ".xls" to filaPath. A column whose first cell is objName and whose second cell
        // is empty is that object's own group, and column i is group i-1; for example, a match in
        // column 3 returns 2.
        int groupNumber = -1;
        NewExcelOperator excelOp = new NewExcelOperator();
        BlueTable table = excelOp.ExcelReader(filaPath + ".xls", "Group");
        if (table == null)
        {
            UnityEngine.Debug.LogError(filaPath + "文件中不存在工作表Group");
            return groupNumber;
        }
        int count = table.ColumnCount;
        for (int i = 1; i < table.ColumnCount; i++)
        {
            if (objName == table[0][i].ToString() && table[1][i].ToString() == string.Empty)
            {
                groupNumber = i - 1;
                break;
            }
        }
        // With no such group, a column is appended at index ColumnCount holding a "Group" label
        // and objName, and ColumnCount-1 is returned. Example: four columns (groups 0 to 2) yield
        // new group 3.
        if (groupNumber == -1)
        {
            UnityEngine.Debug.LogWarning(filaPath + "文件工作表Group不存在只包含物体" + objName + "的组");
            ExcelOperatorAdd excelAdd = new ExcelOperatorAdd();
            List<string> addList = new List<string>();
            addList.Add("Group" + (count-1));
            addList.Add(objName);
            excelAdd.addColumn(filaPath+".xls", "Group", table.ColumnCount, addList);
            groupNumber = count-1;
        }
        return groupNumber;
    }


    /// <summary>
    /// 得到 组下名称(group名称)
    /// </summary>
    /// <returns></returns>
    public static string GetGroupNames(int GroupNumber, string filaPath)
    {
        // Uses the path as given and reads column GroupNumber+1, joining its cells with '#' from
        // the top down to the first empty cell. Example: A, B, empty, C gives "A#B". A missing
        // Group sheet gives an empty string; the other error logs do not stop the lookup.
        string groupNames = string.Empty;
        NewExcelOperator excelOp = new NewExcelOperator();
        BlueTable table = excelOp.ExcelReader(filaPath, "Group");
        if (table == null)
        {
            UnityEngine.Debug.LogError(filaPath + "文件中不存在工作表Group");
            return groupNames;
        }
        if (GroupNumber >= table.ColumnCount)
        {
            UnityEngine.Debug.LogError(filaPath + "文件中工作表Group不存在列Group" + GroupNumber);
        }
        groupNames = table[0][GroupNumber + 1].ToString();
        if (groupNames == string.Empty)
        {
            UnityEngine.Debug.LogError(filaPath + "文件中工作表Group列Group" + GroupNumber + "为空");
        }
        for (int i = 1; i < table.RowCount; i++)
        {
            if (table[i][GroupNumber + 1].ToString() != string.Empty)
            {
                groupNames += "#" + table[i][GroupNumber + 1].ToString();
            }
            else
            {
                break;
            }
        }
        return groupNames;
    }


    public static void SetValue(string tmpStr, int add_i, ref  string[] tmp_TextFields,string filepath,string sheetName)
    {
        // The field at this sheet's group column holds the form's current group value. Rows are
        // tried in cache order, and the first match ends the loop.
        Dictionary<string, List<string>> dic = StandardComponent.dicComponents[sheetName][tmpStr];
        bool formFilled = false;
        foreach (var item in dic)
        {
            List<string> strs = item.Value;//标准件表格表每行中的数据
            bool hasAllobjs = false;
            bool sucess = true;
            int type = Motion.MotionPlatform.Motion_Compute.IntConversion(tmp_TextFields[StandardComponent.dicComponentKey[sheetName][tmpStr]], ref sucess);


            //标准件序号为int类型
            if (sucess)
            {
                // A numeric value is a group number. The row matches when every name in that group
                // appears among the row key's '#'-separated names; for example, group A#B matches
                // key A#B#C but not A#C.
                string groupnames = StandardComponent.GetGroupNames(type, filepath);
                string[] names = groupnames.Split('#');

                string[] typeName = item.Key.Split('#');
                List<string> strlistType = new List<string>();
                for (int j = 0; j < typeName.Length; j++)
                {
                    strlistType.Add(typeName[j]);
                }

                hasAllobjs = true;
                
                for (int k = 0; k < names.Length; k++)
                {
                    if (!strlistType.Contains(names[k]))
                    {
                        hasAllobjs = false;
                        break;
                    }
                }

            }
            else
            {
                if (item.Key == tmp_TextFields[StandardComponent.dicComponentKey[sheetName][tmpStr]])
                {
                    hasAllobjs = true;
                }
                else if (item.Key.Contains("#") && item.Key.Contains(tmp_TextFields[StandardComponent.dicComponentKey[sheetName][tmpStr]]))
                {
                    // A text value matches a row whose '#'-joined key has a part equal to it.
                    string[] tmpTypeValues = item.Key.Split('#');
                    for (int i = 0; i < tmpTypeValues.Length; i++)
                    {
                        if (tmpTypeValues[i] == tmp_TextFields[StandardComponent.dicComponentKey[sheetName][tmpStr]])
                        {
                            hasAllobjs = true;
                            break;
                        }
                    }
                }
                
            }
		
            if (hasAllobjs)
            {
                //新建的组,走一道流程获取新GroupId；非新建组,走另一道流程获取新GroupId
                if (!Program.isNewGroup)
                {
                    // Each non-empty cell except the one at add_i goes to the form field with the
                    // same index, so tmp_TextFields must be at least as long as the row.
                    for (int i = 0; i < strs.Count; i++)
                    {
                        if (i != add_i && strs[i] != string.Empty)
                        {
                            if (strs[i].Contains("Group:"))
                            {
                                // The text after the six-character "Group:" prefix names an
                                // object, which becomes the number of its single-object group.
                                // Example: "Group:Bolt" looks up Bolt and may add a column to the
                                // workbook. GetGroupNumer adds the extension itself.
                                string objName = strs[i].Substring(6);
                                tmp_TextFields[i] = StandardComponent.GetGroupNumer(objName, Path.ChangeExtension(filepath, null)).ToString();
                                Debug.Log("groupid"+tmp_TextFields[i]);
                            }
                            else
                            {
                                tmp_TextFields[i] = strs[i];
                            }
                        }
                    }
                    formFilled = true;
                    break;
                }else{
                    // With Program.isNewGroup set, a match ends the loop without filling the form
                    // or logging the warning.
                    formFilled=false;
                    break;
                }
            }
        }
        if (!formFilled&&!Program.isNewGroup)
        {
            UnityEngine.Debug.LogWarning("该标准件不存在，请在标准件.xls表格中填写相关信息！");
        }
	}
}
