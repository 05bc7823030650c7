/*
 * Stores one spreadsheet column as an ordered list of text cells, with an optional owning
 * BlueTable and a separate list of row names. Cells are addressed by position, or by row name: the
 * owning table's RowIDToIndex turns the name into a position, and then the positional indexer
 * runs. Insert, Remove, RemoveAt and Update report success as a bool and change nothing while
 * Limited is set. UpdateRowID fills the row-name list, which is kept apart from the table and is
 * used only to label positions in Pos.
 */
using System;
using System.Collections.Generic;

namespace Blueprint.Data
{
    /// <summary>
    /// 以列为存储结构的表结构类
    /// </summary>
    public class BlueTableColumn
    {
        /// <summary>
        /// 列名
        /// </summary>
        private string _id = "";
        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// 列内数据
        /// </summary>
        private List<string> _columnData = new List<string>();
        /// <summary>
        /// 所属表
        /// </summary>
        private BlueTable _table;
        public BlueTable Table
        {
            get { return _table; }
            set { _table = value; }
        }
        /// <summary>
        /// 标识是否受限
        /// 是否为只读表
        /// </summary>
        private bool _limited;
        /// <summary>
        /// When true, Insert, Remove, RemoveAt and Update return false without touching the cells.
        /// Clone copies the flag to the new column.
        /// </summary>
        public bool Limited
        {
            get { return _limited; }
            set { _limited = value; }
        }

