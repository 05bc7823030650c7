/*
 * Builds disassembly spreadsheets under a Z folder from the assembly spreadsheets in the C folder,
 * and writes rows into either set. ChartZIDInit copies C/CID.xls to Z/ZID.xls, rewrites its first
 * column as Z1, Z2 and so on, and then inverts it. ChartZNInit copies each C chart to a mirrored Z
 * number and inverts its MAIN sheet. Both depend on InvertChart, which pairs each key with the
 * data of the mirrored row. All paths and indexes come from Motion_Data, so its root path, chart
 * count and current index must be set before any call.
 */
using System.IO;
using UnityEngine;
using Blueprint.Data;
using Motion.MotionPlatform.Tools;

namespace Motion.MotionPlatform
{
    /// <summary>
    /// 实现了位姿全自动填表功能
    /// </summary>
    public class Motion_AutoAssemblyAndTime
    {
        #region 全自动装配表功能
        /// <summary>
        /// Z表底盘初始化
        /// </summary>
        public static void ChartZIDInit()
        {
            string root_path = Motion_Data.taskRootPath;
            //检测是否存在Z文件夹
            if (!Directory.Exists(root_path + @"/Z"))
            {
                Directory.CreateDirectory(root_path + @"/Z");
            }
            // The old ZID.xls is removed so the chart is always rebuilt from the current CID.xls.
            if (File.Exists(root_path + @"/Z/ZID.xls"))
            {
                File.Delete(root_path + @"/Z/ZID.xls");
            }
            if (File.Exists(root_path + @"/C/CID.xls"))
            {
                File.Copy(root_path + @"/C/CID.xls", root_path + @"/Z/ZID.xls", true);

                //接下来进行表内容赋值,将ID列内容变成逆序，并修改主键Z1,Z2…与Z[ID_Num]
                NewExcelOperator excel_tool = new NewExcelOperator();
                BlueTable idChart = excel_tool.ExcelReader(root_path + @"/Z/ZID.xls", "ID");
                if (idChart == null || idChart.RowCount == 0)
                {
                    // The copied ZID.xls is left on disk unchanged when its ID sheet is empty or
                    // unreadable.
                    Debug.LogError(root_path + @"/Z/ZID.xls，该表格为空，无法进行自动装配初始化，请停止运行并进行检查，然后继续！");
                    return;
                }
                // Reused across rows; each pass assigns every element, so no value carries over
                // from the previous row.
                string[] new_line = new string[idChart.ColumnCount];
                for (int j = 0; j < idChart.RowCount; j++)
                {
                    for (int i = 0; i < idChart.ColumnCount; i++)
                    {
                        if (i != 0)
                        {
                            new_line[i] = idChart[j][i].ToString();
                        }
                        else
                        {
                            //修改主键
                            new_line[i] = "Z" + (j + 1).ToString();
                        }
                    }
                    // Keyed on column 1, so column 0 can be rewritten with the new Z keys.
                    excel_tool.UpdateData(root_path + @"/Z/ZID.xls", "ID", new_line, 1);
                }
                //最后进行全表reverse
                InvertChart(root_path + @"/Z/ZID.xls", "ID", 0);
            }
            else
            {
                // By this point the Z folder may already have been created and any old ZID.xls
                // deleted.
                Debug.LogError(root_path + @"/C/CID.xls，该原始表格不存在，无法继续进行自动装配生成，请停止运行并进行检查，然后继续！");
                return;
            }
        }

        /// <summary>
        /// Z表中每个表格的初始化
        /// </summary>
        public static void ChartZNInit()
        {
            string root_path = Motion_Data.taskRootPath;
            // Chart C(i+1) becomes Z(IDChartCount-i). With a count of 3, C1 maps to Z3, C2 to Z2
            // and C3 to Z1, so the last assembly step becomes the first disassembly step.
            for (int i = 0; i < Motion_Data.IDChartCount; i++)
            {
                // This method never creates the Z folder, and File.Copy throws if that folder is
                // missing, so ChartZIDInit normally runs first.
                if (File.Exists(root_path + @"/C/C" + (i + 1).ToString() + ".xls"))
                {
                    //首先进行复制，将原始表格简单复制到Z文件夹中(需要先判断Z+IDChartCount-i是否存在)
                    if (File.Exists(root_path + @"/Z/Z" + (Motion_Data.IDChartCount - i).ToString() + ".xls"))
                    {
                        File.Delete(root_path + @"/Z/Z" + (Motion_Data.IDChartCount - i).ToString() + ".xls");
                    }
                    File.Copy(root_path + @"/C/C" + (i + 1).ToString() + ".xls", root_path + @"/Z/Z" + (Motion_Data.IDChartCount - i).ToString() + ".xls", true);
                    //进行表格的逆序
                    InvertChart(root_path + @"/Z/Z" + (Motion_Data.IDChartCount - i).ToString() + ".xls", "MAIN", Motion_Data.IDColIndex);
                }
                else
                {
                    Debug.LogError(root_path + @"/C/C" + (i + 1).ToString() + ".xls，该原始表格不存在，无法继续进行自动装配生成，请停止运行并进行检查，然后继续！");
                    // Stops at the first missing chart. Charts before it have already been copied
                    // and inverted, and charts after it are not generated.
                    return;
                }
            }
        }

