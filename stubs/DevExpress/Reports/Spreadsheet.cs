// Stand-in for DevExpress.Spreadsheet (workbook API), handing the work on to ClosedXML: only what NorneVio calls.
// Indexes are zero-based as in the original API; sizes are in document units (1/300 inch).
using System;
using System.Collections.Generic;
using System.Drawing;
using ClosedXML.Excel;

namespace DevExpress.Spreadsheet
{
    public enum DocumentFormat
    {
        Undefined,
        Xlsx
    }

    public enum SpreadsheetVerticalAlignment
    {
        Top,
        Center,
        Bottom
    }

    /// <summary>A workbook; a new one holds one empty sheet, "Sheet1".</summary>
    public class Workbook
    {
        public Workbook()
        {
            Attach(new XLWorkbook());
            Worksheets.Add("Sheet1");
        }

        internal XLWorkbook XL { get; private set; }
        public WorksheetCollection Worksheets { get; private set; }

        private void Attach(XLWorkbook xl)
        {
            XL = xl;
            Worksheets = new WorksheetCollection(this);
        }

        public void LoadDocument(string fileName, DocumentFormat format)
        {
            XLWorkbook loaded = new XLWorkbook(fileName);
            XL.Dispose();
            Attach(loaded);
        }

        public void SaveDocument(string fileName, DocumentFormat format)
        {
            XL.SaveAs(fileName);
        }
    }

    public class WorksheetCollection
    {
        private readonly Workbook book;

        internal WorksheetCollection(Workbook book)
        {
            this.book = book;
        }

        public Worksheet this[int index]
        {
            get { return new Worksheet(book.XL.Worksheet(index + 1)); }
        }

        public Worksheet Add(string name)
        {
            return new Worksheet(book.XL.Worksheets.Add(name));
        }

        public Worksheet ActiveWorksheet
        {
            get
            {
                foreach (IXLWorksheet ws in book.XL.Worksheets)
                {
                    if (ws.TabActive)
                    {
                        return new Worksheet(ws);
                    }
                }
                return this[0];
            }
            set
            {
                value.XL.SetTabActive();
            }
        }
    }

    public class Worksheet
    {
        internal Worksheet(IXLWorksheet xl)
        {
            XL = xl;
            Cells = new CellCollection(this);
            Range = new RangeProvider(this);
            Rows = new RowCollection(this);
            Columns = new ColumnCollection(this);
        }

        internal IXLWorksheet XL { get; private set; }

        public string Name
        {
            get { return XL.Name; }
            set { XL.Name = value; }
        }

        public CellCollection Cells { get; private set; }
        public RangeProvider Range { get; private set; }
        public RowCollection Rows { get; private set; }
        public ColumnCollection Columns { get; private set; }

        public Cell this[int rowIndex, int columnIndex]
        {
            get { return Cells[rowIndex, columnIndex]; }
        }

        public void MergeCells(Range range)
        {
            range.XL.Merge();
        }
    }

    public class CellCollection
    {
        private readonly Worksheet sheet;

        internal CellCollection(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public Cell this[int rowIndex, int columnIndex]
        {
            get { return new Cell(sheet.XL.Cell(rowIndex + 1, columnIndex + 1)); }
        }
    }

    public class RangeProvider
    {
        private readonly Worksheet sheet;

        internal RangeProvider(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        /// <summary>A range given by its A1 reference, e.g. "A1:C1".</summary>
        public Range this[string reference]
        {
            get { return new Range(sheet.XL.Range(reference)); }
        }

        public Range FromLTRB(int leftColumnIndex, int topRowIndex, int rightColumnIndex, int bottomRowIndex)
        {
            return new Range(sheet.XL.Range(topRowIndex + 1, leftColumnIndex + 1, bottomRowIndex + 1, rightColumnIndex + 1));
        }
    }

    /// <summary>Converts between document units (1/300 inch) and the points and character widths of the file.</summary>
    internal static class Units
    {
        public static double ToPoints(double documentUnits)
        {
            return documentUnits * 72D / 300D;
        }

        public static double FromPoints(double points)
        {
            return points * 300D / 72D;
        }

        /// <summary>Column width in characters of about 7 pixels at 96 dpi.</summary>
        public static double ToCharacters(double documentUnits)
        {
            return documentUnits / 300D * 96D / 7D;
        }

        public static double FromCharacters(double characters)
        {
            return characters * 7D / 96D * 300D;
        }
    }

    public class SpreadsheetFont
    {
        private readonly IXLFont font;

        internal SpreadsheetFont(IXLFont font)
        {
            this.font = font;
        }

        public Color Color
        {
            get { return font.FontColor.Color; }
            set { font.FontColor = XLColor.FromColor(value); }
        }

        public double Size
        {
            get { return font.FontSize; }
            set { font.FontSize = value; }
        }

        public bool Bold
        {
            get { return font.Bold; }
            set { font.Bold = value; }
        }
    }

