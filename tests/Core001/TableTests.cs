// Tables job: reading .xls and .xlsx sheets whole and by range, writing them, and editing rows, columns
// and cells, through BlueReaderFactory/BlueWriterFactory with the Excel reader and writer.
using Blueprint.Data;
using Tests.Support;
using Xunit;
using static Tests.Support.Sheets;

namespace Tests.Core001
{
    public class TableTests
    {
        [Theory]
        [InlineData(".xls")]
        [InlineData(".xlsx")]
        public void ReadWholeAndByRange_ThenWriteAndEdit(string ext)
        {
            Engine.Reset();
            using (TempData data = new TempData(false))
            {
                string path = data.File("t/book" + ext);
                Write(path, "MAIN",
                    R("名称", "x", "y", "z"),
                    R(" a ", "1", "2", "3"),
                    R(),
                    R("b", "4", "5", "6"));
                Write(path, "Other", R("k"), R("v"));

                BlueReaderFactory reader = new BlueReaderFactory(new BlueExcelReader());
                BlueTable whole = reader.TableReader(path, "MAIN");
                Assert.Equal(2, whole.RowCount);            // the blank sheet row is dropped
                Assert.Equal(4, whole.ColumnCount);
                Assert.Equal("a", whole[0]["A"]);           // cells are trimmed text
                Assert.Equal("6", whole[1]["D"]);
                Assert.Equal("4", whole["4"][1]);           // row IDs are 1-based sheet rows
                Assert.Equal("y", whole.ColumnTitle(2));

                BlueTable part = reader.TableReader(path, "MAIN", "B", "C");
                Assert.Equal("4", part[1][0]);            // the range starts at B
                Assert.Equal("5", part[1]["C"]);
                Assert.Equal(2, part.ColumnCount);                     // the range's width, not the title row's
                BlueTableSet set = reader.TableSetReader(path);
                Assert.Equal(2, set.Count);
                Assert.Equal("v", set["Other"][0][0]);

                BlueWriterFactory writer = new BlueWriterFactory(new BlueExcelWriter());
                string copy = data.File("t/copy" + ext);
                Assert.True(writer.TableWriter(copy, whole));
                Assert.Equal("b", reader.TableReader(copy, "MAIN")[1][0]);

                Assert.True(writer.InsertRowAt(copy, "MAIN", 1, new BlueTableRow("c", "7", "8", "9")));
                Assert.True(writer.InsertColumn(copy, "MAIN", new BlueTableColumn("w", "10", "11", "12")));
                Assert.True(writer.UpdateCellAt(copy, "MAIN", 0, 3, "30"));  // the last write: the title row stays first
                BlueTable edited = reader.TableReader(copy, "MAIN");
                Assert.Equal(new[] { "a", "c", "b" }, new[] { edited[0][0], edited[1][0], edited[2][0] });
                Assert.Equal("30", edited[0][3]);
                Assert.Equal("11", edited[1][4]);

                Assert.True(writer.RemoveRowAt(copy, "MAIN", 0));
                Assert.True(writer.RemoveColumnAt(copy, "MAIN", 1));
                BlueTable removed = reader.TableReader(copy, "MAIN");
                Assert.Equal(2, removed.RowCount);
                Assert.Equal("c", removed[0][0]);
                Assert.Equal("8", removed[0][1]);
                string wide = data.File("t/wide" + ext);                // a row wider than the title row
                Write(wide, "MAIN", R("h1", "h2", "h3"), R("a", "b", "c", "d", "e"));
                Assert.True(writer.RemoveColumnRange(wide, "MAIN", 1, 3));
                BlueTable narrowed = reader.TableReader(wide, "MAIN", false);
                Assert.Equal(new[] { "a", "d", "e" }, new[] { narrowed[1][0], narrowed[1][1], narrowed[1][2] });

                removed.RemoveRow(0);                                  // rows added after a removal take free slots
                Assert.True(removed.AddRow("d", "13") && removed.InsertRow(0, "e", "14"));
                Assert.Equal(new[] { "e", "b", "d" }, new[] { removed[0][0], removed[1][0], removed[2][0] });
                Assert.False(removed.InsertRow(1, removed[0].ID, new[] { "f", "15" }));   // an ID in use
                Assert.Equal(3, removed.RowCount);

                // The line reader: a first open that fails (the file is locked) leaves no half-open
                // state, and the next call reads the file from its start
                string lines = data.File("t/lines.txt");
                System.IO.File.WriteAllText(lines, "x\n");
                using (new System.IO.FileStream(lines, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None))
                {
                    Assert.Throws<System.IO.IOException>(() => BlueSystemIO.ReadLine(lines));
                }
                Assert.Equal("x", BlueSystemIO.ReadLine(lines));
                Assert.Null(BlueSystemIO.ReadLine(lines));
            }
        }
    }
}
