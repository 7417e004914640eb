// Stands in for Syncfusion's SfDataGrid Excel export (Syncfusion.UI.Xaml.Grid.Converter:
// ExportToExcel, ExcelExportingOptions, ExportMode, ExportCellType, GridCellExcelExportingEventArgs),
// handed on to NPOI through the XlsIO stand-in.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Syncfusion.XlsIO;

namespace Syncfusion.UI.Xaml.Grid.Converter
{
    /// <summary>What is written for record cells: the values themselves, or the text shown.</summary>
    public enum ExportMode
    {
        Value,
        Text
    }

    public enum ExportCellType
    {
        HeaderCell,
        RecordCell,
        GroupCaptionCell,
        GroupSummaryCell,
        TableSummaryCell
    }

    public delegate void GridCellExcelExportingEventHandler(object sender, GridCellExcelExportingEventArgs e);

    /// <summary>Passed for each exported cell after it is written, so its range can be formatted.</summary>
    public class GridCellExcelExportingEventArgs : EventArgs
    {
        internal GridCellExcelExportingEventArgs(ExportCellType cellType, object cellValue, IRange range, object nodeEntry)
        {
            CellType = cellType;
            CellValue = cellValue;
            Range = range;
            NodeEntry = nodeEntry;
        }

        public ExportCellType CellType { get; }

        public object CellValue { get; }

        public IRange Range { get; }

        /// <summary>The record of the row (e.g. a DataRowView), or the group or summary entry.</summary>
        public object NodeEntry { get; }
    }

    public class ExcelExportingOptions
    {
        public ExcelExportingOptions()
        {
            StartRowIndex = 1;
        }

        public ExportMode ExportMode { get; set; }

        /// <summary>1-based worksheet row where the first exported (header) row goes.</summary>
        public int StartRowIndex { get; set; }

        public bool ExportStackedHeaders { get; set; }

        public GridCellExcelExportingEventHandler CellsExportingEventHandler { get; set; }
    }

    public static partial class GridExportExtensions
    {
        /// <summary>
        /// Writes the grid's visible columns over the view's records (with group captions and
        /// summaries, and the table summaries last) to a new workbook's first worksheet, from
        /// StartRowIndex down; header, caption and summary cells are bold, spanning cells merged.
        /// </summary>
        public static ExcelEngine ExportToExcel(this SfDataGrid grid, ICollectionView view, ExcelExportingOptions options)
        {
            ExcelEngine engine = new ExcelEngine();
            NpoiWorksheet sheet = (NpoiWorksheet)engine.CreateWorkbook().Worksheets[0];
            List<GridColumn> columns = grid.Columns.Where(c => !c.IsHidden).ToList();
            for (int i = 0; i < columns.Count; i++)
                sheet.Cell(1, i + 1).ColumnWidth = columns[i].LayoutWidth / 7;

            int rowIndex = Math.Max(1, options.StartRowIndex);
            foreach (RowInfo row in GridRows.Build(grid, view, options.ExportStackedHeaders, false))
            {
                ExportCellType cellType = CellType(row.RowType);
                foreach (CellInfo cell in row.Cells)
                {
                    NpoiRange range = sheet.Cell(rowIndex, cell.ColumnIndex + 1);
                    object value = cellType == ExportCellType.RecordCell && options.ExportMode == ExportMode.Value ? cell.Value : cell.Text;
                    range.SetValue(value);
                    if (cellType != ExportCellType.RecordCell)
                        range.Bold = true;
                    if (cell.ColumnSpan > 1)
                        range[rowIndex, cell.ColumnIndex + 1, rowIndex, cell.ColumnIndex + cell.ColumnSpan].Merge();
                    options.CellsExportingEventHandler?.Invoke(grid, new GridCellExcelExportingEventArgs(cellType, value, range, row.Record));
                }
                rowIndex++;
            }
            return engine;
        }

        private static ExportCellType CellType(RowType rowType)
        {
            switch (rowType)
            {
                case RowType.DefaultRow: return ExportCellType.RecordCell;
                case RowType.GroupCaptionRow: return ExportCellType.GroupCaptionCell;
                case RowType.GroupSummaryRow: return ExportCellType.GroupSummaryCell;
                case RowType.TableSummaryRow: return ExportCellType.TableSummaryCell;
                default: return ExportCellType.HeaderCell;
            }
        }
    }
}
