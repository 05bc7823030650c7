/*
 * Draws a cascading tool menu of up to four columns with immediate-mode GUI and checks the
 * learner's pick. initial loads a spreadsheet into a row table and sorts row indices into four
 * layers by which label columns are filled. startShow supplies the accepted tool names and turns
 * the menu on, and each OnGUI pass draws the open columns. A click on a leaf sends its column-5
 * name to ToolSelect, which records the verdict and starts the exercise tips; clearShow resets
 * everything for the next question.
 */
using UnityEngine;
using System.Collections.Generic;
using Blueprint.Data;
using Motion.MotionPlatform;
using System;
using System.Windows.Forms;


public class ToolSystem:MonoBehaviour
{
    /// <summary>
    /// Static, so shared by every instance; OnGUI forces it off whenever the motion state is
    /// released.
    /// </summary>
    public static bool show;
    public static bool selectRightTools = false;
    private float btn_x;
    private float btn_y;
    private float btn_width;
    private float btn_height;

    private bool showLayer1 = false;
    private int Layer1_num = 0;
    private List<int> layer1_show;
    private bool showLayer2 = false;
    private int Layer2_num = 0;
    private List<int> layer2_show;
    private bool showLayer3 = false;
    private int Layer3_num = 0;

    private List<int> layer0;
    private List<int> layer1;
    private List<int> layer2;
    private List<int> layer3;
    /// <summary>
    /// One row per spreadsheet row from the third on, with columns 0–5: columns 1–4 hold the labels
    /// for menu columns one to four, and column 5 holds the tool name checked on click.
    /// </summary>
    private string[,] contents;

    public List<string> rightTools= new List<string>();

    void Start()
    {
        btn_width = 120;
        btn_height = 30;
        // Example: on a 1920-pixel screen the first column starts at 1920 − 240 − 60 = 1620.
        btn_x = UnityEngine.Screen.width - 2 * btn_width-60;
        btn_y = 55;

        // 工具菜单表：项目配置文件夹中的工具系统.xls
        string toolPath = UnityEngine.Application.dataPath + "/Resources/" + ConstData.PlatformCodeResources + "/" + MotionPlatformData.projectName + "/" + ConstData.excelSettingsPath + ConstData.toolSystem;
        if (System.IO.File.Exists(toolPath))
        {
            initial(toolPath, "工具系统");
        }
    }
    //Excel的行数和列数可能会变化
    public void initial(string xlsPath, string sheetName)
    {
        layer0 = new List<int>();
        layer1 = new List<int>();
        layer2 = new List<int>();
        layer3 = new List<int>();

        NewExcelOperator def = new NewExcelOperator();
        BlueTable tempDataTable = def.ExcelReader(xlsPath, sheetName, "A", "G");

        // The first two table rows are skipped, so table row r lands at contents index r − 2; a
        // row joins a layer for each non-empty label column, so one row can sit in several layers.
        int starRowNum = 2;
        contents = new string[tempDataTable.RowCount - starRowNum, 6];
        for (int rowItr=2;rowItr<tempDataTable.RowCount;rowItr++)
        {
            BlueTableRow tmpDataRow = tempDataTable[rowItr];
            for (int i = 0; i < 6; i++)
            {
                contents[rowItr - starRowNum, i] = tmpDataRow[i].ToString();
            }
            if (tmpDataRow[1].ToString() != string.Empty)
            {
                layer0.Add(rowItr - starRowNum);
            }
            if (tmpDataRow[2].ToString() != string.Empty)
            {
                layer1.Add(rowItr - starRowNum);
            }
            if (tmpDataRow[3].ToString() != string.Empty)
            {
                layer2.Add(rowItr - starRowNum);
            }
            if (tmpDataRow[4].ToString() != string.Empty)
            {
                layer3.Add(rowItr - starRowNum);
            }
        }
    }

