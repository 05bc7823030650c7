/*
 * Reads the spreadsheet configuration for one task and collects it as table sets grouped by kind.
 * LoadData first feeds the two system-variable extension workbooks to InputTypeConfig and
 * BlueVarManager. It then parses the task's index text file into a DataIndex that names, per kind,
 * which workbooks and sheets to read, loads those formula, trigger, state and respond sheets, and
 * finally scans three extension folders. Every problem is reported to FrameworkErrorManager and
 * loading carries on, so one call gathers every error at once. Each problem turns the overall
 * result false, except a missing or empty index file and a missing formula workbook, which are
 * warnings only.
 * A static flag makes the system-variable and extension steps run only on the first call, while
 * the task tables are read on every call.
 */
using Blueprint.Data;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System;
using System.Collections.Generic;
using System.IO;

namespace Blueprint.ExcelLoad
{
    public class ExcelDataLoader : IDataLoader
    {
        /// <summary>
        /// Both arguments are only stored, and no file is touched until LoadData. data_dir is the
        /// root under which the Blueprint folder is expected, and task_name picks the subfolder
        /// holding the index file and the task workbooks.
        /// </summary>
        public ExcelDataLoader(string data_dir, string task_name)
        {
            _dataDiretory = data_dir;
            _taskName = task_name;
            // Every table in this class is read through this reader, so it must be set here before
            // LoadData runs.
            _reader.Setter(new BlueExcelReader());
        }

        /// <summary>
        /// The key is the kind of table (Formula, Trigger, State, Respond and the three Extension
        /// kinds), and the list holds one set per workbook in load order. Entries are only ever
        /// appended, so calling LoadData again on the same instance adds the task workbooks a
        /// second time.
        /// </summary>
        private Dictionary<string,List<BlueTableSet>> _tableSetDic = new Dictionary<string, List<BlueTableSet>>();

        public Dictionary<string, List<BlueTableSet>> TableSetDic
        {
            get { return _tableSetDic; }
        }

        private BlueReaderFactory _reader = new BlueReaderFactory();

        private string _dataDiretory = string.Empty;                                

        private string _taskName = string.Empty;
       
        /// <summary>
        /// This flag is static, so every instance shares it. Once any loader has finished LoadData,
        /// later calls on any instance skip the system-variable and extension steps and only reload
        /// the task tables into their own dictionary. It is set even when loading failed, so those
        /// steps are never retried.
        /// </summary>
        private static bool _loaded = false;               

