/*
 * Wraps one IBlueTableWriter and forwards saves and in-file edits to it. Whole tables or table
 * sets are written to a path, and single rows, columns, ranges or cells are inserted, removed or
 * updated in a named sheet of a file. Each call returns the writer's success flag unchanged. Apart
 * from that, a static string callback shared by all instances can be registered with InitCallBack
 * and fired with CallBackFunction. A writer must be supplied through the constructor or Setter
 * before any write, or the call throws NullReferenceException.
 */
using UnityEngine;

namespace Blueprint.Data
{
    /// <summary>
    /// 蓝图表格写入器工厂
    /// </summary>
    public class BlueWriterFactory
    {
        /// <summary>
        /// 蓝图表格写入接口
        /// </summary>
        private IBlueTableWriter _tableWriter;
        public delegate void UserDelegate(string str1);
        /// <summary>
        /// Static, so one callback is shared by every factory instance and stays in place when the
        /// writer is replaced.
        /// </summary>
        private static UserDelegate _userDelegate;
        /// <summary>
        /// 初始化用户委托函数
        /// </summary>
        /// <param name="func"></param>
        public static void InitCallBack(UserDelegate func) {
            // Replaces any earlier callback. Passing null turns callbacks off.
            _userDelegate = func;
        }
        /// <summary>
        /// 调用函数
        /// </summary>
        /// <param name="str1"></param>
        public static void CallBackFunction(string str1) {
            // A call made before InitCallBack, or after it was given null, does nothing.
            if (_userDelegate != null) {
                _userDelegate(str1);
            }
        }
        #region 抽象工厂要点函数
        /// <summary>
        /// 默认空构造函数
        /// </summary>
        public BlueWriterFactory() {

        }
        /// <summary>
        /// 指定蓝图表格写入器构造函数
        /// </summary>
        /// <param name="table_writer"></param>
        public BlueWriterFactory(IBlueTableWriter table_writer) {
            _tableWriter = table_writer;
        }
        /// <summary>
        /// 更新表格写入器
        /// </summary>
        /// <param name="table_writer"></param>
        public void Setter(IBlueTableWriter table_writer) {
            // Affects only later calls. The static callback is left as it is.
            _tableWriter = table_writer;
        }
        #endregion
        #region 写入函数
        /// <summary>
        /// 蓝图表格写入函数
        /// </summary>
        /// <param name="file_path"></param>
        /// <param name="table"></param>
        /// <param name="is_overwrite"></param>
        /// <returns></returns>
        public bool TableWriter(string file_path, BlueTable table, bool is_overwrite = true) {
            // Always passes true for the writer's is_first_row_column_name, so callers of the
            // factory cannot choose that flag when saving a table.
            return _tableWriter.TableWriter(file_path, table, is_overwrite, true);
        }
        public bool TableSetWriter(string file_path, BlueTableSet table_set, bool is_overwrite = true) {
            // The same fixed true flag is used when saving a whole table set.
            return _tableWriter.TableSetWriter(file_path, table_set, is_overwrite, true);
        }

        #region 插入项
        public bool InsertColumn(string file_path, string table_name, BlueTableColumn column_data) {
            // Edits are addressed by file path and sheet name rather than by a loaded BlueTable,
            // and the factory adds nothing before forwarding them.
            return _tableWriter.InsertColumn(file_path, table_name, column_data);
        }
        public bool InsertColumnAt(string file_path, string table_name, int column_index, BlueTableColumn column_data) {
            return _tableWriter.InsertColumnAt(file_path, table_name, column_index, column_data);
        }
        public bool InsertRow(string file_path, string table_name, BlueTableRow row_data) {
            return _tableWriter.InsertRow(file_path, table_name, row_data);
        }
        public bool InsertRowAt(string file_path, string table_name, int row_index, BlueTableRow row_data, bool is_first_row_column_name = true) {
            // Only the row-based edits take is_first_row_column_name; the column-based edits have
            // no such flag.
            return _tableWriter.InsertRowAt(file_path, table_name, row_index, row_data, is_first_row_column_name);
        }
        #endregion

        #region 删除项
        public bool RemoveColumnAt(string file_path, string table_name, int column_index) {
            return _tableWriter.RemoveColumnAt(file_path, table_name, column_index);
        }
        public bool RemoveColumnRange(string file_path, string table_name, int start_column_index, int count) {
            return _tableWriter.RemoveColumnRange(file_path, table_name, start_column_index, count);
        }
        public bool RemoveRowAt(string file_path, string table_name, int row_index, bool is_first_row_column_name = true) {
            return _tableWriter.RemoveRowAt(file_path, table_name, row_index, is_first_row_column_name);
        }
        public bool RemoveRowRange(string file_path, string table_name, int start_row_index, int count, bool is_first_row_column_name = true) {
            return _tableWriter.RemoveRowRange(file_path, table_name, start_row_index, count, is_first_row_column_name);
        }
        #endregion

        #region 更新项
        /// <summary>
        /// 写入文件是将会修正可能的错误引用,造成数据错误
        /// </summary>
        /// <param name="file_path"></param>
        /// <param name="table_name"></param>
        /// <param name="row_index"></param>
        /// <param name="column_index"></param>
        /// <param name="data"></param>
        /// <param name="is_first_row_column_name"></param>
        /// <returns></returns>
        public bool UpdateCellAt(string file_path, string table_name, int row_index, int column_index, string data, bool is_first_row_column_name = true) {
            return _tableWriter.UpdateCellAt(file_path, table_name, row_index, column_index, data, is_first_row_column_name);
        }
        public bool UpdateColumnAt(string file_path, string table_name, int column_index, BlueTableColumn column_data) {
            return _tableWriter.UpdateColumnAt(file_path, table_name, column_index, column_data);
        }
        public bool UpdateRowAt(string file_path, string table_name, int row_index, BlueTableRow row_data, bool is_first_row_column_name = true) {
            return _tableWriter.UpdateRowAt(file_path, table_name, row_index, row_data, is_first_row_column_name);
        }
        #endregion
        #endregion
    }
}
