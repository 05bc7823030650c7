/*
 * Stores, for one state class, the parameters recorded for each state value at each spreadsheet
 * position, and finds the nearest earlier recorded parameters for a position. Data is keyed by
 * sheet name, then row, then state value. IndexRecorder keeps each sheet's recorded rows sorted so
 * lookups can scan backwards, and AddData keeps both in step. GetHashData walks back through rows
 * and then through lower-numbered sheets with the same letter until it finds a match or reaches
 * sheet 1. Sheet names must be one letter followed by digits, or int.Parse throws.
 */
using Blueprint.Data;
using Motion.MotionPlatform.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Motion.StateControl
{
    /// <summary>
    /// 状态单元存储空间，根据EXCEL列得来的位置对应的状态信息
    /// </summary>
    public class StateDataUnit
    {
        /// <summary>
        /// 状态的ID存储空间，根据EXCEL名和行号分组
        ///{
        ///    1: {"D1_ON":TRUE, "D1_OFF":true, "D2":true},
        ///    2: {"PLC+TEST_1":true},
        ///}
        /// </summary>
        public Dictionary<string, Dictionary<int, Dictionary<string, Hashtable>>> Data = new Dictionary<string, Dictionary<int, Dictionary<string, Hashtable>>>();
        /// <summary>
        /// Rows per sheet, ascending and unique. AddData writes every row here and in Data, so
        /// every row listed has an entry in Data.
        /// </summary>
        public Dictionary<string, List<int>> IndexRecorder = new Dictionary<string, List<int>>();
        /// <summary>
        /// START_COL_NUM - 1, which is 1, is the row treated as the starting state of sheet 1.
        /// Being private, the field is not stored in the JSON.
        /// </summary>
        int START_COL_NUM = 2;

        /// <summary>
        /// 存储数据，存储完毕后的数据，根据位置来索引
        /// ------------
        ///| index | 60 |
        ///| key1  | value1|
        ///| key2  | value2|
        /// -------------
        /// </summary>
        /// <param name="excel_name"></param>
        /// <param name="table_row"></param>
        /// <param name="state_value"></param>
        /// <param name="state_para"></param>
        public void AddData(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (!Data.ContainsKey(excel_name))
            {
                Data.Add(excel_name, new Dictionary<int, Dictionary<string, Hashtable>> { { table_row, new Dictionary<string, Hashtable> { { state_value, state_para } } } });
            }
            else
            {
                if (Data[excel_name].ContainsKey(table_row))
                {
                    if (Data[excel_name][table_row].ContainsKey(state_value))
                    {
                        // A repeated sheet, row and value overwrites the previously stored
                        // parameters.
                        Data[excel_name][table_row][state_value] = state_para;
                    }
                    else
                    {
                        Data[excel_name][table_row].Add(state_value, state_para);
                    }
                }
                else
                {
                    Data[excel_name].Add(table_row, new Dictionary<string, Hashtable> { { state_value, state_para } });
                }
            }
            IndexAdd(excel_name, table_row);
        }
        void IndexAdd(string excel_name, int table_row)
        {
            if(IndexRecorder.ContainsKey(excel_name))
            {
                // IndexOf is a linear scan. Sorting happens only when a new row is inserted.
                if(IndexRecorder[excel_name].IndexOf(table_row) == -1)
                {
                    IndexRecorder[excel_name].Add(table_row);
                    IndexRecorder[excel_name].Sort();
                }
            }
            else
            {
                IndexRecorder.Add(excel_name, new List<int> { table_row });
            }
        }

        /// <summary>
        /// 获得指定EXCEL名以及起始位置之前，最临近的状态，提取该状态的HashTable用于"预设动作"单击触发到特定动作
        /// 
        /// 解决方案：
        ///     （1）没有记录，就往前推ABCDE列；
        ///     （2）如果有纪律，就检查存储的值中是否有该指定状态
        /// </summary>
        /// <param name="excel_name">触发状态时候所在的EXCEL名</param>
        /// <param name="table_row">触发状态时候Excel的行号</param>
        /// <param name="state_value">状态</param>
        /// <param name="is_right">获取状态是否成功</param>
        /// <returns></returns>
        public Hashtable GetHashData(string excel_name, int table_row, string state_value, ref bool is_right)
        {
            // Picks the nearest recorded sheet at or below the requested number. For example, "C3"
            // with only C1 and C2 recorded resolves to "C2".
            string true_name = GetExcelName(excel_name);
            int excel_num = int.Parse(true_name.Substring(1));
            while (IndexRecorder.ContainsKey(true_name))
            {
                if(IndexRecorder[true_name].Count > 0)
                {
                    for (int i = IndexRecorder[true_name].Count-1; i >= 0;i--)
                    {
                        // In the requested sheet itself, only rows strictly before table_row
                        // count, while earlier sheets are scanned whole. With C3 rows [10, 50] and
                        // table_row 40, row 50 is skipped and row 10 is checked.
                        if (excel_name == true_name)
                        {
                            // 获取状态的EXCEL和原EXCEL相同，说明还得往前退，最多退到第1列
                            if(IndexRecorder[true_name][i] < table_row && Data[true_name][IndexRecorder[true_name][i]].ContainsKey(state_value))
                            {
                                return Data[true_name][IndexRecorder[true_name][i]][state_value];
                            }
                        }
                        else
                        {
                            if (Data[true_name][IndexRecorder[true_name][i]].ContainsKey(state_value))
                            {                               
                                return Data[true_name][IndexRecorder[true_name][i]][state_value];
                            }
                        }
                    }
                }
                // Moves to the next lower recorded sheet. If none is recorded, GetExcelName yields
                // letter+"1", and the loop ends when that sheet is not recorded either.
                if (excel_num != 1)
                {
                    true_name = GetExcelName(true_name.Substring(0, 1) + (excel_num - 1).ToString());
                    excel_num = int.Parse(true_name.Substring(1));
                }
                else
                {
                    if (IndexRecorder[true_name].IndexOf(START_COL_NUM-1) == -1)
                    {
                        Debug.LogError("该状态（" + state_value + "）未设置初始状态（一般为C1表格，第2行，起始位置），请重新生成位置信息！");
                        // is_right is only ever set to false. It is never set to true, so the
                        // caller must start it as true.
                        is_right = false;
                        break;
                    }
                    else
                    {
                        if (Data[true_name][START_COL_NUM-1].ContainsKey(state_value))
                        {
                            return Data[true_name][START_COL_NUM-1][state_value];
                        }
                        else
                        {
                            Debug.LogError("该状态（" + state_value + "）未设置初始状态（一般为C1表格，第2行，起始位置），请重新生成位置信息！");
                            is_right = false;
                            break;
                        }
                    }
                }
            }

            // Reached after a break, or when the sheet is not recorded at all. Either way it logs
            // an error and returns an empty Hashtable.
            is_right = false;
            Debug.LogError("该状态（" + state_value + "）可能未设置初始状态（一般为C1表格，第2行，起始位置），但出现本错误也可能是其他为预料的情况，请先重新生成位置信息！");            
            return new Hashtable { };
        }

        /// <summary>
        /// Recursively counts the sheet number down until it finds a recorded sheet.
        /// </summary>
        string GetExcelName(string excel_name)
        {
            int sheetNumber = int.Parse(excel_name.Substring(1));
            if (IndexRecorder.ContainsKey(excel_name))
            {
                return excel_name;
            }
            else
            {
                if (sheetNumber > 1)
                {
                    return GetExcelName(excel_name.Substring(0, 1) + (sheetNumber - 1).ToString());
                }
                else
                {
                    // Returns the sheet 1 name even when that sheet is not recorded.
                    return excel_name.Substring(0, 1) + "1";
                }
            }
        }
    }
}