    public class Alignment
    {
        private readonly IXLAlignment alignment;

        internal Alignment(IXLAlignment alignment)
        {
            this.alignment = alignment;
        }

        public SpreadsheetVerticalAlignment Vertical
        {
            get
            {
                switch (alignment.Vertical)
                {
                    case XLAlignmentVerticalValues.Top:
                        return SpreadsheetVerticalAlignment.Top;
                    case XLAlignmentVerticalValues.Center:
                        return SpreadsheetVerticalAlignment.Center;
                    default:
                        return SpreadsheetVerticalAlignment.Bottom;
                }
            }
            set
            {
                switch (value)
                {
                    case SpreadsheetVerticalAlignment.Top:
                        alignment.Vertical = XLAlignmentVerticalValues.Top;
                        break;
                    case SpreadsheetVerticalAlignment.Center:
                        alignment.Vertical = XLAlignmentVerticalValues.Center;
                        break;
                    default:
                        alignment.Vertical = XLAlignmentVerticalValues.Bottom;
                        break;
                }
            }
        }

        public bool WrapText
        {
            get { return alignment.WrapText; }
            set { alignment.WrapText = value; }
        }
    }

    /// <summary>A block of cells of one sheet.</summary>
    public class Range
    {
        internal Range(IXLRange xl)
        {
            XL = xl;
        }

        internal IXLRange XL { get; private set; }

        internal IXLCell FirstCell
        {
            get { return XL.FirstCell(); }
        }

        public SpreadsheetFont Font
        {
            get { return new SpreadsheetFont(XL.Style.Font); }
        }

        public Alignment Alignment
        {
            get { return new Alignment(XL.Style.Alignment); }
        }

        public Color FillColor
        {
            get { return XL.Style.Fill.BackgroundColor.Color; }
            set { XL.Style.Fill.BackgroundColor = XLColor.FromColor(value); }
        }

        public string NumberFormat
        {
            get { return XL.Style.NumberFormat.Format; }
            set { XL.Style.NumberFormat.Format = value; }
        }

        /// <summary>Height of the range's first row.</summary>
        public double RowHeight
        {
            get { return Units.FromPoints(XL.Worksheet.Row(XL.RangeAddress.FirstAddress.RowNumber).Height); }
            set
            {
                foreach (IXLRangeRow row in XL.Rows())
                {
                    XL.Worksheet.Row(row.RowNumber()).Height = Units.ToPoints(value);
                }
            }
        }

        /// <summary>The defined name that refers exactly to this range, or "" when there is none; setting defines it on the sheet.</summary>
        public string Name
        {
            get
            {
                foreach (IXLNamedRange named in XL.Worksheet.NamedRanges)
                {
                    if (RefersToThis(named))
                    {
                        return named.Name;
                    }
                }
                foreach (IXLNamedRange named in XL.Worksheet.Workbook.NamedRanges)
                {
                    if (RefersToThis(named))
                    {
                        return named.Name;
                    }
                }
                return string.Empty;
            }
            set
            {
                XL.AddToNamed(value, XLScope.Worksheet);
            }
        }

        private bool RefersToThis(IXLNamedRange named)
        {
            foreach (IXLRange r in named.Ranges)
            {
                IXLRangeAddress a = r.RangeAddress;
                IXLRangeAddress b = XL.RangeAddress;
                if (r.Worksheet.Name == XL.Worksheet.Name
                    && a.FirstAddress.RowNumber == b.FirstAddress.RowNumber && a.FirstAddress.ColumnNumber == b.FirstAddress.ColumnNumber
                    && a.LastAddress.RowNumber == b.LastAddress.RowNumber && a.LastAddress.ColumnNumber == b.LastAddress.ColumnNumber)
                {
                    return true;
                }
            }
            return false;
        }

        public CellValue Value
        {
            get { return CellValue.FromCell(FirstCell); }
        }

        public string DisplayText
        {
            get { return FirstCell.GetFormattedString(); }
        }

        /// <summary>Puts the text in every cell, turning numbers, dates and booleans in it into values.</summary>
        public void SetValueFromText(string text)
        {
            foreach (IXLCell cell in XL.Cells())
            {
                cell.Value = text;
            }
        }

        private static readonly DateTime FirstFileDate = new DateTime(1900, 1, 1);

        /// <summary>Puts the value in every cell, keeping its type (text stays text).</summary>
        public void SetValue(object value)
        {
            foreach (IXLCell cell in XL.Cells())
            {
                if (value == null)
                {
                    cell.Clear(XLClearOptions.Contents);
                }
                else if (value is string)
                {
                    cell.SetValue((string)value);
                }
                else if (value is DateTime && (DateTime)value < FirstFileDate)
                {
                    // The file's dates count from 1 January 1900; an earlier date stays text, as in a spreadsheet.
                    cell.SetValue(value.ToString());
                }
                else if (value is DateTime)
                {
                    cell.SetValue((DateTime)value);
                }
                else if (value is TimeSpan)
                {
                    cell.SetValue((TimeSpan)value);
                }
                else if (value is bool)
                {
                    cell.SetValue((bool)value);
                }
                else if (value is IConvertible && IsNumber(value))
                {
                    cell.SetValue(Convert.ToDouble(value));
                }
                else
                {
                    cell.SetValue(value.ToString());
                }
            }
        }

