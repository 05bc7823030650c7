/*
 * Implements IBlueTableReader for Excel workbooks by handing each call, with the same arguments,
 * to one ExcelOperatorNPOI instance that this reader owns. The TableSetReader overloads return
 * sets and the TableReader overloads return single tables, and all of them map to ExcelReader
 * overloads on that instance. Those overloads are told apart by argument types: a string[] of
 * sheet names against a single string name, and string column bounds against int bounds. Each
 * reader creates its own instance, so separate readers share nothing.
 */
using NPOI.SS.UserModel;

namespace Blueprint.Data
{
    /// <summary>
    /// 蓝图Excel读取器实现类
    /// 使用NPOI接口
    /// </summary>
    public class BlueExcelReader : IBlueTableReader
    {
        /// <summary>
        /// 实际的工作函数
        /// </summary>
        private ExcelOperatorNPOI _op = new ExcelOperatorNPOI();
        #region 构造函数
        public BlueExcelReader() {
        }
        #endregion

        #region Excel表格读取器实现
        /// <summary>
        /// 按表名读取表集至表集对象返回
        /// </summary>
        /// <param name="file_path">文件路径</param>
        /// <param name="table_name">表名列表</param>
        /// <param name="is_first_row_column_name">第一行是否为列名默认为true</param>
        /// <returns>BlueTableSet</returns>
        public BlueTableSet TableSetReader(string file_path, string[] table_name, bool is_first_row_column_name = true) {
            // These defaults apply only when the call is made through a BlueExcelReader reference.
            // Through IBlueTableReader or BlueReaderFactory, those declarations supply the default
            // instead.
            return _op.ExcelReader(file_path, table_name, is_first_row_column_name);
        }
        /// <summary>
        /// 按表名读取表集至表集对象返回
        /// </summary>
        /// <param name="file_path">文件路径</param>
        /// <param name="table_name">表名列表</param>
        /// <param name="is_first_row_column_name">第一行是否为列名默认为true</param>
        /// <returns>BlueTableSet</returns>
        public BlueTableSet TableSetReader(string file_path, string[] table_name, string start_column, string end_column, bool is_first_row_column_name = true) {
            // A string[] of sheet names together with string bounds selects the matching
            // ExcelReader overload. Changing a parameter type here would make C# bind to a
            // different overload.
            return _op.ExcelReader(file_path, table_name, start_column, end_column, is_first_row_column_name);
        }
        /// <summary>
        /// 按表名读取表集至表集对象返回
        /// </summary>
        /// <param name="file_path">文件路径</param>
        /// <param name="table_name">表名列表</param>
        /// <param name="is_first_row_column_name">第一行是否为列名默认为true</param>
        /// <returns>BlueTableSet</returns>
        public BlueTableSet TableSetReader(string file_path, string[] table_name, int start_column_index, int end_column_index, bool is_first_row_column_name = true) {
            // Int bounds choose the index-based ExcelReader overload. Otherwise it matches the
            // string-bounds version above.
            return _op.ExcelReader(file_path, table_name, start_column_index, end_column_index, is_first_row_column_name);
        }
        /// <summary>
        /// 读取全部表集至表集对象返回
        /// </summary>
        /// <param name="file_path">文件路径</param>
        /// <param name="is_first_row_column_name">第一行是否为列名默认为true</param>
        /// <returns>BlueTableSet</returns>
        public BlueTableSet TableSetReader(string file_path, bool is_first_row_column_name = true) {
            return _op.ExcelReader(file_path, is_first_row_column_name);
        }
        /// <summary>
        /// 读取全部表集至表集对象返回
        /// </summary>
        /// <param name="file_path">文件路径</param>
        /// <param name="is_first_row_column_name">第一行是否为列名默认为true</param>
        /// <returns>BlueTableSet</returns>
        public BlueTableSet TableSetReader(string file_path, string start_column, string end_column, bool is_first_row_column_name = true) {
            // Leaves out the sheet-name list but keeps the column bounds, so the call binds to the
            // two-string ExcelReader overload.
            return _op.ExcelReader(file_path, start_column, end_column, is_first_row_column_name);
        }
        /// <summary>
        /// 读取全部表集至表集对象返回
        /// </summary>
        /// <param name="file_path">文件路径</param>
        /// <param name="is_first_row_column_name">第一行是否为列名默认为true</param>
        /// <returns>BlueTableSet</returns>
        public BlueTableSet TableSetReader(string file_path, int start_column_index, int end_column_index, bool is_first_row_column_name = true) {
            return _op.ExcelReader(file_path, start_column_index, end_column_index, is_first_row_column_name);
        }
        /// <summary>
        /// 按表名读取表到表对象返回
        /// </summary>
        /// <param name="file_path">文件路径</param>
        /// <param name="table_name">表名</param>
        /// <param name="is_first_row_column_name">第一行是否为列名默认为true</param>
        /// <returns>BlueTable</returns>
        public BlueTable TableReader(string file_path, string table_name, bool is_first_row_column_name = true) {
            // Because table_name is a single string, C# binds to an ExcelReader overload that
            // returns one BlueTable, not the string[] overload that returns a set.
            return _op.ExcelReader(file_path, table_name, is_first_row_column_name);
        }
        /// <summary>
        /// 按表名读取表到表对象返回
        /// </summary>
        /// <param name="file_path">文件路径</param>
        /// <param name="table_name">表名</param>
        /// <param name="is_first_row_column_name">第一行是否为列名默认为true</param>
        /// <returns>BlueTable</returns>
        public BlueTable TableReader(string file_path, string table_name, string start_column, string end_column, bool is_first_row_column_name = true) {
            return _op.ExcelReader(file_path, table_name, start_column, end_column, is_first_row_column_name);
        }
        /// <summary>
        /// 按表名读取表到表对象返回
        /// </summary>
        /// <param name="file_path">文件路径</param>
        /// <param name="table_name">表名</param>
        /// <param name="is_first_row_column_name">第一行是否为列名默认为true</param>
        /// <returns>BlueTable</returns>
        public BlueTable TableReader(string file_path, string table_name, int start_column_index, int end_column_index, bool is_first_row_column_name = true) {
            return _op.ExcelReader(file_path, table_name, start_column_index, end_column_index, is_first_row_column_name);
        }
        #endregion
    }
}