        /// <summary>
        /// Returns true only if every step succeeded. Any missing file, unreadable sheet, malformed
        /// index line or failed Init makes it false, yet the remaining steps still run.
        /// </summary>
        public bool LoadData()
        {
            bool result = true;
            if (!_loaded)
            {
                if (File.Exists(_dataDiretory + "/Blueprint/Config/" + "系统变量扩展" + "/" + "系统变量及初始化扩展.xls"))
                {
                    // Reads columns A to B of the Extension sheet; a null result is treated as a
                    // failed read and logged as an Error.
                    BlueTable inputTable = _reader.TableReader(_dataDiretory + "/Blueprint/Config/" + "系统变量扩展" + "/" + "系统变量及初始化扩展.xls", "Extension", "A", "B",true);
                    if (inputTable == null)
                    {
                        FrameworkErrorManager.Add(FrameworkError.Error("无", "系统变量及初始化扩展表加载错误，请检查！", _dataDiretory + "/Blueprint/Config/" + "系统变量扩展" + "/" + "系统变量及初始化扩展.xls"));
                        result = false;
                    }
                    else
                    {
                        // A false return from InputTypeConfig.Init only marks the overall result
                        // as failed here; the loader logs nothing extra for it.
                        if(!InputTypeConfig.Init(inputTable))
                        {
                            result = false;
                        }
                    }
                }
                else
                {
                    // A missing workbook is logged as an Error but does not stop the rest of the
                    // load.
                    FrameworkErrorManager.Add(FrameworkError.Error("无", "系统变量及初始化扩展表不存在，系统变量将无法识别和初始化！",  _dataDiretory + "/Blueprint/Config/" + "系统变量扩展" + "/" + "系统变量及初始化扩展.xls"));
                    result = false;
                }
            }

            if (!_loaded)
            {
                if (File.Exists(_dataDiretory + "/Blueprint/Config/" + "系统变量扩展" + "/" +"BlueVar变量扩展.xls"))
                {
                    BlueTable bvTable = _reader.TableReader(_dataDiretory + "/Blueprint/Config/" + "系统变量扩展" + "/" + "BlueVar变量扩展.xls", "Extension", "A", "B",true);
                    if (bvTable == null)
                    {
                        FrameworkErrorManager.Add(FrameworkError.Error("无", "BlueVar变量扩展表加载错误，请检查！", _dataDiretory + "/Blueprint/Config/" + "系统变量扩展" + "/" + "BlueVar变量扩展.xls" ));
                        result = false;
                    }
                    else
                    {
                        if(!BlueVarManager.Init(bvTable))
                        {
                            result = false;
                        }
                    }
                }
                else
                {
                    FrameworkErrorManager.Add(FrameworkError.Error("无", "BlueVar变量扩展表不存在，BlueVar变量将无法识别！",  _dataDiretory + "/Blueprint/Config/" + "系统变量扩展" + "/" + "BlueVar变量扩展.xls"));
                    result = false;
                }
            }

            // Built fresh on every call, so the task tables always follow the current contents of
            // the index file.
            DataIndex dataIndex = new DataIndex();
            if (!File.Exists(_dataDiretory + "/Blueprint/数据表格/" + _taskName + "/数据表格索引.txt"))
            {
                FrameworkErrorManager.Add(FrameworkError.Warning("无", "数据表格索引文件不存在，请检查，此处将采用默认值，都读取MAIN表！", _dataDiretory + "/Blueprint/数据表格/" + _taskName + "/数据表格索引.txt"));
                // With no index file, the loader falls back to reading sheet MAIN from 触发表.xls,
                // 状态表.xls, 公式表.xls and 响应表.xls in the task folder. This path is logged only as a
                // warning and does not make the result false.
                dataIndex.AddTemplete();
            }
            else
            {
                // The whole text is read once only to test for an empty file, and the file is then
                // reopened for line-by-line parsing. A file holding only spaces or blank lines is
                // not empty, so it skips the fallback and yields an index with no entries, which
                // loads no task tables.
                string indexText = File.ReadAllText(_dataDiretory + "/Blueprint/数据表格/" + _taskName + "/数据表格索引.txt");
                if (indexText != string.Empty)
                {
                    FileStream dataIndexFileStream = new FileStream(_dataDiretory + "/Blueprint/数据表格/" + _taskName + "/数据表格索引.txt", FileMode.Open);
                    StreamReader dataIndexReader = new StreamReader(dataIndexFileStream);

                    // A header line switches tableMode, which then applies to every following
                    // entry line until the next header; blank lines are ignored.
                    string line = dataIndexReader.ReadLine();
                    string tableMode = string.Empty;
                    while (line != null)
                    {
                        if (line.Trim() != string.Empty)
                        {
                            // Headers are matched after trimming and accept either the full-width
                            // or the ASCII colon.
                            if (line.Trim() == "公式表：" || line.Trim() == "公式表:")
                            {
                                tableMode = "公式表";
                            }
                            else if (line.Trim() == "触发表：" || line.Trim() == "触发表:")
                            {
                                tableMode = "触发表";
                            }
                            else if (line.Trim() == "状态表：" || line.Trim() == "状态表:")
                            {
                                tableMode = "状态表";
                            }
                            else if (line.Trim() == "响应表：" || line.Trim() == "响应表:")
                            {
                                tableMode = "响应表";
                            }
                            else if (tableMode == "公式表")
                            {
                                // An entry line is split on both colon forms and must give exactly
                                // two parts. For example, 'TriggerA:MAIN，Sub' gives workbook
                                // 'TriggerA' with sheets 'MAIN' and 'Sub', while 'A:B:C' gives
                                // three parts and is rejected. Sheet names are split on ASCII or
                                // full-width commas, so a trailing comma also adds an empty sheet
                                // name.
                                string[] sheetArray = line.Trim().Split(new char[] { ':', '：' });
                                if (sheetArray.Length == 2)
                                {
                                    string table = sheetArray[0].Trim();
                                    sheetArray = sheetArray[1].Split(new char[] { ',', '，' });
                                    foreach (string sheet in sheetArray)
                                    {
                                        dataIndex.AddFormulaTable(table, sheet.Trim());
                                    }
                                }
                                else
                                {
                                    FrameworkErrorManager.Add(FrameworkError.Warning("无", "数据表格索引文件中“公式表”填写格式错误，应为 （表格名:sheet1,sheet2）的形式，当前行为：" + line + "！", _dataDiretory + "/Blueprint/数据表格/" + _taskName + "/数据表格索引.txt"));
                                    result = false;
                                }
                            }
                            else if (tableMode == "触发表")
                            {
                                string[] sheetArray = line.Trim().Split(new char[] { ':', '：' });
                                if (sheetArray.Length == 2)
                                {
                                    string table = sheetArray[0].Trim();
                                    sheetArray = sheetArray[1].Split(new char[] { ',', '，' });
                                    foreach (string sheet in sheetArray)
                                    {
                                        dataIndex.AddTriggerTable(table, sheet.Trim());
                                    }
                                }
                                else
                                {
                                    FrameworkErrorManager.Add(FrameworkError.Warning("无", "数据表格索引文件中“触发表”填写格式错误，应为 （表格名:sheet1,sheet2）的形式，当前行为：" + line + "！", _dataDiretory + "/Blueprint/数据表格/" + _taskName + "/数据表格索引.txt"));
                                    result = false;
                                }
                            }
                            else if (tableMode == "状态表")
                            {
                                string[] sheetArray = line.Trim().Split(new char[] { ':', '：' });
                                if (sheetArray.Length == 2)
                                {
                                    string table = sheetArray[0].Trim();
                                    sheetArray = sheetArray[1].Split(new char[] { ',', '，' });
                                    foreach (string sheet in sheetArray)
                                    {
                                        dataIndex.AddStateTable(table, sheet.Trim());
                                    }
                                }
                                else
                                {
                                    FrameworkErrorManager.Add(FrameworkError.Warning("无", "数据表格索引文件中“状态表”填写格式错误，应为 （表格名:sheet1,sheet2）的形式，当前行为：" + line + "！", _dataDiretory + "/Blueprint/数据表格/" + _taskName + "/数据表格索引.txt"));
                                    result = false;
                                }
                            }
                            else if (tableMode == "响应表")
                            {
                                string[] sheetArray = line.Trim().Split(new char[] { ':', '：' });
                                if (sheetArray.Length == 2)
                                {
                                    string table = sheetArray[0].Trim();
                                    sheetArray = sheetArray[1].Split(new char[] { ',', '，' });
                                    foreach (string sheet in sheetArray)
                                    {
                                        dataIndex.AddRespondTable(table, sheet.Trim());
                                    }
                                }
                                else
                                {
                                    FrameworkErrorManager.Add(FrameworkError.Warning("无", "数据表格索引文件中“响应表”填写格式错误，应为 （表格名:sheet1,sheet2）的形式，当前行为：" + line + "！", _dataDiretory + "/Blueprint/数据表格/" + _taskName + "/数据表格索引.txt"));
                                    result = false;
                                }
                            }
                            else
                            {
                                // A non-header line that comes before any header has no kind to
                                // belong to, so it is rejected with a warning.
                                FrameworkErrorManager.Add(FrameworkError.Warning("无", "数据表格索引文件中当前行填写格式错误，没有所属表格，当前行内容为：" + line + "！", _dataDiretory + "/Blueprint/数据表格/" + _taskName + "/数据表格索引.txt"));
                                result = false;
                            }
                        }
                        line = dataIndexReader.ReadLine();
                    }
                    // Closing the reader also closes the FileStream it wraps.
                    dataIndexReader.Close();
                }
                else
                {
                    FrameworkErrorManager.Add(FrameworkError.Warning("无", "数据表格索引文件为空，请检查，此处将采用默认值，都读取MAIN表！", _dataDiretory + "/Blueprint/数据表格/" + _taskName + "/数据表格索引.txt"));
                    dataIndex.AddTemplete();
                }
            }

            // All four kinds look up workbook names in the same task folder by appending .xls.
            // Each kind runs even if an earlier one failed.
            if (!LoadFormulaTable(dataIndex.FormulaTableDic, _dataDiretory + "/Blueprint/数据表格/" + _taskName + "/"))
            {
                result = false;
            }

            if (!LoadTriggerTable(dataIndex.TriggerTableDic, _dataDiretory + "/Blueprint/数据表格/" + _taskName + "/"))
            {
                result = false;
            }

            if (!LoadStateTable(dataIndex.StateTableDic, _dataDiretory + "/Blueprint/数据表格/" + _taskName + "/"))
            {
                result = false;
            }

            if (!LoadRespondTable(dataIndex.RespondTableDic, _dataDiretory + "/Blueprint/数据表格/" + _taskName + "/"))
            {
                result = false;
            }

            if (!_loaded)
            {
                // The extension folders are shared by all tasks and sit outside the task folder,
                // so they are read only on the first call.
                if (!LoadTriggerExtension(_dataDiretory + "/Blueprint/扩展表格/" + "触发函数扩展" + "/"))
                {
                    result = false;
                }
            }

            if (!_loaded)
            {
                if (!LoadStateExtension(_dataDiretory + "/Blueprint/扩展表格/" + "状态表达式扩展" + "/"))
                {
                    result = false;
                }
            }

            if (!_loaded)
            {
                if (!LoadRespondExtension(_dataDiretory + "/Blueprint/扩展表格/" + "响应函数扩展" + "/"))
                {
                    result = false;
                }
            }

            // Set unconditionally, so a first call that failed still counts as loaded.
            _loaded = true;
            return result;
        }

