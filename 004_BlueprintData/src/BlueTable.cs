/*
 * Keeps an editable grid of string cells for game configuration tables, with string IDs for every
 * row and column and an optional title row. Each row is a BlueTableRow stored under an internal
 * slot number, and separate lists give the display order of row and column slots, so insertions
 * and removals only shift those lists while cells inside each row stay ordered by display
 * position. Row and column add, insert, remove and resize calls keep the ID maps, the order lists,
 * the cell arrays and the two counters in step. A primary-key column can be chosen by title or
 * column ID; it is then checked for empty and repeated values and used by FindRow, and Pos builds
 * readable cell positions for the error text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using NPOI;
using NPOI.HSSF;
using NPOI.SS.Util;
using NPOI.SS.UserModel;
using NPOI.HSSF.Util;

namespace Blueprint.Data
{
    /// <summary>
    /// 表格类
    /// </summary>
    public class BlueTable
    {
        /// <summary>
        /// 表格文件路径
        /// </summary>
        public string FilePath
        {
            // Clear resets this to the empty string.
            get { return _filePath; }
            set { _filePath = value; }
        }
        /// <summary>
        /// 表格在EXCEL表中的ID（仅简单文本格式中无效）
        /// </summary>
        public string ID
        {
            // Pos appends this value as the sheet name whenever it is not empty.
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// 表格所属的BlueTableSet
        /// </summary>
        public BlueTableSet TableSet
        {
            get { return _tableSet; }
            set { _tableSet = value; }
        }
        /// <summary>
        /// 表格行数
        /// </summary>
        public int RowCount
        {
            // Each successful add or insert raises this count by one and each removal lowers it;
            // SetRowCount and Clear also set it directly.
            get { return _rowCount; }
        }
        /// <summary>
        /// 表格列数
        /// </summary>
        public int ColumnCount
        {
            // Raised by AddColumnID, by every AddColumn and InsertColumn overload and by the
            // params overload of UpdateColumnID, and lowered by each removed column.
            get { return _columnCount; }
        }
        /// <summary>
        /// 取BlueTable中一行
        /// </summary>
        /// <param name="row_index">行索引</param>
        /// <returns>表格行</returns>
        public BlueTableRow this[int row_index]
        {
            // row_index is a display position that is mapped to a slot key through
            // _tableRowIndexList. The stored row object itself is returned, not a copy, after its
            // Limited flag is set and the current column IDs are pushed into it. Out-of-range
            // positions yield null.
            get
            {
                if (row_index >= 0 && row_index < _tableRowIndexList.Count)
                {
                    _tableRowSet[_tableRowIndexList[row_index]].Limited = true;
                    _tableRowSet[_tableRowIndexList[row_index]].UpdateColumnID(ColumnIDArray());
                    return _tableRowSet[_tableRowIndexList[row_index]];
                }
                return null;
            }
            // Swaps the object stored in the slot at that display position. The ID maps keep the
            // old ID, and Table and Limited are not set on the new row. Out-of-range positions are
            // ignored.
            set
            {
                if (row_index >= 0 && row_index < _tableRowIndexList.Count)
                {
                    _tableRowSet[_tableRowIndexList[row_index]] = value;
                }
            }
        }
        /// <summary>
        /// 取BlueTable中一行
        /// </summary>
        /// <param name="row_id">行id</param>
        /// <returns>表格行</returns>
        public BlueTableRow this[string row_id]
        {
            // The ID maps straight to the slot key in _tableRowSet, so no display-position lookup
            // is needed. Unknown IDs yield null.
            get
            {
                if (_tableRowID2Index.ContainsKey(row_id))
                {
                    _tableRowSet[_tableRowID2Index[row_id]].Limited = true;
                    _tableRowSet[_tableRowID2Index[row_id]].UpdateColumnID(ColumnIDArray());
                    return _tableRowSet[_tableRowID2Index[row_id]];
                }
                return null;
            }
            set
            {
                // Replaces the stored row for a known ID only; unknown IDs change nothing.
                if (_tableRowID2Index.ContainsKey(row_id))
                {
                    _tableRowSet[_tableRowID2Index[row_id]] = value;
                }
            }
        }
        /// <summary>
        /// When true, a row wider than ColumnCount is cut to ColumnCount by UpdateColumnNumber
        /// instead of widening the table. SetColumnCount switches it on.
        /// </summary>
        public bool ColumnLimited
        {
            get { return _columnLimited; }
            set { _columnLimited = value; }
        }
        /// <summary>
        /// When true, a column longer than RowCount is cut to RowCount by FullfillColumnData
        /// instead of adding blank rows. SetRowCount switches it on.
        /// </summary>
        public bool RowLimited
        {
            get { return _rowLimited; }
            set { _rowLimited = value; }
        }

        /// <summary>
        /// Stays empty unless the two-argument constructor or FilePath sets it.
        /// </summary>
        string _filePath = "";
        string _id = "";

        /// <summary>
        /// Rows keyed by slot number, which is the value of _rowCount when the row was added (or
        /// the next unused number), not its display position. Slot keys never change when other
        /// rows are inserted or removed.
        /// </summary>
        Dictionary<int, BlueTableRow> _tableRowSet = new Dictionary<int, BlueTableRow>();
        /// <summary>
        /// Slot number to row ID; kept as the exact inverse of _tableRowID2Index.
        /// </summary>
        Dictionary<int, string> _tableRowIndex2ID = new Dictionary<int, string>();
        /// <summary>
        /// Row ID to slot number. RowIDToIndex returns these values, so they are slot numbers and
        /// not display positions.
        /// </summary>
        Dictionary<string, int> _tableRowID2Index = new Dictionary<string, int>();
        /// <summary>
        /// Display order of rows: entry k is the slot number of the row shown at position k. Every
        /// position-based call goes through this list.
        /// </summary>
        List<int> _tableRowIndexList = new List<int>();

        /// <summary>
        /// Column slot number to column ID. Column slots only back the ID maps, because cell data
        /// is held inside each row by display position.
        /// </summary>
        Dictionary<int, string> _tableColumnIndex2ID = new Dictionary<int, string>();
        Dictionary<string, int> _tableColumnID2Index = new Dictionary<string, int>();
        /// <summary>
        /// Display order of column slots. Its order has to match the cell order inside every row,
        /// which is why every column insert or remove changes this list and each row's cells at the
        /// same position.
        /// </summary>
        List<int> _tableColumnIndexList = new List<int>();

        BlueTableSet _tableSet;

        int _rowCount;
        int _columnCount;

        /// <summary>
        /// Title text to the index given to UpdatePrimaryTitle. SetPrimaryKey(string) looks here
        /// before it looks at column IDs.
        /// </summary>
        Dictionary<string, int> _primaryTitleSet = new Dictionary<string, int>();
        /// <summary>
        /// Reverse of _primaryTitleSet, read by ColumnTitle.
        /// </summary>
        Dictionary<int, string> _primaryIndex2Title = new Dictionary<int, string>();

        /// <summary>
        /// Set by SetPrimaryKey(string) even when the column check fails. Clear resets it to -1.
        /// </summary>
        int _primaryIndex = -1;
        /// <summary>
        /// Primary-key value to the display position of the row that holds it. Only
        /// CheckPrimaryColumn rebuilds it, so rows inserted or removed later are not reflected
        /// until a primary key is set again.
        /// </summary>
        Dictionary<string, int> _primaryKeySet = new Dictionary<string, int>();

        /// <summary>
        /// These flags are changed only by the limit properties and the two Set...Count methods;
        /// Clear leaves them as they are.
        /// </summary>
        bool _columnLimited = false;
        bool _rowLimited = false;
        /// <summary>
        /// Set only by a successful SetPrimaryKey; FindRow returns null while it is false.
        /// </summary>
        bool _hasPrimaryKey = false;
        bool _hasTitle = false;
        /// <summary>
        /// 表格的标题行
        /// </summary>
        public BlueTableRow TitleRow = new BlueTableRow("TITLE");

        /// <summary>
        /// BlueTable构造函数
        /// </summary>
        /// <param name="table_name">表格名字</param>
        public BlueTable(string table_name)
        {
            // Only the ID is set; the file path stays empty and the table starts with no rows or
            // columns.
            _id = table_name;
        }
        /// <summary>
        /// BlueTable构造函数
        /// </summary>
        /// <param name="table_name">表格名字</param>
        /// <param name="path">csv文件</param>
        public BlueTable(string table_name, string path)
        {
            // Stores the path without reading it.
            _id = table_name;
            _filePath = path;
        }

        /// <summary>
        /// 设置表格行数（限制表格的行数，增加或减少行）
        /// </summary>
        /// <param name="row_count">表格行数</param>
        public void SetRowCount(int row_count)
        {
            //清空表格
            if (row_count == 0)
            {
                // Zero wipes the whole table, not only the rows: columns, file path, primary-key
                // state and title row are cleared too, while the limit flags are kept.
                Clear();
                return;
            }
            //根据行数限制表格行
            if (row_count > 0)
            {
                // Negative counts skip this block and change nothing. The row limit is switched on
                // for every positive count, so longer columns added later are cut to this height.
                _rowLimited = true;

                // Example: with 10 rows and row_count 6, RemoveRowRange(6, -1) drops positions 6
                // to 9 and leaves _rowCount at 6.
                if (_rowCount > row_count)
                {
                    //如果当前的表格行数大于设定行数，删除多余行
                    RemoveRowRange(row_count, -1);
                }
                else if (_rowCount < row_count)
                {
                    //如果当前的表格行数小于设定行数，增加需要新增的行
                    int add_count = row_count - _rowCount;
                    // Example: with 4 rows, 3 columns and row_count 6, two rows of three empty
                    // strings are appended through AddRow, each with an automatic ID.
                    for (int k = 0; k < add_count; k++)
                    {
                        string[] temp_String = new string[_columnCount];
                        for (int j = 0; j < temp_String.Length; j++)
                        {
                            temp_String[j] = "";
                        }
                        AddRow(temp_String);
                    }

                }
                // AddRow and RemoveRowRange have already moved _rowCount; this assignment sets it
                // to the requested value.
                _rowCount = row_count;
            }
        }
        /// <summary>
        /// 设置表格列数（限制表格的列数，增加或减少列）
        /// </summary>
        /// <param name="column_count">表格列数</param>
        public void SetColumnCount(int column_count)
        {
            //清空表格
            if (column_count == 0)
            {
                // As in SetRowCount, zero clears every row, column, title and key, and not only
                // the columns.
                Clear();
                return;
            }
            //根据列数限制表格列
            if (column_count > 0)
            {
                // Turned on before any column is added, so FullfillColumnData cuts longer columns
                // instead of adding rows.
                _columnLimited = true;

                // Example: with 8 columns and column_count 5, positions 5 to 7 are removed from
                // the ID lists and from every row's cells.
                if (_columnCount > column_count)
                {
                    //如果当前的表格列数大于设定列数，删除多余列
                    RemoveColumnRange(column_count, -1);
                }
                else if (_columnCount < column_count)
                {
                    //如果当前的表格列数小于设定列数，增加需要新增的列
                    int add_count = column_count - _columnCount;
                    // add_count is fixed before the loop, although each AddColumn call raises
                    // _columnCount by one. Each new column has one empty cell per current row and
                    // an automatic ID.
                    for (int k = 0; k < add_count; k++)
                    {
                        string[] temp_String = new string[_rowCount];
                        for (int j = 0; j < temp_String.Length; j++)
                        {
                            temp_String[j] = "";
                        }
                        AddColumn(temp_String);
                    }

                }
                // The add and remove calls have already moved _columnCount; this sets it to the
                // requested value.
                _columnCount = column_count;
            }
        }
        /// <summary>
        /// 根据列数，缩减或者增加某一行
        /// </summary>
        /// <param name="row_length">新增的行列数</param>
        /// <param name="table_row">新增的行</param>
        /// <returns>新的BlueTableRow</returns>
        BlueTableRow UpdateColumnNumber(int row_length, BlueTableRow table_row)
        {
            // Reconciles a new row's width with the table and returns the same row object. A short
            // row is resized to the table width. A long row is cut when columns are limited;
            // otherwise the table widens to match it.
            if (row_length < _columnCount)
            {
                table_row.ChangeCapacity(_columnCount);
            }
            else if (row_length > _columnCount)
            {
                // Example: with 3 columns and a 5-cell row, a limited table cuts the row to 3
                // cells.
                if (_columnLimited)
                {
                    table_row.ChangeCapacity(_columnCount);
                }
                else
                {

                    // Unlimited case: the extra columns get IDs that are their slot numbers as
                    // text. Example: with width 3 and a 5-cell row, IDs "3" and "4" are
                    // registered, and AddColumnID raises _columnCount to 5 without any other
                    // increment here.
                    string[] newColumns = new string[row_length - _columnCount];
                    int addn = row_length - _columnCount;
                    int j = _columnCount;
                    for (int k = 0; k < addn; k++)
                    {
                        newColumns[k] = j.ToString();
                        j++;
                    }
                    AddColumnID(newColumns);

                    for (int i = 0; i < _tableRowIndexList.Count; i++)
                    {
                        _tableRowSet[_tableRowIndexList[i]].ChangeCapacity(row_length);
                    }
                }
            }
            return table_row;
        }
        /// <summary>
        /// 根据行数，缩减或者增加某一列
        /// </summary>
        /// <param name="row_count">新增的行数</param>
        /// <param name="table_column">新增的列</param>
        /// <returns>新的BlueTableColumn</returns>
        BlueTableColumn FullfillColumnData(int row_count, BlueTableColumn table_column)
        {
            // Reconciles a new column's height with RowCount and returns the same column object. A
            // short column is resized to row_count; a long one is cut when rows are limited, or
            // otherwise makes the table taller.
            if (table_column.Count < row_count)
            {
                table_column.ChangeCapacity(row_count);
            }
            else if (table_column.Count > row_count)
            {
                if (_rowLimited)
                {
                    // Example: with 3 rows and a 5-cell column, a limited table keeps the first 3
                    // cells.
                    table_column.ChangeCapacity(row_count);
                }
                else
                {
                    // Unlimited case: the column stays as it is and blank rows are appended
                    // instead. Example: with 3 rows and 5 cells, two rows of _columnCount empty
                    // strings are added, so RowCount becomes 5. Callers run this before raising
                    // _columnCount, so the blank rows get the old width and then receive the new
                    // column's cell like every other row.
                    int add_count = table_column.Count - row_count;
                    for (int k = 0; k < add_count; k++)
                    {
                        string[] temp_String = new string[_columnCount];
                        for (int j = 0; j < _columnCount; j++)
                        {
                            temp_String[j] = "";
                        }
                        AddRow(temp_String);
                    }
                }
            }
            return table_column;
        }
        /// <summary>
        /// 增加列id
        /// </summary>
        /// <param name="column_id">列的id array</param>
        public void AddColumnID(params string[] column_id)
        {
            // Registers IDs only and writes no cells, so the caller must make sure rows hold
            // matching cells. Each ID takes the current _columnCount as its slot, or the next
            // unused number if that one is taken, so slots here count from zero. Example: with 3
            // columns, AddColumnID("hp") gives slot 3 and a count
            // of 4. A taken ID gets the suffix "_dupli", with a single underscore, unlike the
            // "__dupli" used by AddColumn.
            for (int i = 0; i < column_id.Length; i++)
            {
                string column_string = column_id[i];
                if (_tableColumnID2Index.ContainsKey(column_string)) column_string += "_dupli";
                int column_slot = FreeColumnSlot(_columnCount);
                _tableColumnID2Index.Add(column_string, column_slot);
                _tableColumnIndex2ID.Add(column_slot, column_string);
                _tableColumnIndexList.Add(column_slot);
                _columnCount++;
            }
        }
        /// <summary>
        /// Returns the first column slot number from start upward that no column uses yet.
        /// </summary>
        int FreeColumnSlot(int start)
        {
            while (_tableColumnIndex2ID.ContainsKey(start) || _tableColumnIndexList.Contains(start)) start++;
            return start;
        }
        /// <summary>
        /// Returns the first row slot number from start upward that no row uses yet.
        /// </summary>
        int FreeRowSlot(int start)
        {
            while (_tableRowSet.ContainsKey(start)) start++;
            return start;
        }
        /// <summary>
        /// 取列id array
        /// </summary>
        /// <returns>列id array</returns>
        string[] ColumnIDArray()
        {
            // Returns IDs in display order. Slots with no ID are skipped, so the array can be
            // shorter than the column count. The row indexers and GetRow push this array into
            // rows.
            List<string> columnIDStringList = new List<string>();
            for (int i = 0; i < _tableColumnIndexList.Count; i++)
            {
                int index = _tableColumnIndexList[i];
                if (_tableColumnIndex2ID.ContainsKey(index))
                {
                    columnIDStringList.Add(_tableColumnIndex2ID[index]);
                }
            }
            return columnIDStringList.ToArray();
        }
        /// <summary>
        /// 取行id array
        /// </summary>
        /// <returns>行id array</returns>
        string[] RowIDArray()
        {
            // Returns row IDs in display order; GetColumn passes the result to the column it
            // builds.
            List<string> rowIDStringList = new List<string>();
            for (int i = 0; i < _tableRowIndexList.Count; i++)
            {
                int index = _tableRowIndexList[i];
                if (_tableRowIndex2ID.ContainsKey(index))
                {
                    rowIDStringList.Add(_tableRowIndex2ID[index]);
                }
            }
            return rowIDStringList.ToArray();
        }
        /// <summary>
        /// 由列id得到列索引
        /// </summary>
        public int ColumnIDToIndex(string column_id)
        {
            // Returns the slot number stored for the ID, which is not always the display position;
            // -1 means the ID is unknown.
            if (_tableColumnID2Index.ContainsKey(column_id))
            {
                return _tableColumnID2Index[column_id];
            }
            return -1;
        }
        /// <summary>
        /// 由行id得到行索引
        /// </summary>
        public int RowIDToIndex(string row_id)
        {
            // Returns the row's slot key, which matches its display position only while no earlier
            // row has been inserted before it or removed; -1 means unknown.
            if (_tableRowID2Index.ContainsKey(row_id))
            {
                return _tableRowID2Index[row_id];
            }
            return -1;
        }
        /// <summary>
        /// 刷新列id
        /// </summary>
        /// <param name="column_id">列的id array</param>
        public void UpdateColumnID(params string[] column_id)
        {
            // The ID at array position i-1 goes to the column shown at position i-1. Within
            // the current count, that column's slot is renamed; past it, a new slot i (or the next
            // unused number) is appended and the count becomes i. Example: with 2 columns and IDs
            // a, b, c, both columns are renamed and slot 3 is added, so the count is 3. No row
            // cells change.
            for (int i = 1; i <= column_id.Length; i++)
            {
                if (i <= _columnCount)
                {
                    int slot = _tableColumnIndexList[i - 1];
                    if (_tableColumnID2Index.ContainsKey(column_id[i - 1]))
                    {
                        _tableColumnID2Index[column_id[i - 1]] = slot;
                    }
                    else
                    {
                        // The slot's old ID is removed from the reverse map before the new ID is
                        // added, so the two maps stay inverse.
                        _tableColumnID2Index.Remove(_tableColumnIndex2ID[slot]);
                        _tableColumnID2Index.Add(column_id[i - 1], slot);
                    }
                    _tableColumnIndex2ID[slot] = column_id[i - 1];
                }
                else
                {
                    _columnCount = i;
                    int column_slot = FreeColumnSlot(_columnCount);
                    _tableColumnIndexList.Add(column_slot);
                    _tableColumnID2Index.Add(column_id[i - 1], column_slot);
                    _tableColumnIndex2ID.Add(column_slot, column_id[i - 1]);
                }
            }
        }
        /// <summary>
        /// 刷新列id
        /// </summary>
        /// <param name="column_index">需要刷新id的列索引</param>
        /// <param name="column_id">列的id</param>
        public void UpdateColumnID(int column_index, string column_id)
        {
            // column_index is a display position translated to its slot. Positions outside 0 to
            // ColumnCount-1 are ignored.
            if (column_index >= 0 && column_index < _columnCount)
            {
                int index = _tableColumnIndexList[column_index];
                string old_string = _tableColumnIndex2ID[index];
                _tableColumnIndex2ID[index] = column_id;
                // If the new ID already belonged to another slot, that mapping is taken over by
                // this slot, and the old ID of this column is dropped.
                if (_tableColumnID2Index.ContainsKey(column_id))
                {
                    _tableColumnID2Index[column_id] = index;
                    if (old_string != column_id) _tableColumnID2Index.Remove(old_string);
                }
                else
                {
                    _tableColumnID2Index.Remove(old_string);
                    _tableColumnID2Index.Add(column_id, index);
                }
            }
        }
        /// <summary>
        /// 在BlueTable末尾增加一列，且行数不会变更
        /// </summary>
        /// <param name="column_data">增加列的数据 array</param>
        public bool AddColumn(params string[] column_data)
        {
            // The automatic ID is the one-based column number as text, so a fourth column is
            // called "4"; if that ID is taken, "__dupli" is appended.
            string column_string = (_columnCount + 1).ToString();
            //处理重复添加列的情况
            if (_tableColumnID2Index.ContainsKey(column_string))
            {
                column_string = column_string + "__dupli";
            }
            // The height is fixed first, before _columnCount rises, so any blank rows it adds are
            // built at the old width and then get this column's cell in the loop below.
            BlueTableColumn _table_column = new BlueTableColumn(column_string, column_data);
            _table_column = FullfillColumnData(_rowCount, _table_column);

            _table_column.Table = this;
            _table_column.Limited = true;

            // Raised before the ID is registered, so the new slot number is the new column
            // count, starting from 1, or the next unused number after it.
            _columnCount++;
            int column_slot = FreeColumnSlot(_columnCount);
            // Each row gets the new cell at its end. Its Limited flag is lowered only around the
            // Insert and raised again, so every row ends up limited.
            for (int i = 0; i < _tableRowIndexList.Count; i++)
            {
                _tableRowSet[_tableRowIndexList[i]].Limited = false;
                _tableRowSet[_tableRowIndexList[i]].Insert(_table_column[i]);
                _tableRowSet[_tableRowIndexList[i]].Limited = true;
            }

            // The column is registered last, at the end of the display order, to match the cell
            // just appended to each row.
            _tableColumnID2Index.Add(column_string, column_slot);
            _tableColumnIndex2ID.Add(column_slot, column_string);
            _tableColumnIndexList.Add(column_slot);

            return true;
        }
        /// <summary>
        /// 在BlueTable末尾增加一列，且行数不会变更
        /// </summary>
        /// <param name="column">增加列 BlueTableColumn</param>
        public bool AddColumn(BlueTableColumn column)
        {
            // Same as the array overload, but it works on the caller's column object. The table
            // registers column_string while the object keeps whatever ID it already had.
            string column_string = (_columnCount + 1).ToString();
            //处理重复添加列的情况
            if (_tableColumnID2Index.ContainsKey(column_string))
            {
                column_string = column_string + "__dupli";
            }
            // The returned object is the caller's column, now resized or matched by added rows,
            // and it is marked as belonging to this table.
            BlueTableColumn _table_column = FullfillColumnData(_rowCount, column);
            _table_column.Table = this;
            _table_column.Limited = true;

            _columnCount++;
            for (int i = 0; i < _tableRowIndexList.Count; i++)
            {
                _tableRowSet[_tableRowIndexList[i]].Limited = false;
                _tableRowSet[_tableRowIndexList[i]].Insert(_table_column[i]);
                _tableRowSet[_tableRowIndexList[i]].Limited = true;
            }

            int column_slot = FreeColumnSlot(_columnCount);
            _tableColumnID2Index.Add(column_string, column_slot);
            _tableColumnIndex2ID.Add(column_slot, column_string);
            _tableColumnIndexList.Add(column_slot);
            return true;
        }
        /// <summary>
        /// 在BlueTable末尾增加一列，且行数不会变更
        /// </summary>
        /// <param name="column_id">列id</param>
        /// <param name="column_data">增加列的数据 array</param>
        public bool AddColumn(string column_id, string[] column_data)
        {
            // A duplicate ID returns false before any row, count or map is changed.
            if (_tableColumnID2Index.ContainsKey(column_id))
            {
                return false;
            }
            BlueTableColumn _table_column = new BlueTableColumn(column_id, column_data);
            _table_column = FullfillColumnData(_rowCount, _table_column);

            _table_column.Table = this;
            _table_column.Limited = true;

            _columnCount++;
            for (int i = 0; i < _tableRowIndexList.Count; i++)
            {
                _tableRowSet[_tableRowIndexList[i]].Limited = false;
                _tableRowSet[_tableRowIndexList[i]].Insert(_table_column[i]);
                _tableRowSet[_tableRowIndexList[i]].Limited = true;
            }

            // The caller's ID takes the new one-based slot equal to the raised count, or the next
            // unused number.
            int column_slot = FreeColumnSlot(_columnCount);
            _tableColumnID2Index.Add(column_id, column_slot);
            _tableColumnIndex2ID.Add(column_slot, column_id);
            _tableColumnIndexList.Add(column_slot);
            return true;
        }
        /// <summary>
        /// 在BlueTable末尾增加一列，且行数不会变更
        /// </summary>
        /// <param name="column_id">列id</param>
        /// <param name="column">增加列 BlueTableColumn</param>
        public bool AddColumn(string column_id, BlueTableColumn column)
        {
            // Rejects a taken ID before anything changes; the column object keeps its own ID, and
            // column_id is registered in the maps.
            if (_tableColumnID2Index.ContainsKey(column_id))
            {
                return false;
            }
            BlueTableColumn _table_column = FullfillColumnData(_rowCount, column);

            _table_column.Table = this;
            _table_column.Limited = true;

            _columnCount++;
            for (int i = 0; i < _tableRowIndexList.Count; i++)
            {
                _tableRowSet[_tableRowIndexList[i]].Limited = false;
                _tableRowSet[_tableRowIndexList[i]].Insert(_table_column[i]);
                _tableRowSet[_tableRowIndexList[i]].Limited = true;
            }

            int column_slot = FreeColumnSlot(_columnCount);
            _tableColumnID2Index.Add(column_id, column_slot);
            _tableColumnIndex2ID.Add(column_slot, column_id);
            _tableColumnIndexList.Add(column_slot);
            return true;
        }
        /// <summary>
        /// 在BlueTable列上插入一列，且行数不会变更
        /// </summary>
        /// <param name="column_index">列的索引</param>
        /// <param name="column_data">增加列的数据 array</param>
        public bool AddColumn(int column_index, params string[] column_data)
        {
            // column_index is the display position of the new column; a value equal to ColumnCount
            // appends it. Larger values return false.
            if (column_index > _columnCount)
            {
                return false;
            }

            string column_string = (_columnCount + 1).ToString();
            //处理重复添加列的情况
            if (_tableColumnID2Index.ContainsKey(column_string))
            {
                column_string = column_string + "__dupli";
            }
            BlueTableColumn _table_column = new BlueTableColumn(column_string, column_data);
            _table_column = FullfillColumnData(_rowCount, _table_column);

            _table_column.Table = this;
            _table_column.Limited = true;

            _columnCount++;
            for (int i = 0; i < _tableRowIndexList.Count; i++)
            {
                _tableRowSet[_tableRowIndexList[i]].Limited = false;
                // The cell goes at the same position in every row, keeping the cells in line with
                // _tableColumnIndexList.
                _tableRowSet[_tableRowIndexList[i]].Insert(column_index, _table_column[i]);
                _tableRowSet[_tableRowIndexList[i]].Limited = true;
            }
            int column_slot = FreeColumnSlot(_columnCount);
            _tableColumnID2Index.Add(column_string, column_slot);
            _tableColumnIndex2ID.Add(column_slot, column_string);
            // The slot is inserted at the same display position as the cells. Example: with 3
            // columns and column_index 1, slot 4 with ID "4" shows up second.
            _tableColumnIndexList.Insert(column_index, column_slot);

            return true;
        }
        /// <summary>
        /// 在BlueTable列上插入一列，且行数不会变更
        /// </summary>
        /// <param name="column_index">列的索引</param>
        /// <param name="column">增加列 BlueTableColumn</param>
        public bool InsertColumn(int column_index, BlueTableColumn column)
        {
            // Positional insert with an automatic ID; the caller's column object keeps its own ID.
            if (column_index > _columnCount)
            {
                return false;
            }
            string column_string = (_columnCount + 1).ToString();
            //处理重复添加列的情况
            if (_tableColumnID2Index.ContainsKey(column_string))
            {
                column_string = column_string + "__dupli";
            }
            BlueTableColumn _table_column = FullfillColumnData(_rowCount, column);

            _table_column.Table = this;
            _table_column.Limited = true;

            _columnCount++;
            for (int i = 0; i < _tableRowIndexList.Count; i++)
            {
                _tableRowSet[_tableRowIndexList[i]].Limited = false;
                _tableRowSet[_tableRowIndexList[i]].Insert(column_index, _table_column[i]);
                _tableRowSet[_tableRowIndexList[i]].Limited = true;
            }
            int column_slot = FreeColumnSlot(_columnCount);
            _tableColumnID2Index.Add(column_string, column_slot);
            _tableColumnIndex2ID.Add(column_slot, column_string);
            _tableColumnIndexList.Insert(column_index, column_slot);
            return true;
        }
        /// <summary>
        /// 在BlueTable列上插入一列，且行数不会变更
        /// </summary>
        /// <param name="column_index">列的索引</param>
        /// <param name="column_id">列id</param>
        /// <param name="column_data">增加列的数据 array</param>
        public bool InsertColumn(int column_index, string column_id, string[] column_data)
        {
            // Both checks run before anything changes: a position past the end and a taken ID each
            // return false.
            if (column_index > _columnCount)
            {
                return false;
            }
            if (_tableColumnID2Index.ContainsKey(column_id))
            {
                return false;
            }
            BlueTableColumn _table_column = new BlueTableColumn(column_id, column_data);
            _table_column = FullfillColumnData(_rowCount, _table_column);

            _table_column.Table = this;
            _table_column.Limited = true;

            _columnCount++;
            for (int i = 0; i < _tableRowIndexList.Count; i++)
            {
                _tableRowSet[_tableRowIndexList[i]].Limited = false;
                _tableRowSet[_tableRowIndexList[i]].Insert(column_index, _table_column[i]);
                _tableRowSet[_tableRowIndexList[i]].Limited = true;
            }
            int column_slot = FreeColumnSlot(_columnCount);
            _tableColumnID2Index.Add(column_id, column_slot);
            _tableColumnIndex2ID.Add(column_slot, column_id);
            _tableColumnIndexList.Insert(column_index, column_slot);
            return true;
        }
        /// <summary>
        /// 在BlueTable列上插入一列，且行数不会变更
        /// </summary>
        /// <param name="column_index">列的索引</param>
        /// <param name="column_id">列id</param>
        /// <param name="column">增加列 BlueTableColumn</param>
        public bool InsertColumn(int column_index, string column_id, BlueTableColumn column)
        {
            // Same checks as above; the caller's column object is filled or trimmed and then
            // spread across the rows.
            if (column_index > _columnCount)
            {
                return false;
            }
            if (_tableColumnID2Index.ContainsKey(column_id))
            {
                return false;
            }
            BlueTableColumn _table_column = FullfillColumnData(_rowCount, column);

            _table_column.Table = this;
            _table_column.Limited = true;

            _columnCount++;
            for (int i = 0; i < _tableRowIndexList.Count; i++)
            {
                _tableRowSet[_tableRowIndexList[i]].Limited = false;
                _tableRowSet[_tableRowIndexList[i]].Insert(column_index, _table_column[i]);
                _tableRowSet[_tableRowIndexList[i]].Limited = true;
            }
            int column_slot = FreeColumnSlot(_columnCount);
            _tableColumnID2Index.Add(column_id, column_slot);
            _tableColumnIndex2ID.Add(column_slot, column_id);
            _tableColumnIndexList.Insert(column_index, column_slot);
            return true;
        }
        /// <summary>
        /// 在BlueTable末尾增加一行，且列数不会变更
        /// </summary>
        /// <param name="row_data">新行的数据 array</param>
        public bool AddRow(params string[] row_data)
        {
            // The automatic row ID is the zero-based row count as text, so the first row is "0",
            // while automatic column IDs start at "1".
            string row_string = _rowCount.ToString();
            //处理重复添加行的情况
            if (_tableRowID2Index.ContainsKey(row_string))
            {
                row_string += "__dupli";
            }
            BlueTableRow _table_row = new BlueTableRow(row_string, row_data);
            // The width is reconciled before the row is stored, so an unlimited table may gain
            // columns here.
            _table_row = UpdateColumnNumber(row_data.Length, _table_row);

            _table_row.Table = this;
            _table_row.Limited = true;
            // The slot key is the current row count, or the next unused number after it, and the
            // row takes the display position at the end of the order list.
            int row_slot = FreeRowSlot(_rowCount);
            _tableRowSet.Add(row_slot, _table_row);

            _tableRowID2Index.Add(row_string, row_slot);
            _tableRowIndex2ID.Add(row_slot, row_string);
            _tableRowIndexList.Add(row_slot);

            _rowCount++;

            return true;
        }
        /// <summary>
        /// 在BlueTable末尾增加一行，且列数不会变更
        /// </summary>
        /// <param name="table_row">表格行</param>
        public bool AddRow(BlueTableRow table_row)
        {
            // The row's own ID is overwritten with the automatic ID.
            string row_string = _rowCount.ToString();
            //处理重复添加行的情况
            if (_tableRowID2Index.ContainsKey(row_string))
            {
                row_string += "__dupli";
            }
            table_row.ID = row_string;
            table_row = UpdateColumnNumber(table_row.Count, table_row);

            table_row.Table = this;
            table_row.Limited = true;
            int row_slot = FreeRowSlot(_rowCount);
            _tableRowSet.Add(row_slot, table_row);

            _tableRowID2Index.Add(row_string, row_slot);
            _tableRowIndex2ID.Add(row_slot, row_string);
            _tableRowIndexList.Add(row_slot);

            _rowCount++;

            return true;
        }
        /// <summary>
        /// 在BlueTable末尾增加一行，且列数不会变更
        /// </summary>
        /// <param name="row_id">表格行id</param>
        /// <param name="row_data">新行的数据 array</param>
        public bool AddRow(string row_id, string[] row_data)
        {
            // A duplicate ID returns false and leaves the table unchanged.
            if (_tableRowID2Index.ContainsKey(row_id))
            {
                return false;
            }
            BlueTableRow _table_row = new BlueTableRow(row_id, row_data);
            _table_row = UpdateColumnNumber(row_data.Length, _table_row);

            _table_row.Table = this;
            _table_row.Limited = true;
            int row_slot = FreeRowSlot(_rowCount);
            _tableRowSet.Add(row_slot, _table_row);

            _tableRowID2Index.Add(row_id, row_slot);
            _tableRowIndex2ID.Add(row_slot, row_id);
            _tableRowIndexList.Add(row_slot);

            _rowCount++;

            return true;
        }

        /// <summary>
        /// 在BlueTable末尾增加一行，且列数不会变更
        /// </summary>
        /// <param name="row_id">表格行id</param>
        /// <param name="table_row">表格行</param>
        public bool AddRow(string row_id, BlueTableRow table_row)
        {
            // The row's ID is written before the duplicate check, so the passed row is renamed
            // even when false is returned.
            table_row.ID = row_id;
            if (_tableRowID2Index.ContainsKey(row_id))
            {
                return false;
            }
            table_row = UpdateColumnNumber(table_row.Count, table_row);

            table_row.Table = this;
            table_row.Limited = true;
            int row_slot = FreeRowSlot(_rowCount);
            _tableRowSet.Add(row_slot, table_row);

            _tableRowID2Index.Add(row_id, row_slot);
            _tableRowIndex2ID.Add(row_slot, row_id);
            _tableRowIndexList.Add(row_slot);

            _rowCount++;

            return true;
        }
        /// <summary>
        /// 在BlueTable行上插入一行，且列数不会变更
        /// </summary>
        /// <param name="row_index">行索引</param>
        /// <param name="row_data">新行的数据 array</param>
        public bool InsertRow(int row_index, params string[] row_data)
        {
            // row_index is the display position and may equal RowCount to append. Example: with
            // slots 0, 1 and 2 and row_index 1, the order list becomes [0, 3, 1, 2], and the new
            // row has slot and ID "3".
            if (row_index > _rowCount)
            {
                return false;
            }
            string row_string = _rowCount.ToString();
            //处理重复添加行的情况
            if (_tableRowID2Index.ContainsKey(row_string))
            {
                row_string += "__dupli";
            }
            BlueTableRow _table_row = new BlueTableRow(row_string, row_data);
            _table_row = UpdateColumnNumber(row_data.Length, _table_row);

            _table_row.Table = this;
            _table_row.Limited = true;
            int row_slot = FreeRowSlot(_rowCount);
            _tableRowSet.Add(row_slot, _table_row);

            _tableRowID2Index.Add(row_string, row_slot);
            _tableRowIndex2ID.Add(row_slot, row_string);
            _tableRowIndexList.Insert(row_index, row_slot);

            _rowCount++;

            return true;
        }
        /// <summary>
        /// 在BlueTable行上插入一行，且列数不会变更
        /// </summary>
        /// <param name="row_index">行索引</param>
        /// <param name="table_row">表格行</param>
        public bool InsertRow(int row_index, BlueTableRow table_row)
        {
            // Positional insert of a caller's row; its ID is replaced by the automatic one before
            // storing.
            if (row_index > _rowCount)
            {
                return false;
            }
            string row_string = _rowCount.ToString();
            //处理重复添加行的情况
            if (_tableRowID2Index.ContainsKey(row_string))
            {
                row_string += "__dupli";
            }
            table_row.ID = row_string;
            table_row = UpdateColumnNumber(table_row.Count, table_row);

            table_row.Table = this;
            table_row.Limited = true;
            int row_slot = FreeRowSlot(_rowCount);
            _tableRowSet.Add(row_slot, table_row);

            _tableRowID2Index.Add(row_string, row_slot);
            _tableRowIndex2ID.Add(row_slot, row_string);
            _tableRowIndexList.Insert(row_index, row_slot);

            _rowCount++;

            return true;
        }
        /// <summary>
        /// 在BlueTable行上插入一行，且列数不会变更
        /// </summary>
        /// <param name="row_index">行索引</param>
        /// <param name="row_id">表格行id</param>
        /// <param name="row_data">新行的数据 array</param>
        public bool InsertRow(int row_index, string row_id, string[] row_data)
        {
            // A position past the end or an ID already in use returns false and leaves the table
            // unchanged.
            if (row_index > _rowCount || _tableRowID2Index.ContainsKey(row_id))
            {
                return false;
            }
            BlueTableRow _table_row = new BlueTableRow(row_id, row_data);
            _table_row = UpdateColumnNumber(row_data.Length, _table_row);

            _table_row.Table = this;
            _table_row.Limited = true;
            int row_slot = FreeRowSlot(_rowCount);
            _tableRowSet.Add(row_slot, _table_row);

            _tableRowID2Index.Add(row_id, row_slot);
            _tableRowIndex2ID.Add(row_slot, row_id);
            _tableRowIndexList.Insert(row_index, row_slot);

            _rowCount++;

            return true;
        }
        /// <summary>
        /// 在BlueTable行上插入一行，且列数不会变更
        /// </summary>
        /// <param name="row_index">行索引</param>
        /// <param name="row_id">表格行id</param>
        /// <param name="table_row">表格行</param>
        public bool InsertRow(int row_index, string row_id, BlueTableRow table_row)
        {
            // The row is renamed to row_id before the position and duplicate-ID check, so a
            // rejected call still changes the row's ID.
            table_row.ID = row_id;
            if (row_index > _rowCount || _tableRowID2Index.ContainsKey(row_id))
            {
                return false;
            }
            table_row = UpdateColumnNumber(table_row.Count, table_row);

            table_row.Table = this;
            table_row.Limited = true;
            int row_slot = FreeRowSlot(_rowCount);
            _tableRowSet.Add(row_slot, table_row);

            _tableRowID2Index.Add(row_id, row_slot);
            _tableRowIndex2ID.Add(row_slot, row_id);
            _tableRowIndexList.Insert(row_index, row_slot);

            _rowCount++;

            return true;
        }
        /// <summary>
        /// 删除BlueTable中的一行
        /// </summary>
        /// <param name="row_index">需要删除的行索引</param>
        public bool RemoveRow(int row_index)
        {
            // Removal by display position. All four structures drop the row, and the rows after it
            // move up one place in the order list.
            if (row_index >= 0 && row_index < _tableRowIndexList.Count)
            {
                int i = _tableRowIndexList[row_index];
                string rowID = _tableRowIndex2ID[i];
                _tableRowIndexList.RemoveAt(row_index);
                _tableRowID2Index.Remove(rowID);
                _tableRowIndex2ID.Remove(i);
                _tableRowSet.Remove(i);
                _rowCount--;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 删除BlueTable中的一行
        /// </summary>
        /// <param name="row_id">需要删除的行id</param>
        public bool RemoveRow(string row_id)
        {
            // Removal by ID.
            if (_tableRowID2Index.ContainsKey(row_id))
            {
                int i = _tableRowID2Index[row_id];
                _tableRowID2Index.Remove(row_id);
                _tableRowIndex2ID.Remove(i);
                // List.Remove takes the slot number as a value, not a position, because the order
                // list stores slot numbers.
                _tableRowIndexList.Remove(i);
                _tableRowSet.Remove(i);
                _rowCount--;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 删除BlueTable中一定范围的行
        /// </summary>
        /// <param name="start_row_index">需要删除范围的起始行索引</param>
        /// <param name="count">需要删除范围的行数，默认为-1，代表删除所有正序的行数，即指数组末尾</param>
        public bool RemoveRowRange(int start_row_index, int count)
        {
            // Returns false when start_row_index is not a current position.
            if (start_row_index >= 0 && start_row_index < _tableRowIndexList.Count)
            {
                int key_count = count;
                // -1, or a count that runs past the end, is clamped to the end. Example: with 5
                // rows, start 2 and count -1, key_count is 3. A count of 0 removes nothing and
                // still returns true.
                if (count == -1 || start_row_index + count > _tableRowIndexList.Count)
                {
                    key_count = _tableRowIndexList.Count - start_row_index;
                }
                for (int i = 0; i < key_count; i++)
                {
                    // The list closes up after each removal, so every pass takes the row now at
                    // start_row_index.
                    int row_index = _tableRowIndexList[start_row_index];
                    string row_id = _tableRowIndex2ID[row_index];
                    _tableRowSet.Remove(row_index);
                    _tableRowID2Index.Remove(row_id);
                    _tableRowIndex2ID.Remove(row_index);
                    _tableRowIndexList.Remove(row_index);
                    _rowCount--;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// 删除BlueTable中一列
        /// </summary>
        /// <param name="column_index">需要删除的列索引</param>
        public bool RemoveColumn(int column_index)
        {
            // Removes by display position, from the ID lists and from every row's cells.
            if (column_index >= 0 && column_index < _tableColumnIndexList.Count)
            {
                int column_number = _tableColumnIndexList[column_index];
                string column_id = _tableColumnIndex2ID[column_number];
                _tableColumnIndexList.RemoveAt(column_index);
                _tableColumnID2Index.Remove(column_id);
                _tableColumnIndex2ID.Remove(column_number);
                // Each row drops the cell at the same display position; Limited is lowered only
                // for the removal.
                for (int i = 0; i < _tableRowIndexList.Count; i++)
                {
                    _tableRowSet[_tableRowIndexList[i]].Limited = false;
                    _tableRowSet[_tableRowIndexList[i]].RemoveAt(column_index);
                    _tableRowSet[_tableRowIndexList[i]].Limited = true;
                }
                _columnCount--;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 删除BlueTable中一列
        /// </summary>
        /// <param name="column_id">需要删除的列id</param>
        public bool RemoveColumn(string column_id)
        {
            // The ID is mapped to its slot, and the slot's place in the order list gives the cell
            // position to remove.
            if (_tableColumnID2Index.ContainsKey(column_id))
            {
                int column_number = _tableColumnID2Index[column_id];
                int column_index = _tableColumnIndexList.IndexOf(column_number);
                if (column_index != -1)
                {
                    _tableColumnIndexList.RemoveAt(column_index);
                    _tableColumnID2Index.Remove(column_id);
                    _tableColumnIndex2ID.Remove(column_number);
                    for (int i = 0; i < _tableRowIndexList.Count; i++)
                    {
                        _tableRowSet[_tableRowIndexList[i]].Limited = false;
                        _tableRowSet[_tableRowIndexList[i]].RemoveAt(column_index);
                        _tableRowSet[_tableRowIndexList[i]].Limited = true;
                    }
                    _columnCount--;
                    return true;
                }
                else return false;
            }
            return false;
        }
        /// <summary>
        /// 删除BlueTable中一定范围的列
        /// </summary>
        /// <param name="start_column_index">需要删除范围的起始列索引</param>
        /// <param name="count">需要删除范围的列数，默认为-1，代表删除所有正序的列数，即指数组末尾</param>
        public bool RemoveColumnRange(int start_column_index, int count)
        {
            // Same clamping as RemoveRowRange. Example: with 6 columns, start 4 and count 10,
            // key_count becomes 2.
            if (start_column_index >= 0 && start_column_index < _tableColumnIndexList.Count)
            {
                int key_count = count;
                if (count == -1 || start_column_index + count > _tableColumnIndexList.Count)
                {
                    key_count = _tableColumnIndexList.Count - start_column_index;
                }
                for (int i = 0; i < key_count; i++)
                {
                    // Each pass removes the column now at start_column_index, because the list and
                    // every row's cells close up after the previous pass.
                    int column_number = _tableColumnIndexList[start_column_index];
                    string column_id = _tableColumnIndex2ID[column_number];
                    _tableColumnID2Index.Remove(column_id);
                    _tableColumnIndex2ID.Remove(column_number);
                    _tableColumnIndexList.Remove(column_number);
                    _columnCount--;
                    for (int j = 0; j < _tableRowIndexList.Count; j++)
                    {
                        _tableRowSet[_tableRowIndexList[j]].Limited = false;
                        // The cell is removed by display position, which stays in line with the
                        // shortened order list.
                        _tableRowSet[_tableRowIndexList[j]].RemoveAt(start_column_index);
                        _tableRowSet[_tableRowIndexList[j]].Limited = true;
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// 根据行列索引刷新一个entry中的内容
        /// </summary>
        /// <param name="row_index">行索引</param>
        /// <param name="column_index">列索引</param>
        /// <param name="data">需要刷新的数据</param>
        public bool UpdateCell(int row_index, int column_index, string data)
        {
            // Both indexes are display positions. The value goes through the row's own indexer at
            // that cell position.
            if (row_index >= 0 && row_index < _tableRowIndexList.Count && column_index >= 0 && column_index < _tableColumnIndexList.Count)
            {
                _tableRowSet[_tableRowIndexList[row_index]][column_index] = data;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 根据行索引，列ID刷新一个entry中的内容
        /// </summary>
        /// <param name="row_index">行索引</param>
        /// <param name="column_id">列ID</param>
        /// <param name="data">需要刷新的数据</param>
        public bool UpdateCell(int row_index, string column_id, string data)
        {
            // The column ID is turned into its slot and then into its display position with
            // IndexOf; -1 means the slot is no longer in the order list.
            if (row_index >= 0 && row_index < _tableRowIndexList.Count && _tableColumnID2Index.ContainsKey(column_id))
            {
                int column_number = _tableColumnID2Index[column_id];
                int column_index = _tableColumnIndexList.IndexOf(column_number);
                if (column_index != -1)
                {
                    _tableRowSet[_tableRowIndexList[row_index]][column_index] = data;
                    return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// 根据行列ID刷新一个entry中的内容
        /// </summary>
        /// <param name="row_id">行ID</param>
        /// <param name="column_id">列ID</param>
        /// <param name="data">需要刷新的数据</param>
        public bool UpdateCell(string row_id, string column_id, string data)
        {
            // Both IDs are resolved to slots and then to display positions. The row position is
            // mapped back to its slot on write, so this round trip reaches the same row object.
            if (_tableRowID2Index.ContainsKey(row_id) && _tableColumnID2Index.ContainsKey(column_id))
            {
                int row_number = _tableRowID2Index[row_id];
                int row_index = _tableRowIndexList.IndexOf(row_number);
                int column_number = _tableColumnID2Index[column_id];
                int column_index = _tableColumnIndexList.IndexOf(column_number);
                if (row_index != -1 && column_index != -1)
                {
                    _tableRowSet[_tableRowIndexList[row_index]][column_index] = data;
                    return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// 根据行ID，列索引刷新一个entry中的内容
        /// </summary>
        /// <param name="row_id">行ID</param>
        /// <param name="column_index">列索引</param>
        /// <param name="data">需要刷新的数据</param>
        public bool UpdateCell(string row_id, int column_index, string data)
        {
            // Resolves the row ID to a position; the column index is already a display position.
            if (_tableRowID2Index.ContainsKey(row_id) && column_index >= 0 && column_index < _tableColumnIndexList.Count)
            {
                int row_number = _tableRowID2Index[row_id];
                int row_index = _tableRowIndexList.IndexOf(row_number);
                if (row_index != -1)
                {
                    _tableRowSet[_tableRowIndexList[row_index]][column_index] = data;
                    return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// 取BlueTable中一行
        /// </summary>
        /// <param name="row_index">行索引</param>
        /// <returns>表格行</returns>
        public BlueTableRow GetRow(int row_index)
        {
            // Same as the position indexer: the stored row object is returned after its Limited
            // flag is set and the current column IDs are pushed in.
            if (row_index >= 0 && row_index < _tableRowIndexList.Count)
            {
                _tableRowSet[_tableRowIndexList[row_index]].Limited = true;
                _tableRowSet[_tableRowIndexList[row_index]].UpdateColumnID(ColumnIDArray());
                return _tableRowSet[_tableRowIndexList[row_index]];
            }
            return null;
        }
        /// <summary>
        /// 取BlueTable中一行
        /// </summary>
        /// <param name="row_id">行id</param>
        /// <returns>表格行</returns>
        public BlueTableRow GetRow(string row_id)
        {
            // Same as the ID indexer.
            if (_tableRowID2Index.ContainsKey(row_id))
            {
                _tableRowSet[_tableRowID2Index[row_id]].Limited = true;
                _tableRowSet[_tableRowID2Index[row_id]].UpdateColumnID(ColumnIDArray());
                return _tableRowSet[_tableRowID2Index[row_id]];
            }
            return null;
        }
        /// <summary>
        /// 取BlueTable中一列
        /// </summary>
        /// <param name="column_index">列索引</param>
        /// <returns>表格列</returns>
        public BlueTableColumn GetColumn(int column_index)
        {
            // Builds a new BlueTableColumn holding the cell values of this column in display row
            // order, with the row IDs attached.
            if (column_index >= 0 && column_index < _tableColumnIndexList.Count)
            {
                List<string> columns = new List<string>();
                // The loop runs to _rowCount and reads through the order list, so the two must
                // agree.
                for (int i = 0; i < _rowCount; i++)
                {
                    columns.Add(_tableRowSet[_tableRowIndexList[i]][column_index]);
                }
                // The column's ID is read from its slot.
                BlueTableColumn newColumArray = new BlueTableColumn(_tableColumnIndex2ID[_tableColumnIndexList[column_index]], columns.ToArray());
                newColumArray.UpdateRowID(RowIDArray());
                newColumArray.Table = this;
                newColumArray.Limited = true;
                return newColumArray;
            }
            return null;
        }
        /// <summary>
        /// 取BlueTable中一列
        /// </summary>
        /// <param name="column_id">列id</param>
        /// <returns>表格列</returns>
        public BlueTableColumn GetColumn(string column_id)
        {
            if (_tableColumnID2Index.ContainsKey(column_id))
            {
                int column_number = _tableColumnID2Index[column_id];
                // The slot is turned into the display position that selects each row's cell.
                int column_index = _tableColumnIndexList.IndexOf(column_number);
                if (column_index == -1) return null;

                List<string> columns = new List<string>();
                for (int i = 0; i < _rowCount; i++)
                {
                    columns.Add(_tableRowSet[_tableRowIndexList[i]][column_index]);
                }
                BlueTableColumn newColumArray = new BlueTableColumn(column_id, columns.ToArray());
                newColumArray.Table = this;
                newColumArray.Limited = true;

                newColumArray.UpdateRowID(RowIDArray());
                return newColumArray;
            }
            return null;
        }
        /// <summary>
        /// 清空表格
        /// </summary>
        public void Clear()
        {
            // Resets content, keys and titles, but keeps the table ID, the limit flags and the
            // column titles in _primaryIndex2Title.
            _filePath = "";
            _rowCount = 0;
            _columnCount = 0;

            _tableRowIndexList.Clear();
            _tableRowID2Index.Clear();
            _tableRowIndex2ID.Clear();
            _tableRowSet.Clear();

            _tableColumnIndexList.Clear();
            _tableColumnID2Index.Clear();
            _tableColumnIndex2ID.Clear();

            // A key set before must be set again after new data is loaded.
            _hasPrimaryKey = false;
            _primaryIndex = -1;
            _primaryKeySet.Clear();
            _primaryTitleSet.Clear();

            _hasTitle = false;
            // Empties the title row by removing all its cells.
            TitleRow.RemoveRange(0, TitleRow.Count);
        }
        /// <summary>
        /// 检查表格是否为空表格
        /// </summary>
        public bool IsEmpty()
        {
            // True when either count is zero; a table with columns but no rows counts as empty.
            if (_rowCount == 0 || _columnCount == 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// ID+index确定单元格位置
        /// </summary>
        public string Pos(int row_index, int column_index)
        {
            // Each index falls back to its number as text when it is out of range or has no ID.
            // Example: with table ID "Items", row position 2 holding row "7" and column position 0
            // holding ID "1", Pos(2, 0) gives "(7, 1, Sheet: Items)", and Pos(-1, 0) gives "(-1,
            // 1, Sheet: Items)".
            string row_string = row_index.ToString();
            string column_string = column_index.ToString();
            int c, r;
            if (row_index >= 0 && row_index < _tableRowIndexList.Count)
            {
                r = _tableRowIndexList[row_index];
                if (_tableRowIndex2ID.ContainsKey(r))
                    row_string = _tableRowIndex2ID[r];
            }
            if (column_index >= 0 && column_index < _tableColumnIndexList.Count)
            {
                c = _tableColumnIndexList[column_index];
                if (_tableColumnIndex2ID.ContainsKey(c))
                    column_string = _tableColumnIndex2ID[c];
            }
            // Without a table ID, the sheet part is left out, as in "(7, 1)".
            if (ID != "")
                return "(" + row_string + ", " + column_string + ", " + "Sheet: " + ID + ")";
            else
                return "(" + row_string + ", " + column_string + ")";
        }
        /// <summary>
        /// ID+index确定单元格位置
        /// </summary>
        public string Pos(string row_id, int column_index)
        {
            // RowIDToIndex returns the stored slot number or -1, and the slot's place in the order
            // list is passed on as the position; -1 shows as the text "-1".
            int row_index = _tableRowIndexList.IndexOf(RowIDToIndex(row_id));
            return Pos(row_index, column_index);
        }
        /// <summary>
        /// ID+index确定单元格位置
        /// </summary>
        public string Pos(int row_index, string column_id)
        {
            // An unknown column ID becomes -1 and is shown as "-1".
            int column_index = _tableColumnIndexList.IndexOf(ColumnIDToIndex(column_id));
            return Pos(row_index, column_index);
        }
        /// <summary>
        /// ID+index确定单元格位置
        /// </summary>
        public string Pos(string row_id, string column_id)
        {
            // Both IDs are resolved to display positions in the same way before formatting.
            int row_index = _tableRowIndexList.IndexOf(RowIDToIndex(row_id));
            int column_index = _tableColumnIndexList.IndexOf(ColumnIDToIndex(column_id));
            return Pos(row_index, column_index);
        }
        /// <summary>
        /// 依据行索引查找行ID
        /// </summary>
        public string RowID(int row_index)
        {
            // Falls back to the position's text when out of range or when the slot has no ID, so
            // the result is never null.
            string rowID = row_index.ToString();
            int i;
            if (row_index >= 0 && row_index < _tableRowIndexList.Count)
            {
                i = _tableRowIndexList[row_index];
                if (_tableRowIndex2ID.ContainsKey(i))
                    rowID = _tableRowIndex2ID[i];
            }
            return rowID;
        }
        /// <summary>
        /// 依据列索引查找列ID
        /// </summary>
        public string ColumnID(int column_index)
        {
            // Same fallback as RowID: an unknown position returns its own number as text.
            string columnID = column_index.ToString();
            int i;
            if (column_index >= 0 && column_index < _tableColumnIndexList.Count)
            {
                i = _tableColumnIndexList[column_index];
                if (_tableColumnIndex2ID.ContainsKey(i))
                    columnID = _tableColumnIndex2ID[i];
            }
            return columnID;
        }
        /// <summary>
        /// 依据列索引查找列标题
        /// </summary>
        public string ColumnTitle(int column_index)
        {
            // Keyed by the index passed to UpdatePrimaryTitle, not by column ID; returns null when
            // no title was given.
            if (_primaryIndex2Title.ContainsKey(column_index))
            {
                return _primaryIndex2Title[column_index];
            }
            return null;
        }
        //标题

        /// <summary>
        /// 查询是否有标题
        /// </summary>
        public bool HasTitle
        {
            // True after any AddTitle or AddTitleRow call; only Clear resets it.
            get
            {
                return _hasTitle;
            }
        }
        /// <summary>
        /// 增加标题（仅用于转换MVC标准的Da文件）
        /// </summary>
        /// <param name="title"></param>
        public void AddTitle(string title)
        {
            // Appends one title to the end of the existing title row.
            _hasTitle = true;
            TitleRow.Insert(title);
        }
        /// <summary>
        /// 增加标题行（仅用于转换MVC标准的Da文件）
        /// </summary>
        /// <param name="title_string"></param>
        public void AddTitleRow(params string[] title_string)
        {
            _hasTitle = true;
            // Replaces the whole title row, so repeated calls do not pile up titles.
            TitleRow.RemoveRange(0, TitleRow.Count);
            for (int i = 0; i < title_string.Length; i++)
            {
                TitleRow.Insert(title_string[i]);
            }
        }
        /// <summary>
        /// 增加标题行（仅用于转换MVC标准的Da文件）
        /// </summary>
        /// <param name="row"></param>
        public void AddTitleRow(BlueTableRow row)
        {
            // Copies the cell values of the given row into TitleRow instead of storing that row
            // object.
            _hasTitle = true;
            TitleRow.RemoveRange(0, TitleRow.Count);
            for (int i = 0; i < row.Count; i++)
            {
                TitleRow.Insert(row[i]);
            }
        }
        /// <summary>
        /// 增加列标题
        /// </summary>
        /// <param name="index">列的索引</param>
        /// <param name="primary_key">列的标题</param>
        public void UpdatePrimaryTitle(int index, string primary_key)
        {
            // Both maps are upserted independently: one title can be moved to a new index, and one
            // index can be given a new title.
            if (_primaryTitleSet.ContainsKey(primary_key))
            {
                _primaryTitleSet[primary_key] = index;
            }
            else
            {
                _primaryTitleSet.Add(primary_key, index);
            }
            if (_primaryIndex2Title.ContainsKey(index))
            {
                _primaryIndex2Title[index] = primary_key;
            }
            else
            {
                _primaryIndex2Title.Add(index, primary_key);
            }


        }
        /// <summary>
        /// 设置表格的主键，注意：主键列中不允许有重复的KEY值，且不允许出现空key
        /// </summary>
        /// <param name="key_id">主键ID</param>
        /// <param name="error_info">错误信息，返回null代表没有错误</param>
        /// <returns>代表设置主键的成功与否</returns>
        public bool SetPrimaryKey(string key_id, ref string error_info)
        {
            // Titles are checked before column IDs, so a title equal to some column's ID wins. The
            // stored number is used as the column index for the check.
            if (_primaryTitleSet.ContainsKey(key_id))
            {
                _primaryIndex = _primaryTitleSet[key_id];
                bool refesh = CheckPrimaryColumn(_primaryIndex, ref error_info);
                if (refesh)
                {
                    // _hasPrimaryKey is set only after a check with no errors.
                    _hasPrimaryKey = true;
                }
                return refesh;
            }
            else if (_tableColumnID2Index.ContainsKey(key_id))
            {
                // Falls back to the display position of the column ID's slot as the key column.
                _primaryIndex = _tableColumnIndexList.IndexOf(_tableColumnID2Index[key_id]);
                bool refesh = CheckPrimaryColumn(_primaryIndex, ref error_info);
                if (refesh)
                {
                    _hasPrimaryKey = true;
                }
                return refesh;
            }
            else
            {
                // The unknown key is reported in error_info and the primary-key state is left
                // unchanged.
                error_info = "主键ID：" + key_id + "，该ID在当前表格中不存在，请检查！";
                return false;
            }
        }
        /// <summary>
        /// 设置表格的主键，注意：主键列中不允许有重复的KEY值，且不允许出现空key
        /// </summary>
        /// <param name="column_Index">主键列索引</param>
        /// <param name="error_info">错误信息，返回null代表没有错误</param>
        /// <returns>代表设置主键的成功与否</returns>
        public bool SetPrimaryKey(int column_Index, ref string error_info)
        {
            // The argument is tested as a display position within the order list, and on
            // success it is passed on as the column index to check.
            if (column_Index >= 0 && column_Index < _tableColumnIndexList.Count)
            {
                bool refesh = CheckPrimaryColumn(column_Index, ref error_info);
                if (refesh)
                {
                    _hasPrimaryKey = true;
                }
                return refesh;
            }
            else
            {
                // The bad index is written into error_info; nothing else changes.
                error_info = "主键列索引值：" + column_Index + "，该索引值在当前表格中不存在，请检查！";
                return false;
            }
        }
        /// <summary>
        /// 检查指定列是否符合主键要求，注意：主键列中不允许有重复的KEY值，且不允许出现空key
        /// </summary>
        /// <param name="column_index">设置为主键列的索引</param>
        /// <param name="error_info">错误信息，返回null代表没有错误</param>
        /// <returns>代表指定是主键的成功与否</returns>
        bool CheckPrimaryColumn(int column_index, ref string error_info)
        {
            // The check goes on after the first failure so that every bad cell is reported, one
            // line each.
            bool refesh = true;
            // On success error_info is left as the empty string.
            error_info = "";
            // The key map is rebuilt from scratch on every check.
            _primaryKeySet.Clear();

            // Each this[i] access also sets the row's Limited flag and pushes the current column
            // IDs into it.
            for (int i = 0; i < RowCount; i++)
            {
                // Empty and null cells are both rejected as keys.
                if (this[i][column_index] == "" || this[i][column_index] == null)
                {
                    refesh = false;
                    error_info += "主键行ID为空，错误位置：" + Pos(i, column_index) + "\n";
                }
                else if (_primaryKeySet.ContainsKey(this[i][column_index]))
                {
                    // The first row holding a value keeps the map entry, and later repeats are
                    // reported. Example: for the values "a", "", "a", row 1 is reported as empty,
                    // row 2 as a repeat of "a", the map holds {a: 0} and false is returned.
                    refesh = false;
                    error_info += ("主键行ID冲重复，重复ID：" + this[i][column_index] + "，错误位置：" + Pos(i, column_index) + "\n");
                }
                else
                {
                    // Keys map to display positions, which FindRow later reads through the
                    // position indexer.
                    _primaryKeySet.Add(this[i][column_index], i);
                }
            }
            return refesh;
        }
        /// <summary>
        /// 根据主键值查找行
        /// </summary>
        /// <param name="key_id_of_primary_key">主键值</param>
        /// <returns>表格行，未设置主键或未找到时返回null</returns>
        public BlueTableRow FindRow(string key_id_of_primary_key)
        {
            // Returns null until a primary key has been set successfully.
            if (_hasPrimaryKey)
            {
                if (_primaryKeySet.ContainsKey(key_id_of_primary_key))
                {
                    // The stored display position is read back through the position indexer, so
                    // rows inserted or removed after SetPrimaryKey can shift which row is
                    // returned.
                    return this[_primaryKeySet[key_id_of_primary_key]];
                }
                else
                {
                    return null;
                }
            }
            return null;
        }
    }
}