        /// <summary>
        /// 行名列表
        /// </summary>
        private List<string> _rowID = new List<string>();
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public BlueTableColumn() {
        }
        /// <summary>
        /// 带列名参数的构造函数
        /// </summary>
        /// <param name="column_id"></param>
        public BlueTableColumn(string column_id) {
            _id = column_id;
        }
        /// <summary>
        /// 带数据的构造函数
        /// 所有值均作为列内数据
        /// </summary>
        /// <param name="column_data"></param>
        public BlueTableColumn(params string[] column_data) {
            // A call with a single string binds to the (string column_id) constructor instead,
            // because C# prefers the non-expanded form. So new BlueTableColumn("a") sets ID to
            // "a", while new BlueTableColumn("a", "b") holds two cells and keeps an empty ID.
            for (int i = 0; i < column_data.Length; i++) {
                _columnData.Add(column_data[i]);
            }
        }
        /// <summary>
        /// 带数据的构造函数
        /// </summary>
        /// <param name="column_id"></param>
        /// <param name="column_data"></param>
        public BlueTableColumn(string column_id,string[] column_data) {
            // The elements are copied one by one, so later changes to the caller's array do not
            // reach the column.
            _id = column_id;
            for (int i = 0; i < column_data.Length; i++) {
                _columnData.Add(column_data[i]);
            }
        }
        #endregion
        #region 操作函数
        /// <summary>
        /// 尾字符串插入函数
        /// </summary>
        /// <param name="data">待插入的数据</param>
        /// <returns></returns>
        public bool Insert(string data) {
            if (this._limited) return false;
            this._columnData.Add(data);
            return true;
        }
        /// <summary>
        /// 指定位置字符串插入函数
        /// </summary>
        /// <param name="index">插入位置</param>
        /// <param name="data">字符串数据</param>
        /// <returns></returns>
        public bool Insert(int index,string data) {
            if (this._limited) return false;
            // An index equal to Count is accepted and appends at the end. With 3 cells, index 3
            // appends and index 4 returns false.
            if(index >= 0 && index <= _columnData.Count) {
                _columnData.Insert(index,data);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 数组参数末尾插入函数
        /// </summary>
        /// <param name="data">字符串数组参数</param>
        /// <returns></returns>
        public bool Insert(params string[] data) {
            if (this._limited) return false;
            // A call with one string argument resolves to Insert(string) rather than to this
            // overload.
            for(int i = 0; i < data.Length; i++) {
                this._columnData.Add(data[i]);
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
            // Removes only the first cell equal to item, and returns false when no cell matches.
            return _columnData.Remove(item);
        }
        /// <summary>
        /// 移除指定下标位置字符串
        /// </summary>
        /// <param name="row_index">指定下标</param>
        /// <returns></returns>
        public bool RemoveAt(int row_index) {
            if (this._limited) return false;
            if(row_index >= 0 && row_index < _columnData.Count) {
                _columnData.RemoveAt(row_index);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 移除指定下标范围的字符串
        /// </summary>
        /// <param name="start_row_index">范围起始下标位置</param>
        /// <param name="count">要移除的字符串数量</param>
        /// <returns></returns>
        public bool RemoveRange(int start_row_index,int count) {
            if (this._limited) return false;
            // A count of -1, or a count that runs past the end, is cut down to the cells that
            // remain. With 5 cells, start 3 and count 10 removes cells 3 and 4. A start outside
            // 0..Count-1 returns false, so this call always returns false on an empty column.
            if (start_row_index >= 0 && start_row_index < _columnData.Count) {
                int countTemp = count;
                if (count == -1 || start_row_index + count > _columnData.Count) {
                    countTemp = _columnData.Count - start_row_index;
                }
                _columnData.RemoveRange(start_row_index,countTemp);
            }
            else {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 更新指定下标位置的字符串
        /// </summary>
        /// <param name="row_index">指定下标</param>
        /// <param name="new_data">指定下标下的新字符串</param>
        /// <returns></returns>
        public bool Update(int row_index,string new_data) {
            if (this._limited) return false;
            if (row_index >=0 && row_index < _columnData.Count) {
                _columnData[row_index] = new_data;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 指定数据的索引器
        /// 直接访问或更新字符串数据
        /// </summary>
        /// <param name="row_index">待访问或更新的字符串数据下标</param>
        /// <returns></returns>
        public string this[int row_index] {
            get {
                // An out-of-range read returns null and an out-of-range write is dropped without
                // notice. A caller therefore gets the same null for a missing position as for a
                // cell that holds null.
                if(row_index >= 0 && row_index < Count) {
                    return _columnData[row_index];
                }
                return null;
            }
            set {
                if(row_index >= 0 && row_index < Count) {
                    _columnData[row_index] = value;
                }
            }
        }
        /// <summary>
        /// 指定数据的索引器
        /// 直接访问或更新字符串数据
        /// </summary>
        /// <param name="row_id">这个是对应数据的行名</param>
        /// <returns></returns>
        public string this[string row_id] {
            /// <summary>
            /// 访问索引器
            /// </summary>
            get {//如果访问的对象为null则直接返回
                // Name lookup needs the owning table. If Table is unset, or RowIDToIndex gives -1,
                // the getter returns null and the setter does nothing. A position that is found
                // still goes through the int indexer, so its bounds check also applies.
                if (_table == null) {
                    return null;
                }
                int index = _table.RowIDToIndex(row_id);
                if (index == -1) {
                    return null;
                }
                return this[index];
            }
            /// <summary>
            /// 更新索引器数据
            /// </summary>
            set {
                if (_table != null) {
                    int index = _table.RowIDToIndex(row_id);
                    if (index != -1) {
                        this[index] = value;
                    }
                }
            }
        }
        /// <summary>
        /// 改变容器容量
        /// </summary>
        /// <param name="new_capacity"></param>
        public void ChangeCapacity(int new_capacity) {
            // Pads with empty strings, or trims from the end, until Count equals new_capacity.
            // With 2 cells, capacity 4 adds two "" cells and capacity 1 keeps only the first cell.
            // Zero clears the list, and both later checks are then false.
            if (new_capacity <= 0) {
                _columnData.Clear();
                return;
            }
            if (new_capacity > _columnData.Count) {
                for(int i = _columnData.Count; i < new_capacity; ++i) {
                    _columnData.Add("");
                }
            }
            else if (new_capacity < _columnData.Count){
                _columnData.RemoveRange(new_capacity,_columnData.Count- new_capacity);
            }
        }
        /// <summary>
        /// 判断列数据是否为空
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty() {
            // Only the empty string counts as blank. A null cell makes the column non-empty, and a
            // column with no cells counts as empty.
            for(int i = 0; i < _columnData.Count; i++) {
                if (_columnData[i] != "") {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 克隆函数,所属表保持同一引用
        /// </summary>
        /// <returns></returns>
        public BlueTableColumn Clone() {
            // The cells go into a new array, which the id+data constructor copies again, so the
            // clone's cells are independent of this column while Table stays shared. The row-name
            // list is not carried over, so Pos on the clone shows plain numbers until UpdateRowID
            // is called on it.
            string[] cellTemp = new string[Count];
            for (int i = 0; i < Count; ++i) {
                cellTemp[i] = _columnData[i];
            }
            BlueTableColumn column = new BlueTableColumn(_id,cellTemp);
            column.Limited = _limited;
            column.Table = _table;
            return column;
        }
        #endregion
        #region 行列名操作函数
        /// <summary>
        /// 更新行名列表
        /// </summary>
        /// <param name="row_id"></param>
        public void UpdateRowID(params string[] row_id) {
            // Replaces the names rather than merging them. The name at index i labels cell i in
            // Pos, and the list is not checked against the cell count.
            _rowID.Clear();
            for (int i = 0; i < row_id.Length; ++i) {
                _rowID.Add(row_id[i]);
            }
        }
        #endregion
        #region 数据属性
        /// <summary>
        /// 计算数据大小
        /// </summary>
        public int Count {
            get {return _columnData.Count;}
        }
        /// <summary>
        /// 生成位置信息;
        /// 最好指定_rowID对应的行ID列表
        /// 当然也可以手动更新
        /// </summary>
        /// <param name="row_index">行下标</param>
        public string Pos(int row_index) {
            // Uses the row name stored at row_index if there is one, otherwise the number itself.
            // With row names {"hp","mp"}, ID "Atk" and table ID "Hero", Pos(1) gives "(mp, Atk,
            // Sheet: Hero)" and Pos(5) gives "(5, Atk, Sheet: Hero)". With no table, or an empty
            // table ID, the sheet part is left off.
            string RowPos = row_index.ToString();
            if (row_index >= 0 && row_index < _rowID.Count) {
                RowPos = _rowID[row_index];
            }
            if (_table != null && _table.ID != "") {
                return "(" + RowPos + ", " + ID + ", Sheet: " + _table.ID + ")";
            }
            return "(" + RowPos + ", " + ID + ")";
        }
        #endregion
    }
}
