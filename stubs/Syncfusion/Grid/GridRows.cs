// Stands in for Syncfusion's print/export row model (Syncfusion.UI.Xaml.Grid.RowInfo, CellInfo,
// RowType): the grid's rows laid out once (stacked headers, headers, group captions, records and
// summaries) for printing, Excel and PDF output alike.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Syncfusion.Data;

namespace Syncfusion.UI.Xaml.Grid
{
    public enum RowType
    {
        StackedHeaderRow,
        HeaderRow,
        DefaultRow,
        GroupCaptionRow,
        GroupSummaryRow,
        TableSummaryRow
    }

    /// <summary>One laid-out row: its kind, its cells and the record (or summary entry) behind it.</summary>
    public class RowInfo
    {
        internal RowInfo(RowType rowType, object record, IList<CellInfo> cells)
        {
            RowType = rowType;
            Record = record;
            Cells = cells;
        }

        public RowType RowType { get; }

        internal object Record { get; }

        internal IList<CellInfo> Cells { get; }
    }

    /// <summary>
    /// One laid-out cell: its column (null for a group caption), value and text, and the visible
    /// columns it covers.
    /// </summary>
    public class CellInfo
    {
        internal CellInfo(GridColumn column, object value, string text, int columnIndex, int columnSpan)
        {
            Column = column;
            Value = value;
            Text = text;
            ColumnIndex = columnIndex;
            ColumnSpan = columnSpan;
        }

        internal GridColumn Column { get; }

        internal object Value { get; }

        internal string Text { get; }

        internal int ColumnIndex { get; }

        internal int ColumnSpan { get; }
    }

    internal static class GridRows
    {
        /// <summary>
        /// Lays out the grid's visible columns over the view's records, group by group when the
        /// view is grouped, with the table summaries last. With mergeRepeats, a cell of an
        /// AllowMerge column that repeats the cell above it is left blank.
        /// </summary>
        internal static List<RowInfo> Build(SfDataGrid grid, ICollectionView view, bool stackedHeaders, bool mergeRepeats)
        {
            List<GridColumn> columns = grid.Columns.Where(c => !c.IsHidden).ToList();
            List<RowInfo> rows = new List<RowInfo>();
            if (stackedHeaders)
                rows.AddRange(grid.StackedHeaderRows.Select(s => StackedRow(s, columns)));
            rows.Add(new RowInfo(RowType.HeaderRow, null, columns.Select((c, i) => new CellInfo(c, c.HeaderText, c.HeaderText, i, 1)).ToList()));

            List<object> records = new List<object>();
            if (view.Groups != null && view.Groups.Count > 0)
                AddGroups(grid, view.Groups, columns, mergeRepeats, rows, records);
            else
                AddRecords(view, columns, mergeRepeats, rows, records);

            rows.AddRange(grid.TableSummaryRows.Select(s => SummaryRow(RowType.TableSummaryRow, s, columns, records)));
            return rows;
        }

        private static RowInfo StackedRow(StackedHeaderRow row, List<GridColumn> columns)
        {
            List<CellInfo> cells = new List<CellInfo>();
            foreach (StackedColumn stacked in row.StackedColumns)
            {
                HashSet<string> children = new HashSet<string>((stacked.ChildColumns ?? string.Empty).Split(',').Select(x => x.Trim()));
                List<int> indexes = Enumerable.Range(0, columns.Count).Where(i => children.Contains(columns[i].MappingName)).ToList();
                if (indexes.Count > 0)
                    cells.Add(new CellInfo(columns[indexes.Min()], stacked.HeaderText, stacked.HeaderText, indexes.Min(), indexes.Max() - indexes.Min() + 1));
            }
            return new RowInfo(RowType.StackedHeaderRow, row, cells);
        }

        private static void AddGroups(SfDataGrid grid, IEnumerable groups, List<GridColumn> columns, bool mergeRepeats, List<RowInfo> rows, List<object> records)
        {
            foreach (CollectionViewGroup group in groups)
            {
                string caption = group.Name + " - " + group.ItemCount + " Items";
                rows.Add(new RowInfo(RowType.GroupCaptionRow, group, new List<CellInfo> { new CellInfo(null, group.Name, caption, 0, columns.Count) }));
                List<object> groupRecords = new List<object>();
                if (group.IsBottomLevel)
                    AddRecords(group.Items, columns, mergeRepeats, rows, groupRecords);
                else
                    AddGroups(grid, group.Items, columns, mergeRepeats, rows, groupRecords);
                rows.AddRange(grid.GroupSummaryRows.Select(s => SummaryRow(RowType.GroupSummaryRow, s, columns, groupRecords)));
                records.AddRange(groupRecords);
            }
        }

        private static void AddRecords(IEnumerable items, List<GridColumn> columns, bool mergeRepeats, List<RowInfo> rows, List<object> records)
        {
            string[] previous = null;
            foreach (object record in items)
            {
                if (record == CollectionView.NewItemPlaceholder)
                    continue;
                string[] texts = columns.Select(c => c.GetCellText(record)).ToArray();
                List<CellInfo> cells = new List<CellInfo>();
                for (int i = 0; i < columns.Count; i++)
                {
                    bool repeat = mergeRepeats && columns[i].AllowMerge && previous != null && previous[i] == texts[i];
                    cells.Add(new CellInfo(columns[i], columns[i].GetCellValue(record), repeat ? string.Empty : texts[i], i, 1));
                }
                rows.Add(new RowInfo(RowType.DefaultRow, record, cells));
                records.Add(record);
                previous = texts;
            }
        }

        /// <summary>
        /// A summary row over the given records: each summary column under the visible column of
        /// the same MappingName, or all of them in one cell when ShowSummaryInRow is set.
        /// </summary>
        internal static RowInfo SummaryRow(RowType rowType, GridSummaryRow summary, List<GridColumn> columns, List<object> records)
        {
            List<CellInfo> cells = new List<CellInfo>();
            if (summary.ShowSummaryInRow)
            {
                string text = string.Join("   ", summary.SummaryColumns.Select(s => s.Calculate(records)));
                cells.Add(new CellInfo(null, text, text, 0, columns.Count));
            }
            else
            {
                foreach (GridSummaryColumn summaryColumn in summary.SummaryColumns)
                {
                    int index = columns.FindIndex(c => c.MappingName == summaryColumn.MappingName);
                    if (index < 0)
                        continue;
                    string text = summaryColumn.Calculate(records);
                    cells.Add(new CellInfo(columns[index], text, text, index, 1));
                }
            }
            return new RowInfo(rowType, new SummaryRecordEntry(summary), cells);
        }
    }
}
