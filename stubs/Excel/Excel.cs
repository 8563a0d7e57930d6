// Replacement for Microsoft.Office.Interop.Excel, Excel's COM interop, which is neither served by
// NuGet nor backed by an Excel on these machines. It holds only the members DravoRio calls and does
// their work on the .xlsx files themselves through ClosedXML.
using System;
using System.Collections.Generic;
using System.Globalization;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlCellType
    {
        xlCellTypeLastCell = 11
    }

    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();

        public void Quit()
        {
            Workbooks.Close();
        }
    }

    public class Workbooks
    {
        readonly List<Workbook> openBooks = new List<Workbook>();

        /// <summary>
        /// Loads the workbook file; the optional arguments, passed as Type.Missing or false, change
        /// nothing here.
        /// </summary>
        public Workbook Open(string Filename, params object[] options)
        {
            var book = new Workbook(new XLWorkbook(Filename), openBooks);
            openBooks.Add(book);
            return book;
        }

        public void Close()
        {
            foreach (var book in openBooks.ToArray())
                book.Close();
        }
    }

    public interface _Workbook
    {
        void Close(object SaveChanges = null);
    }

    public class Workbook : _Workbook
    {
        readonly XLWorkbook book;
        readonly List<Workbook> openBooks;

        internal Workbook(XLWorkbook book, List<Workbook> openBooks)
        {
            this.book = book;
            this.openBooks = openBooks;
            Sheets = new Sheets(book);
        }

        public Sheets Sheets { get; }

        /// <summary>
        /// Writes the workbook back to the file it was opened from.
        /// </summary>
        public void Save()
        {
            book.Save();
        }

        /// <summary>
        /// Nothing is saved here, as in Excel with its alerts off; callers Save first.
        /// </summary>
        public void Close(object SaveChanges = null)
        {
            book.Dispose();
            openBooks.Remove(this);
        }
    }

    public class Sheets
    {
        readonly XLWorkbook book;

        internal Sheets(XLWorkbook book)
        {
            this.book = book;
        }

        /// <summary>
        /// Dynamic like the interop's variant; a sheet that is not there throws.
        /// </summary>
        public dynamic this[string Name] => new Worksheet(book.Worksheet(Name));
    }

    public interface _Worksheet
    {
        Range UsedRange { get; }
        SheetRanges Range { get; }
        Range Cells { get; }
        Range Rows { get; }
        Hyperlinks Hyperlinks { get; }
    }

    public class Worksheet : _Worksheet
    {
        readonly IXLWorksheet sheet;

        internal Worksheet(IXLWorksheet sheet)
        {
            this.sheet = sheet;
            Range = new SheetRanges(sheet);
            Cells = new Range(sheet.Range(1, 1, XLHelper.MaxRowNumber, XLHelper.MaxColumnNumber));
        }

        public Range UsedRange => new Range(UsedArea(sheet));

        /// <summary>
        /// The area that holds values or formatting, A1 alone on an empty sheet.
        /// </summary>
        internal static IXLRange UsedArea(IXLWorksheet sheet)
        {
            return sheet.RangeUsed(XLCellsUsedOptions.All) ?? sheet.Range("A1");
        }

        public SheetRanges Range { get; }

        public Range Cells { get; }

        public Range Rows => Cells.Rows;

        public Hyperlinks Hyperlinks { get; } = new Hyperlinks();
    }

    /// <summary>
    /// Stands for the interop's indexed property Worksheet.Range[Cell1, Cell2].
    /// </summary>
    public class SheetRanges
    {
        readonly IXLWorksheet sheet;

        internal SheetRanges(IXLWorksheet sheet)
        {
            this.sheet = sheet;
        }

        /// <summary>
        /// Cell1 and Cell2 are addresses such as "G27" or Ranges; the result spans both corners.
        /// </summary>
        public Range this[object Cell1, object Cell2 = null]
        {
            get
            {
                IXLRange first = (Cell1 as Range)?.XlRange ?? sheet.Range((string)Cell1);
                IXLRange last = Cell2 == null ? first : (Cell2 as Range)?.XlRange ?? sheet.Range((string)Cell2);
                return new Range(sheet.Range(first.FirstCell(), last.LastCell()));
            }
        }
    }

    public class Range
    {
        readonly bool countsRows;

        internal Range(IXLRange range, bool countsRows = false)
        {
            XlRange = range;
            this.countsRows = countsRows;
        }

        internal IXLRange XlRange { get; }

        /// <summary>
        /// Cells[row, col] from this range's first cell: row as a number or digit text, col as a
        /// number or column letters.
        /// </summary>
        public Range this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int row = Convert.ToInt32(RowIndex);
                IXLCell cell = ColumnIndex is string letters ? XlRange.Cell(row, letters) : XlRange.Cell(row, Convert.ToInt32(ColumnIndex));
                return new Range(cell.AsRange());
            }
        }

        /// <summary>
        /// One cell gives its value; several give a 1-based object[,] as Excel does: numbers as
        /// double, text as string, booleans as bool, empty cells null and a formula's result.
        /// Text written here that reads as a number is stored as one, as Excel does with "47.50",
        /// and empty text empties the cell.
        /// </summary>
        public object Value
        {
            get
            {
                int rows = XlRange.RowCount(), cols = XlRange.ColumnCount();
                if (rows == 1 && cols == 1)
                    return ToExcelValue(XlRange.FirstCell().Value);

                var values = (object[,])Array.CreateInstance(typeof(object), new[] { rows, cols }, new[] { 1, 1 });
                for (int r = 1; r <= rows; r++)
                    for (int c = 1; c <= cols; c++)
                        values[r, c] = ToExcelValue(XlRange.Cell(r, c).Value);
                return values;
            }
            set
            {
                if (value is string text && double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double number))
                    value = number;
                XLCellValue cellValue = "".Equals(value) ? Blank.Value : XLCellValue.FromObject(value);
                foreach (IXLCell cell in XlRange.Cells(false))
                    cell.Value = cellValue;
            }
        }

        /// <summary>
        /// Read like Value; dates are the only values the two tell apart, and no caller reads one.
        /// </summary>
        public object Value2 => Value;

        /// <summary>
        /// xlCellTypeLastCell: the bottom-right cell of the sheet's used area.
        /// </summary>
        public Range SpecialCells(XlCellType Type)
        {
            return new Range(Worksheet.UsedArea(XlRange.Worksheet).LastCell().AsRange());
        }

        /// <summary>
        /// The same cells, whose Count is their number of rows.
        /// </summary>
        public Range Rows => new Range(XlRange, true);

        public int Count => countsRows ? XlRange.RowCount() : XlRange.RowCount() * XlRange.ColumnCount();

        public Range EntireRow => new Range(XlRange.Worksheet.Range(XlRange.RangeAddress.FirstAddress.RowNumber, 1, XlRange.RangeAddress.LastAddress.RowNumber, XLHelper.MaxColumnNumber));

        public bool Hidden
        {
            set
            {
                foreach (IXLRangeRow row in XlRange.Rows())
                {
                    if (value)
                        row.WorksheetRow().Hide();
                    else
                        row.WorksheetRow().Unhide();
                }
            }
        }

        static object ToExcelValue(XLCellValue value)
        {
            switch (value.Type)
            {
                case XLDataType.Blank:
                    return null;
                case XLDataType.Boolean:
                    return value.GetBoolean();
                case XLDataType.Text:
                    return value.GetText();
                case XLDataType.DateTime:
                    return value.GetDateTime();
                case XLDataType.Error:
                    return value.ToString();
                default:
                    return value.GetUnifiedNumber();
            }
        }
    }

    public class Hyperlinks
    {
        /// <summary>
        /// Links the anchor's first cell to Address, a path or URL, relative or absolute.
        /// </summary>
        public void Add(object Anchor, string Address)
        {
            ((Range)Anchor).XlRange.FirstCell().SetHyperlink(new XLHyperlink(new Uri(Address, UriKind.RelativeOrAbsolute)));
        }
    }
}
