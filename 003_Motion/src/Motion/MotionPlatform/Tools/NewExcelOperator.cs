/*
 * Reads and writes Excel workbooks through Blueprint.Data, turning whole sheets, sheet sets or
 * cell ranges into BlueTable objects. One reader and one writer are created in the static
 * constructor and shared by every instance. Each edit method reads the whole sheet, changes the
 * table in memory, then writes the whole table back with the overwrite flag set. Every edit is its
 * own read-write round trip, so several edits to one sheet reread the file each time.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Excel读写操作类
/// </summary>
namespace Motion.MotionPlatform.Tools
{
    using Blueprint.Data;

    public class NewExcelOperator
    {
        // 静态构造
        static BlueReaderFactory _reader;
        static BlueWriterFactory _writer;
        /// <summary>
        /// Runs once, before the type is first used. The Setter calls plug the Excel-specific
        /// reader and writer into the factories, and every read and write below relies on them.
        /// </summary>
        static NewExcelOperator()
        {
            _reader = new BlueReaderFactory();
            _writer = new BlueWriterFactory();
            _reader.Setter(new BlueExcelReader());
            _writer.Setter(new BlueExcelWriter());
        }



        /// <summary>
        /// 读取excel文件
        /// </summary>
        /// <param name="file_path"></param>
        public BlueTableSet ExcelReader(string file_path, string[] sheet_name)
        {
            var dataTableSet = _reader.TableSetReader(file_path, sheet_name, true);
            return dataTableSet;
        }
        public BlueTable ExcelReader(string file_path, string sheet_name)
        {
            var sheet = _reader.TableReader(file_path, sheet_name, true);
            return sheet;
        }
        public BlueTable ExcelReader(string file_path, string sheet_name,string start_position,string end_position)
        {
            var sheet = _reader.TableReader(file_path, sheet_name,start_position,end_position, true);
            return sheet;
        }
        /// <summary>
        /// 写入excel
        /// </summary>
        /// <param name="file_path">文件地址</param>
        /// <param name="sheet_name">工作表名称</param>
        /// <param name="column_name">列标题，写入工作表的第一行</param>
        /// <param name="insert_content">写入表格的信息</param>
        /// <param name="cover_flag">同一名称写入工作表，是否覆盖原表内容</param>
        public bool ExcelWriter(string file_path, string sheet_name, List<string> column_name, List<List<string>> insert_content, bool cover_flag)
        {
            // Builds a fresh table instead of reading the sheet's current contents. What happens
            // to rows already in the sheet is left to cover_flag.
            var dataTable = new BlueTable(sheet_name, file_path);
            dataTable.AddTitleRow(column_name.ToArray());
            for (int i = 0; i < insert_content.Count; i++)
            {
                var dataRow = insert_content[i].ToArray();
                dataTable.AddRow(dataRow);
            }
            _writer.TableWriter(file_path, dataTable, cover_flag);
            return true;
        }

        public void UpdateData(string filepath, string sheetName, string[,] contents, int key)
        {
            var datatable = ExcelReader(filepath, sheetName);
            // Overwrites a rectangle that starts at row 0, column 0. A 2×3 array replaces rows 0–1
            // and columns 0–2, and every cell outside that block keeps its value.
            for (int i = 0; i < contents.GetLength(0); i++)
            {
                for (int j = 0; j < contents.GetLength(1); j++)
                {
                    datatable.UpdateCell(i, j, contents[i, j]);
                }
            }
            _writer.TableWriter(filepath, datatable, true);
        }

        public void UpdateData(string filepath, string sheetName, string[] contents, int key)
        {
            var datatable = ExcelReader(filepath, sheetName);
            for (int i = 0; i < datatable.RowCount; i++)
            {
                // Matches rows on the key column. Every matching row is replaced, and if no row
                // matches, the sheet is written back unchanged.
                if (contents[key] == datatable[i][key])
                {
                    //更新此行
                    for (int j = 0; j < datatable.ColumnCount; j++)
                    {
                        datatable.UpdateCell(i, j, contents[j]);
                    }
                }
            }
            _writer.TableWriter(filepath, datatable, true);
        }
        public void AddData(string filepath, string sheetName, string[] addContent)
        {
            var datatable = ExcelReader(filepath, sheetName);
            datatable.AddRow(addContent);
            _writer.TableWriter(filepath, datatable, true);

        }
        /// <summary>
        /// Removes a row by position alone: rowIndex picks the row.
        /// </summary>
        public void DeleteData(string filepath, string sheetName, string keyValue, int rowIndex, int key)
        {
            var datatable = ExcelReader(filepath, sheetName);
            datatable.RemoveRow(rowIndex);
            _writer.TableWriter(filepath, datatable, true);

        }
        /// <summary>
        /// 列增加数据
        /// </summary>
        /// <param name="filepath"></param>
        /// <param name="sheetName"></param>
        /// <param name="addContent"></param>
        public void AddColumnData(string filepath, string sheetName, string[] addContent, string titleName)
        {
            var datatable = ExcelReader(filepath, sheetName);
            // An empty titleName adds the column without adding a new title.
            if (titleName != "")
            {
                datatable.AddTitle(titleName);
            }
            datatable.AddColumn(addContent);
            _writer.TableWriter(filepath, datatable, true);

        }
        public void UpdateCellData(string filepath, string sheetName, int rowIndex, int ColumnIndex, string titleName)
        {
            var datatable = ExcelReader(filepath, sheetName);
            // Writes the string passed as titleName into the cell at rowIndex, ColumnIndex.
            datatable.UpdateCell(rowIndex, ColumnIndex, titleName);
            _writer.TableWriter(filepath, datatable, true);
        }
    }
}
