/*
 * Loads a task's fault workbook into static lookup tables, picks the faults for the current exam,
 * applies their visual effects to scene objects and grades the trainee's answers. Initial must run
 * first. It clears the tables and reads the part sheet into idTroubleDic, troubleDic and
 * troubleAreaDic. It then reads the exam sheet to fill currentTroubleDic with fixed and randomly
 * drawn faults. ExecuteTroubleInitial plays each chosen fault's action string through ChangeMats
 * and HideShow. GetScoreOrNot checks one answer against currentTroubleDic, plays the solution
 * actions when the answer is right, and during an exam case writes an expected and an actual
 * summary for the step into the two exam dictionaries.
 */
using System;
using System.Collections.Generic;
using Motion.MotionPlatform;
using Blueprint.Data;
using UnityEngine;

public class TroubleManager
{
    /// <summary>
    /// Every fault row of the part sheet, grouped by the column-1 object name. A part can have
    /// several rows, and GetScoreOrNot reads only the first one, for its display name.
    /// </summary>
    public static Dictionary<string, List<TroubleUnit>> troubleDic = new Dictionary<string, List<TroubleUnit>>();
    /// <summary>
    /// Maps each area name to the distinct column-1 object names in that area, in first-seen order.
    /// </summary>
    public static Dictionary<string, List<string>> troubleAreaDic = new Dictionary<string, List<string>>();
    /// <summary>
    /// Fault rows keyed by their ID text. The random draw in Initial looks them up by turning
    /// numbers back into strings.
    /// </summary>
    private static Dictionary<string, TroubleUnit> idTroubleDic = new Dictionary<string, TroubleUnit>();
    /// <summary>
    /// The faults active in this exam, keyed by the found object's name, so one object holds at
    /// most one fault. An object absent here counts as having no fault.
    /// </summary>
    private static Dictionary<string, TroubleUnit> currentTroubleDic = new Dictionary<string, TroubleUnit>();
    /// <summary>
    /// Material cache by name, shared by every ChangeMats call. Initial does not clear it, so
    /// entries last for the whole run.
    /// </summary>
    private static  Dictionary<string, Material> materialDic = new  Dictionary<string, Material>();

    public static List<string> checkedTroubleList =new List<string>();
    /// <summary>
    /// Name of the object whose check is expected at this step. GetScoreOrNot uses it only to judge
    /// the order.
    /// </summary>
    public static string currentConrrectOBJ = string.Empty;
    /// <summary>
    /// Expected and actual summaries per exam step, both keyed by the row string built in
    /// GetScoreOrNot.
    /// </summary>
    public static Dictionary<string, string> examCorrectOperationDic = new Dictionary<string, string>();
    public static Dictionary<string, string> examCurrentOperationDic = new Dictionary<string, string>();

