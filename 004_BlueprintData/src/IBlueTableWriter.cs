/*
 * Declares the writing side of the blueprint table store: whole tables or table sets written to a
 * file, and inserts, removals and updates of rows, columns and cells in a named table, each
 * returning a bool.
 */
namespace Blueprint.Data
{
    /// <summary>
    /// 蓝图表格写入器接口
    /// BlueWriterFactory通过此接口调用实际的写入器(如BlueExcelWriter)
    /// </summary>
    public interface IBlueTableWriter
    {
        /// <summary>
        /// Both whole-table writers default is_overwrite to true, so a caller that omits it asks
        /// for overwriting.
        /// </summary>
        bool TableWriter(string file_path, BlueTable table, bool is_overwrite = true, bool is_first_row_column_name = true);
        bool TableSetWriter(string file_path, BlueTableSet table_set, bool is_overwrite = true, bool is_first_row_column_name = true);
        bool InsertColumn(string file_path, string table_name, BlueTableColumn column_data);
        bool InsertColumnAt(string file_path, string table_name, int column_index, BlueTableColumn column_data);
        bool InsertRow(string file_path, string table_name, BlueTableRow row_data);
        /// <summary>
        /// Only the row-indexed methods and UpdateCellAt take is_first_row_column_name; InsertRow
        /// and every column method do not.
        /// </summary>
        bool InsertRowAt(string file_path, string table_name, int row_index, BlueTableRow row_data, bool is_first_row_column_name = true);
        bool RemoveColumnAt(string file_path, string table_name, int column_index);
        /// <summary>
        /// Range removals take a start index and a count, whereas the reader's ranges take a start
        /// and an end.
        /// </summary>
        bool RemoveColumnRange(string file_path, string table_name, int start_column_index, int count);
        bool RemoveRowAt(string file_path, string table_name, int row_index, bool is_first_row_column_name = true);
        bool RemoveRowRange(string file_path, string table_name, int start_row_index, int count, bool is_first_row_column_name = true);
        bool UpdateCellAt(string file_path, string table_name, int row_index, int column_index, string data, bool is_first_row_column_name = true);
        bool UpdateColumnAt(string file_path, string table_name, int column_index, BlueTableColumn column_data);
        bool UpdateRowAt(string file_path, string table_name, int row_index, BlueTableRow row_data, bool is_first_row_column_name = true);
    }
}
