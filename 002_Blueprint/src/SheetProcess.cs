/*
 * Parses a sheet of the motion-ID workbook in which rows with a third-column value are parameters,
 * and rows that have a first-column name but no third-column value are program types. Both public
 * methods rebuild the shared parse state from a fresh read before using it, so neither depends on
 * the other having run. GetSheetColumn returns the parameter names and records each sheet's type
 * names. For the PROGRAM sheet it also fills the static relabelled-column cache once.
 * SetSheetAttributes uses the same parse to work out, for one type and category, which parameters
 * are hidden or editable, and what their defaults and choice lists are.
 */
using UnityEngine;
using Blueprint.Data;
using System.Collections.Generic;
using System;
public class SheetProcess
{
    /// <summary>
    /// Maps each PROGRAM type row's second-column value to the parameter names with that row's
    /// sixth-column overrides applied; filled only while empty, so later calls leave it as is.
    /// </summary>
    public static Dictionary<string, string[]> programTypeDic = new Dictionary<string, string[]>();

    private BlueTable sheetTable;
    private List<string> attributes;
    /// <summary>
    /// Type name to one code per parameter row: 0 absent, 1 present and editable, 2 present and
    /// fixed. A type gets codes only for parameter rows below its own row, so type rows must come
    /// first for the lists to line up with attributes.
    /// </summary>
    private Dictionary<string, List<int>> types;
    /// <summary>
    /// Second-column values of type rows in first-seen order, indexed by category number.
    /// </summary>
    private List<string> typesValue;

    public SheetProcess()
    {

    }
    /// <summary>
    /// Returns the parameter names through columns and adds the sheet's type names to dic unless it
    /// already holds the sheet. In a one-column sheet every row becomes a column name and nothing
    /// else is filled.
    /// </summary>
    public void GetSheetColumn(string sheetName, ref string[] columns, ref Dictionary<string, string[]> dic)
    {
        NewExcelOperator excel = new NewExcelOperator();
        sheetTable = excel.ExcelReader(Application.streamingAssetsPath + "/Sketch/ExcelMotionData/ProgramMotionID.xls", sheetName);

        attributes = new List<string>();
        types = new Dictionary<string, List<int>>();
        typesValue = new List<string>();
        for (int i = 0; i < sheetTable.RowCount; i++)
        {
            BlueTableRow curRow = sheetTable[i];
            if (sheetTable.ColumnCount == 1)
            {
                attributes.Add(curRow[0].ToString());
            }
            else if (curRow[0].ToString() != string.Empty && curRow[2].ToString() != string.Empty)
            {
                attributes.Add(curRow[0].ToString());
                // Every type registered so far gets a code for this parameter. The third column
                // lists the types that use it, separated by '&', and the fourth column gives TRUE
                // or FALSE at the same positions, compared without regard to case. Example: "A&B"
                // with "TRUE&false" gives A code 1, B code 2 and every other type 0.
                foreach (string key in types.Keys)
                {
                    string[] typeKey = curRow[2].ToString().Split('&');
                    string[] typeValue = curRow[3].ToString().Split('&');
                    List<string> typeKeyList = new List<string>();
                    for (int j = 0; j < typeKey.Length; j++)
                    {
                        typeKeyList.Add(typeKey[j]);
                    }
                    if (typeKeyList.Contains(key))
                    {
                        int keyIndex = 0;
                        for (int j = 0; j < typeKey.Length; j++)
                        {
                            if (typeKey[j] == key)
                            {
                                keyIndex = j;
                                break;
                            }
                        }
                        if (typeValue[keyIndex].ToUpper() == "TRUE")
                        {
                            types[key].Add(1);//类型包含此参数，且参数可更改
                        }
                        else
                        {
                            types[key].Add(2);//类型包含此参数，且参数不可更改
                        }
                    }
                    else
                    {
                        types[key].Add(0);//类型中不包含此参数
                    }
                }
            }
            else if (curRow[0].ToString() != string.Empty && curRow[2].ToString() == string.Empty)
            {
                // A repeated type name is skipped, so typesValue stays aligned with the keys of
                // types.
                if (!types.ContainsKey(curRow[0].ToString()))
                {
                    types.Add(curRow[0].ToString(), new List<int>());
                    typesValue.Add(curRow[1].ToString());
                }
            }
        }
        columns = new string[attributes.Count];
        for (int i = 0; i < columns.Length; i++)
        {
            columns[i] = attributes[i];
        }
        if (sheetTable.ColumnCount == 1)
            return;
        if (!dic.ContainsKey(sheetName))
        {
            List<string> typeNameList = new List<string>(types.Keys);
            string[] typeNames = new string[types.Count];
            for (int i = 0; i < typeNameList.Count; i++)
            {
                typeNames[i] = typeNameList[i];
            }
            dic.Add(sheetName, typeNames);
        }

        // Only the PROGRAM sheet feeds the static cache, and only when the cache is empty.
        if (sheetName == "PROGRAM" && programTypeDic.Count == 0)
        {
            for (int i = 0; i < sheetTable.RowCount; i++)
            {
                BlueTableRow curRow = sheetTable[i];
                if (curRow[0].ToString() != string.Empty && curRow[2].ToString( )== string.Empty)
                {
                    // Starts from the parameter names and replaces only the positions given by
                    // non-empty ';'-separated entries of the sixth column. Example: columns X,Y,Z
                    // with "A;;C" give A,Y,C.
                    string[] reaAttributes =new string[ columns.Length];
                    for (int j = 0; j < columns.Length; j++)
                    {
                        reaAttributes[j] = columns[j];
                    }
                    if (curRow[5] != null && curRow[5].ToString() != string.Empty)
                    {
                        string[] tempattributes = curRow[5].ToString().Split(';');
                        for (int j = 0; j < tempattributes.Length; j++)
                        {
                            if (tempattributes[j] != string.Empty)
                            {
                                reaAttributes[j] = tempattributes[j];
                            }
                        }
                    }
                    // Dictionary.Add throws if two type rows share a second-column value.
                    programTypeDic.Add(curRow[1].ToString(), reaAttributes);
                }
            }
        }
    }
	
