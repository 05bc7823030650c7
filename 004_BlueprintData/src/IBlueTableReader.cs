/*
 * Declares the reading side of the blueprint table store: each overload returns a BlueTableSet
 * from a file or one BlueTable chosen by name, optionally narrowed to a column range given as two
 * strings or two indices.
 */
namespace Blueprint.Data
{
    /// <summary>
    /// 蓝图表格读取器接口
    /// BlueReaderFactory通过此接口调用实际的读取器(如BlueExcelReader)
    /// </summary>
    public interface IBlueTableReader
    {
        /// <summary>
        /// Every overload defaults is_first_row_column_name to true, and C# takes a default from
        /// the type a call is compiled against, so calls through this interface get true whatever
        /// default an implementation declares.
        /// </summary>
        BlueTableSet TableSetReader(string file_path, string[] table_name, bool is_first_row_column_name = true);
        BlueTableSet TableSetReader(string file_path, string[] table_name, string start_column, string end_column, bool is_first_row_column_name = true);
        BlueTableSet TableSetReader(string file_path, string[] table_name, int start_column_index, int end_column_index, bool is_first_row_column_name = true);
        BlueTableSet TableSetReader(string file_path, bool is_first_row_column_name = true);
        BlueTableSet TableSetReader(string file_path, string start_column, string end_column, bool is_first_row_column_name = true);
        BlueTableSet TableSetReader(string file_path, int start_column_index, int end_column_index, bool is_first_row_column_name = true);
        BlueTable TableReader(string file_path, string table_name, bool is_first_row_column_name = true);
        BlueTable TableReader(string file_path, string table_name, string start_column, string end_column, bool is_first_row_column_name = true);
        BlueTable TableReader(string file_path, string table_name, int start_column_index, int end_column_index, bool is_first_row_column_name = true);
    }
}