        /// <summary>
        /// For each workbook named in the index, reads every listed sheet over columns A to E,
        /// strips rows whose first cell starts with // or whose second cell is empty, then appends
        /// the workbook's set under Formula. Unlike the other kinds, a missing workbook is only a
        /// warning here, and that workbook is skipped. A missing sheet is skipped too, but the
        /// workbook's set is still added, even if it ends up with no tables.
        /// </summary>
        private bool LoadFormulaTable(Dictionary<string, List<string>> sheet_dic, string file_path)
        {
            bool result = true;
            foreach (string key in sheet_dic.Keys)
            {
                if (!File.Exists(file_path + key + ".xls"))
                {
                    FrameworkErrorManager.Add(FrameworkError.Warning("无", "该公式表不存在，如果需要使用变量和公式，请添加该公式表！", file_path + key + ".xls"));
                    continue;
                }
                BlueTableSet tableSet = new BlueTableSet(file_path + key + ".xls");
                for (int i = 0; i < sheet_dic[key].Count; i++)
                {
                    BlueTable table = _reader.TableReader(file_path + key + ".xls", sheet_dic[key][i], "A", "E",true);
                    if (table == null)
                    {
                        FrameworkErrorManager.Add(FrameworkError.Warning("sheet名：" + sheet_dic[key][i], "该sheet不存在或表格为空！", file_path + key + ".xls"));
                        result = false;
                        continue;
                    }
                    for (int j = 0; j < table.RowCount; j++)
                    {
                        // After RemoveRow the next row moves into index j, so j is stepped back to
                        // recheck that slot. With rows '//a', 'x', '//b': row 0 is removed and j
                        // returns to 0, which now holds 'x' and stays; '//b' then sits at index 1
                        // and is removed.
                        if (table[j][0].StartsWith("//") || table[j][1] == string.Empty)
                        {
                            table.RemoveRow(j);
                            j--;
                            continue;
                        }
                    }
                    tableSet.AddTable(table.ID, table);
                }

                if (_tableSetDic.ContainsKey("Formula"))
                {
                    _tableSetDic["Formula"].Add(tableSet);
                }
                else
                {
                    _tableSetDic.Add("Formula", new List<BlueTableSet>() { tableSet });
                }
            }
            return result;
        }

