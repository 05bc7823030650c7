/*
 * Implements IBlueTableWriter for Excel workbooks by forwarding each call, with the same arguments
 * and result, to one ExcelOperatorNPOI instance that this writer owns. A save takes a whole
 * BlueTable or BlueTableSet. The insert, remove and update calls name a file and a sheet and pass
 * the row, column, range or cell to change. Unlike BlueWriterFactory, it passes
 * is_first_row_column_name through to the save calls as given.
 */
using Blueprint.Data;

namespace Blueprint.Data {
    /// <summary>
    /// 蓝图表 Excel写入器实现类
    /// 使用NPOI接口
    /// </summary>
    public class BlueExcelWriter : IBlueTableWriter {
        /// <summary>
        /// 实际的工作函数
        /// </summary>
        private ExcelOperatorNPOI _op = new ExcelOperatorNPOI();
        #region 构造函数
        public BlueExcelWriter() {
        }
        #endregion
        #region 蓝图表写入器实现
        /// <summary>
        /// 保存表到文件
        /// </summary>
        /// <param name="file_path">文件地址</param>
        /// <param name="table">BlueTable</param>
        /// <param name="is_overwrite">是否覆盖源文件默认为true</param>
        /// <param name="is_first_row_column_name">第一行是否为列名默认为true</param>
        /// <returns></returns>
        public bool TableWriter(string file_path, BlueTable table, bool is_overwrite = true, bool is_first_row_column_name = true) {
            // Both saves call ExcelWriter, and the overload is chosen by the BlueTable or
            // BlueTableSet argument.
            return _op.ExcelWriter(file_path, table, is_overwrite, is_first_row_column_name);
        }
        /// <summary>
        /// 保存表集到文件
        /// </summary>
        /// <param name="file_path">文件地址</param>
        /// <param name="table_set">BlueTableSet</param>
        /// <param name="is_overwrite">是否覆盖源文件默认为true</param>
        /// <param name="is_first_row_column_name">第一行是否为列名默认为true</param>
        /// <returns></returns>
        public bool TableSetWriter(string file_path, BlueTableSet table_set, bool is_overwrite = true, bool is_first_row_column_name = true) {
            return _op.ExcelWriter(file_path, table_set, is_overwrite, is_first_row_column_name);
        }
        #region 插，删，改
        public bool InsertColumn(string file_path, string table_name, BlueTableColumn column_data) {
            // This class keeps no state besides the ExcelOperatorNPOI instance. Each edit
            // therefore depends only on the path, the sheet name and the data passed in.
            return _op.InsertColumn(file_path, table_name, column_data);
        }
        public bool InsertColumnAt(string file_path, string table_name, int column_index, BlueTableColumn column_data) {
            return _op.InsertColumnAt(file_path, table_name, column_index, column_data);
        }

        public bool InsertRow(string file_path, string table_name, BlueTableRow row_data) {
            return _op.InsertRow(file_path, table_name, row_data);
        }
        public bool InsertRowAt(string file_path, string table_name, int row_index, BlueTableRow row_data, bool is_first_row_column_name = true) {
            // Row edits carry is_first_row_column_name and column edits do not, matching the
            // interface signatures that this class implements.
            return _op.InsertRowAt(file_path, table_name, row_index, row_data, is_first_row_column_name);
        }

        public bool RemoveColumnAt(string file_path, string table_name, int column_index) {
            return _op.RemoveColumnAt(file_path, table_name, column_index);
        }
        public bool RemoveColumnRange(string file_path, string table_name, int start_column_index, int count) {
            return _op.RemoveColumnRange(file_path, table_name, start_column_index, count);
        }

        public bool RemoveRowAt(string file_path, string table_name, int row_index, bool is_first_row_column_name = true) {
            return _op.RemoveRowAt(file_path, table_name, row_index, is_first_row_column_name);
        }
        public bool RemoveRowRange(string file_path, string table_name, int start_row_index, int count, bool is_first_row_column_name = true) {
            return _op.RemoveRowRange(file_path, table_name, start_row_index, count, is_first_row_column_name);
        }

        public bool UpdateCellAt(string file_path, string table_name, int row_index, int column_index, string data, bool is_first_row_column_name = true) {
            return _op.UpdateCellAt(file_path, table_name, row_index, column_index, data, is_first_row_column_name);
        }
        public bool UpdateColumnAt(string file_path, string table_name, int column_index, BlueTableColumn column_data) {
            return _op.UpdateColumnAt(file_path, table_name, column_index, column_data);
        }
        public bool UpdateRowAt(string file_path, string table_name, int row_index, BlueTableRow row_data, bool is_first_row_column_name = true) {
            return _op.UpdateRowAt(file_path, table_name, row_index, row_data, is_first_row_column_name);
        }
        #endregion
        #endregion
    }
}