        /// <summary>
        /// Excel表格内容反转
        /// </summary>
        /// <param name="file_path">文件绝对路径</param>
        /// <param name="sheet_name">工作表名称</param>
        /// <param name="main_col">表主键（可更改的主键）所在的列号</param>
        private static void InvertChart(string file_path, string sheet_name, int main_col)
        {
            if (File.Exists(file_path))
            {
                NewExcelOperator excel_tool = new NewExcelOperator();
                BlueTable chart_table = excel_tool.ExcelReader(file_path, sheet_name);
                //进行内容异常检查
                if (chart_table == null || chart_table.RowCount == 0)
                {
                    Debug.LogError(file_path + @"，该表格为空，无法进行内容倒排，请停止运行并进行检查，然后继续！");
                    return;
                }
                // The key column index must lie in the range 0 to ColumnCount-1; with 4 columns,
                // only indexes 0 to 3 pass.
                if (chart_table.ColumnCount - 1 < main_col)
                {
                    Debug.LogError(file_path + @"，该表格总列数为： " + chart_table.ColumnCount + "，主键列索引为：" +
                        main_col + "，该索引值超出列数范围，请停止运行并进行检查，然后继续！");
                    return;
                }

                // The whole sheet is snapshotted as strings before anything is written back.
                string[,] table_content = new string[chart_table.RowCount, chart_table.ColumnCount];
                //进行逆序赋值
                for (int i = chart_table.RowCount - 1; i >= 0; i--)
                {
                    for (int j = 0; j < chart_table.ColumnCount; j++)
                    {
                        if (j == main_col)
                        {
                            // Only the key column is mirrored. With 4 rows, row 0 takes row 3's
                            // key and row 1 takes row 2's. With an odd count, the middle row keeps
                            // its own key.
                            table_content[i, j] = chart_table[chart_table.RowCount - 1 - i][j].ToString();
                        }
                        else
                        {
                            table_content[i, j] = chart_table[i][j].ToString();
                        }
                    }
                }
                // The whole snapshot is written back with main_col as the key column.
                excel_tool.UpdateData(file_path, sheet_name, table_content, main_col);
            }
            else
            {
                Debug.LogError(file_path + @"，该原始表格不存在，无法进行表格内容倒排，请停止运行并进行检查，然后继续！");
                return;
            }
        }

        /// <summary>
        /// 表格数据自动生成
        /// </summary>
        /// <param name="contents">要修改或者初始化的数据</param>
        /// <param name="sheet_name">要操作的工作表名称</param>
        /// <param name="main_col">操作的表格主关键字所在列，从0开始计数</param>
        public static void AutoUpdate(string[] contents, string sheet_name, int main_col)
        {
            //首先根据当前的序号选择当前需要进行的操作，然后更改相应的表格
            string file_name = Motion_Data.taskRootPath + @"/Z/Z" + (Motion_Data.IDChartCount - Motion_Data.CurrentExcelIndex).ToString() + ".xls";
            // Uses the same mirrored numbering as ChartZNInit: with a count of 3 and
            // CurrentExcelIndex 0, this writes to Z3, the copy of C1.
            NewExcelOperator table_operator = new NewExcelOperator();
            table_operator.UpdateData(file_name, sheet_name, contents, main_col);
        }

        /// <summary>
        /// Writes rows into the assembly chart numbered CurrentExcelIndex+1. With index 1 and
        /// branch "B", the target is C/C2_B.xls.
        /// </summary>
        public static void AutoTimeUpdate(string[] contents, string sheet_name, int main_col, bool is_id)
        {
            //首先根据当前的序号选择当前需要进行的操作，然后更改相应的表格
            string file_name = Motion_Data.taskRootPath + @"/C/C" + (Motion_Data.CurrentExcelIndex + 1).ToString() + ".xls";
            if (Motion_Data.CurrentBranch != "")
            {
                file_name = Motion_Data.taskRootPath + @"/C/C" + (Motion_Data.CurrentExcelIndex + 1).ToString() + "_" + Motion_Data.CurrentBranch + ".xls";
            }
            // This check comes last, so is_id overrides both the numbered chart and the branch
            // chart and sends the write to CID.xls.
            if (is_id)
            {
                file_name = Motion_Data.taskRootPath + @"/C/CID.xls";
            }
            NewExcelOperator table_operator = new NewExcelOperator();
            table_operator.UpdateData(file_name, sheet_name, contents, main_col);
        }
        #endregion

        #region 贯通型案例的自动生成
        /// <summary>
        /// Static, so the value starts at 0 and persists across calls until code reassigns it.
        /// </summary>
        public static float tableTotalTime = 0f;

        #endregion
    }

}
