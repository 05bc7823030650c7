/*
 * Converts spreadsheet files to BlueTable and BlueTableSet objects and back, using NPOI's HSSF
 * classes for .xls paths and XSSF classes for .xlsx paths. Every reader opens the file and picks
 * one sheet, a named list of sheets or all of them. It turns each non-blank row into a
 * BlueTableRow of trimmed cell strings, keyed by its 1-based sheet row number, then assigns letter
 * column IDs and, optionally, titles taken from sheet row 0. Every writer and row or column
 * remover first clones the existing workbook through CopyWorkbook, which keeps only cell text,
 * changes that clone and recreates the file from it. The higher-level edits are chains of these
 * pieces: each one reads the sheet, changes it, and writes the whole workbook back, so any edit
 * rewrites every sheet of the file.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using NPOI.SS;
using NPOI.SS.UserModel;
using NPOI.XSSF;
using NPOI.XSSF.UserModel;
using NPOI.HSSF;
using NPOI.HSSF.UserModel;

namespace Blueprint.Data
{
    /// <summary>
    /// Instances hold no state of their own; the only shared state is the static column-letter
    /// table, so any instance behaves the same. Each public call opens the file itself and, for
    /// writes, recreates it. Failures detected by the checks are logged through BlueDataLog and
    /// reported as null or false. The readers have no try block, so a stream or parser exception
    /// while opening a workbook reaches the caller.
    /// </summary>
    public class ExcelOperatorNPOI
    {
        //属性与字段
        #region
        //列名-ID（A-Z，AA-AZ，）字典，只需初始化一次就可供全局使用
        private static Dictionary<int, string> _columnIDDic;
        #endregion

        //构造函数
        #region
        static ExcelOperatorNPOI()
        {
            // Fills the shared index-to-letters table once per process for the indexes 0 through
            // 255. A second letter is added only after Z, so no name is longer than two letters,
            // and the readers both look up names by index and validate letter names against this
            // table's values.
            _columnIDDic = new Dictionary<int, string>();
            StringBuilder column_id = new StringBuilder();
            Dictionary<int, string> position_id_dic = new Dictionary<int, string>();
            // Digit table for the base-26 naming: 0 maps to A and 25 to Z. It supplies the single
            // letter of a short name and both letters of a two-letter name.
            position_id_dic.Add(0, "A");
            position_id_dic.Add(1, "B");
            position_id_dic.Add(2, "C");
            position_id_dic.Add(3, "D");
            position_id_dic.Add(4, "E");
            position_id_dic.Add(5, "F");
            position_id_dic.Add(6, "G");
            position_id_dic.Add(7, "H");
            position_id_dic.Add(8, "I");
            position_id_dic.Add(9, "J");
            position_id_dic.Add(10, "K");
            position_id_dic.Add(11, "L");
            position_id_dic.Add(12, "M");
            position_id_dic.Add(13, "N");
            position_id_dic.Add(14, "O");
            position_id_dic.Add(15, "P");
            position_id_dic.Add(16, "Q");
            position_id_dic.Add(17, "R");
            position_id_dic.Add(18, "S");
            position_id_dic.Add(19, "T");
            position_id_dic.Add(20, "U");
            position_id_dic.Add(21, "V");
            position_id_dic.Add(22, "W");
            position_id_dic.Add(23, "X");
            position_id_dic.Add(24, "Y");
            position_id_dic.Add(25, "Z");
            for (int i = 0; i < 256; i++)
            {
                // The builder is reused on every pass, so it has to be emptied first or each name
                // would carry the letters of the one before it.
                column_id.Remove(0, column_id.Length);
                int high_digit = i / 26;
                int low_digit = i % 26;
                if (high_digit == 0)
                {
                    column_id.Append(position_id_dic[low_digit]);
                }
                else
                {
                    // high_digit is at least 1 in this branch, so high_digit - 1 turns it into a
                    // zero-based letter: a first letter of A stands for high_digit = 1, which covers
                    // the 26 columns right after Z.
                    column_id.Append(position_id_dic[high_digit - 1]);
                    column_id.Append(position_id_dic[low_digit]);
                }
                _columnIDDic.Add(i, column_id.ToString());
            }
        }
        #endregion

        //属性方法
        #region
        //Excel用列序号获取列ID
        private string GetColumnID(int column_index)
        {
            // Maps a zero-based column index to its letter ID. Indexes outside 0 to 255, negatives
            // included, fall back to the 1-based number as text, so 300 gives "301" and -1 gives
            // "0", and callers always get a non-null string back.
            if (_columnIDDic.ContainsKey(column_index))
            {
                return _columnIDDic[column_index];
            }
            else
            {
                return (column_index + 1).ToString();
            }
        }

        //新旧工作簿Sheet复制
        private IWorkbook CopyWorkbook(IWorkbook old, bool is_xls)
        {
            //创建新Workbook
            IWorkbook bookMap = null;
            //检查匹配类型
            if (is_xls)
            {
                // Builds a fresh workbook of the requested format that mirrors the sheet names,
                // sheet order, row indexes and cell positions of old. Every copied cell becomes a
                // string cell holding the source cell's ToString text, trimmed, and column widths
                // are not carried over. All writers and row or column removers save such a copy,
                // so numeric and formula cells in every sheet come back as text cells.
                bookMap = new HSSFWorkbook();
            }
            else
            {
                bookMap = new XSSFWorkbook();
            }
            //处理每张Sheet
            for (int i = 0; i < old.NumberOfSheets; i++)
            {
                //创建sheet
                ISheet sheetMap = bookMap.CreateSheet(old.GetSheetName(i));
                // Sheets are created in the same order they are read, so the copy keeps the source
                // sheet order; the sheet reordering in the single-table ExcelWriter relies on
                // this.
                ISheet sheetOld = old.GetSheetAt(i);
                //循环拷贝行
                for (int j = sheetOld.FirstRowNum; j <= sheetOld.LastRowNum; j++)
                {
                    //old行
                    IRow rowOld = sheetOld.GetRow(j);
                    // Missing rows stay missing in the copy, so the row indexes, the gaps between
                    // rows and FirstRowNum and LastRowNum match the source.
                    if (rowOld != null)
                    {
                        //map行
                        IRow rowMap = sheetMap.CreateRow(j);
                        //循环拷贝单元格
                        for (int k = rowOld.FirstCellNum; k < rowOld.LastCellNum; k++)
                        {
                            //old单元格
                            if (rowOld.GetCell(k) != null)
                            {
                                // Null cells are skipped, so gaps inside a row survive, while
                                // blank but non-null cells become empty-string cells. The loop
                                // bound is exclusive because LastCellNum is one past the last cell
                                // index.
                                rowMap.CreateCell(k).SetCellValue(rowOld.GetCell(k).ToString().Trim());
                            }
                        }
                    }
                }
            }
            return bookMap;
        }
        #endregion

        //Excel读方法
        #region
        //将Excel转化为表格
        //file_path： Excel路径；table_name：Excel sheet名；is_first_row_column_name：是否以Excel第一行作为列名（默认是true）；
        public BlueTable ExcelReader(string file_path, string table_name, bool is_first_row_column_name = true)
        {
            //检查文件是否存在
            if (!File.Exists(file_path))
            {
                // A missing file, an unrecognised extension and an unknown sheet all yield null,
                // so only the log tells the causes apart.
                BlueDataLog.LogError("Excel Table 读取失败，该Excel文件不存在，请检查，路径：" + file_path + "！");
                return null;
            }
            //创建Blue表格
            BlueTable table = new BlueTable(table_name, file_path);
            // The stream shares read and write access, so opening succeeds even when another
            // handle has the file open for writing. The using block disposes the stream on every
            // exit, including the early null returns inside it. The returned table is given both
            // the sheet name and the file path.
            using (FileStream xls = new FileStream(file_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                //创建Excel结构扩展类
                IWorkbook book = null;
                //检查匹配类型
                if (file_path.IndexOf(".xlsx") > 0)
                {
                    // The .xlsx test has to come first because ".xls" is a prefix of ".xlsx" and
                    // would match both. Both tests look for the text anywhere after the first
                    // character of the path, not only at its end.
                    book = new XSSFWorkbook(xls);
                }
                else if (file_path.IndexOf(".xls") > 0)
                {
                    book = new HSSFWorkbook(xls);
                }
                else
                {
                    BlueDataLog.LogError("Excel Table 读取失败，该文件不是Excel文件，请检查，路径：" + file_path + "！");
                    return null;
                }
                //获取指定sheet
                ISheet sheet = book.GetSheet(table_name);
                // Sheet lookup is by exact name; no sheet of that name means null.
                if (sheet == null)
                {
                    BlueDataLog.LogError("Excel Table 读取失败，该Excel文件不存在名为：【" + table_name + "】的sheet，请检查，路径：" + file_path + "！");
                    return null;
                }
                //行数组
                int start_row = sheet.FirstRowNum;
                // FirstRowNum and LastRowNum are the indexes of the first and last existing rows,
                // so the fill loop meets missing rows in between as null and skips them.
                int end_row = sheet.LastRowNum;
                //第一行
                IRow firstrow = null;
                // With headers on, sheet row 0 is always the header, even when the sheet's first
                // existing row is later. In that case firstrow is null, start_row is left alone
                // and no titles are set. When row 0 exists, start_row is moved past it so the
                // header is not read again as data.
                if (is_first_row_column_name)
                {
                    firstrow = sheet.GetRow(0);
                    if (start_row == 0)
                    {
                        start_row += 1;
                    }
                }
                //Table填充
                for (int i = start_row; i <= end_row; i++)
                {
                    //获取sheet行
                    IRow row = sheet.GetRow(i);
                    //检查行是否为空
                    if (row != null)
                    {
                        //根据row结构创建Table行
                        BlueTableRow table_row = new BlueTableRow();
                        //是否行为空
                        bool is_row_empty = true;
                        //行中每个单元
                        for (int j = 0; j < row.LastCellNum; j++)
                        {
                            //检查单元格是否为空
                            if (row.GetCell(j) == null)
                            {
                                // A null cell still inserts an empty string so every later value
                                // keeps its column position; for example, a row with cells only in
                                // A and C yields "x", "", "z".
                                table_row.Insert("");
                            }
                            else
                            {
                                // Each value is the cell's ToString text, trimmed, so every value
                                // arrives as a string whatever the cell type.
                                string cell = row.GetCell(j).ToString().Trim();
                                //插入指定值
                                table_row.Insert(cell);
                                // A row counts as blank only when every cell's trimmed text is
                                // empty; blank rows are dropped, so table row positions can differ
                                // from sheet row positions. Kept rows are keyed by i + 1, the
                                // 1-based sheet row number, so sheet row index 4 is stored under
                                // "5".
                                if (cell != "")
                                {
                                    is_row_empty = false;
                                }
                            }
                        }
                        //检查行是否不为空
                        if (is_row_empty == false)
                        {
                            //Table填充行
                            table.AddRow((i + 1).ToString(), table_row);
                        }
                    }
                }
                //Table列检查填充基本ID
                if (table.ColumnCount != 0)
                {
                    //检查Excel头部列数是否大于表格头部列数
                    if (firstrow != null && table.ColumnCount < firstrow.LastCellNum)
                    {
                        // When the header row has more cells than the table has columns, the table
                        // is widened to the header's cell count and ColumnLimited is cleared,
                        // before any IDs or titles are assigned.
                        table.SetColumnCount(firstrow.LastCellNum);
                        //更改表格列长限制模式
                        table.ColumnLimited = false;
                    }
                    //检查之前添加的列数
                    for (int i = 0; i < table.ColumnCount; i++)
                    {
                        // IDs come from the table column index itself, so table column 0 is A even
                        // when the sheet's first used column is later, because every row was read
                        // from cell 0.
                        table.UpdateColumnID(i, GetColumnID(i));
                        if (is_first_row_column_name && firstrow != null)
                        {
                            // A missing header cell gives an empty title but the column letter as
                            // primary title; for example, no header cell in column C gives title
                            // "" and primary title "C". A present but blank header cell gives ""
                            // for both.
                            string primary_title = GetColumnID(i);

                            if (firstrow.GetCell(i) != null)
                            {
                                primary_title = firstrow.GetCell(i).ToString().Trim();
                                table.AddTitle(primary_title);
                            }
                            else
                            {
                                table.AddTitle("");
                            }
                            table.UpdatePrimaryTitle(i, primary_title);
                        }
                    }
                }
                else if (firstrow != null)
                {
                    // No non-blank data row was read, so column IDs and titles come only from the
                    // header row's width. A sheet with neither data nor a header row 0 returns a
                    // table with no columns.
                    if (table.ColumnCount < firstrow.LastCellNum)
                    {
                        table.SetColumnCount(firstrow.LastCellNum);
                        //更改表格列长限制模式
                        table.ColumnLimited = false;
                    }
                    for (int i = 0; i < firstrow.LastCellNum; i++)
                    {
                        table.UpdateColumnID(i, GetColumnID(i));
                        if (is_first_row_column_name && firstrow != null)
                        {
                            string primary_title = GetColumnID(i);

                            if (firstrow.GetCell(i) != null)
                            {
                                primary_title = firstrow.GetCell(i).ToString().Trim();
                                table.AddTitle(primary_title);
                            }
                            else
                            {
                                table.AddTitle("");
                            }
                            table.UpdatePrimaryTitle(i, primary_title);
                        }
                    }
                }

                //释放临时变量
                xls.Close();
            }
            return table;
        }
        //将Excel转化为表格
        //file_path： Excel路径；table_name：Excel sheet名；start_column：Excel指定列的起始列名；end_column：Excel指定列的结束列名；is_first_row_column_name：是否以Excel第一行作为列名（默认是true）；
        public BlueTable ExcelReader(string file_path, string table_name, string start_column, string end_column, bool is_first_row_column_name = true)
        {
            //文件存在检查
            if (!File.Exists(file_path))
            {
                // The missing-file check runs here and again in the index overload this method
                // delegates to.
                BlueDataLog.LogError("Excel Table 读取失败，该Excel文件不存在，请检查，路径：" + file_path + "！");
                return null;
            }
            //列名检查
            start_column = start_column.ToUpper();
            // Names are uppercased so "b" and "B" mean the same column; only names in the shared
            // table, A through IV, pass the checks below.
            end_column = end_column.ToUpper();
            // Checking both names first guarantees that the two searches below find a match, so
            // their zero defaults are never used as a silent result.
            if (_columnIDDic.ContainsValue(start_column) == false)
            {
                BlueDataLog.LogError("Excel Table 读取失败，不存在名为：【" + start_column + "】的列，请检查，路径：" + file_path + "！");
                return null;
            }
            if (_columnIDDic.ContainsValue(end_column) == false)
            {
                BlueDataLog.LogError("Excel Table 读取失败，不存在名为：【" + end_column + "】的列，请检查，路径：" + file_path + "！");
                return null;
            }
            //键集转换为列表
            List<int> keys = new List<int>();
            // The key list follows dictionary enumeration order, and the search below returns a
            // position in that list, which is then used as the column index.
            foreach (int key in _columnIDDic.Keys)
            {
                keys.Add(key);
            }
            //键值获取
            int start_column_index = 0;
            int end_column_index = 0;
            // Worked example, with keys enumerated in the order they were added: start "b" and end
            // "ab" become B and AB, found at positions 1 and 27, so columns 1 through 27 are read.
            for (int i = 0; i < keys.Count; i++)
            {
                if (_columnIDDic[keys[i]] == start_column)
                {
                    start_column_index = i;
                    break;
                }
            }
            for (int i = 0; i < keys.Count; i++)
            {
                if (_columnIDDic[keys[i]] == end_column)
                {
                    end_column_index = i;
                    break;
                }
            }
            // A reversed range is rejected with the letter names in the message; a single column,
            // where start and end are equal, is allowed.
            if (end_column_index < start_column_index)
            {
                BlueDataLog.LogError("Excel Table 读取失败，Excel读取开始列【" + start_column + "】，结束列【" + end_column + "】，结束列在开始之前，无法加载，路径：" + file_path + "！");
                return null;
            }
            // The index overload does the actual read, repeating the file and order checks.
            return ExcelReader(file_path, table_name, start_column_index, end_column_index, is_first_row_column_name);
        }
        //将Excel转化为表格
        //file_path： Excel路径；table_name：Excel sheet名；start_column_index：Excel指定列的起始列序号；end_column_index：Excel指定列的结束列序号；is_first_row_column_name：是否以Excel第一行作为列名（默认是true）；
        public BlueTable ExcelReader(string file_path, string table_name, int start_column_index, int end_column_index, bool is_first_row_column_name = true)
        {
            //文件存在检查
            if (!File.Exists(file_path))
            {
                BlueDataLog.LogError("Excel Table 读取失败，该Excel文件不存在，请检查，路径：" + file_path + "！");
                return null;
            }
            // Only the order of the two indexes is checked. They are not limited to 0..255, and
            // GetColumnID gives numeric IDs past 255.
            if (end_column_index < start_column_index)
            {
                BlueDataLog.LogError("Excel Table 读取失败，Excel读取开始列序号【" + start_column_index + "】，结束列序号【" + end_column_index + "】，结束列在开始之前，无法加载，路径：" + file_path + "！");
                return null;
            }
            //创建Blue表格
            BlueTable table = new BlueTable(table_name, file_path);
            // The format, sheet and header handling below match the full-width single-sheet read;
            // only the cell range and the column numbering differ.
            using (FileStream xls = new FileStream(file_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                //创建Excel结构扩展类
                IWorkbook book = null;
                //检查匹配类型
                if (file_path.IndexOf(".xlsx") > 0)
                {
                    book = new XSSFWorkbook(xls);
                }
                else if (file_path.IndexOf(".xls") > 0)
                {
                    book = new HSSFWorkbook(xls);
                }
                else
                {
                    BlueDataLog.LogError("Excel Table 读取失败，该文件不是Excel文件，请检查，路径：" + file_path + "！");
                    return null;
                }
                //获取指定sheet
                ISheet sheet = book.GetSheet(table_name);
                if (sheet == null)
                {
                    BlueDataLog.LogError("Excel Table 读取失败，该Excel文件不存在名为：【" + table_name + "】的sheet，请检查，路径：" + file_path + "！");
                    return null;
                }
                //行数组
                int start_row = sheet.FirstRowNum;
                int end_row = sheet.LastRowNum;
                //第一行
                IRow firstrow = null;
                if (is_first_row_column_name)
                {
                    firstrow = sheet.GetRow(0);
                    if (start_row == 0)
                    {
                        start_row += 1;
                    }
                }
                //Table填充
                for (int i = start_row; i <= end_row; i++)
                {
                    //获取sheet行
                    IRow row = sheet.GetRow(i);
                    //检查行是否为空
                    if (row != null)
                    {
                        //根据row结构创建Table行
                        BlueTableRow table_row = new BlueTableRow();
                        //是否行为空
                        bool is_row_empty = true;
                        //行中每个单元
                        for (int j = start_column_index; j <= end_column_index; j++)
                        {
                            //检查单元格是否为空
                            if (row.GetCell(j) == null)
                            {
                                // Every row gets exactly end - start + 1 values, padded with empty
                                // strings, so unlike the full-width read all rows have the same
                                // length; for example, columns 2 to 4 give three values per row.
                                table_row.Insert("");
                            }
                            else
                            {
                                string cell = row.GetCell(j).ToString().Trim();
                                //插入指定值
                                table_row.Insert(cell);
                                // Blankness is judged only inside the range, so a row whose data
                                // lies wholly outside the chosen columns is dropped.
                                if (cell != "")
                                {
                                    is_row_empty = false;
                                }
                            }
                        }
                        //检查行是否不为空
                        if (is_row_empty == false)
                        {
                            //Table填充行
                            table.AddRow((i + 1).ToString(), table_row);
                        }
                    }
                }
                //Table列检查填充基本ID
                if (firstrow != null && table.ColumnCount < end_column_index - start_column_index + 1)
                {
                    // The comparison uses the width of the chosen range, not the header row's full
                    // cell count; widening also clears ColumnLimited.
                    table.SetColumnCount(end_column_index - start_column_index + 1);
                    //更改表格列长限制模式
                    table.ColumnLimited = false;
                }
                // Table column positions are offset by start_column_index, while IDs and header
                // cells use the sheet index; for example, with start 2, table column 0 gets ID C
                // and its title from header cell 2. IDs are set for every column in the range even
                // when no data rows were read.
                for (int i = start_column_index; i <= end_column_index; i++)
                {
                    table.UpdateColumnID(i - start_column_index, GetColumnID(i));
                    if (is_first_row_column_name && firstrow != null)
                    {
                        // Same title rule as the full-width read: a missing header cell gives an
                        // empty title and the column letter as primary title.
                        string primary_title = GetColumnID(i);

                        if (firstrow.GetCell(i) != null)
                        {
                            primary_title = firstrow.GetCell(i).ToString().Trim();
                            table.AddTitle(primary_title);
                        }
                        else
                        {
                            table.AddTitle("");
                        }
                        table.UpdatePrimaryTitle(i - start_column_index, primary_title);
                    }
                }
                //释放临时变量
                xls.Close();
            }
            return table;
        }

        //将Excel转化为表格集（file_path中只有一个表格集）
        //file_path： Excel路径；is_first_row_column_name：是否以Excel第一行作为列名（默认是true）；
        public BlueTableSet ExcelReader(string file_path, bool is_first_row_column_name = true)
        {
            //检查文件是否存在
            if (!File.Exists(file_path))
            {
                BlueDataLog.LogError("Excel Table Set 读取失败，该Excel文件不存在，请检查，路径：" + file_path + "！");
                return null;
            }
            //创建Blue表格集
            BlueTableSet set = new BlueTableSet(file_path);
            // Builds one BlueTable per sheet in workbook order and adds each to the set under its
            // sheet name. These tables are created without the file path, which only the set
            // receives.
            using (FileStream xls = new FileStream(file_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                //创建Excel结构扩展类
                IWorkbook book = null;
                //检查匹配类型
                if (file_path.IndexOf(".xlsx") > 0)
                {
                    book = new XSSFWorkbook(xls);
                }
                else if (file_path.IndexOf(".xls") > 0)
                {
                    book = new HSSFWorkbook(xls);
                }
                else
                {
                    BlueDataLog.LogError("Excel Table Set 读取失败，该文件不是Excel文件，请检查，路径："+file_path+"！");
                    return null;
                }
                //遍历所有sheet
                for (int s = 0; s < book.NumberOfSheets; s++)
                {
                    //获取当前sheet
                    ISheet sheet = book.GetSheetAt(s);
                    //行数组
                    int start_row = sheet.FirstRowNum;
                    int end_row = sheet.LastRowNum;
                    //获取sheet名
                    string table_name = book.GetSheetName(s);
                    //第一行
                    IRow firstrow = null;
                    // Header handling is decided per sheet: each sheet's own row 0 is its header,
                    // and a sheet without a row 0 gets no titles, while its first existing row is
                    // still read as data.
                    if (is_first_row_column_name)
                    {
                        firstrow = sheet.GetRow(0);
                        if (start_row == 0)
                        {
                            start_row += 1;
                        }
                    }
                    //创建当前表格
                    BlueTable table = new BlueTable(table_name);
                    //Table填充
                    for (int i = start_row; i <= end_row; i++)
                    {
                        //获取sheet行
                        IRow row = sheet.GetRow(i);
                        //检查行是否为空
                        if (row != null)
                        {
                            //根据row结构创建Table行
                            BlueTableRow table_row = new BlueTableRow();
                            //是否行为空
                            bool is_row_empty = true;
                            //行中每个单元
                            for (int j = 0; j < row.LastCellNum; j++)
                            {
                                //检查单元格是否为空
                                if (row.GetCell(j) == null)
                                {
                                    table_row.Insert("");
                                }
                                else
                                {
                                    string cell = row.GetCell(j).ToString().Trim();
                                    //插入指定值
                                    table_row.Insert(cell);
                                    // Blank-row dropping and the 1-based row keys work as in the
                                    // single-sheet reader, separately for each sheet.
                                    if (cell != "")
                                    {
                                        is_row_empty = false;
                                    }
                                }
                            }
                            //检查行是否不为空
                            if (is_row_empty == false)
                            {
                                //Table填充行
                                table.AddRow((i + 1).ToString(), table_row);
                            }
                        }
                    }
                    //Table列检查填充基本ID
                    if (table.ColumnCount != 0)
                    {
                        //检查Excel头部列数是否大于表格头部列数
                        if (firstrow != null && table.ColumnCount < firstrow.LastCellNum)
                        {
                            table.SetColumnCount(firstrow.LastCellNum);
                            //更改表格列长限制模式
                            table.ColumnLimited = false;
                        }
                        //检查之前添加的列数
                        for (int i = 0; i < table.ColumnCount; i++)
                        {
                            table.UpdateColumnID(i, GetColumnID(i));
                            if (is_first_row_column_name && firstrow != null)
                            {
                                string primary_title = GetColumnID(i);

                                if (firstrow.GetCell(i) != null)
                                {
                                    primary_title = firstrow.GetCell(i).ToString().Trim();
                                    table.AddTitle(primary_title);
                                }
                                else
                                {
                                    table.AddTitle("");
                                }
                                table.UpdatePrimaryTitle(i, primary_title);
                            }
                        }
                    }
                    else if (firstrow != null)
                    {
                        // A sheet with only a header still yields a table whose width comes from
                        // that header; a sheet with nothing in it still adds a table with no
                        // columns to the set.
                        if (table.ColumnCount < firstrow.LastCellNum)
                        {
                            table.SetColumnCount(firstrow.LastCellNum);
                            //更改表格列长限制模式
                            table.ColumnLimited = false;
                        }
                        for (int i = 0; i < firstrow.LastCellNum; i++)
                        {
                            table.UpdateColumnID(i, GetColumnID(i));
                            // firstrow is known to be non-null in this branch, so only the header
                            // flag is tested.
                            if (is_first_row_column_name)
                            {
                                string primary_title = GetColumnID(i);

                                if (firstrow.GetCell(i) != null)
                                {
                                    primary_title = firstrow.GetCell(i).ToString().Trim();
                                    table.AddTitle(primary_title);
                                }
                                else
                                {
                                    table.AddTitle("");
                                }
                                table.UpdatePrimaryTitle(i, primary_title);
                            }
                        }
                    }
                    //添加当前遍历表格到表格集中
                    set.AddTable(table_name, table);
                }
                //释放临时变量
                xls.Close();
            }
            return set;
        }
        //将Excel转化为表格集（file_path中只有一个表格集）
        //file_path： Excel路径；start_column：Excel指定列的起始列名；end_column：Excel指定列的结束列名；is_first_row_column_name：是否以Excel第一行作为列名（默认是true）；
        public BlueTableSet ExcelReader(string file_path, string start_column, string end_column, bool is_first_row_column_name = true)
        {
            //文件存在检查
            if (!File.Exists(file_path))
            {
                BlueDataLog.LogError("Excel Table Set 读取失败，该Excel文件不存在，请检查，路径：" + file_path + "！");
                return null;
            }
            //列名检查
            start_column = start_column.ToUpper();
            // Same letter-to-index conversion as the single-sheet letter overload; the one
            // resulting range is then applied to every sheet.
            end_column = end_column.ToUpper();
            // Both names must exist in the shared table before any search, so the index search
            // cannot fall back to its zero defaults.
            if (_columnIDDic.ContainsValue(start_column) == false)
            {
                BlueDataLog.LogError("Excel Table Set 读取失败，不存在名为：【" + start_column + "】的列，请检查，路径：" + file_path + "！");
                return null;
            }
            if (_columnIDDic.ContainsValue(end_column) == false)
            {
                BlueDataLog.LogError("Excel Table Set 读取失败，不存在名为：【" + end_column + "】的列，请检查，路径：" + file_path + "！");
                return null;
            }
            //键集转换为列表
            List<int> keys = new List<int>();
            foreach (int key in _columnIDDic.Keys)
            {
                keys.Add(key);
            }
            //键值获取
            int start_column_index = 0;
            int end_column_index = 0;
            for (int i = 0; i < keys.Count; i++)
            {
                if (_columnIDDic[keys[i]] == start_column)
                {
                    start_column_index = i;
                    break;
                }
            }
            for (int i = 0; i < keys.Count; i++)
            {
                if (_columnIDDic[keys[i]] == end_column)
                {
                    end_column_index = i;
                    break;
                }
            }
            if (end_column_index < start_column_index)
            {
                BlueDataLog.LogError("Excel Table Set 读取失败，Excel读取开始列【" + start_column + "】，结束列【" + end_column + "】，结束列在开始之前，无法加载，路径：" + file_path + "！");
                return null;
            }
            // The index overload reads every sheet in workbook order with this same column range.
            return ExcelReader(file_path, start_column_index, end_column_index, is_first_row_column_name);
        }
        //将Excel转化为表格集（file_path中只有一个表格集）
        //file_path： Excel路径；start_column_index：Excel指定列的起始列序号；end_column_index：Excel指定列的结束列序号；is_first_row_column_name：是否以Excel第一行作为列名（默认是true）；
        public BlueTableSet ExcelReader(string file_path, int start_column_index, int end_column_index, bool is_first_row_column_name = true)
        {
            //检查文件是否存在
            if (!File.Exists(file_path))
            {
                BlueDataLog.LogError("Excel Table Set 读取失败，该Excel文件不存在，请检查，路径：" + file_path + "！");
                return null;
            }
            // Only the order is checked here; a range beyond a sheet's last cell simply yields
            // empty strings for those columns.
            if (end_column_index < start_column_index)
            {
                BlueDataLog.LogError("Excel Table Set 读取失败，Excel读取开始列序号【" + start_column_index + "】，结束列序号【" + end_column_index + "】，结束列在开始之前，无法加载，路径：" + file_path + "！");
                return null;
            }
            //创建Blue表格集
            BlueTableSet set = new BlueTableSet(file_path);
            using (FileStream xls = new FileStream(file_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                //创建Excel结构扩展类
                IWorkbook book = null;
                //检查匹配类型
                if (file_path.IndexOf(".xlsx") > 0)
                {
                    book = new XSSFWorkbook(xls);
                }
                else if (file_path.IndexOf(".xls") > 0)
                {
                    book = new HSSFWorkbook(xls);
                }
                else
                {
                    BlueDataLog.LogError("Excel Table Set 读取失败，该文件不是Excel文件，请检查，路径：" + file_path + "！");
                    return null;
                }
                //遍历所有sheet
                for (int s = 0; s < book.NumberOfSheets; s++)
                {
                    //获取当前sheet
                    ISheet sheet = book.GetSheetAt(s);
                    //行数组
                    int start_row = sheet.FirstRowNum;
                    int end_row = sheet.LastRowNum;
                    //获取sheet名
                    string table_name = book.GetSheetName(s);
                    //第一行
                    IRow firstrow = null;
                    if (is_first_row_column_name)
                    {
                        // Each sheet's row 0 is its header when headers are on; with a sheet
                        // lacking row 0, reading starts at its first existing row.
                        firstrow = sheet.GetRow(0);
                        if (start_row == 0)
                        {
                            start_row += 1;
                        }
                    }
                    //创建当前表格
                    BlueTable table = new BlueTable(table_name);
                    //Table填充
                    for (int i = start_row; i <= end_row; i++)
                    {
                        //获取sheet行
                        IRow row = sheet.GetRow(i);
                        //检查行是否为空
                        if (row != null)
                        {
                            //根据row结构创建Table行
                            BlueTableRow table_row = new BlueTableRow();
                            //是否行为空
                            bool is_row_empty = true;
                            //行中每个单元
                            for (int j = start_column_index; j <= end_column_index; j++)
                            {
                                //检查单元格是否为空
                                if (row.GetCell(j) == null)
                                {
                                    table_row.Insert("");
                                }
                                else
                                {
                                    string cell = row.GetCell(j).ToString().Trim();
                                    //插入指定值
                                    table_row.Insert(cell);
                                    // A row counts as non-blank only if some cell inside the range
                                    // has text, so the same sheet row can be kept in one range
                                    // read and dropped in another.
                                    if (cell != "")
                                    {
                                        is_row_empty = false;
                                    }
                                }
                            }
                            //检查行是否不为空
                            if (is_row_empty == false)
                            {
                                //Table填充行
                                table.AddRow((i + 1).ToString(), table_row);
                            }
                        }
                    }
                    //Table列检查填充基本ID
                    if (firstrow != null && table.ColumnCount < end_column_index - start_column_index + 1)
                    {
                        table.SetColumnCount(end_column_index - start_column_index + 1);
                        //更改表格列长限制模式
                        table.ColumnLimited = false;
                    }
                    for (int i = start_column_index; i <= end_column_index; i++)
                    {
                        // Every table in the set gets the same IDs for the same range, C onward
                        // for a start of 2, whatever that sheet's own layout.
                        table.UpdateColumnID(i - start_column_index, GetColumnID(i));
                        if (is_first_row_column_name && firstrow != null)
                        {
                            string primary_title = GetColumnID(i);

                            if (firstrow.GetCell(i) != null)
                            {
                                primary_title = firstrow.GetCell(i).ToString().Trim();
                                table.AddTitle(primary_title);
                            }
                            else
                            {
                                table.AddTitle("");
                            }
                            table.UpdatePrimaryTitle(i - start_column_index, primary_title);
                        }
                    }
                    //添加当前遍历表格到表格集中
                    set.AddTable(table_name, table);
                }
                //释放临时变量
                xls.Close();
            }
            return set;
        }

        //将Excel转化为表格集（自定义只读取某些特定的sheet表格）
        //file_path： Excel路径；table_name：Excel sheet名组；is_first_row_column_name：是否以Excel第一行作为列名（默认是true）；
        public BlueTableSet ExcelReader(string file_path, string[] table_name, bool is_first_row_column_name = true)
        {
            //检查文件是否存在
            if (!File.Exists(file_path))
            {
                BlueDataLog.LogError("Excel Table Set 读取失败，该Excel文件不存在，请检查，路径：" + file_path + "！");
                return null;
            }
            //创建Blue表格集
            BlueTableSet set = new BlueTableSet(file_path);
            // Reads only the sheets named in the array, in the array's order rather than workbook
            // order.
            using (FileStream xls = new FileStream(file_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                //创建Excel结构扩展类
                IWorkbook book = null;
                //检查匹配类型
                if (file_path.IndexOf(".xlsx") > 0)
                {
                    book = new XSSFWorkbook(xls);
                }
                else if (file_path.IndexOf(".xls") > 0)
                {
                    book = new HSSFWorkbook(xls);
                }
                else
                {
                    BlueDataLog.LogError("Excel Table Set 读取失败，该文件不是Excel文件，请检查，路径：" + file_path + "！");
                    return null;
                }
                //遍历所有sheet
                for (int s = 0; s < table_name.Length; s++)
                {
                    //获取指定sheet
                    ISheet sheet = book.GetSheet(table_name[s]);
                    // One unknown name aborts the whole read with null and discards the tables
                    // already built, so the caller gets either every requested sheet or nothing.
                    if (sheet == null)
                    {
                        BlueDataLog.LogError("Excel Table Set 读取失败，该Excel文件不存在名为：【" + table_name[s] + "】的sheet，请检查，路径：" + file_path + "！");
                        return null;
                    }
                    //行数组
                    int start_row = sheet.FirstRowNum;
                    // Each table is named and keyed in the set by the requested name exactly as
                    // given, which matched a sheet through GetSheet.
                    int end_row = sheet.LastRowNum;
                    //获取sheet名
                    string name = table_name[s];
                    //第一行
                    IRow firstrow = null;
                    if (is_first_row_column_name)
                    {
                        firstrow = sheet.GetRow(0);
                        if (start_row == 0)
                        {
                            start_row += 1;
                        }
                    }
                    //创建当前表格
                    BlueTable table = new BlueTable(name);
                    //Table填充
                    for (int i = start_row; i <= end_row; i++)
                    {
                        //获取sheet行
                        IRow row = sheet.GetRow(i);
                        //检查行是否为空
                        if (row != null)
                        {
                            //根据row结构创建Table行
                            BlueTableRow table_row = new BlueTableRow();
                            //是否行为空
                            bool is_row_empty = true;
                            //行中每个单元
                            for (int j = 0; j < row.LastCellNum; j++)
                            {
                                //检查单元格是否为空
                                if (row.GetCell(j) == null)
                                {
                                    table_row.Insert("");
                                }
                                else
                                {
                                    string cell = row.GetCell(j).ToString().Trim();
                                    //插入指定值
                                    table_row.Insert(cell);
                                    if (cell != "")
                                    {
                                        is_row_empty = false;
                                    }
                                }
                            }
                            //检查行是否不为空
                            if (is_row_empty == false)
                            {
                                //Table填充行
                                table.AddRow((i + 1).ToString(), table_row);
                            }
                        }
                    }
                    //Table列检查填充基本ID
                    if (table.ColumnCount != 0)
                    {
                        //检查Excel头部列数是否大于表格头部列数
                        if (firstrow != null && table.ColumnCount < firstrow.LastCellNum)
                        {
                            table.SetColumnCount(firstrow.LastCellNum);
                            //更改表格列长限制模式
                            table.ColumnLimited = false;
                        }
                        //检查之前添加的列数
                        for (int i = 0; i < table.ColumnCount; i++)
                        {
                            table.UpdateColumnID(i, GetColumnID(i));
                            if (is_first_row_column_name && firstrow != null)
                            {
                                string primary_title = GetColumnID(i);

                                if (firstrow.GetCell(i) != null)
                                {
                                    primary_title = firstrow.GetCell(i).ToString().Trim();
                                    table.AddTitle(primary_title);
                                }
                                else
                                {
                                    table.AddTitle("");
                                }
                                table.UpdatePrimaryTitle(i, primary_title);
                            }
                        }
                    }
                    else if (firstrow != null)
                    {
                        if (table.ColumnCount < firstrow.LastCellNum)
                        {
                            table.SetColumnCount(firstrow.LastCellNum);
                            //更改表格列长限制模式
                            table.ColumnLimited = false;
                        }
                        for (int i = 0; i < firstrow.LastCellNum; i++)
                        {
                            table.UpdateColumnID(i, GetColumnID(i));
                            if (is_first_row_column_name)
                            {
                                string primary_title = GetColumnID(i);

                                if (firstrow.GetCell(i) != null)
                                {
                                    primary_title = firstrow.GetCell(i).ToString().Trim();
                                    table.AddTitle(primary_title);
                                }
                                else
                                {
                                    table.AddTitle("");
                                }
                                table.UpdatePrimaryTitle(i, primary_title);
                            }
                        }
                    }
                    //添加当前遍历表格到表格集中
                    set.AddTable(name, table);
                }
                //释放临时变量
                xls.Close();
            }
            return set;
        }
        //将Excel转化为表格集（自定义只读取某些特定的sheet表格）
        //file_path： Excel路径；table_name：Excel sheet名组；start_column：Excel指定列的起始列名；end_column：Excel指定列的结束列名；is_first_row_column_name：是否以Excel第一行作为列名（默认是true）；
        public BlueTableSet ExcelReader(string file_path, string[] table_name, string start_column, string end_column, bool is_first_row_column_name = true)
        {
            //文件存在检查
            if (!File.Exists(file_path))
            {
                BlueDataLog.LogError("Excel Table Set 读取失败，该Excel文件不存在，请检查，路径：" + file_path + "！");
                return null;
            }
            //列名检查
            start_column = start_column.ToUpper();
            // The letter range is converted once and applies to every named sheet.
            end_column = end_column.ToUpper();
            if (_columnIDDic.ContainsValue(start_column) == false)
            {
                BlueDataLog.LogError("Excel Table Set 读取失败，不存在名为：【" + start_column + "】的列，请检查，路径：" + file_path + "！");
                return null;
            }
            if (_columnIDDic.ContainsValue(end_column) == false)
            {
                BlueDataLog.LogError("Excel Table Set 读取失败，不存在名为：【" + end_column + "】的列，请检查，路径：" + file_path + "！");
                return null;
            }
            //键集转换为列表
            List<int> keys = new List<int>();
            foreach (int key in _columnIDDic.Keys)
            {
                keys.Add(key);
            }
            //键值获取
            int start_column_index = 0;
            int end_column_index = 0;
            for (int i = 0; i < keys.Count; i++)
            {
                if (_columnIDDic[keys[i]] == start_column)
                {
                    start_column_index = i;
                    break;
                }
            }
            for (int i = 0; i < keys.Count; i++)
            {
                if (_columnIDDic[keys[i]] == end_column)
                {
                    end_column_index = i;
                    break;
                }
            }
            if (end_column_index < start_column_index)
            {
                BlueDataLog.LogError("Excel Table Set 读取失败，Excel读取开始列【" + start_column + "】，结束列【" + end_column + "】，结束列在开始之前，无法加载，路径：" + file_path + "！");
                return null;
            }
            // The named-sheet index overload does the read with the resolved range.
            return ExcelReader(file_path, table_name, start_column_index, end_column_index, is_first_row_column_name);
        }
        //将Excel转化为表格集（自定义只读取某些特定的sheet表格）
        //file_path： Excel路径；table_name：Excel sheet名组；start_column_index：Excel指定列的起始列序号；end_column_index：Excel指定列的结束列序号；is_first_row_column_name：是否以Excel第一行作为列名（默认是true）；
        public BlueTableSet ExcelReader(string file_path, string[] table_name, int start_column_index, int end_column_index, bool is_first_row_column_name = true)
        {
            //检查文件是否存在
            if (!File.Exists(file_path))
            {
                BlueDataLog.LogError("Excel Table Set 读取失败，该Excel文件不存在，请检查，路径：" + file_path + "！");
                return null;
            }
            // Reversed indexes are rejected before the file is opened.
            if (end_column_index < start_column_index)
            {
                BlueDataLog.LogError("Excel Table Set 读取失败，Excel读取开始列序号【" + start_column_index + "】，结束列序号【" + end_column_index + "】，结束列在开始之前，无法加载，路径：" + file_path + "！");
                return null;
            }
            //创建Blue表格集
            BlueTableSet set = new BlueTableSet(file_path);
            using (FileStream xls = new FileStream(file_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                //创建Excel结构扩展类
                IWorkbook book = null;
                //检查匹配类型
                if (file_path.IndexOf(".xlsx") > 0)
                {
                    book = new XSSFWorkbook(xls);
                }
                else if (file_path.IndexOf(".xls") > 0)
                {
                    book = new HSSFWorkbook(xls);
                }
                else
                {
                    BlueDataLog.LogError("Excel Table Set 读取失败，该文件不是Excel文件，请检查，路径：" + file_path + "！");
                    return null;
                }
                //遍历所有sheet
                for (int s = 0; s < table_name.Length; s++)
                {
                    //获取指定sheet
                    ISheet sheet = book.GetSheet(table_name[s]);
                    // Unknown names abort the whole set here too, after any earlier sheets have
                    // been read.
                    if (sheet == null)
                    {
                        BlueDataLog.LogError("Excel Table Set 读取失败，该Excel文件不存在名为：【" + table_name[s] + "】的sheet，请检查，路径：" + file_path + "！");
                        return null;
                    }
                    //行数组
                    int start_row = sheet.FirstRowNum;
                    int end_row = sheet.LastRowNum;
                    //获取sheet名
                    string name = table_name[s];
                    //第一行
                    IRow firstrow = null;
                    if (is_first_row_column_name)
                    {
                        firstrow = sheet.GetRow(0);
                        if (start_row == 0)
                        {
                            start_row += 1;
                        }
                    }
                    //创建当前表格
                    BlueTable table = new BlueTable(name);
                    //Table填充
                    for (int i = start_row; i <= end_row; i++)
                    {
                        //获取sheet行
                        IRow row = sheet.GetRow(i);
                        //检查行是否为空
                        if (row != null)
                        {
                            //根据row结构创建Table行
                            BlueTableRow table_row = new BlueTableRow();
                            //是否行为空
                            bool is_row_empty = true;
                            //行中每个单元
                            for (int j = start_column_index; j <= end_column_index; j++)
                            {
                                //检查单元格是否为空
                                if (row.GetCell(j) == null)
                                {
                                    // Each row gets exactly end - start + 1 values, so all tables
                                    // in the set have the same row width.
                                    table_row.Insert("");
                                }
                                else
                                {
                                    string cell = row.GetCell(j).ToString().Trim();
                                    //插入指定值
                                    table_row.Insert(cell);
                                    if (cell != "")
                                    {
                                        is_row_empty = false;
                                    }
                                }
                            }
                            //检查行是否不为空
                            if (is_row_empty == false)
                            {
                                //Table填充行
                                table.AddRow((i + 1).ToString(), table_row);
                            }
                        }
                    }
                    //Table列检查填充基本ID
                    if (firstrow != null && table.ColumnCount < end_column_index - start_column_index + 1)
                    {
                        table.SetColumnCount(end_column_index - start_column_index + 1);
                        //更改表格列长限制模式
                        table.ColumnLimited = false;
                    }
                    for (int i = start_column_index; i <= end_column_index; i++)
                    {
                        // Table column positions start at 0 while IDs and titles use the sheet
                        // index, as in the single-sheet range read.
                        table.UpdateColumnID(i - start_column_index, GetColumnID(i));
                        if (is_first_row_column_name && firstrow != null)
                        {
                            string primary_title = GetColumnID(i);

                            if (firstrow.GetCell(i) != null)
                            {
                                primary_title = firstrow.GetCell(i).ToString().Trim();
                                table.AddTitle(primary_title);
                            }
                            else
                            {
                                table.AddTitle("");
                            }
                            table.UpdatePrimaryTitle(i - start_column_index, primary_title);
                        }
                    }
                    //添加当前遍历表格到表格集中
                    set.AddTable(name, table);
                }
                //释放临时变量
                xls.Close();
            }
            return set;
        }
        #endregion

        //Excel写方法
        #region
        //file_path：Excel路径；table：Blue表格（注意Table的ID不能为空）；is_overwrite：是否是覆盖模式（默认是true，即原本文件存在，会将该文件中的同ID工作簿先删除再重新创建）；is_first_row_column_name：是否以Excel第一行作为列名（默认是true）；
        public bool ExcelWriter(string file_path, BlueTable table, bool is_overwrite = true, bool is_first_row_column_name = true)
        {
            //新工作簿定义
            IWorkbook book = null;
            //指定sheet定义
            ISheet sheet = null;
            //table_new_name
            string table_new_name = table.ID;
            //创建新sheet时的名称检查
            if (table_new_name == "")
            {
                // Only an empty ID is rejected; the ID is the sheet name that will be replaced or
                // appended to.
                BlueDataLog.LogError("Excel Table Write 写入失败，BlueTable的ID为空，无法创建对应的Excel的Sheet，路径：" + file_path + "！");
                return false;
            }
            // xls_old keeps the untouched original workbook next to the copy in book. It is the
            // only source of column widths, since CopyWorkbook drops them, and it stays null when
            // the file does not exist yet.
            IWorkbook xls_old = null;
            //检查文件是否存在
            if (File.Exists(file_path))
            {
                //打开原Excel
                FileStream temp = new FileStream(file_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                //读取指定Excel结构
                if (file_path.IndexOf(".xlsx") > 0)
                {
                    // The workbook that is edited and saved is a text-only copy, so every sheet of
                    // the saved file, not only the written one, comes back as string cells.
                    xls_old = new XSSFWorkbook(temp);
                    book = CopyWorkbook(xls_old, false);
                }
                else if (file_path.IndexOf(".xls") > 0)
                {
                    xls_old = new HSSFWorkbook(temp);
                    book = CopyWorkbook(xls_old, true);
                }
                else
                {
                    BlueDataLog.LogError("Excel Table Write 写入失败，该文件不是Excel文件，请检查，路径：" + file_path + "！");
                    return false;
                }
                //释放临时变量
                temp.Close();
            }
            else
            {
                //创建指定Excel结构
                if (file_path.IndexOf(".xlsx") > 0)
                {
                    // A new file starts from an empty workbook of the format named by the path, so
                    // old_index below is always -1 for it.
                    book = new XSSFWorkbook();
                }
                else if (file_path.IndexOf(".xls") > 0)
                {
                    book = new HSSFWorkbook();
                }
                else
                {
                    BlueDataLog.LogError("Excel Table Write 写入失败，该文件不是Excel文件，请检查，路径：" + file_path + "！");
                    return false;
                }
            }
            try
            {
                // old_index is -1 when no sheet has the table's ID. Otherwise it is kept after
                // removal and used to put the recreated sheet back in place and to find its old
                // widths.
                int old_index = book.GetSheetIndex(table_new_name);
                //检查是否是覆盖写入模式
                if (is_overwrite)
                {
                    // The old sheet is removed before creating so the name is free. CreateSheet
                    // appends, so the new empty sheet lands at the end; for example, [A, B, C]
                    // with B replaced becomes [A, C, B'].
                    if (old_index != -1 && book.NumberOfSheets != 0)
                    {
                        book.RemoveSheetAt(old_index);
                    }
                    //重建sheet
                    sheet = book.CreateSheet(table_new_name);
                    //sheet如果不是最后一个
                    if (book.NumberOfSheets > 1 && old_index != -1)
                    {
                        //保存现在的Workbook
                        IWorkbook old_alter = null;
                        // To move the new sheet back to its old position, the current book is
                        // copied and a fresh book is built sheet by sheet, since sheets are only
                        // added by appending here.
                        if (file_path.IndexOf(".xlsx") > 0)
                        {
                            old_alter = CopyWorkbook(book, false);
                            book = new XSSFWorkbook();
                        }
                        else if (file_path.IndexOf(".xls") > 0)
                        {
                            old_alter = CopyWorkbook(book, true);
                            book = new HSSFWorkbook();
                        }
                        //将现在的Sheet复制回去,
                        //注意此处会按顺序处理，但是新建的Sheet会被放在最后一个，所以，old_index != -1才需要做额外处理
                        for (int i = 0; i < old_alter.NumberOfSheets; i++)
                        {
                            ISheet temp = null;
                            // Worked example: the original order is [A, B, C] and B is replaced,
                            // so old_alter is [A, C, B'] and old_index is 1. Pass 0 takes A; pass
                            // 1 takes the last sheet, B'; pass 2 takes old_alter index 1, C. The
                            // result is [A, B', C], the original order.
                            if (i == old_index)
                            {
                                sheet = book.CreateSheet(old_alter.GetSheetName(old_alter.NumberOfSheets - 1));
                                temp = old_alter.GetSheetAt(old_alter.NumberOfSheets - 1);
                            }
                            else if (i > old_index)
                            {
                                sheet = book.CreateSheet(old_alter.GetSheetName(i - 1));
                                temp = old_alter.GetSheetAt(i - 1);
                            }
                            else
                            {
                                sheet = book.CreateSheet(old_alter.GetSheetName(i));
                                temp = old_alter.GetSheetAt(i);
                            }
                            //循环拷贝列宽
                            for (int j = 0; j < 256; j++)
                            {
                                // Widths come from xls_old at position i, whose order is the
                                // original one the rebuilt book now matches, so each sheet, the
                                // replaced one included, gets back its own widths for columns 0 to
                                // 255. xls_old is non-null here because old_index is not -1 only
                                // for a file that existed.
                                sheet.SetColumnWidth(j, xls_old.GetSheetAt(i).GetColumnWidth(j));
                            }
                            //循环拷贝行
                            for (int j = temp.FirstRowNum; j <= temp.LastRowNum; j++)
                            {
                                // Rows are copied into the rebuilt book as trimmed text once more;
                                // the replaced sheet B' is still empty here and is filled below.
                                // The loop leaves sheet pointing at the last sheet it built, so
                                // sheet is fetched again by name after the loop.
                                IRow row_old = temp.GetRow(j);
                                if (row_old != null)
                                {
                                    //创建行
                                    IRow row_map = sheet.CreateRow(j);
                                    //循环拷贝单元格
                                    for (int k = row_old.FirstCellNum; k < row_old.LastCellNum; k++)
                                    {
                                        //判断单元格为null
                                        if (row_old.GetCell(k) != null)
                                        {
                                            row_map.CreateCell(k).SetCellValue(row_old.GetCell(k).ToString().Trim());
                                        }
                                    }
                                }
                            }
                        }
                        //保证sheet的引用为最新
                        sheet = book.GetSheet(table_new_name);
                    }
                    else if (old_index != -1)
                    {
                        //只有新建的一个sheet的情况
                        //循环拷贝列宽
                        for (int j = 0; j < 256; j++)
                        {
                            // Only one sheet exists, the recreated one, so it was the original
                            // sheet at old_index, and its widths are restored from the original.
                            // When the name was new, no widths are copied.
                            sheet.SetColumnWidth(j, xls_old.GetSheetAt(old_index).GetColumnWidth(j));
                        }
                    }
                }
                else
                {
                    //非覆盖模式，仅追加
                    if (old_index != -1)
                    {
                        //若Excel已有对应的sheet，则直接追加
                        sheet = book.GetSheet(table_new_name);
                    }
                    else
                    {
                        //若Excel没有对应的sheet，则新建
                        sheet = book.CreateSheet(table_new_name);
                    }
                }
                //默认第一行空行
                int start_row = 0;
                //添加时的参考行为空时，自动使用0行
                if (sheet.LastRowNum == 0)
                {
                    // LastRowNum is 0 both for an empty sheet and for a sheet whose only row is 0,
                    // so row 0 is probed: missing means writing starts at 0, present means at 1.
                    // Otherwise writing starts right after the last row; for example, rows 0 to 9
                    // give a start of 10. In overwrite mode the sheet is new and empty, so writing
                    // starts at 0.
                    IRow first_row = sheet.GetRow(0);
                    if (first_row == null)
                    {
                        start_row = 0;
                    }
                    else
                    {
                        start_row = 1;
                    }
                }
                else
                {
                    start_row = sheet.LastRowNum + 1;
                }
                // With headers on, RowCount + 1 rows are written: a title row first, then each
                // data row. In append mode this title row is written again below the rows already
                // in the sheet.
                if (is_first_row_column_name)
                {
                    //行的初始化
                    for (int i = table.RowCount + 1, j = 0; j < i; j++)
                    {
                        //创建指定行
                        IRow row = sheet.CreateRow(start_row);
                        //首行单独处理
                        if (j == 0)
                        {
                            // Null titles become empty strings, and a table without titles still
                            // gets a first row of ColumnCount empty cells, so the data always
                            // begins one row after the title position.
                            if (table.HasTitle)
                            {
                                //初始化列
                                for (int k = 0; k < table.ColumnCount; k++)
                                {
                                    if (table.TitleRow[k] != null)
                                    {
                                        //创建指定行上的单元格并赋值
                                        row.CreateCell(k).SetCellValue(table.TitleRow[k]);
                                    }
                                    else
                                    {
                                        row.CreateCell(k).SetCellValue("");
                                    }
                                }
                            }
                            else
                            {
                                //未有标题时，填充空
                                for (int k = 0; k < table.ColumnCount; k++)
                                {
                                    row.CreateCell(k).SetCellValue("");
                                }
                            }
                        }
                        else
                        {
                            //初始化列
                            for (int k = 0; k < table.ColumnCount; k++)
                            {
                                //创建指定行上的单元格并赋值
                                row.CreateCell(k).SetCellValue(table[j - 1][k]);
                            }
                        }
                        // start_row advances once per written row, title row included, so data row
                        // j - 1 lands on the sheet row directly after the previous one, with no
                        // gaps, even where the source sheet had blank rows.
                        start_row += 1;
                    }
                }
                else
                {
                    //行的初始化
                    for (int i = 0; i < table.RowCount; i++)
                    {
                        //创建指定行
                        IRow row = sheet.CreateRow(start_row);
                        //初始化列
                        for (int j = 0; j < table.ColumnCount; j++)
                        {
                            //创建指定行上的单元格并赋值
                            row.CreateCell(j).SetCellValue(table[i][j]);
                        }
                        start_row += 1;
                    }
                }
                //Excel写入
                FileStream fs = File.Create(file_path);
                //向打开的这个xls文件中写入数据
                book.Write(fs);
                //关闭释放文件流
                fs.Close();

                return true;
            }
            catch (Exception e)
            {
                // Any exception raised after the workbook was loaded is caught here, including a
                // failure of File.Create on the same path while another program holds the file
                // open, and is reported as false.
                BlueDataLog.LogError("Excel Table Write 写入失败，注意，写入时请关闭相应Excel，失败异常原因：" + e.Message + "，文件路径：" + file_path + "！");
                return false;
            }
        }
        //file_path：Excel路径；table_set：Blue表格集（注意Table的ID不能为空）；is_overwrite：是否是覆盖模式（默认是true，即原本文件存在，会将该文件中的同ID工作簿先删除再重新创建）；is_first_row_column_name：是否以Excel第一行作为列名（默认是true）；
        public bool ExcelWriter(string file_path, BlueTableSet table_set, bool is_overwrite = true, bool is_first_row_column_name = true)
        {
            //新工作簿定义
            IWorkbook book = null;
            //指定sheet定义
            ISheet sheet = null;
            //检查文件是否存在
            if (File.Exists(file_path))
            {
                //打开原Excel
                FileStream temp = new FileStream(file_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                // Unlike the single-table writer, no original workbook is kept, so the column
                // widths of every sheet are lost in the saved file.
                IWorkbook xls_old = null;
                //读取指定Excel结构
                if (file_path.IndexOf(".xlsx") > 0)
                {
                    xls_old = new XSSFWorkbook(temp);
                    book = CopyWorkbook(xls_old, false);
                }
                else if (file_path.IndexOf(".xls") > 0)
                {
                    xls_old = new HSSFWorkbook(temp);
                    book = CopyWorkbook(xls_old, true);
                }
                else
                {
                    BlueDataLog.LogError("Excel Table Write 写入失败，该文件不是Excel文件，请检查，路径：" + file_path + "！");
                    return false;
                }
                //释放临时变量
                temp.Close();
            }
            else
            {
                //创建指定Excel结构
                if (file_path.IndexOf(".xlsx") > 0)
                {
                    book = new XSSFWorkbook();
                }
                else if (file_path.IndexOf(".xls") > 0)
                {
                    book = new HSSFWorkbook();
                }
                else
                {
                    BlueDataLog.LogError("Excel Table Write 写入失败，该文件不是Excel文件，请检查，路径：" + file_path + "！");
                    return false;
                }
            }
            try
            {
                // Tables are written in set index order, each to the sheet named by its name in
                // the set.
                for (int i = 0; i < table_set.Count; i++)
                {
                    //新名
                    string new_name = table_set.GetTableName(i);
                    int old_index = book.GetSheetIndex(new_name);
                    //检查是否是覆盖写入模式
                    if (is_overwrite)
                    {
                        // Replaced sheets are not moved back: removing and recreating appends, so
                        // [A, B, C] with B rewritten is saved as [A, C, B].
                        if (old_index != -1 && book.NumberOfSheets != 0)
                        {
                            book.RemoveSheetAt(old_index);
                        }
                        //重建sheet
                        sheet = book.CreateSheet(new_name);
                    }
                    else
                    {
                        //非覆盖模式，仅追加
                        if (old_index != -1)
                        {
                            //若Excel已有对应的sheet，则直接追加
                            sheet = book.GetSheet(new_name);
                        }
                        else
                        {
                            //若Excel没有对应的sheet，则新建
                            sheet = book.CreateSheet(new_name);
                        }
                    }
                    //默认第一行空行
                    int start_row = 0;
                    //添加时的参考行为空时，自动使用0行
                    if (sheet.LastRowNum == 0)
                    {
                        // Same start-row rule as the single-table writer: empty sheet starts at 0,
                        // a lone row 0 at 1, otherwise one past LastRowNum.
                        IRow first_row = sheet.GetRow(0);
                        if (first_row == null)
                        {
                            start_row = 0;
                        }
                        else
                        {
                            start_row = 1;
                        }
                    }
                    else
                    {
                        start_row = sheet.LastRowNum + 1;
                    }
                    // With headers on, each table writes its title row, or a blank one, followed
                    // by its data rows, and in append mode the title row repeats below the
                    // existing rows.
                    if (is_first_row_column_name)
                    {
                        //行的初始化
                        for (int j = table_set[i].RowCount + 1, k = 0; k < j; k++)
                        {
                            //创建指定行
                            IRow row = sheet.CreateRow(start_row);
                            //首行单独处理
                            if (k == 0)
                            {
                                if (table_set[i].HasTitle)
                                {
                                    //初始化列
                                    for (int m = 0; m < table_set[i].ColumnCount; m++)
                                    {
                                        if (table_set[i].TitleRow[m] != null)
                                        {
                                            //创建指定行上的单元格并赋值
                                            row.CreateCell(m).SetCellValue(table_set[i].TitleRow[m]);
                                        }
                                        else
                                        {
                                            row.CreateCell(m).SetCellValue("");
                                        }
                                    }
                                }
                                else
                                {
                                    //未有标题时，填充空
                                    for (int m = 0; m < table_set[i].ColumnCount; m++)
                                    {
                                        row.CreateCell(m).SetCellValue("");
                                    }
                                }
                            }
                            else
                            {
                                //初始化列
                                for (int m = 0; m < table_set[i].ColumnCount; m++)
                                {
                                    //创建指定行上的单元格并赋值
                                    row.CreateCell(m).SetCellValue(table_set[i][k - 1][m]);
                                }
                            }
                            start_row += 1;
                        }
                    }
                    else
                    {
                        //行的初始化
                        for (int j = 0; j < table_set[i].RowCount; j++)
                        {
                            //创建指定行
                            IRow row = sheet.CreateRow(start_row);
                            //初始化列
                            for (int k = 0; k < table_set[i].ColumnCount; k++)
                            {
                                //创建指定行上的单元格并赋值
                                row.CreateCell(k).SetCellValue(table_set[i][j][k]);
                            }
                            start_row += 1;
                        }
                    }
                }
                //Excel写入
                FileStream fs = File.Create(file_path);
                //向打开的这个xls文件中写入数据
                book.Write(fs);
                //关闭释放文件流
                fs.Close();

                return true;
            }
            catch (Exception e)
            {
                // Any exception in the write loop or in saving is logged and reported as false;
                // the set is saved only once, after every table has been written.
                BlueDataLog.LogError("Excel Table Write 写入失败，注意，写入时请关闭相应Excel，失败异常原因：" + e.Message + "，文件路径：" + file_path + "！");
                return false;
            }
        }

        //file_path：Excel路径；table_name：Excel sheet名；row_index：要更新的行序号；row_data：更新行内容；is_first_row_column_name：是否以Excel第一行作为列名（默认是true）；
        public bool UpdateRowAt(string file_path, string table_name, int row_index, BlueTableRow row_data, bool is_first_row_column_name = true)
        {
            // Removes, then inserts, each step reading and rewriting the file on its own. If the
            // removal succeeds and the insertion fails, the row stays removed and false is
            // returned. RemoveRowAt counts sheet rows, while InsertRowAt counts table rows, which
            // skip blank rows, so both reach the same position only when no blank rows come before
            // the target.
            if (RemoveRowAt(file_path, table_name, row_index, is_first_row_column_name))
            {
                if (InsertRowAt(file_path, table_name, row_index, row_data, is_first_row_column_name))
                {
                    return true;
                }
            }
            return false;
        }
        //file_path：Excel路径；table_name：Excel sheet名；column_index：要更新的列序号；column_data：更新列内容；
        public bool UpdateColumnAt(string file_path, string table_name, int column_index, BlueTableColumn column_data)
        {
            // Removes, then inserts at the same index. RemoveColumnRange returns true without
            // changes when the sheet has no row 0 or the column lies outside it, and the insertion
            // still runs in that case.
            if (RemoveColumnAt(file_path, table_name, column_index))
            {
                if (InsertColumnAt(file_path, table_name, column_index, column_data))
                {
                    return true;
                }
            }
            return false;
        }
        //file_path：Excel路径；table_name：Excel sheet名；row_index：要更新的单元格所在行序号；column_index：要更新的单元格所在列序号；data：单元格内容；is_first_row_column_name：是否以Excel第一行作为列名（默认是true）；
        public bool UpdateCellAt(string file_path, string table_name, int row_index, int column_index, string data, bool is_first_row_column_name = true)
        {
            //获取指定C# Table表格
            BlueTable table = ExcelReader(file_path, table_name, false);
            // The sheet is read with headers off, so the header row, when present and not blank,
            // is table row 0, and the offset below skips it.
            if (table == null)
            {
                return false;
            }
            //忽略第一行偏移量
            int r_i = row_index;
            // Worked example: row_index 2 with headers becomes table row 3; table rows count only
            // non-blank sheet rows.
            if (is_first_row_column_name)
            {
                r_i += 1;
            }
            //行超出范围返回
            if (r_i >= table.RowCount || r_i < 0)
            {
                // An out-of-range row or column returns true without writing anything, so a no-op
                // is reported as success.
                return true;
            }
            if (column_index >= table.ColumnCount || column_index < 0)
            {
                return true;
            }
            //表格结构修改
            table[r_i][column_index] = data;
            //修改后的表格写回Excel
            return ExcelWriter(file_path, table, true, false);
        }
        #endregion

        //Excel结构修改方法
        #region
        //file_path：Excel路径；table_name：Excel sheet名；row_index：要删除的行序号；is_first_row_column_name：是否以Excel第一行作为列名（默认是true）；
        public bool RemoveRowAt(string file_path, string table_name, int row_index, bool is_first_row_column_name = true)
        {
            //检查Excel是否存在
            if (!File.Exists(file_path))
            {
                BlueDataLog.LogError("Excel Table 删除行失败，该Excel文件不存在，请检查，路径：" + file_path + "！");
                return false;
            }
            //行偏移量修正
            if (is_first_row_column_name)
            {
                // Turns the caller's data-row index into the first sheet row that moves up. The
                // removed row is row_index + 1 with headers, or row_index without, and everything
                // after it shifts up by one. Worked example: with headers, row_index 3 becomes 5,
                // rows 5 onward move up one and cover sheet row 4, the fourth data row. Indexes
                // count sheet rows, blank ones included.
                row_index += 2;
            }
            else
            {
                row_index += 1;
            }
            //定义复制的Excel
            IWorkbook book_map = null;
            try
            {
                // The row shift is applied to a CopyWorkbook copy, so the saved file holds only
                // text in every sheet.
                using (FileStream xls = new FileStream(file_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    //创建Excel结构扩展类
                    IWorkbook book = null;
                    //检查匹配类型
                    if (file_path.IndexOf(".xlsx") > 0)
                    {
                        book = new XSSFWorkbook(xls);
                        book_map = CopyWorkbook(book, false);
                    }
                    else if (file_path.IndexOf(".xls") > 0)
                    {
                        book = new HSSFWorkbook(xls);
                        book_map = CopyWorkbook(book, true);
                    }
                    else
                    {
                        BlueDataLog.LogError("Excel Table 删除行失败，该文件不是Excel文件，请检查，路径："+file_path+"！");
                        return false;
                    }
                    //释放临时变量
                    xls.Close();
                    //获取指定Sheet
                    ISheet sheet = book_map.GetSheet(table_name);
                    if (sheet == null)
                    {
                        BlueDataLog.LogError("Excel Table 删除行失败，该Excel文件不存在名为：【" + table_name + "】的sheet，请检查，路径：" + file_path + "！");
                        return false;
                    }
                    // When the first row to move lies past the last row, the end of the range is
                    // raised to it, so ShiftRows never gets an end before its start.
                    int last_row = sheet.LastRowNum;
                    if (row_index > sheet.LastRowNum)
                    {
                        last_row = row_index;
                    }
                    //删除指定行
                    sheet.ShiftRows(row_index, last_row, -1);
                }
                //Excel写入
                FileStream fs = File.Create(file_path);
                //向打开的这个xls文件中写入数据
                book_map.Write(fs);
                //关闭释放文件流
                fs.Close();

                // The copy is saved only after the using block has closed the read stream on the
                // same path.
                return true;
            }
            catch (Exception e)
            {
                BlueDataLog.LogError("Excel Table 删除行失败，注意，写入时请关闭相应Excel，失败异常原因：" + e.Message + "，文件路径：" + file_path + "！");
                return false;
            }
        }
        //file_path：Excel路径；table_name：Excel sheet名；start_row_index：要删除的行序号组的开始行序号；count：要从start_row_index开始删除多少行；is_first_row_column_name：是否以Excel第一行作为列名（默认是true）；
        public bool RemoveRowRange(string file_path, string table_name, int start_row_index, int count, bool is_first_row_column_name = true)
        {
            //数量检查
            if (count <= 0)
            {
                BlueDataLog.LogError("Excel Table 删除行失败，删除行数应大于0，请检查，路径：" + file_path + "！");
                return false;
            }
            //检查Excel是否存在
            if (!File.Exists(file_path))
            {
                BlueDataLog.LogError("Excel Table 删除行失败，该Excel文件不存在，请检查，路径：" + file_path + "！");
                return false;
            }
            //行偏移量修正
            if (is_first_row_column_name)
            {
                // Same offset as RemoveRowAt, followed by count single-row shifts over one fixed
                // range. Each shift moves the block up over the row just before start_row_index,
                // so after count passes the count rows starting there are gone. Worked example:
                // with headers, start 0 and count 2 give 2; the first shift removes sheet row 1,
                // the second removes what was sheet row 2.
                start_row_index += 2;
            }
            else
            {
                start_row_index += 1;
            }
            //定义复制的Excel
            IWorkbook book_map = null;
            try
            {
                using (FileStream xls = new FileStream(file_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    //创建Excel结构扩展类
                    IWorkbook book = null;
                    //检查匹配类型
                    if (file_path.IndexOf(".xlsx") > 0)
                    {
                        book = new XSSFWorkbook(xls);
                        book_map = CopyWorkbook(book, false);
                    }
                    else if (file_path.IndexOf(".xls") > 0)
                    {
                        book = new HSSFWorkbook(xls);
                        book_map = CopyWorkbook(book, true);
                    }
                    else
                    {
                        BlueDataLog.LogError("Excel Table 删除行失败，该文件不是Excel文件，请检查，路径：" + file_path + "！");
                        return false;
                    }
                    //释放临时变量
                    xls.Close();
                    //获取指定Sheet
                    ISheet sheet = book_map.GetSheet(table_name);
                    if (sheet == null)
                    {
                        BlueDataLog.LogError("Excel Table 删除行失败，该Excel文件不存在名为：【" + table_name + "】的sheet，请检查，路径：" + file_path + "！");
                        return false;
                    }
                    if (count <= 0)
                    {
                        BlueDataLog.LogError("Excel Table 删除行失败，删除行数必须大于0，当前值为：【" + count + "】，请检查，路径：" + file_path + "！");
                        return false;
                    }
                    int last_row = sheet.LastRowNum;
                    // The range end is raised to start_row_index + count - 1 when that passes the
                    // last row, so every pass shifts the same span.
                    if (start_row_index + count - 1 > sheet.LastRowNum)
                    {
                        last_row = start_row_index + count - 1;
                    }
                    //删除指定行
                    for (int i = 0; i < count; i++)
                    {
                        sheet.ShiftRows(start_row_index, last_row, -1);
                    }
                }
                //Excel写入
                FileStream fs = File.Create(file_path);
                //向打开的这个xls文件中写入数据
                book_map.Write(fs);
                //关闭释放文件流
                fs.Close();

                return true;
            }
            catch (Exception e)
            {
                BlueDataLog.LogError("Excel Table 删除行失败，注意，写入时请关闭相应Excel，失败异常原因：" + e.Message + "，文件路径：" + file_path + "！");
                return false;
            }
        }
        //file_path：Excel路径；table_name：Excel sheet名；column_index：要删除的列序号；
        public bool RemoveColumnAt(string file_path, string table_name, int column_index)
        {
            // Single-column removal is RemoveColumnRange with count 1, so it shares that method's
            // row-0 bounds and its no-op true results.
            if (RemoveColumnRange(file_path, table_name, column_index, 1))
            {
                return true;
            }
            return false;
        }
        //file_path：Excel路径；table_name：Excel sheet名；start_column_index：要删除的列序号组的开始列序号；count：要从start_column_index开始删除多少列；
        public bool RemoveColumnRange(string file_path, string table_name, int start_column_index, int count)
        {
            //数量检查
            if (count <= 0)
            {
                BlueDataLog.LogError("Excel Table 删除列失败，删除列数参数应大于0，请检查，路径：" + file_path + "！");
                return false;
            }
            //检查Excel是否存在
            if (!File.Exists(file_path))
            {
                BlueDataLog.LogError("Excel Table 删除列失败，该Excel文件不存在，请检查，路径：" + file_path + "！");
                return false;
            }
            //定义复制的Excel
            IWorkbook book_map = null;
            try
            {
                using (FileStream xls = new FileStream(file_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    //创建Excel结构扩展类
                    IWorkbook book = null;
                    //检查匹配类型
                    if (file_path.IndexOf(".xlsx") > 0)
                    {
                        book = new XSSFWorkbook(xls);
                        book_map = CopyWorkbook(book, false);
                    }
                    else if (file_path.IndexOf(".xls") > 0)
                    {
                        book = new HSSFWorkbook(xls);
                        book_map = CopyWorkbook(book, true);
                    }
                    else
                    {
                        BlueDataLog.LogError("Excel Table 删除列失败，该文件不是Excel文件，请检查，路径：" + file_path + "！");
                        return false;
                    }
                    //释放临时变量
                    xls.Close();
                    //获取指定Sheet
                    ISheet sheet = book_map.GetSheet(table_name);
                    if (sheet == null)
                    {
                        BlueDataLog.LogError("Excel Table 删除列失败，该Excel文件不存在名为：【" + table_name + "】的sheet，请检查，路径：" + file_path + "！");
                        return false;
                    }
                    //行的初始化
                    int start_column = start_column_index;
                    // end_column is exclusive: start 2 with count 3 marks columns 2, 3 and 4.
                    int end_column = start_column_index + count;
                    // Row 0 alone decides the column bounds. Without it, or when the range misses
                    // row 0's cells entirely, true is returned and the file is not rewritten.
                    if (sheet.GetRow(0) == null)
                    {
                        return true;
                    }
                    if (start_column >= sheet.GetRow(0).LastCellNum || end_column <= sheet.GetRow(0).FirstCellNum)
                    {
                        return true;
                    }
                    // The range is clamped to row 0's first cell and one-past-last cell, and cells
                    // beyond the range move left by the clamped width.
                    if (start_column < sheet.GetRow(0).FirstCellNum)
                    {
                        start_column = sheet.GetRow(0).FirstCellNum;
                    }
                    if (end_column > sheet.GetRow(0).LastCellNum)
                    {
                        end_column = sheet.GetRow(0).LastCellNum;
                    }
                    //删除指定sheet的列
                    //只能是通过生策略，即原来可以复制的地方全部复制，不可复制的地方去掉指定的列后复制
                    //首先删除原表格中的指定sheet
                    int sheet_index = book_map.GetSheetIndex(table_name);
                    // The sheet is removed and recreated under the same name, which moves it to
                    // the end of the sheet order. Its rows are then rebuilt from the old sheet
                    // object still held in sheet.
                    book_map.RemoveSheetAt(sheet_index);
                    //创建新sheet
                    ISheet sheet_alter = book_map.CreateSheet(table_name);
                    //行循环
                    for (int i = sheet.FirstRowNum; i <= sheet.LastRowNum; i++)
                    {
                        // A row is created for every index in the range, even where the source row
                        // is null, so gaps become empty rows in the rebuilt sheet.
                        IRow row_alter = sheet_alter.CreateRow(i);
                        IRow row = sheet.GetRow(i);
                        if (row == null)
                        {
                            continue;
                        }
                        //列循环
                        for (int j = row.FirstCellNum; j < row.LastCellNum; j++)
                        {
                            if (row.GetCell(j) == null)
                            {
                                continue;
                            }
                            // Cells left of the range keep their index, cells inside
                            // [start_column, end_column) are dropped, and cells at or past
                            // end_column move left by count; for example, removing column B (start
                            // 1, count 1) moves C into B. In a row wider than row 0, cells past
                            // row 0's last cell move by the clamped width too, so none lands on a
                            // kept cell. Values here are copied untrimmed.
                            if (j < start_column)
                            {
                                row_alter.CreateCell(j).SetCellValue(row.GetCell(j).ToString());
                            }
                            else if (j >= end_column)
                            {
                                row_alter.CreateCell(j - (end_column - start_column)).SetCellValue(row.GetCell(j).ToString());
                            }
                        }
                    }
                }
                //Excel写入
                FileStream fs = File.Create(file_path);
                //向打开的这个xls文件中写入数据
                book_map.Write(fs);
                //关闭释放文件流
                fs.Close();

                return true;
            }
            catch (Exception e)
            {
                BlueDataLog.LogError("Excel Table 删除列失败，注意，写入时请关闭相应Excel，失败异常原因：" + e.Message + "，文件路径：" + file_path + "！");
                return false;
            }
        }
        //file_path：Excel路径；table_name：Excel sheet名；row_data：插入行内容；
        public bool InsertRow(string file_path, string table_name, BlueTableRow row_data)
        {
            //获取指定Table表格
            BlueTable table = ExcelReader(file_path, table_name, false);
            // The sheet is read with headers off, so the header row is kept as an ordinary row and
            // written back by the header-less write. Blank sheet rows are not in the table, so the
            // rewritten sheet loses them and its rows close up. The overwrite write keeps the
            // sheet's position and column widths.
            if (table == null)
            {
                return false;
            }
            //表格结构修改
            if (!table.AddRow(row_data))
            {
                // When BlueTable.AddRow rejects the row, the file is left untouched.
                return false;
            }
            //表格写回Excel
            return ExcelWriter(file_path, table, true, false);
        }
        //file_path：Excel路径；table_name：Excel sheet名；column_data：插入列内容；
        public bool InsertColumn(string file_path, string table_name, BlueTableColumn column_data)
        {
            //获取指定Table表格
            BlueTable table = ExcelReader(file_path, table_name, false);
            // Same read-change-write cycle as InsertRow; the file is rewritten only when AddColumn
            // reports success.
            if (table == null)
            {
                return false;
            }
            //表格结构修改
            if (!table.AddColumn(column_data))
            {
                return false;
            }
            //表格写回Excel
            return ExcelWriter(file_path, table, true, false);
        }
        //file_path：Excel路径；table_name：Excel sheet名；row_index：插入行的位置序号；row_data：插入行内容；is_first_row_column_name：是否以Excel第一行作为列名（默认是true）；
        public bool InsertRowAt(string file_path, string table_name, int row_index, BlueTableRow row_data, bool is_first_row_column_name = true)
        {
            //获取指定Table表格
            BlueTable table = ExcelReader(file_path, table_name, false);
            if (table == null)
            {
                return false;
            }
            //忽略第一行偏移量
            int r_i = row_index;
            if (is_first_row_column_name)
            {
                // With headers on, the table's row 0 is the header row, so the offset places
                // row_index 0 directly below it; positions count only non-blank rows.
                r_i += 1;
            }
            //表格结构修改
            if (!table.InsertRow(r_i, row_data))
            {
                return false;
            }
            //表格写回Excel
            return ExcelWriter(file_path, table, true, false);
        }
        //file_path：Excel路径；table_name：Excel sheet名；column_index：插入列的位置序号；column_data：插入列内容；
        public bool InsertColumnAt(string file_path, string table_name, int column_index, BlueTableColumn column_data)
        {
            //获取指定Table表格
            BlueTable table = ExcelReader(file_path, table_name, false);
            // column_index is passed to BlueTable.InsertColumn unchanged, and the sheet is
            // rewritten in place with its position and widths kept, only when the insertion
            // succeeds.
            if (table == null)
            {
                return false;
            }
            //表格结构修改
            if (!table.InsertColumn(column_index, column_data))
            {
                return false;
            }
            //表格写回Excel
            return ExcelWriter(file_path, table, true, false);
        }

        #endregion
    }
}
