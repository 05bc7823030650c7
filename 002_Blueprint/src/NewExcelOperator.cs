/*
 * Reads and writes spreadsheet sheets through one shared Blueprint.Data reader and writer, and
 * lets a failed write be retried from a warning prompt. Each editing method loads the whole sheet,
 * changes it in memory, and writes the whole table back through WriteFile. WriteFile first stores
 * the path, table and overwrite flag in fields, because the retry methods take no arguments and
 * rebuild the write from those fields. It then registers an error handler with BlueWriterFactory
 * and makes the first attempt. If the write reports an error, the handler hands the message to
 * WarningTips together with the matching retry method.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters; 
using UnityEngine;
using Blueprint.Data;

/// <summary>
///  excel typer
/// </summary>
public class NewExcelOperator
{
    /// <summary>
    /// The reader and writer are static, so every instance shares them; the static constructor sets
    /// them up once for the type.
    /// </summary>
    private static BlueReaderFactory _reader;
    private static BlueWriterFactory _writer;
    private string _filePath;
    private BlueTable _blueTable;
    private BlueTableSet _blueTableSet;
    private bool _overFlag;
	/// <summary>
    /// 静态方法初始化，确保只加载一次
    /// </summary>
    static NewExcelOperator()
    {
        _reader = new BlueReaderFactory();
        _writer = new BlueWriterFactory();
        _reader.Setter(new BlueExcelReader());
        _writer.Setter(new BlueExcelWriter());
    }
	
	public NewExcelOperator(){
	}
	
	/// <summary>
    /// Excel对象
    /// </summary>
    /// <returns></returns>
	public BlueTableSet ExcelReader(string file_path, string[] sheet_name) {
        return _reader.TableSetReader(file_path, sheet_name, true);
    }
	
	public BlueTable ExcelReader(string file_path, string sheet_name) 
    {
        return _reader.TableReader(file_path, sheet_name, true);
    }
	
	public BlueTable ExcelReader(string file_path, string sheet_name,
        string start_position, string end_position)
    {
        return _reader.TableReader(file_path, sheet_name, start_position,
            end_position, true);
    }
    /// <summary>
    /// The first list becomes the title row, and each inner list of insert_content becomes one row
    /// in order. A new BlueTable is built here instead of reading the existing sheet.
    /// </summary>
    public bool ExcelWriter(string file_path, string sheet_name, List<string> column_name, List<List<string>> insert_content, bool cover_flag)
    {
		//获取sheet
        BlueTable tb = new BlueTable(sheet_name, file_path);
		//插入列名
		tb.AddTitleRow(column_name.ToArray());
		//添加内容
		for (int i = 0; i < insert_content.Count; i++)
		{
			string[] inserted_content = insert_content[i].ToArray();
			tb.AddRow(inserted_content);
		}
		return WriteFile(file_path, tb, cover_flag);
    }
	
	public bool ExcelWriter(string tmpFilePath, BlueTable tmpBlueTable, bool tmpOverFlag)
    {
		return WriteFile(tmpFilePath, tmpBlueTable, tmpOverFlag);
    }
	
	public bool ExcelWriter(string tmpFilePath, BlueTableSet tmpBlueSet, bool tmpOverFlag)
    {
		return WriteFile(tmpFilePath, tmpBlueSet, tmpOverFlag);
    }
	
	/// <summary>
	/// Copies the array into the sheet from cell (0,0). For example, a 2x3 array replaces rows 0–1
	/// and columns 0–2, and other cells keep their values.
	/// </summary>
	public void UpdateData(string filepath, string sheetName, string[,] contents, int key)
	{
		BlueTable tb = ExcelReader(filepath, sheetName);
		for(int i = 0; i < contents.GetLength(0); ++i)
			for(int j = 0; j < contents.GetLength(1); ++j)
				tb.UpdateCell(i, j, contents[i,j]);
		WriteFile(filepath, tb, true);
	}
	
	/// <summary>
	/// Only the first row whose key column equals contents[key] is replaced, column by column, from
	/// contents. contents therefore needs at least ColumnCount entries. For example, with key 0 and
	/// {"7","a","b"}, the row whose first cell is "7" becomes 7, a, b. If no row matches, the sheet
	/// is written back unchanged.
	/// </summary>
	public void UpdateData(string filepath, string sheetName, string[] contents, int key)
	{
		BlueTable tb = ExcelReader(filepath, sheetName);
		for(int i = 0; i < tb.RowCount; ++i)
		{
			if(contents[key] == tb[i][key])
			{
				for(int j = 0; j < tb.ColumnCount; ++j)
				{
					tb.UpdateCell(i, j, contents[j]);
				}
				break;
			}	
		}
		WriteFile(filepath, tb, true);
	}
	
	public void AddData(string filepath, string sheetName, string[] addContent)
	{
		BlueTable tb = ExcelReader(filepath, sheetName);
		
		tb.AddRow(addContent);

		WriteFile(filepath, tb, true);
	}
	
	public void DeleteData(string filepath, string sheetName, string keyValue, int rowIndex, int key)
	{
		BlueTable tb = ExcelReader(filepath, sheetName);
		
		// An empty keyValue deletes by position. Otherwise only the first row whose key column
		// equals keyValue is removed.
		if(keyValue == string.Empty)
		{
			tb.RemoveRow(rowIndex);
		}
		else
		{
			for(int i = 0; i < tb.RowCount; ++i)
			{
				if(keyValue == tb[i][key])
				{
					tb.RemoveRow(i);
					break;
				}
			}
		}	
		WriteFile(filepath, tb, true);
	}
	
	public void AddColumnData(string filepath, string sheetName, string[] addContent, string titleName)
	{
		BlueTable tb = ExcelReader(filepath, sheetName);
		// A title cell is added only for a non-empty titleName. The column values are appended
		// either way.
		if(titleName != string.Empty)
		{
			tb.AddTitle(titleName);
		}
		tb.AddColumn(addContent);
		WriteFile(filepath, tb, true);
	}
	
	public void UpdateCellData(string filepath, string sheetName, int rowIndex, int ColumnIndex, string titleName)
	{
		BlueTable tb = ExcelReader(filepath, sheetName);
		// The string passed as titleName is the value written into the cell.
		tb.UpdateCell(rowIndex, ColumnIndex, titleName);
		WriteFile(filepath, tb, true);
	}
	
	private bool WriteFile(string tmpFilePath, BlueTable tmpBlueTable, bool tmpOverFlag){
		_filePath = tmpFilePath;
		_blueTable = tmpBlueTable;
		_overFlag = tmpOverFlag;
        // The error handler is registered again on every write, so the most recent write decides
        // which retry a warning will run.
        BlueWriterFactory.InitCallBack(CallbackFunction_ERRORINFO);
        return CallbackFunction_RETRY();
	}
	
    bool CallbackFunction_RETRY()
    {
		// Uses the fields stored by the last WriteFile. A retry from the prompt therefore repeats
		// whatever write was made most recently by this instance.
		return _writer.TableWriter(_filePath, _blueTable, _overFlag);
    }
	
    void CallbackFunction_ERRORINFO(string errorMsg)
    {
        WarningTips.InitCallBack(CallbackFunction_RETRY);
        WarningTips.SetExcelTips(errorMsg);
    }
	
	private bool WriteFile(string tmpFilePath, BlueTableSet tmpBlueTableSet, bool tmpOverFlag){
		_filePath = tmpFilePath;
		_blueTableSet = tmpBlueTableSet;
		_overFlag = tmpOverFlag;
        // Works the same way as the single-table version, but stores a table set and uses the
        // table-set retry pair.
        BlueWriterFactory.InitCallBack(CallbackFunction_ERRORINFO_TableSet);
        return CallbackFunction_RETRY_TableSet();
	}
	
    bool CallbackFunction_RETRY_TableSet()
    {
		return _writer.TableSetWriter(_filePath, _blueTableSet, _overFlag);
    }
	
    void CallbackFunction_ERRORINFO_TableSet(string errorMsg)
    {
        WarningTips.InitCallBack(CallbackFunction_RETRY_TableSet);
        WarningTips.SetExcelTips(errorMsg);
    }
}
