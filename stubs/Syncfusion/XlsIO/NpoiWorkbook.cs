// Stands in for Syncfusion.XlsIO's workbook, worksheet and range objects, handed on to NPOI
// (XSSFWorkbook, ISheet, ICell, ICellStyle).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using NpoiHAlign = NPOI.SS.UserModel.HorizontalAlignment;

namespace Syncfusion.XlsIO
{
    /// <summary>
    /// Wraps an NPOI XSSFWorkbook holding one sheet named "Sheet1" behind the XlsIO interfaces,
    /// converting each 1-based row and column of a range to NPOI's 0-based indices. Reading or
    /// writing a range creates any of its rows and cells that are missing. The range object also
    /// acts as its own cell format and font, so CellStyle and Font both return the range itself.
    /// Format setters leave a cell's current style unchanged and give the cell a copy carrying the
    /// one change instead. The workbook caches these copies by source style index and change text,
    /// so cells sharing a style end up sharing the new one. The used range runs from A1 to the last
    /// row and the widest row's last cell, and is at least one cell.
    /// </summary>
    internal sealed class NpoiWorkbook : IWorkbook
    {
        /// <summary>Styles made from a style by one change, keyed by the style's index and the change.</summary>
        private readonly Dictionary<string, ICellStyle> _styles = new Dictionary<string, ICellStyle>();

        internal NpoiWorkbook(XSSFWorkbook book)
        {
            Book = book;
            Worksheets = new IWorksheet[] { new NpoiWorksheet(this, book.CreateSheet("Sheet1")) };
        }

        internal XSSFWorkbook Book { get; }

        public IReadOnlyList<IWorksheet> Worksheets { get; }

        public void SaveAs(Stream stream)
        {
            Book.Write(stream, true);
        }

        /// <summary>The style that is the given one with one change made; made once per style and change.</summary>
        internal ICellStyle Restyle(ICellStyle from, string change, Action<ICellStyle> apply)
        {
            string key = from.Index + "|" + change;
            ICellStyle style;
            if (!_styles.TryGetValue(key, out style))
            {
                style = Book.CreateCellStyle();
                style.CloneStyleFrom(from);
                apply(style);
                _styles[key] = style;
            }
            return style;
        }
    }

    internal sealed class NpoiWorksheet : IWorksheet
    {
        internal NpoiWorksheet(NpoiWorkbook workbook, ISheet sheet)
        {
            Workbook = workbook;
            Sheet = sheet;
        }

        internal NpoiWorkbook Workbook { get; }

        internal ISheet Sheet { get; }

        public IRange Range
        {
            get
            {
                int lastRow = Sheet.PhysicalNumberOfRows == 0 ? 1 : Sheet.LastRowNum + 1;
                int lastColumn = 1;
                for (int r = 0; r < lastRow; r++)
                    lastColumn = Math.Max(lastColumn, (int)(Sheet.GetRow(r)?.LastCellNum ?? 0));
                return new NpoiRange(this, 1, 1, lastRow, lastColumn);
            }
        }

        public IRange[] Rows
        {
            get { return Range.Rows; }
        }

        /// <summary>The single cell at (row, column), 1-based.</summary>
        internal NpoiRange Cell(int row, int column)
        {
            return new NpoiRange(this, row, column, row, column);
        }
    }

    internal sealed class NpoiRange : IRange, IExtendedFormat, IFont
    {
        private readonly NpoiWorksheet _sheet;
        private readonly int _row;
        private readonly int _column;
        private readonly int _lastRow;
        private readonly int _lastColumn;

        internal NpoiRange(NpoiWorksheet sheet, int row, int column, int lastRow, int lastColumn)
        {
            _sheet = sheet;
            _row = row;
            _column = column;
            _lastRow = lastRow;
            _lastColumn = lastColumn;
        }

        public IRange this[int row, int column, int lastRow, int lastColumn]
        {
            get { return new NpoiRange(_sheet, row, column, lastRow, lastColumn); }
        }

        public IRange[] Rows
        {
            get { return Enumerable.Range(_row, _lastRow - _row + 1).Select(r => (IRange)new NpoiRange(_sheet, r, _column, r, _lastColumn)).ToArray(); }
        }

        public IRange[] Columns
        {
            get { return Enumerable.Range(_column, _lastColumn - _column + 1).Select(c => (IRange)new NpoiRange(_sheet, _row, c, _lastRow, c)).ToArray(); }
        }

        public string Text
        {
            get { return First.ToString(); }
            set
            {
                foreach (ICell cell in Cells())
                    cell.SetCellValue(value);
            }
        }

