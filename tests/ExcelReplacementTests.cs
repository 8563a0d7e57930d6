/*
 * Runs the ClosedXML-backed Excel interop replacement against a real .xlsx file. Each test
 * instance writes a fresh workbook with a TestFlow sheet and an SA setting sheet, then opens it
 * through Excel.Application. Dispose calls Quit, which closes and disposes every book still open,
 * and then deletes the file. One test reads the used area back as Excel's 1-based value array. The
 * other writes values, a link and row visibility, saves, reopens and checks the result both
 * through the replacement and straight through ClosedXML.
 */
using System;
using System.IO;
using ClosedXML.Excel;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace DravoRio.Tests
{
    public class ExcelReplacementTests : IDisposable
    {
        /// <summary>
        /// A Guid name gives each test instance its own file, since xUnit builds a new instance for
        /// every test.
        /// </summary>
        readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
        readonly Excel.Application app = new Excel.Application();

        public ExcelReplacementTests()
        {
            using (var book = new XLWorkbook())
            {
                var flow = book.AddWorksheet("TestFlow");
                flow.Cell("A1").Value = "BW";
                flow.Cell("A2").Value = "5M";
                flow.Cell("D2").Value = 1842.5;
                // Only the formula is stored; reading the cell back must yield its result,
                // "FE-KC".
                flow.Cell("E2").FormulaA1 = "=\"FE\"&\"-KC\"";
                flow.Cell("F3").Value = true;
                flow.Cell("A3").Value = "10M";
                // Row 3 starts hidden so that the second test can show Hidden = false really
                // unhides it.
                flow.Row(3).Hide();
                book.AddWorksheet("SA setting").Cell("B2").Value = "10MHz";
                book.SaveAs(path);
            }
        }

        public void Dispose()
        {
            app.Quit();
            File.Delete(path);
        }

        [Fact]
        public void ASheetReadsAsExcelsOneBasedValueArray()
        {
            Excel.Workbook wb = app.Workbooks.Open(path, Type.Missing, false);
            Excel._Worksheet sheet = wb.Sheets["TestFlow"];
            // The used area runs from A1 to F3, the last cell taking row 3 from A3 and F3 and
            // column F from F3; so whole spans 3 rows by 6 columns.
            Excel.Range last = sheet.UsedRange.SpecialCells(Excel.XlCellType.xlCellTypeLastCell);
            Excel.Range whole = sheet.Range[sheet.Range["A1"], last];
            var values = (object[,])whole.Value;

            Assert.Equal(new[] { 1, 1 }, new[] { values.GetLowerBound(0), values.GetLowerBound(1) });
            Assert.Equal(3, whole.Rows.Count);
            Assert.Equal(6, values.GetUpperBound(1));
            Assert.Equal("5M", values[2, 1]);
            Assert.Equal(1842.5, values[2, 4]);
            Assert.Equal("FE-KC", values[2, 5]);
            Assert.Equal(true, values[3, 6]);
            // B2 was never written, so it reads as null, not as empty text.
            Assert.Null(values[2, 2]);
            // The cast to object makes the dynamic indexer run; a missing sheet throws.
            Assert.ThrowsAny<Exception>(() => (object)wb.Sheets["missing"]);
        }

        [Fact]
        public void AReportedResultItsLinkAndItsShownRowSurviveSaveAndReopen()
        {
            // Every optional argument is passed, in the interop calling style; the replacement
            // ignores them all.
            Excel.Workbook wb = app.Workbooks.Open(path, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            var sheet = wb.Sheets["TestFlow"] as Excel._Worksheet;
            // The row is given as digit text and the column as letters; "47.50" is stored as the
            // number 47.5, which is checked after reopening.
            sheet.Cells["3", "J"].Value = "47.50";
            sheet.Cells[2, "J"].Value = "Pass";
            // EntireRow of J3 is row 3, which the constructor hid.
            sheet.Range["J3"].EntireRow.Hidden = false;
            sheet.Hyperlinks.Add(sheet.Range["J3"], @"Plot\B1\FE.png");
            // Close does not save, so Save must come first or the edits are lost.
            wb.Save();
            ((Excel._Workbook)wb).Close(false);

            Excel._Worksheet reopened = app.Workbooks.Open(path, Type.Missing, false).Sheets["TestFlow"];
            Assert.Equal(47.5, reopened.Cells[3, 10].Value);
            Assert.Equal("Pass", reopened.Cells[2, "J"].Value2);
            Assert.Null(reopened.Cells[4, "A"].Value2);
            // Opens the file directly with ClosedXML to confirm that the hidden flag and the
            // relative link were written to disk.
            using (var book = new XLWorkbook(path))
            {
                Assert.False(book.Worksheet("TestFlow").Row(3).IsHidden);
                Assert.Equal(@"Plot\B1\FE.png", book.Worksheet("TestFlow").Cell("J3").GetHyperlink().ExternalAddress.OriginalString);
            }
        }
    }
}