    //设置参数显隐与初始值
    public int SetSheetAttributes(string sheetName,string strType, ref bool[] shown, ref string[] attributess, ref bool[] editable,int selectCategory, ref Dictionary<int, Dictionary<string, string>> dic, ref string[] addColumnName)
    {
        // The caller's shown, editable, attributess and addColumnName arrays must already be sized.
        // Entries the sheet does not set keep the values the caller gave them.
        NewExcelOperator excel = new NewExcelOperator();
        sheetTable = excel.ExcelReader(Application.streamingAssetsPath + "/Sketch/ExcelMotionData/ProgramMotionID.xls", sheetName);

        attributes = new List<string>();
        types = new Dictionary<string, List<int>>();
        typesValue = new List<string>();
        for (int i = 0; i < sheetTable.RowCount; i++)
        {
            BlueTableRow curRow = sheetTable[i];
            if (sheetTable.ColumnCount == 1)
            {
                attributes.Add(curRow[0].ToString());
            }
            else if (curRow[0].ToString() != string.Empty && curRow[2].ToString() != string.Empty)
            {
                attributes.Add(curRow[0].ToString());
                foreach (string key in types.Keys)
                {
                    string[] typeKey = curRow[2].ToString().Split('&');
                    string[] typeValue = curRow[3].ToString().Split('&');
                    List<string> typeKeyList = new List<string>();
                    for (int j = 0; j < typeKey.Length; j++)
                    {
                        typeKeyList.Add(typeKey[j]);
                    }
                    if (typeKeyList.Contains(key))
                    {
                        int keyIndex = 0;
                        for (int j = 0; j < typeKey.Length; j++)
                        {
                            if (typeKey[j] == key)
                            {
                                keyIndex = j;
                                break;
                            }
                        }
                        if (typeValue[keyIndex].ToUpper() == "TRUE")
                        {
                            types[key].Add(1);//类型包含此参数，且参数可更改
                        }
                        else
                        {
                            types[key].Add(2);//类型包含此参数，且参数不可更改
                        }
                    }
                    else
                    {
                        types[key].Add(0);//类型中不包含此参数
                    }
                }
            }
            else if (curRow[0].ToString() != string.Empty && curRow[2].ToString() == string.Empty)
            {
                if (!types.ContainsKey(curRow[0].ToString()))
                {
                    types.Add(curRow[0].ToString(), new List<int>());
                    typesValue.Add(curRow[1].ToString());
                }
            }
        }

        int hiddenCount = 0;
        // strType must be a first-column type name, or the lookup throws KeyNotFoundException.
        // Code 2 changes neither array. Example: codes 0,1,2,0 set shown[0] and shown[3] false, set
        // editable[1] true, and return 2.
        List<int> tmptypes = types[strType];
        for (int i = 0; i < types[strType].Count; i++)
        {
            if (tmptypes[i] == 0)
            {
                shown[i] = false;
                hiddenCount++;
            }
            else if (tmptypes[i] == 1)
            {
                editable[i] = true;
            }
        }

        int paramIndex = 0;
        // paramIndex counts parameter rows, so each default and choice list lands at the same index as the
        // parameter's code.
        for (int i = 0; i < sheetTable.RowCount; i++)
        {
            BlueTableRow curRow = sheetTable[i];
            if (curRow[0].ToString() != string.Empty && curRow[2].ToString() == string.Empty)
            {
                if (curRow[5] != null && curRow[5].ToString() != string.Empty)
                {
                    // Here selectCategory is compared with the sheet row index, while further down
                    // it indexes typesValue and the ';' lists by category. The two agree only when
                    // the type rows are the sheet's first rows.
                    if (selectCategory == i)
                    {
                        string[] tempattributes = curRow[5].ToString().Split(';');
                        for (int j = 0; j < tempattributes.Length; j++)
                        {
                            if (tempattributes[j] != string.Empty)
                            {
                                addColumnName[j] = tempattributes[j];
                            }
                        }
                    }
                }
            }
            if (curRow[0].ToString() != string.Empty && curRow[2].ToString() != string.Empty)
            {
                if (curRow[1].ToString() != string.Empty)
                {
                    if (curRow[1].ToString() == "Type")
                    {
                        attributess[paramIndex] = typesValue[selectCategory];
                    }
                    else
                    {
                        string tempStr = curRow[1].ToString();
                        // A ';'-separated default holds one value per category, and an empty entry
                        // keeps the caller's value. Example: "5;;8" gives "8" for category 2 and
                        // leaves the value unchanged for category 1.
                        if (tempStr.Contains(";"))
                        {
                            string[] strs = tempStr.Split(';');
                            if (strs[selectCategory] != string.Empty)
                            {
                                tempStr = strs[selectCategory];
                                attributess[paramIndex] = tempStr;
                            }
                        }
                        else
                        {
                            attributess[paramIndex] = tempStr;
                        }
                    }
                }
                if (curRow[4] != null && curRow[4].ToString() != string.Empty)
                {
                    string keyStr = string.Empty;
                    if (curRow[4].ToString().Contains(";"))
                    {
                        string[] strs = curRow[4].ToString().Split(';');
                        keyStr = strs[selectCategory];
                    }
                    else
                    {
                        keyStr = curRow[4].ToString();
                    }

                    // These three keywords are stored as one entry that maps the keyword to
                    // itself.
                    if (keyStr == "路径选择" || keyStr == "创建新引出线" || keyStr == "新建Group")
                    {
                        Dictionary<string, string> dics = new Dictionary<string, string>();
                        dics.Add(keyStr, keyStr);
                        dic.Add(paramIndex, dics);
                    }
                    else if (keyStr != string.Empty)
                    {
                        // Otherwise the list is made of '&'-separated "key:value" pairs; for
                        // example, "a:1&b:2" gives {a:1, b:2}. A repeated key, or a paramIndex already
                        // present in dic, makes Add throw.
                        string[] strs = keyStr.Split('&');
                        Dictionary<string, string> dics = new Dictionary<string, string>();
                        for (int l = 0; l < strs.Length; l++)
                        {
                            string[] values = strs[l].Split(':');
                            dics.Add(values[0], values[1]);
                        }
                        dic.Add(paramIndex, dics);
                    }
                }
                paramIndex++;
            }
        }
        return hiddenCount;
    }
}