        public bool WrapText
        {
            get { return First.CellStyle.WrapText; }
            set { Restyle("wrap=" + value, s => s.WrapText = value); }
        }

        public IExtendedFormat CellStyle
        {
            get { return this; }
        }

        public double ColumnWidth
        {
            get { return _sheet.Sheet.GetColumnWidth(_column - 1) / 256.0; }
            set
            {
                for (int c = _column; c <= _lastColumn; c++)
                    _sheet.Sheet.SetColumnWidth(c - 1, (int)Math.Min(255 * 256, value * 256));
            }
        }

        public ExcelHAlign HorizontalAlignment
        {
            get
            {
                switch (First.CellStyle.Alignment)
                {
                    case NpoiHAlign.Left: return ExcelHAlign.HAlignLeft;
                    case NpoiHAlign.Center: return ExcelHAlign.HAlignCenter;
                    case NpoiHAlign.Right: return ExcelHAlign.HAlignRight;
                    default: return ExcelHAlign.HAlignGeneral;
                }
            }
            set
            {
                NpoiHAlign alignment = value == ExcelHAlign.HAlignLeft ? NpoiHAlign.Left
                    : value == ExcelHAlign.HAlignCenter ? NpoiHAlign.Center
                    : value == ExcelHAlign.HAlignRight ? NpoiHAlign.Right : NpoiHAlign.General;
                Restyle("align=" + alignment, s => s.Alignment = alignment);
            }
        }

        public int LastColumn
        {
            get { return _lastColumn; }
        }

        public double RowHeight
        {
            get { return (_sheet.Sheet.GetRow(_row - 1) ?? _sheet.Sheet.CreateRow(_row - 1)).HeightInPoints; }
            set
            {
                for (int r = _row; r <= _lastRow; r++)
                    (_sheet.Sheet.GetRow(r - 1) ?? _sheet.Sheet.CreateRow(r - 1)).HeightInPoints = (float)value;
            }
        }

        public void Merge()
        {
            if (_lastRow > _row || _lastColumn > _column)
                _sheet.Sheet.AddMergedRegion(new CellRangeAddress(_row - 1, _lastRow - 1, _column - 1, _lastColumn - 1));
        }

        public IFont Font
        {
            get { return this; }
        }

        public string NumberFormat
        {
            get { return First.CellStyle.GetDataFormatString(); }
            set
            {
                string code = value == "Text" ? "@" : value;
                Restyle("format=" + code, s => s.DataFormat = _sheet.Workbook.Book.CreateDataFormat().GetFormat(code));
            }
        }

        public bool Bold
        {
            get { return _sheet.Workbook.Book.GetFontAt(First.CellStyle.FontIndex).IsBold; }
            set
            {
                XSSFWorkbook book = _sheet.Workbook.Book;
                Restyle("bold=" + value, s =>
                {
                    NPOI.SS.UserModel.IFont font = book.CreateFont();
                    font.CloneStyleFrom(book.GetFontAt(s.FontIndex));
                    font.IsBold = value;
                    s.SetFont(font);
                });
            }
        }

        /// <summary>Writes a value to the first cell: numbers and dates as such, anything else as text.</summary>
        internal void SetValue(object value)
        {
            ICell cell = First;
            if (value == null)
                cell.SetBlank();
            else if (value is DateTime)
            {
                cell.SetCellValue((DateTime)value);
                Restyle("format=dd-mmm-yyyy", s => s.DataFormat = _sheet.Workbook.Book.CreateDataFormat().GetFormat("dd-mmm-yyyy"));
            }
            else if (value is bool)
                cell.SetCellValue((bool)value);
            else if (value is IConvertible && !(value is string) && !(value is char) && !(value is Enum))
                cell.SetCellValue(Convert.ToDouble(value));
            else
                cell.SetCellValue(value.ToString());
        }

        private ICell First
        {
            get { return Cells().First(); }
        }

        /// <summary>The block's cells, made where missing.</summary>
        private IEnumerable<ICell> Cells()
        {
            for (int r = _row; r <= _lastRow; r++)
            {
                IRow row = _sheet.Sheet.GetRow(r - 1) ?? _sheet.Sheet.CreateRow(r - 1);
                for (int c = _column; c <= _lastColumn; c++)
                    yield return row.GetCell(c - 1) ?? row.CreateCell(c - 1);
            }
        }

        private void Restyle(string change, Action<ICellStyle> apply)
        {
            foreach (ICell cell in Cells())
                cell.CellStyle = _sheet.Workbook.Restyle(cell.CellStyle, change, apply);
        }
    }
}