    private static string filePath;
    /// <summary>
    /// Grades one check of tmpOBJName. A tmpBool of false means the trainee reported no fault; true
    /// means they chose tmpTroubleName with tmpTroubleSolution. It returns true only when the
    /// judgment is right and currentConrrectOBJ equals tmpOBJName. A right judgment on another
    /// object returns false, and its record marks the order as wrong. Whenever a record is written,
    /// tmpOBJName must be a key of troubleDic.
    /// </summary>
    public static bool GetScoreOrNot(string tmpOBJName,bool tmpBool,string tmpTroubleName,string tmpTroubleSolution)
    {
        // Key for both exam dictionaries. For example, excelName "A" with mainRowNumber 3 gives
        // "ID_A_5". Dictionary.Add throws if the same row is recorded twice in one exam.
        string excelRow = "ID_" + MotionPlatformData.excelName + "_" + (MotionPlatformData.mainRowNumber+2);

        if (tmpBool == false)
        {
            // A part counts as fault-free if it was not chosen or if its chosen fault has an empty
            // action string.
            if (!currentTroubleDic.ContainsKey(tmpOBJName)|| (currentTroubleDic.ContainsKey(tmpOBJName) && currentTroubleDic[tmpOBJName].troubleAction == string.Empty))
            {
                if (currentConrrectOBJ == tmpOBJName)
                {
                    Debug.Log("操作得分");
                    if (FuncPara.taskActive == Task.Case&&FuncPara.currentMotion==MotionState.Examining)
                    {
                        examCorrectOperationDic.Add(excelRow, "考核部件:" + troubleDic[tmpOBJName][0].OBJName + "——部件是否有故障:无——当前部件的故障类型:");
                        examCurrentOperationDic.Add(excelRow, "考核部件:" + troubleDic[tmpOBJName][0].OBJName + "——故障类型是否选择正确:正确——故障排查顺序是否正确:正确");
                    }
                    return true;
                }
                else
                {
                    if (FuncPara.taskActive == Task.Case && FuncPara.currentMotion == MotionState.Examining)
                    {
                        examCorrectOperationDic.Add(excelRow, "考核部件:" + troubleDic[tmpOBJName][0].OBJName + "——部件是否有故障:无——当前部件的故障类型:");
                        examCurrentOperationDic.Add(excelRow, "考核部件:" + troubleDic[tmpOBJName][0].OBJName + "——故障类型是否选择正确:正确——故障排查顺序是否正确:错误");
                    }
                    return false;
                }
            }else
            {
                // The part has a fault, so a no-fault answer is wrong, and the order field is left
                // blank.
                if (FuncPara.taskActive == Task.Case && FuncPara.currentMotion == MotionState.Examining)
                {
                    examCorrectOperationDic.Add(excelRow, "考核部件:" + troubleDic[tmpOBJName][0].OBJName + "——部件是否有故障:有——当前部件的故障类型:"+ currentTroubleDic[tmpOBJName].troubleName);
                    examCurrentOperationDic.Add(excelRow, "考核部件:" + troubleDic[tmpOBJName][0].OBJName + "——故障类型是否选择正确:错误——故障排查顺序是否正确:");
                }
                return false;
            }
        }else
        {
            // A part not chosen for this exam fails whatever fault is named. A chosen part needs
            // both the fault name and the solution text to match exactly.
            if (currentTroubleDic.ContainsKey(tmpOBJName))
            {
                if (currentTroubleDic[tmpOBJName].troubleName == tmpTroubleName &&
                    currentTroubleDic[tmpOBJName].troubleSolutionString == tmpTroubleSolution)
                {
                    // A right answer plays the solution actions before the order check. The model
                    // therefore shows the repair even when the order is judged wrong.
                    string tmpActionString = currentTroubleDic[tmpOBJName].troubleSolitionAction;
                    string[] tmpActions = tmpActionString.Split(';');
                    for (int i = 0; i < tmpActions.Length; i++)
                    {
                        string[] tmpActionNames = tmpActions[i].Split(':');
                        if (tmpActionNames[0] == "ChangeMats")
                        {
                            ChangeMats(tmpActionNames[1]);
                        }
                        else if (tmpActionNames[0] == "HideShow")
                        {
                            HideShow(tmpActionNames[1]);
                        }
                    }

                    if (currentConrrectOBJ == tmpOBJName)
                    {
                        Debug.Log("操作得分");
                        if (FuncPara.taskActive == Task.Case && FuncPara.currentMotion == MotionState.Examining)
                        {
                            examCorrectOperationDic.Add(excelRow, "考核部件:" + troubleDic[tmpOBJName][0].OBJName + "——部件是否有故障:有——当前部件的故障类型:" + currentTroubleDic[tmpOBJName].troubleName);
                            examCurrentOperationDic.Add(excelRow, "考核部件:" + troubleDic[tmpOBJName][0].OBJName + "——故障类型是否选择正确:正确——故障排查顺序是否正确:正确");
                        }
                        return true;
                    }else
                    {
                        if (FuncPara.taskActive == Task.Case && FuncPara.currentMotion == MotionState.Examining)
                        {
                            examCorrectOperationDic.Add(excelRow, "考核部件:" + troubleDic[tmpOBJName][0].OBJName + "——部件是否有故障:有——当前部件的故障类型:" + currentTroubleDic[tmpOBJName].troubleName);
                            examCurrentOperationDic.Add(excelRow, "考核部件:" + troubleDic[tmpOBJName][0].OBJName + "——故障类型是否选择正确:正确——故障排查顺序是否正确:错误");
                        }
                        return false;
                    }
                }
                else
                {
                    if (FuncPara.taskActive == Task.Case && FuncPara.currentMotion == MotionState.Examining)
                    {
                        examCorrectOperationDic.Add(excelRow, "考核部件:" + troubleDic[tmpOBJName][0].OBJName + "——部件是否有故障:有——当前部件的故障类型:" + currentTroubleDic[tmpOBJName].troubleName);
                        examCurrentOperationDic.Add(excelRow, "考核部件:" + troubleDic[tmpOBJName][0].OBJName + "——故障类型是否选择正确:错误——故障排查顺序是否正确:");
                    }
                    return false;
                }
            }else
            {
                // The trainee named a fault on a part that has none in this exam.
                if (FuncPara.taskActive == Task.Case && FuncPara.currentMotion == MotionState.Examining)
                {
                    examCorrectOperationDic.Add(excelRow, "考核部件:" + troubleDic[tmpOBJName][0].OBJName + "——部件是否有故障:无——当前部件的故障类型:");
                    examCurrentOperationDic.Add(excelRow, "考核部件:" + troubleDic[tmpOBJName][0].OBJName + "——故障类型是否选择正确:错误——故障排查顺序是否正确:");
                }
                return false;
            }
        }
    }