        private static bool IsNumber(object value)
        {
            return value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal;
        }

        /// <summary>The A1 reference, e.g. "B3" for a cell or "A1:C1" for a block.</summary>
        public string GetReferenceA1()
        {
            if (XL.RangeAddress.FirstAddress.Equals(XL.RangeAddress.LastAddress))
            {
                return XL.RangeAddress.FirstAddress.ToStringRelative();
            }
            return XL.RangeAddress.ToStringRelative();
        }

        /// <summary>Widens the range's columns to their content.</summary>
        public void AutoFitColumns()
        {
            XL.Worksheet.Columns(XL.RangeAddress.FirstAddress.ColumnNumber, XL.RangeAddress.LastAddress.ColumnNumber).AdjustToContents();
        }
    }

    public class Cell : Range
    {
        internal Cell(IXLCell xl)
            : base(xl.AsRange())
        {
        }
    }

    public class Row
    {
        private readonly IXLRow xl;

        internal Row(IXLRow xl)
        {
            this.xl = xl;
        }

        /// <summary>True when any cell of the row has content.</summary>
        public bool HasData
        {
            get { return !xl.IsEmpty(); }
        }

        /// <summary>The cells of the row that have content, left to right.</summary>
        public IEnumerable<Cell> ExistingCells
        {
            get
            {
                foreach (IXLCell cell in xl.CellsUsed())
                {
                    yield return new Cell(cell);
                }
            }
        }
    }

    public class RowCollection
    {
        private readonly Worksheet sheet;

        internal RowCollection(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public Row this[int index]
        {
            get { return new Row(sheet.XL.Row(index + 1)); }
        }
    }

    public class Column
    {
        private readonly IXLColumn xl;

        internal Column(IXLColumn xl)
        {
            this.xl = xl;
        }

        public double Width
        {
            get { return Units.FromCharacters(xl.Width); }
            set { xl.Width = Units.ToCharacters(value); }
        }

        public Alignment Alignment
        {
            get { return new Alignment(xl.Style.Alignment); }
        }
    }

    public class ColumnCollection
    {
        private readonly Worksheet sheet;

        internal ColumnCollection(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public Column this[int index]
        {
            get { return new Column(sheet.XL.Column(index + 1)); }
        }
    }

    /// <summary>Value of a cell: empty, text, number, date-time or boolean.</summary>
    public class CellValue
    {
        /// <summary>Day that time-only values count from.</summary>
        private static readonly DateTime TimeBase = new DateTime(1899, 12, 31);

        private readonly object value;

        /// <summary>
        /// The file counts days so that day 1 is 1 January 1900 and keeps a 29 February 1900; the
        /// reader counts day 1 as 31 December 1899, so dates before March 1900 (and time-only values)
        /// come one day early.
        /// </summary>
        private static DateTime FromFileDate(DateTime read)
        {
            return read < new DateTime(1900, 3, 1) ? read.AddDays(1) : read;
        }

        private CellValue(object value)
        {
            this.value = value;
        }

        private static readonly CellValue Empty = new CellValue(null);

        internal static CellValue FromCell(IXLCell cell)
        {
            if (cell.IsEmpty())
            {
                return Empty;
            }
            switch (cell.DataType)
            {
                case XLDataType.Number:
                    return new CellValue(cell.GetDouble());
                case XLDataType.Boolean:
                    return new CellValue(cell.GetBoolean());
                case XLDataType.DateTime:
                    return new CellValue(FromFileDate(cell.GetDateTime()));
                case XLDataType.TimeSpan:
                    return new CellValue(TimeBase + cell.GetTimeSpan());
                default:
                    return new CellValue(cell.GetString());
            }
        }

        public bool IsText
        {
            get { return value is string; }
        }

        public bool IsNumeric
        {
            get { return value is double; }
        }

        public bool IsDateTime
        {
            get { return value is DateTime; }
        }

        public bool IsBoolean
        {
            get { return value is bool; }
        }

        public string TextValue
        {
            get { return value as string; }
        }

        public double NumericValue
        {
            get { return value is double ? (double)value : 0D; }
        }

        public DateTime DateTimeValue
        {
            get { return value is DateTime ? (DateTime)value : DateTime.MinValue; }
        }

        public bool BooleanValue
        {
            get { return value is bool && (bool)value; }
        }

        public override string ToString()
        {
            return value == null ? string.Empty : Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture);
        }
    }
}

namespace DevExpress.XtraSpreadsheet
{
    /// <summary>Keeps the namespace that NorneVio imports; nothing in it is called.</summary>
    public static class NamespaceMarker
    {
    }
}
