// Test support: writes .xls (HSSF) or .xlsx (XSSF) workbooks from string rows with NPOI, one call a
// sheet; a sheet is added to the workbook when the file already exists.
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Tests.Support
{
    public static class Sheets
    {
        /// <summary>Writes one sheet; rows[0] is usually the title row the readers take as column names.</summary>
        public static void Write(string path, string sheet, params string[][] rows)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            bool xlsx = path.EndsWith(".xlsx");
            IWorkbook wb;
            if (File.Exists(path))
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    wb = xlsx ? (IWorkbook)new XSSFWorkbook(fs) : new HSSFWorkbook(fs);
                }
            }
            else
            {
                wb = xlsx ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
            }
            ISheet s = wb.CreateSheet(sheet);
            for (int r = 0; r < rows.Length; r++)
            {
                IRow row = s.CreateRow(r);
                for (int c = 0; c < rows[r].Length; c++)
                {
                    if (rows[r][c] != null) row.CreateCell(c).SetCellValue(rows[r][c]);
                }
            }
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                wb.Write(fs);
            }
        }

        /// <summary>A row of cells.</summary>
        public static string[] R(params string[] cells) { return cells; }
    }
}