        /// <summary>
        /// Follows the same flow as the formula loader over columns A to D, but a missing workbook
        /// is logged as an Error and the row filter differs.
        /// </summary>
        private bool LoadTriggerTable(Dictionary<string, List<string>> sheet_dic, string file_path)
        {
            bool result = true;
            foreach (string key in sheet_dic.Keys)
            {
                if (!File.Exists(file_path + key + ".xls"))
                {
                    FrameworkErrorManager.Add(FrameworkError.Error("无", "该触发表不存在，请添加相应触发表！", file_path + key + ".xls"));
                    result = false;
                    continue;
                }
                BlueTableSet tableSet = new BlueTableSet(file_path + key + ".xls");
                for (int i = 0; i < sheet_dic[key].Count; i++)
                {
                    BlueTable table = _reader.TableReader(file_path + key + ".xls", sheet_dic[key][i], "A", "D",true);
                    if (table == null)
                    {
                        FrameworkErrorManager.Add(FrameworkError.Warning("sheet名：" + sheet_dic[key][i], "该sheet不存在或表格为空！", file_path + key + ".xls"));
                        result = false;
                        continue;
                    }
                    for (int j = 0; j < table.RowCount; j++)
                    {
                        if (table[j][0].StartsWith("//"))
                        {
                            table.RemoveRow(j);
                            j--;
                            continue;
                        }
                        // A row is kept when both the second and third cells are filled, or when
                        // the trimmed second cell begins with #start or #end in any letter case;
                        // every other row is removed. For example, a second cell of '#END' with an
                        // empty third cell stays, while 'Jump' with an empty third cell is
                        // dropped.
                        if (!(table[j][1] == string.Empty || table[j][2] == string.Empty) || (table[j][1].Trim().StartsWith("#start", StringComparison.CurrentCultureIgnoreCase) || table[j][1].Trim().StartsWith("#end", StringComparison.CurrentCultureIgnoreCase)))
                        {
                            continue;
                        }
                        else
                        {
                            table.RemoveRow(j);
                            j--;
                            continue;
                        }
                    }
                    tableSet.AddTable(table.ID, table);
                }

                if (_tableSetDic.ContainsKey("Trigger"))
                {
                    _tableSetDic["Trigger"].Add(tableSet);
                }
                else
                {
                    _tableSetDic.Add("Trigger", new List<BlueTableSet>() { tableSet });
                }
            }
            return result;
        }

