// Stands in for Syncfusion.XlsIO's workbook API (ExcelEngine, IApplication, IWorkbook, IWorksheet,
// IRange, IExtendedFormat, IFont, ExcelHAlign), handed on to NPOI: each workbook is an NPOI
// XSSFWorkbook and is saved as .xlsx.
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.XSSF.UserModel;

namespace Syncfusion.XlsIO
{
    /// <summary>Holds the Excel application whose workbooks are made and saved here.</summary>
    public class ExcelEngine : IDisposable
    {
        private readonly ExcelApplication _excel = new ExcelApplication();

        public IApplication Excel
        {
            get { return _excel; }
        }

        /// <summary>Makes a new workbook with one worksheet.</summary>
        internal NpoiWorkbook CreateWorkbook()
        {
            NpoiWorkbook workbook = new NpoiWorkbook(new XSSFWorkbook());
            _excel.Books.Add(workbook);
            return workbook;
        }

        /// <summary>Closes the workbooks.</summary>
        public void Dispose()
        {
            foreach (NpoiWorkbook workbook in _excel.Books)
                workbook.Book.Close();
            _excel.Books.Clear();
        }

        private sealed class ExcelApplication : IApplication
        {
            internal readonly List<IWorkbook> Books = new List<IWorkbook>();

            public IReadOnlyList<IWorkbook> Workbooks
            {
                get { return Books; }
            }
        }
    }

    public interface IApplication
    {
        IReadOnlyList<IWorkbook> Workbooks { get; }
    }

    public interface IWorkbook
    {
        IReadOnlyList<IWorksheet> Worksheets { get; }

        /// <summary>Writes the workbook as .xlsx to the stream, which stays open.</summary>
        void SaveAs(Stream stream);
    }

    public interface IWorksheet
    {
        /// <summary>The used range: from A1 to the last used row and column.</summary>
        IRange Range { get; }

        /// <summary>The rows of the used range.</summary>
        IRange[] Rows { get; }
    }

    /// <summary>A block of cells; row and column numbers are 1-based, Rows and Columns 0-based.</summary>
    public interface IRange
    {
        /// <summary>The block from (row, column) to (lastRow, lastColumn) of the same sheet.</summary>
        IRange this[int row, int column, int lastRow, int lastColumn] { get; }

        IRange[] Rows { get; }

        IRange[] Columns { get; }

        /// <summary>Text of the first cell; setting writes it to every cell.</summary>
        string Text { get; set; }

        bool WrapText { get; set; }

        IExtendedFormat CellStyle { get; }

        /// <summary>Width of the columns in characters.</summary>
        double ColumnWidth { get; set; }

        ExcelHAlign HorizontalAlignment { get; set; }

        /// <summary>Number of the block's last column.</summary>
        int LastColumn { get; }

        /// <summary>Height of the rows in points.</summary>
        double RowHeight { get; set; }

        /// <summary>Merges the block into one cell.</summary>
        void Merge();
    }

    /// <summary>The format of a range's cells.</summary>
    public interface IExtendedFormat
    {
        IFont Font { get; }

        /// <summary>Excel number format code; "Text" stands for the text format ("@").</summary>
        string NumberFormat { get; set; }
    }

    public interface IFont
    {
        bool Bold { get; set; }
    }

    public enum ExcelHAlign
    {
        HAlignGeneral,
        HAlignLeft,
        HAlignCenter,
        HAlignRight
    }
}
