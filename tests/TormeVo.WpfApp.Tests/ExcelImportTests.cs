/*
 * Writes small workbooks with NPOI, .xlsx through XSSFWorkbook and .xls through HSSFWorkbook, into
 * the test's temp folder, then imports them with AddNewDatabaseFromExcel. The first sheet row
 * gives the attribute names and each later row a database row, with numbers coming back as text.
 * Blank rows are skipped, and five blank rows in a row end the import.
 */
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using TormeVo.WpfApp.Models;
using Xunit;

namespace TormeVo.WpfApp.Tests
{
    public class ExcelImportTests : DataFolderTest
    {
        /// <summary>
        /// Writes a workbook whose first sheet holds the rows: text cells, and numbers for doubles.
        /// </summary>
        private string WriteWorkbook(IWorkbook workbook, string fileName, params object[][] rows)
        {
            ISheet sheet = workbook.CreateSheet("Labels");
            for (int i = 0; i < rows.Length; i++)
            {
                IRow row = sheet.CreateRow(i);
                for (int j = 0; j < rows[i].Length; j++)
                {
                    // A cell must be given as a double or a string; any other type fails the cast.
                    if (rows[i][j] is double) row.CreateCell(j).SetCellValue((double)rows[i][j]);
                    else row.CreateCell(j).SetCellValue((string)rows[i][j]);
                }
            }
            // The file sits in TempFolder, so Dispose deletes it with the rest.
            string path = Path.Combine(TempFolder, fileName);
            using (var stream = File.Create(path))
                workbook.Write(stream);
            return path;
        }

        [Fact]
        public void XlsxGivesOneColumnPerHeaderAndOneRowPerDataRow()
        {
            string path = WriteWorkbook(new XSSFWorkbook(), "stock.xlsx",
                new object[] { "Code", "Name" },
                new object[] { 7d, "Bolt" },
                new object[] { 12.5d, "Nut" });
            var viewModel = NewViewModel();

            var database = viewModel.AddNewDatabaseFromExcel(path);

            Assert.Equal(new[] { "Code", "Name" }, database.Attributes.Select(a => a.Name));
            // The expected 12.5 is built with the current culture's ToString, so the test holds
            // whatever decimal separator the machine uses.
            var expected = new[] { new[] { "7", "Bolt" }, new[] { 12.5.ToString(), "Nut" } };
            Assert.Equal(expected, Cells(database));

            // Saving and refreshing brings the same cells back from the database XML.
            database.SaveToXml();
            viewModel.Refresh();
            Assert.Equal(expected, Cells(Assert.Single(viewModel.Databases)));
        }

        [Fact]
        public void XlsIsReadTheSameWay()
        {
            string path = WriteWorkbook(new HSSFWorkbook(), "stock.xls",
                new object[] { "Code", "Name" },
                new object[] { "A1", "Bolt" });
            var viewModel = NewViewModel();

            var database = viewModel.AddNewDatabaseFromExcel(path);

            Assert.Equal(new[] { new[] { "A1", "Bolt" } }, Cells(database));
            // The imported database is added to the view model's list as that same object.
            Assert.Same(database, Assert.Single(viewModel.Databases));
        }

        [Fact]
        public void BlankRowIsSkippedAndFiveBlankRowsEndTheImport()
        {
            // Blank rows hold empty text cells, which count as blank because their trimmed value
            // is empty.
            var blank = new object[] { "", "" };
            string path = WriteWorkbook(new XSSFWorkbook(), "gaps.xlsx",
                new object[] { "Code", "Name" },
                new object[] { "1", "Bolt" },
                blank,
                new object[] { "2", "Nut" },
                blank, blank, blank, blank, blank,
                new object[] { "3", "Washer" });
            var viewModel = NewViewModel();

            var database = viewModel.AddNewDatabaseFromExcel(path);

            // The single blank row is skipped, and the five that follow Nut stop the reading, so
            // Washer is never imported.
            Assert.Equal(new[] { new[] { "1", "Bolt" }, new[] { "2", "Nut" } }, Cells(database));
        }
    }
}