    /// <summary>
    /// Resets the tables and reloads them from the task's workbook, leaving them empty when the
    /// file is missing. Every error it logs ends the load right there, so the tables keep only what
    /// was read before the bad row.
    /// </summary>
    public static void Initial()
    {
        troubleDic.Clear();
        idTroubleDic.Clear();
        currentTroubleDic.Clear();
        checkedTroubleList.Clear();
        troubleAreaDic.Clear();
        examCorrectOperationDic.Clear();
        examCurrentOperationDic.Clear();

        filePath = MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/故障考核.xls";

        if (System.IO.File.Exists(filePath))
        {
            NewExcelOperator tmpExcel = new NewExcelOperator();
            BlueTable troubleTable = tmpExcel.ExcelReader(filePath, "故障部件");
            if (troubleTable != null)
            {
                // Part sheet columns: 0 ID, 1 scene object name, 2 display name, 3 area, 4 fault
                // name, 5 fault action, 6 solution text, 7 solution action.
                for (int i = 0; i < troubleTable.RowCount; i++)
                {
                    BlueTableRow tmpRow = troubleTable[i];

                    TroubleUnit tmpTroubleUnit = new TroubleUnit();

                    GameObject tmpOBJ = GameObject.Find(tmpRow[1].ToString());
                    if (tmpOBJ == null)
                    {
                        Debug.LogError(filePath + "故障部件工作表里面"+ tmpRow[1].ToString() + "物体不存在");
                        // One missing object stops the whole load, and the exam sheet is never
                        // read.
                        return;
                    }
                    else
                    {
                        tmpTroubleUnit.myOBJ = tmpOBJ;
                    }
                    tmpTroubleUnit.ID = tmpRow[0].ToString();
                    tmpTroubleUnit.OBJName = tmpRow[2].ToString();
                    tmpTroubleUnit.AreaName = tmpRow[3].ToString();
                    tmpTroubleUnit.troubleName = tmpRow[4].ToString();
                    tmpTroubleUnit.troubleAction = tmpRow[5].ToString();
                    tmpTroubleUnit.troubleSolutionString = tmpRow[6].ToString();
                    tmpTroubleUnit.troubleSolitionAction = tmpRow[7].ToString();
                    // Add throws on a repeated ID.
                    idTroubleDic.Add(tmpRow[0].ToString(),tmpTroubleUnit);

                    if (troubleDic.ContainsKey(tmpRow[1].ToString()))
                    {
                        troubleDic[tmpRow[1].ToString()].Add(tmpTroubleUnit);
                    }else
                    {
                        List<TroubleUnit> tmpUnitList = new List<TroubleUnit>();
                        tmpUnitList.Add(tmpTroubleUnit);
                        troubleDic.Add(tmpRow[1].ToString(),tmpUnitList);
                    }

                    if(troubleAreaDic.ContainsKey(tmpTroubleUnit.AreaName))
                    {
                        if (!troubleAreaDic[tmpTroubleUnit.AreaName].Contains(tmpRow[1].ToString()))
                        {
                            troubleAreaDic[tmpTroubleUnit.AreaName].Add(tmpRow[1].ToString());
                        }                       
                    }else
                    {
                        List<string> tmpOBJList = new List<string>();
                        tmpOBJList.Add(tmpRow[1].ToString());
                        troubleAreaDic.Add(tmpTroubleUnit.AreaName,tmpOBJList);
                    }
                }
                

            }

            // Only column 2 of the first three rows is read. Row 0 holds the total fault count,
            // row 1 comma-separated fixed IDs, and row 2 comma-separated area names for the random
            // draw.
            BlueTable examTable = tmpExcel.ExcelReader(filePath, "故障考核");
            if (examTable != null)
            {
                int tmopEamNumber =0;
                for (int i=0;i<examTable.RowCount;i++)
                {
                    // tmopEamNumber keeps the row-0 value for use in rows 1 and 2.
                    if (i == 0 && !int.TryParse(examTable[i][2].ToString(), out tmopEamNumber))
                    {
                        Debug.LogError(filePath + "故障考核里面的考核故障数量填写错误");
                        return;
                    }
                    if (i == 1)
                    {
                        
                        string[] tmpIDs = examTable[i][2].ToString().Split(',');
                        for (int j = 0; j < tmpIDs.Length; j++)
                        {
                            // Unknown IDs are skipped without a message. Two fixed IDs on the same
                            // object make Add throw.
                            if (idTroubleDic.ContainsKey(tmpIDs[j]))
                            {
                                currentTroubleDic.Add(idTroubleDic[tmpIDs[j]].myOBJ.name, idTroubleDic[tmpIDs[j]]);
                            }
                        }
                        if (currentTroubleDic.Count > tmopEamNumber)
                        {
                            Debug.LogError(filePath + "故障考核里面的指定故障数量超过考核故障数量"); 
                            return;
                        }
                    }
                    if (i == 2)
                    {
                        // Example: a total of 5 with 2 fixed faults draws 3 more.
                        int tmpNumber = tmopEamNumber - currentTroubleDic.Count;
                        int tmpMin = 2;
                        // Integer Random.Range excludes its upper bound, so tmpMax+1 makes the
                        // draw span 2 through idTroubleDic.Count+1, e.g. 2 to 7 for six rows. The
                        // sheet's IDs are therefore expected to be exactly those numbers as text.
                        int tmpMax = idTroubleDic.Count+1;
                        string[] tmpIDs = examTable[i][2].ToString().Split(',');
                        List<string> tmpAreaList = new List<string>(tmpIDs);

                        for (int j=0;j<tmpNumber;j++)
                        {
                            bool tmpHasFree = false;
                            for (int k = tmpMin; k <= tmpMax; k++)
                            {
                                if (idTroubleDic.ContainsKey(k.ToString()) && !currentTroubleDic.ContainsKey(idTroubleDic[k.ToString()].myOBJ.name) && tmpAreaList.Contains(idTroubleDic[k.ToString()].AreaName))
                                {
                                    tmpHasFree = true;
                                    break;
                                }
                            }
                            if (!tmpHasFree)
                            {
                                Debug.LogError(filePath + "故障考核里面的考核故障数量超过所选区域可用故障部件数量");
                                return;
                            }
                            int tmpOBJInd =UnityEngine.Random.Range(tmpMin,tmpMax+1);
                            // Draws again until the ID is in a listed area and its object holds no
                            // chosen fault yet.
                            while (currentTroubleDic.ContainsKey(idTroubleDic[tmpOBJInd.ToString()].myOBJ.name)||(!tmpAreaList.Contains(idTroubleDic[tmpOBJInd.ToString()].AreaName)))
                            {
                                tmpOBJInd = UnityEngine.Random.Range(tmpMin, tmpMax + 1);
                            }
                            currentTroubleDic.Add(idTroubleDic[tmpOBJInd.ToString()].myOBJ.name, idTroubleDic[tmpOBJInd.ToString()]);
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Plays each chosen fault's troubleAction and must be called after Initial. Actions are
    /// ';'-separated "Name:args" pairs, and only ChangeMats and HideShow are recognised. An empty
    /// string splits into one empty entry that matches neither name.
    /// </summary>
    public static void ExecuteTroubleInitial()
    {
        Debug.Log("TroubleManager ExecuteTroubleInitial");
        // Keys are copied into a list so they can be reached by index.
        List<string> tmpNameList = new List<string>(currentTroubleDic.Keys);

        for (int i = 0; i < currentTroubleDic.Count; i++)
        {
            string tmpActionString = currentTroubleDic[tmpNameList[i]].troubleAction;
            string[] tmpActions = tmpActionString.Split(';');
            for (int j = 0; j < tmpActions.Length;j++)
            {
                string[] tmpActionNames = tmpActions[j].Split(':');
                if (tmpActionNames[0] == "ChangeMats")
                {
                    ChangeMats(tmpActionNames[1]);
                }else if(tmpActionNames[0] == "HideShow")
                {
                    HideShow(tmpActionNames[1]);
                }
            }
            
        }
    }

    /// <summary>
    /// actionString has the form "object|mat1,mat2,...". The object's whole material array is
    /// replaced by the listed materials, so the number of names sets the slot count; "Pump|A,B"
    /// leaves two slots.
    /// </summary>
    private static void ChangeMats(string actionString)
    {
        Debug.Log("ChangeMats:"+actionString);
        string[] actionStringParas = actionString.Split('|');

        string objName = actionStringParas[0];

        GameObject currentOBJ = GameObject.Find(objName);
        if (currentOBJ == null)
        {
            Debug.LogError(filePath + "故障部件里面D列里面"+ objName + "物体不存在");
            return;
        }

        // Caches the object's current materials under their names with the " (Instance)" suffix
        // removed. Unity adds that suffix to materials read through Renderer.materials, and
        // stripping it lets a later action switch back to them by their plain name.
        for (int i = 0; i < currentOBJ.GetComponent<Renderer>().materials.Length; i++)
        {
            string tmpMatName = currentOBJ.GetComponent<Renderer>().materials[i].name.Replace(" (Instance)", string.Empty);
            if (!materialDic.ContainsKey(tmpMatName))
            {
                materialDic.Add(tmpMatName, currentOBJ.GetComponent<Renderer>().materials[i]);
            }
        }


        string[] newMatNames = actionStringParas[1].Split(',');
        Material[] newMats = new Material[newMatNames.Length];
        for (int i = 0; i < newMatNames.Length; i++)
        {
            // A name not yet cached is loaded from Resources under the project's folder and then
            // cached, so each one is loaded at most once per run.
            if (materialDic.ContainsKey(newMatNames[i]))
            {
                newMats[i] = materialDic[newMatNames[i]];
            }else
            {
                newMats[i] = (Material)Resources.Load("_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件" + "/" + newMatNames[i]);
                materialDic.Add(newMatNames[i], newMats[i]);
            }
        }
        currentOBJ.GetComponent<Renderer>().materials = newMats;
    }

    /// <summary>
    /// actionString is "object|true" or "object|false", case-insensitive. True disables the
    /// renderer and false enables it; any other text, or an object without a Renderer, changes
    /// nothing.
    /// </summary>
    private static void HideShow(string actionString)
    {
        Debug.Log("HideShow:" + actionString);
        string[] actionStringParas = actionString.Split('|');

        string objName = actionStringParas[0];

        GameObject currentOBJ = GameObject.Find(objName);
        if (currentOBJ == null)
        {
            Debug.LogError(filePath + "故障部件里面D列里面"+ objName + "物体不存在");
            return;
        }

        if (currentOBJ.GetComponent<Renderer>() != null)
        {
            if (actionStringParas[1].ToLower() == "false")
            {
                currentOBJ.GetComponent<Renderer>().enabled = true;
            }else if (actionStringParas[1].ToLower() == "true")
            {
                currentOBJ.GetComponent<Renderer>().enabled = false;
            }
        }
    }

}

#region
/// <summary>
/// One row of the part sheet. ExecuteTroubleInitial plays troubleAction when the fault is set up,
/// and GetScoreOrNot plays troubleSolitionAction when it accepts the answer. Both use the
/// "Name:args;Name:args" form.
/// </summary>
public class TroubleUnit
{
    public string ID;
    public string OBJName;
    public string AreaName;
    public GameObject myOBJ;
    public string troubleName;
    public string troubleAction;
    public string troubleSolutionString;
    public string troubleSolitionAction;
}
#endregion
