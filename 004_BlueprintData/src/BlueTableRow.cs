/*
 * Mirrors BlueTableColumn for a single row: an ordered list of text cells, an optional owning
 * BlueTable, a Limited flag and a column-name list that only Pos uses. Name lookups go through the
 * table's ColumnIDToIndex and then through the positional indexer. Unlike the column, the row
 * grows to match its table's width. Reading Count, which the indexers and Clone both do, pads the
 * cell list with empty strings up to the table's ColumnCount. So when a table gains columns, its
 * rows pick up the extra cells only the next time they are read.
 */
using System.Collections.Generic;

namespace Blueprint.Data
{
    /// <summary>
    /// 以行为存储结构的表结构类
    /// </summary>
    public class BlueTableRow
    {
        /// <summary>
        /// 行名
        /// </summary>
        private string _id = "";
        public string ID {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// 列内数据
        /// </summary>
        private List<string> _rowData = new List<string>();
        /// <summary>
        /// 所属表
        /// </summary>
        private BlueTable _table;
        public BlueTable Table {
            get { return _table; }
            set { _table = value; }
        }
        /// <summary>
        /// 是否受限
        /// </summary>
        private bool _limited;
        /// <summary>
        /// When true, Insert, Remove, RemoveAt and Update return false without changing the cells.
        /// Clone copies the flag.
        /// </summary>
        public bool Limited {
            get { return _limited; }
            set { _limited = value; }
        }
        /// <summary>
        /// 指定下标访问行数据
        /// </summary>
        /// <param name="column_index">指定下标</param>
        /// <returns></returns>
        public string this[int column_index] {
            /// <summary>
            /// 根据索引访问
            /// </summary>
            get {
                // The bounds test uses Count rather than the list size, so even a read can first
                // pad the row to the table's column count. An out-of-range read returns null and
                // an out-of-range write is dropped.
                if (column_index >= 0 && column_index < Count) {
                    return _rowData[column_index];
                }
                return null;
            }
            /// <summary>
            /// 根据索引更新
            /// </summary>
            set {
                if (column_index >= 0 && column_index < Count) {
                    _rowData[column_index] = value;
                }
            }
        }
        /// <summary>
        /// 根据列名访问或更新数据
        /// </summary>
        /// <param name="column_id"></param>
        /// <returns></returns>
        public string this[string column_id] {
            get {
                // Without an owning table, or when ColumnIDToIndex gives -1, the getter returns
                // null and the setter does nothing. A position that is found is passed to the int
                // indexer and checked again.
                if (_table == null) {
                    return null;
                }
                int index = _table.ColumnIDToIndex(column_id);
                if (index == -1) {
                    return null;
                }
                return this[index];
            }
            
            set {
                if(_table != null) {
                    int index = _table.ColumnIDToIndex(column_id);
                    if(index != -1) {
                        this[index] = value;
                    }
                }
            }
        }
        /// <summary>
        /// 行数据长度
        /// 每行数据长度与表列数对齐
        /// </summary>
        public int Count {
            // With a 5-column table and 3 cells, two "" cells are appended and 5 is returned. With
            // 7 cells, 7 is returned and nothing is trimmed. Without a table this is the plain
            // cell count. The edit methods below test _rowData.Count directly, so they never
            // trigger this padding.
            get {
                if (_table != null) {//为了效率使用外部设置的对齐,弱化自身对齐安全检查
                    if(_table.ColumnCount > _rowData.Count) {
                        for (int i = _rowData.Count; i < _table.ColumnCount; ++i) {
                            _rowData.Add("");
                        }
                        return _table.ColumnCount;
                    }
                    else {
                        return _rowData.Count;
                    }
                }
                else {
                    return _rowData.Count;
                }
            }
        }
        #region 构造函数
        /// <summary>
        /// 只有ID的构造函数
        /// </summary>
        /// <param name="row_id"></param>
        public BlueTableRow(string row_id) {
            _id = row_id;
        }
        /// <summary>
        /// 带行数据的构造函数
        /// 所有字符串均作为行数据
        /// </summary>
        /// <param name="row_data"></param>
        public BlueTableRow(params string[] row_data) {
            // A call with one string binds to the (string row_id) constructor, because C# prefers
            // it to the expanded params form. new BlueTableRow("x") therefore sets the ID and
            // holds no cells.
            for(int i = 0; i < row_data.Length; i++) {
                _rowData.Add(row_data[i]);
            }
        }
        /// <summary>
        /// 带行名和行数据的初始化函数
        /// 行名不会插入数据
        /// </summary>
        /// <param name="id">
        /// 行名
        /// </param>
        /// <param name="row_data">行数据</param>
        public BlueTableRow(string id,string[] row_data) {
            // The row name is kept only in ID. Each element of row_data is copied into the row's
            // own list.
            _id = id;
            for (int i = 0; i < row_data.Length; i++) {
                _rowData.Add(row_data[i]);
            }
        }
        #endregion
        #region 操作函数
        /// <summary>
        /// 添加数据到行尾
        /// 值为空也添加
        /// </summary>
        /// <param name="data">item when empty need"" </param>
        /// <returns></returns>
        public bool Insert(string data) {
            if (this._limited) return false;
            this._rowData.Add(data);
            return true;
        }
        /// <summary>
        /// 指定下标插入数据
        /// 值为空也添加
        /// </summary>
        /// <param name="index">指定下标</param>
        /// <param name="data">数据指定下标的数据</param>
        /// <returns></returns>
        public bool Insert(int index,string data) {
            if (this._limited) return false;
            // An index equal to the current cell count appends. With 4 cells, index 4 appends and
            // index 5 returns false.
            if(index >= 0 && index <= _rowData.Count) {
                _rowData.Insert(index,data);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 批量插入数据
        /// 这个项目可以为空
        /// </summary>
        /// <param name="data">插入数据</param>
        /// <returns></returns>
        public bool Insert(params string[] data) {
            if (this._limited) return false;
            for(int i = 0; i < data.Length; i++) {
                this._rowData.Add(data[i]);
            }
            return true;
        }
        /// <summary>
        /// 移除指定字符串
        /// </summary>
        /// <param name="item">移除字符串</param>
        /// <returns></returns>
        public bool Remove(string item) {
            if (this._limited) return false;
            // Removes the first matching cell only, and returns false when there is no match.
            return _rowData.Remove(item);
        }
        /// <summary>
        /// 指定下标移除字符串
        /// </summary>
        /// <param name="column_index">指定下标</param>
        /// <returns></returns>
        public bool RemoveAt(int column_index) {
            if (this._limited) return false;
            if(column_index >= 0 && column_index < _rowData.Count) {
                _rowData.RemoveAt(column_index);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 指定下标范围移除字符串
        /// </summary>
        /// <param name="start_column_index">范围起始下标位置</param>
        /// <param name="count">要移除的字符串数量</param>
        /// <returns></returns>
        public bool RemoveRange(int start_column_index,int count) {
            if (this._limited) return false;
            // A count of -1, or a count that runs past the end, removes everything from the start
            // position onward. With 6 cells, start 4 and count -1 removes cells 4 and 5. A start
            // outside the current cells returns false.
            if (start_column_index >= 0 && start_column_index < _rowData.Count) {
                int countTemp = count;
                if (count == -1 || start_column_index + count > _rowData.Count) {
                    countTemp = _rowData.Count - start_column_index;
                }
                _rowData.RemoveRange(start_column_index, countTemp);
            }
            else {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 更新指定下标位置数据
        /// </summary>
        /// <param name="column_index">指定下标</param>
        /// <param name="new_data">新字符串</param>
        /// <returns></returns>
        public bool Update(int column_index,string new_data) {
            if (this._limited) return false;
            if (column_index >= 0 && column_index < _rowData.Count) {
                _rowData[column_index] = new_data;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 改变容器容量
        /// </summary>
        /// <param name="new_capacity"></param>
        public void ChangeCapacity(int new_capacity) {
            // Pads with "" or trims from the end until the list has exactly new_capacity cells.
            // Capacity 3 on a 5-cell row drops the last two cells. The table is not consulted, so
            // a later read of Count pads the row back out to the table's ColumnCount.
            if (new_capacity <= 0) {
                _rowData.Clear();
                return;
            }
            if (new_capacity > _rowData.Count) {
                for (int i = _rowData.Count; i < new_capacity; ++i) {
                    _rowData.Add("");
                }
            }
            else if (new_capacity < _rowData.Count) {
                _rowData.RemoveRange(new_capacity, _rowData.Count - new_capacity);
            }
        }
        /// <summary>
        /// 判断行是否为空
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty() {
            // Only "" counts as blank. A null cell makes the row non-empty, and a row with no
            // cells is empty.
            if (_rowData.Count != 0) {
                for (int i = 0; i < _rowData.Count; i++) {
                    if (_rowData[i] != "") {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 克隆行,所属表保持同一引用
        /// </summary>
        /// <returns></returns>
        public BlueTableRow Clone() {
            // Reading Count pads the source row first, so the clone is at least as wide as the
            // owning table. The cells are copied and Table is shared, but the column-name list is
            // not carried over.
            string[] cellTemp = new string[Count];
            for (int i = 0; i < Count; ++i) {
                cellTemp[i] = _rowData[i];
            }
            BlueTableRow row = new BlueTableRow(_id,cellTemp);
            row.Limited = _limited;
            row.Table = _table;
            return row;
        }
        #endregion
        #region 行列名操作函数
        /// <summary>
        /// Labels used only by Pos. UpdateColumnID fills this list, and it is kept apart from the
        /// table's own column names.
        /// </summary>
        private List<string> _columnID = new List<string>();
        /// <summary>
        /// 更新列名列表
        /// </summary>
        /// <param name="column_id"></param>
        public void UpdateColumnID(params string[] column_id) {
            // Replaces the whole list. The name at index i labels cell i when Pos builds its text.
            _columnID.Clear();
            for (int i = 0; i < column_id.Length; ++i) {
                _columnID.Add(column_id[i]);
            }
        }
        #endregion
        #region 数据属性
        /// <summary>
        /// 生成位置信息;
        /// 最好指定_columnID对应的列ID列表
        /// 当然也可以手动更新
        /// </summary>
        /// <param name="column_index">列下标</param>
        public string Pos(int column_index) {
            // Uses the column name stored at column_index if there is one, otherwise the number.
            // With ID "Hero", column names {"Atk"} and a table whose ID is "Stats", Pos(0) gives
            // "(Hero, Atk, Sheet: Stats" followed by a file-path label, the table's FilePath and
            // ")". Pos(3) uses "3" as the column label.
            string ColumnPos = column_index.ToString();
            if (column_index >= 0 && column_index < _columnID.Count) {
                ColumnPos = _columnID[column_index];
            }
            if (_table != null && _table.ID != "") {
                return "(" + ID + ", " + ColumnPos + ", Sheet: " + _table.ID + "，文件路径：" + _table.FilePath + ")";
            }
            return "(" + ID + ", " + ColumnPos + ")";
        }
        #endregion
    }
}