        private bool LoadStateTable(Dictionary<string, List<string>> sheet_dic, string file_path)
        {
            bool result = true;
            foreach (string key in sheet_dic.Keys)
            {
                if (!File.Exists(file_path + key + ".xls"))
                {
                    FrameworkErrorManager.Add(FrameworkError.Error("无", "该状态表不存在，请添加相应状态表！", file_path + key + ".xls"));
                    result = false;
                    continue;
                }
                BlueTableSet tableSet = new BlueTableSet(file_path + key + ".xls");
                for (int i = 0; i < sheet_dic[key].Count; i++)
                {
                    BlueTable table = _reader.TableReader(file_path + key + ".xls", sheet_dic[key][i], "A", "I",true);
                    if (table == null)
                    {
                        FrameworkErrorManager.Add(FrameworkError.Warning("sheet名：" + sheet_dic[key][i], "该sheet不存在或表格为空！", file_path + key + ".xls"));
                        result = false;
                        continue;
                    }
                    for (int j = 0; j < table.RowCount; j++)
                    {
                        if (table[j][0].StartsWith("//"))
                        {
                            table.RemoveRow(j);
                            j--;
                            continue;
                        }
                        // An object name starting with // is reported as an Error with its cell
                        // position, but the row stays in the table rather than being treated as a
                        // comment.
                        if (table[j][1].StartsWith("//"))
                        {
                            FrameworkErrorManager.Add(FrameworkError.Error(table.Pos(j, 1), "此对象名以//开头，请查看填写是否正确！", file_path + key + ".xls"));
                            result = false;
                            continue;
                        }
                        // A row is kept if any of cells 1 to 8 holds text, or if cell 1 begins
                        // with #start or #end in any letter case. Unlike the trigger and respond
                        // loaders, cell 1 is not trimmed before this test.
                        if (!(table[j][1] == string.Empty && table[j][2] == string.Empty && table[j][3] == string.Empty && table[j][4] == string.Empty && table[j][5] == string.Empty && table[j][6] == string.Empty && table[j][7] == string.Empty && table[j][8] == string.Empty) || (table[j][1].StartsWith("#start", StringComparison.CurrentCultureIgnoreCase) || table[j][1].StartsWith("#end", StringComparison.CurrentCultureIgnoreCase)))
                        {
                            continue;
                        }
                        else
                        {
                            table.RemoveRow(j);
                            j--;
                            continue;
                        }
                    }
                    tableSet.AddTable(table.ID, table);
                }

                if (_tableSetDic.ContainsKey("State"))
                {
                    _tableSetDic["State"].Add(tableSet);
                }
                else
                {
                    _tableSetDic.Add("State", new List<BlueTableSet>() { tableSet });
                }
            }
            return result;
        }

