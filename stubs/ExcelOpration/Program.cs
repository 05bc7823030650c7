// Stand-in for ExcelOpration.exe, the external program that ExcelOperatorAdd starts to change a sheet
// of an .xls file (the real program can't be had here). It does what ExcelOperatorAdd asks of it,
// through NPOI, and writes the file back; rows and columns are 0-based sheet indexes:
//   addColumn <file> <sheet> <column> <text&text&...>     the texts down the column from row 0
//                                                        (spaces in file and sheet come as '%')
//   deleteRow "<file>" "<sheet>" <row>                    removes the row, the rows below move up
//   addCellContent "<file>" "<sheet>" <row|row...> <column|column...> <text|text...>
//                                                        each text into its cell (the texts, which
//                                                        come unquoted, are the rest of the line)
using System;
using System.IO;
using System.Reflection;
using NPOI.SS.UserModel;

class ExcelOpration
{
	static int Main(string[] args)
	{
		// Started by a backslash path (ExcelOperatorAdd's), Mono takes the current folder for the
		// program's own: the libraries are loaded from beside the program.
		AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
		{
			string exe = typeof(ExcelOpration).Assembly.Location.Replace('\\', '/');
			string dll = Path.Combine(Path.GetDirectoryName(exe.Substring(exe.LastIndexOf("//") + 1)), new AssemblyName(e.Name).Name + ".dll");
			return File.Exists(dll) ? Assembly.LoadFrom(dll) : null;
		};
		return Run(args);
	}

	static int Run(string[] args)
	{
		try
		{
			switch (args[0])
			{
				case "addColumn":
					Change(args[1].Replace("%", " "), args[2].Replace("%", " "), sheet =>
					{
						string[] texts = args[4].Split('&');
						for (int i = 0; i < texts.Length; i++)
							Cell(sheet, i, int.Parse(args[3])).SetCellValue(texts[i]);
					});
					break;
				case "deleteRow":
					Change(args[1], args[2], sheet =>
					{
						int row = int.Parse(args[3]);
						if (sheet.GetRow(row) != null)
							sheet.RemoveRow(sheet.GetRow(row));
						if (row < sheet.LastRowNum)
							sheet.ShiftRows(row + 1, sheet.LastRowNum, -1);
					});
					break;
				case "addCellContent":
					Change(args[1], args[2], sheet =>
					{
						string[] rows = args[3].Split('|');
						string[] columns = args[4].Split('|');
						string[] texts = string.Join(" ", args, 5, args.Length - 5).Split('|');
						for (int i = 0; i < rows.Length; i++)
							Cell(sheet, int.Parse(rows[i]), int.Parse(columns[i])).SetCellValue(i < texts.Length ? texts[i] : string.Empty);
					});
					break;
				default:
					Console.Error.WriteLine("ExcelOpration: unknown operation " + args[0]);
					return 1;
			}
			return 0;
		}
		catch (Exception e)
		{
			Console.Error.WriteLine("ExcelOpration: " + e.Message);
			return 1;
		}
	}

	static void Change(string file, string sheet_name, Action<ISheet> change)
	{
		IWorkbook workbook;
		using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read))
			workbook = WorkbookFactory.Create(stream);
		ISheet sheet = workbook.GetSheet(sheet_name) ?? workbook.CreateSheet(sheet_name);
		change(sheet);
		using (FileStream stream = new FileStream(file, FileMode.Create, FileAccess.Write))
			workbook.Write(stream);
	}

	static ICell Cell(ISheet sheet, int row, int column)
	{
		IRow sheetRow = sheet.GetRow(row) ?? sheet.CreateRow(row);
		return sheetRow.GetCell(column) ?? sheetRow.CreateCell(column);
	}
}
