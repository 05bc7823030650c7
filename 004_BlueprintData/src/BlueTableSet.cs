/*
 * Holds a workbook as an ordered set of named BlueTables. A dictionary gives lookup by name, and a
 * parallel list of names keeps sheet order and gives lookup by position. Every add and delete
 * updates both, so that list position i holds the dictionary key of table i; code that changes one
 * must change the other. Adding a table also writes its name, this set and the set's file path
 * into the table. Table rows read these values back when they label positions.
 */
using System.Collections.Generic;

namespace Blueprint.Data
{
    /// <summary>
    /// 以表为基本构成要素的表集
    /// </summary>
    public class BlueTableSet
    {
        /// <summary>
        /// 名称链表
        /// 这个链表要与下面的字典对应
        /// </summary>
        private List<string> _tableNameList = new List<string>();
        /// <summary>
        /// 字典用于存储所有的表数据
        /// </summary>
        private Dictionary<string,BlueTable> _tableSet = new Dictionary<string, BlueTable>();
        /// <summary>
        /// 文件路径
        /// </summary>
        private string _filePath = "";
        public string FilePath {
            get { return _filePath; }
        }
        #region 构造函数
        public BlueTableSet() {
        }
        /// <summary>
        /// FilePath has no setter, so the path given here is the one copied into every table added
        /// later.
        /// </summary>
        public BlueTableSet(string path) {
            _filePath = path;
        }
        #endregion
        #region 增删改查操作
        #region 增
        /// <summary>
        /// 向表集末尾增加一个表
        /// </summary>
        /// <param name="table_id">表名</param>
        /// <param name="table_data">表</param>
        /// <returns></returns>
        public bool AddTable(string table_id,BlueTable table_data) {
            // A duplicate name is refused with false, and the table is left unchanged. On success
            // the table's ID is overwritten with table_id, so the dictionary key and the table's
            // own ID agree.
            if (!_tableSet.ContainsKey(table_id)) {
                _tableSet.Add(table_id,table_data);
                _tableNameList.Add(table_id);
                //修复信息
                table_data.ID = table_id;
                table_data.TableSet = this;
                table_data.FilePath = _filePath;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 添加一个表到指定的表集位置
        /// </summary>
        /// <param name="table_index">指定位置</param>
        /// <param name="table_id">表名</param>
        /// <param name="table_data">表</param>
        /// <returns></returns>
        public bool InsertTable(int table_index,string table_id,BlueTable table_data) {
            // table_index may equal Count, which appends. With 2 tables, index 2 appends and index
            // 3 returns false. The range check runs before the duplicate-name check, and both
            // failures return false.
            if (table_index >= 0 && table_index <= _tableNameList.Count) { 
                if (!_tableSet.ContainsKey(table_id)) {
                    _tableSet.Add(table_id,table_data);
                    _tableNameList.Insert(table_index,table_id);
                    //修复信息
                    table_data.ID = table_id;
                    table_data.TableSet = this;
                    table_data.FilePath = _filePath;
                    return true;
                }
                return false;
            }
            return false;
        }
        #endregion
        #region 删
        /// <summary>
        /// 通过表名移除表
        /// </summary>
        /// <param name="table_id">表名</param>
        /// <returns></returns>
        public bool DeleteTable(string table_id) {
            // Removes the name from both the dictionary and the order list, so the positions of
            // later tables shift down by one.
            if (_tableSet.ContainsKey(table_id)) {
                _tableSet.Remove(table_id);
                _tableNameList.Remove(table_id);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 根据下标删除到指定位置
        /// </summary>
        /// <param name="table_index">指定表集下标</param>
        /// <returns></returns>
        public bool DeleteTable(int table_index) {
            // Takes the name at that position and removes it from both stores. Each later table
            // moves down one position.
            if (table_index >= 0 && table_index < _tableNameList.Count) {
                string nameTemp = _tableNameList[table_index];
                _tableSet.Remove(nameTemp);
                _tableNameList.Remove(nameTemp);
                return true;
            }
            return false;
        }
        #endregion
        #region 改
        /// <summary>
        /// 表集索引器,直接访问或修改表
        /// </summary>
        /// <param name="table_id"></param>
        /// <returns></returns>
        public BlueTable this[string table_id] {
            // A missing name reads as null. The setter only replaces a table already stored under
            // that name; it never adds one.
            get {
                if (_tableSet.ContainsKey(table_id)) {
                    return _tableSet[table_id];
                }
                return null;
            }
            set {
                if (_tableSet.ContainsKey(table_id)) {
                    _tableSet[table_id] = value;
                }
            }
        }
        /// <summary>
        /// 表集索引器
        /// </summary>
        /// <param name="table_index">下标</param>
        /// <returns></returns>
        public BlueTable this[int table_index] {
            get {
                // The position is mapped through the name list and then into the dictionary, so
                // order follows AddTable and InsertTable calls rather than dictionary order.
                if (table_index >= 0 && table_index < _tableNameList.Count) {
                    return _tableSet[_tableNameList[table_index]];
                }
                return null;
            }
            set {
                if (table_index >= 0 && table_index < _tableNameList.Count) {
                    _tableSet[_tableNameList[table_index]] = value;
                }
            }
        }
        #endregion
        #region 查
        /// <summary>
        /// 通过表名查找查
        /// </summary>
        /// <param name="table_id"></param>
        /// <returns></returns>
        public BlueTable GetTable(string table_id) {
            // Gives the same result as the string indexer: the table, or null when the name is
            // absent.
            if (_tableSet.ContainsKey(table_id)) {
                return _tableSet[table_id];
            }
            return null;
        }
        /// <summary>
        /// 通过下标位置查询表
        /// </summary>
        /// <param name="table_index">表集下标</param>
        /// <returns></returns>
        public BlueTable GetTable(int table_index) {
            if (table_index >= 0 && table_index < _tableNameList.Count) {
                return _tableSet[_tableNameList[table_index]];
            }
            return null;
        }
        /// <summary>
        /// 获取指定下标位置表的名称
        /// </summary>
        /// <param name="table_index"></param>
        /// <returns></returns>
        public string GetTableName(int table_index) {
            // An out-of-range position gives an empty string rather than null.
            if (table_index >= 0 && table_index < _tableNameList.Count) {
                return _tableNameList[table_index];
            }
            return "";
        }
        /// <summary>
        /// 获取指定表名在表集中的下标
        /// </summary>
        /// <param name="table_id"></param>
        /// <returns></returns>
        public int GetTableIndex(string table_id) {
            // Returns -1 when the name is not in the set.
            return _tableNameList.IndexOf(table_id);
        }
        #endregion
        #endregion
        #region 数据操作
        /// <summary>
        /// 获取表的数量
        /// </summary>
        public int Count {
            get { return _tableSet.Count; }
        }
        /// <summary>
        /// 判断表集是否为空
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty() {
            if(_tableSet.Count == 0) {
                return true;
            }
            return false;
        }
        #endregion
    }
}
