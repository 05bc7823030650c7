/*
 * Wraps one IBlueTableReader and forwards every read to it unchanged, so the storage format can be
 * swapped by passing a different reader to the constructor or to Setter. A read either loads a
 * workbook as a BlueTableSet or loads one named sheet as a BlueTable. A workbook read can be
 * narrowed to listed sheet names and to a column range given as strings or as ints. A reader must
 * be set before the first read. The parameterless constructor leaves it null, and any read then
 * throws NullReferenceException when it calls the reader.
 */
namespace Blueprint.Data
{
    /// <summary>
    /// 蓝图表格读取器操作工厂类
    /// </summary>
    public class BlueReaderFactory
    {
        /// <summary>
        /// 蓝图表格读操作接口
        /// </summary>
        private IBlueTableReader _tableReader;
        #region 抽象工厂要点函数
        /// <summary>
        /// 默认空构造函数
        /// </summary>
        public BlueReaderFactory() {

        }
        /// <summary>
        /// 指定蓝图表格读取器构造工厂对象
        /// </summary>
        /// <param name="table_reader"></param>
        public BlueReaderFactory(IBlueTableReader table_reader) {
            _tableReader = table_reader;
        }
        /// <summary>
        /// 更新表格读取器
        /// </summary>
        /// <param name="table_reader"></param>
        public void Setter(IBlueTableReader table_reader) {
            // Replaces the reader for all later calls. The factory holds no other state, so
            // readers can be swapped between calls.
            _tableReader = table_reader;
        }
        #endregion
        #region 读取函数
        #region 读取表集函数
        /// <summary>
        /// 蓝图表格工厂读取函数
        /// </summary>
        /// <param name="file_path">蓝图表格文件地址</param>
        /// <param name="table_name">需要读取的表名列表,注意实际文件中的表名列表可能会对实际读取顺序进行优先排序</param>
        /// <param name="is_first_row_column_name">表列名标识,br默认为true,它会使BaueTable对象将第一行视为列名,br直接读取则不会做任何设定</param>
        /// <returns>返回一个读取的表集BlueTableSet对象</returns>
        public BlueTableSet TableSetReader(string file_path, string[] table_name, bool is_first_row_column_name = true) {
            // When callers go through the factory, the default of is_first_row_column_name
            // declared here is the one used, because C# takes optional values from the declared
            // type of the call target.
            return _tableReader.TableSetReader(file_path, table_name, is_first_row_column_name);
        }
        /// <summary>
        /// 蓝图表格工厂读取函数
        /// </summary>
        /// <param name="file_path">蓝图表格文件地址</param>
        /// <param name="table_name">需要读取的表名列表,注意实际文件中的表名列表可能会对实际读取顺序进行优先排序</param>
        /// <param name="start_column"></param>
        /// <param name="end_column"></param>
        /// <param name="is_first_row_column_name"></param>
        /// <returns></returns>
        public BlueTableSet TableSetReader(string file_path, string[] table_name, string start_column, string end_column, bool is_first_row_column_name = true) {
            // The overloads differ only in whether the column bounds are strings or ints. String
            // bounds select this one.
            return _tableReader.TableSetReader(file_path, table_name, start_column, end_column, is_first_row_column_name);
        }
        /// <summary>
        /// 蓝图表格工厂读取函数
        /// </summary>
        /// <param name="file_path">蓝图表格文件地址</param>
        /// <param name="table_name">需要读取的表名列表,注意实际文件中的表名列表可能会对实际读取顺序进行优先排序</param>
        /// <param name="start_column_index"></param>
        /// <param name="end_column_index"></param>
        /// <param name="is_first_row_column_name"></param>
        /// <returns></returns>
        public BlueTableSet TableSetReader(string file_path, string[] table_name, int start_column_index, int end_column_index, bool is_first_row_column_name = true) {
            return _tableReader.TableSetReader(file_path, table_name, start_column_index, end_column_index, is_first_row_column_name);
        }

        /// <summary>
        /// 蓝图表格工厂读取函数
        /// </summary>
        /// <param name="file_path">蓝图表格文件地址</param>
        /// <param name="is_first_row_column_name">表列名标识,br默认为true,它会使BaueTable对象将第一行视为列名,br直接读取则不会做任何设定</param>
        /// <returns>返回一个读取的表集BlueTableSet对象</returns>
        public BlueTableSet TableSetReader(string file_path, bool is_first_row_column_name = true) {
            // Passes no sheet-name list. It matches the reader overloads that are documented as
            // reading every sheet.
            return _tableReader.TableSetReader(file_path, is_first_row_column_name);
        }
        /// <summary>
        /// 蓝图表格工厂读取函数
        /// </summary>
        /// <param name="file_path">蓝图表格文件地址</param>
        /// <param name="start_column"></param>
        /// <param name="end_column"></param>
        /// <param name="is_first_row_column_name"></param>
        /// <returns></returns>
        public BlueTableSet TableSetReader(string file_path, string start_column, string end_column, bool is_first_row_column_name = true) {
            return _tableReader.TableSetReader(file_path, start_column, end_column, is_first_row_column_name);
        }
        /// <summary>
        /// 蓝图表格工厂读取函数
        /// </summary>
        /// <param name="file_path">蓝图表格文件地址</param>
        /// <param name="start_column_index"></param>
        /// <param name="end_column_index"></param>
        /// <param name="is_first_row_column_name"></param>
        /// <returns></returns>
        public BlueTableSet TableSetReader(string file_path, int start_column_index, int end_column_index, bool is_first_row_column_name = true) {
            return _tableReader.TableSetReader(file_path, start_column_index, end_column_index, is_first_row_column_name);
        }
        #endregion
        #region 读取表函数
        /// <summary>
        /// A single-sheet read takes one table name as a string rather than an array, and returns
        /// one BlueTable instead of a set.
        /// </summary>
        public BlueTable TableReader(string file_path, string table_name, bool is_first_row_column_name = true) {
            return _tableReader.TableReader(file_path, table_name, is_first_row_column_name);
        }
        public BlueTable TableReader(string file_path, string table_name, string start_column, string end_column, bool is_first_row_column_name = true) {
            return _tableReader.TableReader(file_path, table_name, start_column, end_column, is_first_row_column_name);
        }
        public BlueTable TableReader(string file_path, string table_name, int start_column_index, int end_column_index, bool is_first_row_column_name = true) {
            return _tableReader.TableReader(file_path, table_name, start_column_index, end_column_index, is_first_row_column_name);
        }
        #endregion
        #endregion
    }
}