    public void startShow(string[] strs)
    {

        for (int i = 0; i < strs.Length; i++)
        {
            // Names are trimmed but keep their case, while ToolSelect lowercases the pick, so only
            // lower-case names here can match; the list keeps growing until clearShow empties it.
            rightTools.Add(strs[i].Trim());
        }

        show = true;
    }
    public void clearShow()
    {
        rightTools.Clear();
        selectRightTools = false;
        show = false;
        showLayer1 = false;
        showLayer2 = false;
        showLayer3 = false;
        Layer1_num = 0;
        Layer2_num = 0;
        Layer3_num = 0;
        if (layer1_show != null) {layer1_show.Clear(); }
        if (layer2_show != null) {layer2_show.Clear();}
        
    }
    void ToolSelect(string str)
    {
        selectRightTools = rightTools.Contains(str.ToLower().Trim());
        FuncPara.Main_GameObject.GetComponent<ExerciseTips>().StartExerciseTips(selectRightTools);
    }
    void Update()
    {
       
    }
    void OnGUI()
    {
        if (FuncPara.currentMotion == MotionState.None)
        {
            show = false;
        }
        if (show)
        {
            GUI.depth = 0;
            GUI.skin = FuncPara.defaultSkin;

            for (int i1 = 0; i1 < layer0.Count; i1++)
            {
                // Clicking a top-level button closes all submenus; it opens column two only if the
                // same row also has a column-two label, and otherwise it is itself a leaf.
                if (GUI.Button(new Rect(btn_x, btn_y + btn_height * i1, btn_width, btn_height), contents[layer0[i1], 1]))
                {
                    showLayer1 = false;
                    showLayer2 = false;
                    showLayer3 = false;
                    if (layer1.Contains(layer0[i1])) { showLayer1 = true; Layer1_num = layer0[i1];}
                    else { ToolSelect(contents[layer0[i1], 5]); }
                }
            }

            if (showLayer1)
            {
                int i2 = 0;
                layer1_show = new List<int>();
                // A column-two list starts at its parent row and runs until the next top-level
                // row. Example: rows 0 (labels in columns 1 and 2), 1 (column 2), 2 (column 2) and
                // 3 (column 1); clicking row 0 shows rows 0, 1 and 2, drawn downward from the
                // parent button's height.
                for (int i1 = Layer1_num; i1 < contents.GetLength(0); i1++)
                {
                    if (layer0.Contains(i1) && i1 != Layer1_num) { break; }
                    if (i1 == Layer1_num || (!layer0.Contains(i1) && layer1.Contains(i1)))
                    {
                        if (GUI.Button(new Rect(btn_x + btn_width, btn_y + btn_height * (i2 + layer0.IndexOf(Layer1_num)), btn_width, btn_height), contents[i1, 2]))
                        {
                            showLayer2 = false;
                            showLayer3 = false;
                            // A column-two row with a column-four label but no column-three label
                            // opens column four directly; Layer2_num is set too, so the vertical
                            // offset can still find that row in layer1_show.
                            if (layer2.Contains(i1)) { showLayer2 = true; Layer2_num = i1; }
                            else if(layer3.Contains(i1)){showLayer3 = true; Layer2_num = i1; Layer3_num = i1; }
                            else { ToolSelect(contents[i1, 5]); }

                        }
                        ++i2;
                        layer1_show.Add(i1);
                    }

                }
            }

            if (showLayer2)
            {
                int i3 = 0;
                layer2_show = new List<int>();
                for (int i1 = Layer2_num; i1 < contents.GetLength(0); i1++)
                {
                    if ((layer0.Contains(i1) || layer1.Contains(i1)) && i1 != Layer2_num) { break; }
                    if (i1 == Layer2_num || (!layer0.Contains(i1) && !layer1.Contains(i1) && layer2.Contains(i1)))
                    {
                        if (GUI.Button(new Rect(btn_x + btn_width * 2, btn_y + btn_height * (i3 + layer0.IndexOf(Layer1_num) + layer1_show.IndexOf(Layer2_num)), btn_width, btn_height), contents[i1, 3]))
                        {
                            showLayer3 = false;
                            if (layer3.Contains(i1)) { showLayer3 = true; Layer3_num = i1; }
                            else { ToolSelect(contents[i1, 5]); }
                        }
                        ++i3;
                        layer2_show.Add(i1);
                    }
                }
            }

            if (showLayer3)
            {
                int i4 = 0;
                int aa = showLayer2 ? 1 : 0;
                // When column three is closed, column four moves left into the third column and
                // gets no column-three offset. This relies on layer1_show and layer2_show having
                // been rebuilt earlier in the same pass.
                int layer2Offset = (aa == 1 && layer2_show != null) ? layer2_show.IndexOf(Layer3_num) : 0;
                for (int i1 = Layer3_num; i1 < contents.GetLength(0); i1++)
                {
                    if ((layer0.Contains(i1) || layer1.Contains(i1) || layer2.Contains(i1)) && i1 != Layer3_num) { break; }
                    if (i1 == Layer3_num || (!layer0.Contains(i1) && !layer1.Contains(i1) && !layer2.Contains(i1) && layer3.Contains(i1)))
                    {
                        if (GUI.Button(new Rect(btn_x + btn_width * (2 + aa), btn_y + btn_height * (i4 + layer0.IndexOf(Layer1_num) + layer1_show.IndexOf(Layer2_num) + layer2Offset), btn_width, btn_height), contents[i1, 4]))
                        {
                            ToolSelect(contents[i1, 5]);
                        }
                        ++i4;
                    }
                }
            }
            GUI.skin = null;
        }
    }
}