        /// <summary>
        /// Applies the same row rules as the trigger loader, including the #start and #end
        /// exception, but reads columns A to E and files the sets under Respond.
        /// </summary>
        private bool LoadRespondTable(Dictionary<string, List<string>> sheet_dic, string file_path)
        {
            bool result = true;
            foreach (string key in sheet_dic.Keys)
            {
                if (!File.Exists(file_path + key + ".xls"))
                {
                    FrameworkErrorManager.Add(FrameworkError.Error("无", "该响应表不存在，请添加相应响应表！", file_path + key + ".xls"));
                    result = false;
                    continue;
                }
                BlueTableSet tableSet = new BlueTableSet(file_path + key + ".xls");
                for (int i = 0; i < sheet_dic[key].Count; i++)
                {
                    BlueTable table = _reader.TableReader(file_path + key + ".xls", sheet_dic[key][i], "A", "E",true);
                    if (table == null)
                    {
                        FrameworkErrorManager.Add(FrameworkError.Warning("sheet名：" + sheet_dic[key][i], "该sheet不存在或表格为空！", file_path + key + ".xls"));
                        result = false;
                        continue;
                    }
                    for (int j = 0; j < table.RowCount; j++)
                    {
                        if (table[j][0].StartsWith("//"))
                        {
                            table.RemoveRow(j);
                            j--;
                            continue;
                        }
                        if (!(table[j][1] == string.Empty || table[j][2] == string.Empty) || (table[j][1].Trim().StartsWith("#start", StringComparison.CurrentCultureIgnoreCase) || table[j][1].Trim().StartsWith("#end", StringComparison.CurrentCultureIgnoreCase)))
                        {
                            continue;
                        }
                        else
                        {
                            table.RemoveRow(j);
                            j--;
                            continue;
                        }
                    }
                    tableSet.AddTable(table.ID, table);
                }

                if (_tableSetDic.ContainsKey("Respond"))
                {
                    _tableSetDic["Respond"].Add(tableSet);
                }
                else
                {
                    _tableSetDic.Add("Respond", new List<BlueTableSet>() { tableSet });
                }
            }
            return result;
        }

        /// <summary>
        /// Loads every .xls workbook under the folder and its subfolders, each as its own set under
        /// TriggerExtension. A missing folder is logged as an Error and ends the method at once. A
        /// workbook without a readable Extension sheet is skipped, and no set is added for it.
        /// </summary>
        private bool LoadTriggerExtension(string file_directory)
        {
            bool result = true;
            if (!Directory.Exists(file_directory))
            {
                FrameworkErrorManager.Add(FrameworkError.Error("无", "触发函数扩展目录不存在，请添加！", file_directory));
                return false;
            }
            // A search pattern with a three-letter extension also matches longer extensions such
            // as .xlsx, so those files have to be filtered out in the loop.
            string[] fileArray = Directory.GetFiles(file_directory, "*.xls", SearchOption.AllDirectories);
            foreach (string filePath in fileArray)
            {
                if (filePath.EndsWith("xlsx"))
                {
                    continue;
                }
                BlueTableSet tableSet = new BlueTableSet(filePath);
                BlueTable table = _reader.TableReader(filePath, "Extension", "A", "B",true);
                if (table == null)
                {
                    FrameworkErrorManager.Add(FrameworkError.Warning("sheet名：Extension", "该sheet不存在或表格为空！", filePath));
                    result = false;
                    continue;
                }
                for (int i = 0; i < table.RowCount; i++)
                {
                    // Rows that are comments, or that have either cell empty, are removed, and i
                    // is stepped back after each removal so the row that shifts into its place is
                    // checked too.
                    if (table[i][0].StartsWith("//"))
                    {
                        table.RemoveRow(i);
                        i--;
                        continue;
                    }
                    else if (table[i][0] == string.Empty || table[i][1] == string.Empty)
                    {
                        table.RemoveRow(i);
                        i--;
                        continue;
                    }
                }
                tableSet.AddTable(table.ID, table);

                if (_tableSetDic.ContainsKey("TriggerExtension"))
                {
                    _tableSetDic["TriggerExtension"].Add(tableSet);
                }
                else
                {
                    _tableSetDic.Add("TriggerExtension", new List<BlueTableSet>() { tableSet });
                }
            }
            return result;
        }

