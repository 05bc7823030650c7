/*
 * Loads a case folder into the global data center. CaseFileLoad reads the "ID" sheet of BlueID.xls
 * under TEE_PATH/case name, and for each usable ID row reads that name's .xls "BLUE" sheet. Tables
 * and rows are numbered from the global start indices. UpdateIDTable counts ID rows the same way
 * to find one table and rewrites its description. Both store the folder and case name in fields
 * that Clear empties.
 */
using System;
using System.IO;
using Blueprint.Data;

namespace Blueprint.TEE
{
    public class Blueprint_TEE_FileManager
    {
        private string _caseName = "";        
        private string _fileDir = "";

        public Blueprint_TEE_FileManager()
        {
        }

        public void CaseFileLoad(string case_name)
        {
            _fileDir = Blueprint_TEE_Global.TEE_PATH;
            _caseName = case_name;

            string file_path = _fileDir + "/" + _caseName + "/";
            if (File.Exists(file_path + "BlueID.xls"))
            {
                BlueTable id_table = Blueprint_TEE_Global.Reader.TableReader(file_path + "BlueID.xls", "ID", "A", "D", true);
                if (id_table == null)
                {
                    TEEDebug.LogError("ID文件路径：" + file_path + "BlueID.xls，Sheet名：ID，该BlueID表加载失败，请检查！", _caseName);
                    return;
                }
                // Both counters start one below the global start values, so the first increment
                // gives the start index.
                int table_index = Blueprint_TEE_Global.START_TABLE_INDEX - 1;
                int row_index = Blueprint_TEE_Global.START_ROW_INDEX - 1;
                for (int i = 0; i < id_table.RowCount; i++)
                {
                    // An ID row is skipped when column A starts with "//" or is empty, or when
                    // column B is empty; skipped rows use up no table index.
                    if (!id_table[i][0].StartsWith("//") && id_table[i][0] != "" && id_table[i][1] != "")
                    {
                        string file_name = file_path + id_table[i][0] + ".xls";
                        // The table index is taken before the file is checked, so a missing or
                        // unreadable file still uses up its number; the row counter restarts for
                        // each table.
                        table_index++;
                        row_index = Blueprint_TEE_Global.START_ROW_INDEX - 1;
                        if (File.Exists(file_name))
                        {
                            string[] data_sheet_id_list = { "BLUE" };
                            BlueTableSet data_table_set = Blueprint_TEE_Global.Reader.TableSetReader(file_name, data_sheet_id_list, true);
                            if (data_table_set == null)
                            {
                                TEEDebug.LogError("Blue数据文件路径：" + file_name + "，该Blue数据表加载失败，请检查！", _caseName);
                                continue;
                            }
                            Blueprint_TEE_Global.DataCenter.AddTableInfo(table_index, id_table[i][1]);
                            for (int j = 0; j < data_table_set["BLUE"].RowCount; j++)
                            {
                                // Data rows marked "//" or with an empty column B are skipped; the
                                // others are numbered one after another from the start row,
                                // whatever column B says.
                                if (!data_table_set["BLUE"][j][0].StartsWith("//") && data_table_set["BLUE"][j][1] != "")
                                {
                                    row_index++;
                                    // The ID name becomes the table name and the ID description
                                    // becomes its title.
                                    Blueprint_TEE_Global.DataCenter.AddTableData(table_index, row_index, data_table_set["BLUE"][j], id_table[i][0], id_table[i][1]);
                                }
                            }
                        }
                        else
                        { 
                            TEEDebug.LogError("ID文件路径：" + file_path + "BlueID.xls，Sheet名：ID，该BlueID表加载失败，请检查！", _caseName);
                        }
                    }
                }
            }            
        }

        public void UpdateIDTable(int table_index, string case_name, string title_info)
        {
            _fileDir = Blueprint_TEE_Global.TEE_PATH;
            _caseName = case_name;

            string file_path = _fileDir + "/" + _caseName + "/";
            if (File.Exists(file_path + "BlueID.xls"))
            {
                BlueTable id_table = Blueprint_TEE_Global.Reader.TableReader(file_path + "BlueID.xls", "ID", "A", "D", true);
                if (id_table == null)
                {
                    TEEDebug.LogError("ID文件路径：" + file_path + "BlueID.xls，Sheet名：ID，该BlueID表加载失败，请检查！", _caseName);
                    return;
                }

                // Counts usable ID rows by the same rule as CaseFileLoad, so table_index points at
                // the same table.
                int tindex = Blueprint_TEE_Global.START_TABLE_INDEX - 1;
                for (int i = 0; i < id_table.RowCount; i++)
                {
                    if (!id_table[i][0].StartsWith("//") && id_table[i][0] != "" && id_table[i][1] != "")
                    {
                        tindex++;
                        if (tindex == table_index)
                        {
                            id_table[i][1] = title_info;
                            // Only the matched row is changed; a header row is put at the top
                            // before the sheet is written back, and the method stops after the
                            // first match, writing nothing when no row matches.
                            id_table.InsertRow(0, "ID", "DESCRIPTION", "TIME", "PARA");
                            Blueprint_TEE_Global.Writer.TableWriter(file_path + "BlueID.xls", id_table, true);
                            return;
                        }
                    }
                }
            }        
        }

        public void Clear()
        {
            _caseName = "";
            _fileDir = "";
        }
    }
}