        /// <summary>
        /// Follows the same flow as the trigger extension loader, but files each workbook under
        /// StateExtension.
        /// </summary>
        private bool LoadStateExtension(string file_directory)
        {
            bool result = true;
            if (!Directory.Exists(file_directory))
            {
                FrameworkErrorManager.Add(FrameworkError.Error("无", "状态表达式扩展目录不存在，请添加！", file_directory));
                return false;
            }
            string[] fileArray = Directory.GetFiles(file_directory, "*.xls", SearchOption.AllDirectories);
            foreach (string filePath in fileArray)
            {
                if (filePath.EndsWith("xlsx"))
                {
                    continue;
                }
                BlueTableSet tableSet = new BlueTableSet(filePath);
                BlueTable table = _reader.TableReader(filePath, "Extension", "A", "B",true);
                if (table == null)
                {
                    FrameworkErrorManager.Add(FrameworkError.Warning("sheet名：Extension", "该sheet不存在或表格为空！", filePath));
                    result = false;
                    continue;
                }
                for (int i = 0; i < table.RowCount; i++)
                {
                    if (table[i][0].StartsWith("//"))
                    {
                        table.RemoveRow(i);
                        i--;
                        continue;
                    }
                    else if (table[i][0] == string.Empty || table[i][1] == string.Empty)
                    {
                        table.RemoveRow(i);
                        i--;
                        continue;
                    }
                }
                tableSet.AddTable(table.ID, table);

                if (_tableSetDic.ContainsKey("StateExtension"))
                {
                    _tableSetDic["StateExtension"].Add(tableSet);
                }
                else
                {
                    _tableSetDic.Add("StateExtension", new List<BlueTableSet>() { tableSet });
                }
            }
            return result;
        }

        /// <summary>
        /// Follows the same flow as the trigger extension loader, but files each workbook under
        /// RespondExtension.
        /// </summary>
        private bool LoadRespondExtension(string file_directory)
        {
            bool result = true;
            if (!Directory.Exists(file_directory))
            {
                FrameworkErrorManager.Add(FrameworkError.Error("无", "响应函数扩展目录不存在，请添加！", file_directory));
                return false;
            }
            string[] fileArray = Directory.GetFiles(file_directory, "*.xls", SearchOption.AllDirectories);
            foreach (string filePath in fileArray)
            {
                if (filePath.EndsWith("xlsx"))
                {
                    continue;
                }
                BlueTableSet tableSet = new BlueTableSet(filePath);
                BlueTable table = _reader.TableReader(filePath, "Extension", "A", "B",true);
                if (table == null)
                {
                    FrameworkErrorManager.Add(FrameworkError.Warning("sheet名：Extension", "该sheet不存在或表格为空！", filePath));
                    result = false;
                    continue;
                }
                for (int i = 0; i < table.RowCount; i++)
                {
                    if (table[i][0].StartsWith("//"))
                    {
                        table.RemoveRow(i);
                        i--;
                        continue;
                    }
                    else if (table[i][0] == string.Empty || table[i][1] == string.Empty)
                    {
                        table.RemoveRow(i);
                        i--;
                        continue;
                    }
                }
                tableSet.AddTable(table.ID, table);

                if (_tableSetDic.ContainsKey("RespondExtension"))
                {
                    _tableSetDic["RespondExtension"].Add(tableSet);
                }
                else
                {
                    _tableSetDic.Add("RespondExtension", new List<BlueTableSet>() { tableSet });
                }
            }
            return result;
        }
    }
}
