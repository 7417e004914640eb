// Stands in for Syncfusion's SfDataGrid summary and stacked-header definitions
// (Syncfusion.UI.Xaml.Grid.GridSummaryRow, GridTableSummaryRow, GridSummaryColumn, StackedHeaderRow,
// StackedColumn): the summary values are worked out here from the grid's records.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Syncfusion.Data;

namespace Syncfusion.UI.Xaml.Grid
{
    /// <summary>
    /// A summary row: one value per summary column (ShowSummaryInRow false) or all values joined
    /// in one line across the row (ShowSummaryInRow true). Used under each group.
    /// </summary>
    public class GridSummaryRow
    {
        public GridSummaryRow()
        {
            SummaryColumns = new ObservableCollection<GridSummaryColumn>();
        }

        public bool ShowSummaryInRow { get; set; }

        public ObservableCollection<GridSummaryColumn> SummaryColumns { get; }
    }

    /// <summary>A summary row shown once, under all records of the grid.</summary>
    public class GridTableSummaryRow : GridSummaryRow
    {
    }

    /// <summary>
    /// One summary value. Format holds the aggregate in braces, e.g. "{Sum:N2}"; the aggregates
    /// are Sum, Average, Max, Min and Count, and the part after the colon formats the number.
    /// </summary>
    public class GridSummaryColumn
    {
        private static readonly Regex Token = new Regex(@"\{(\w+)(?::([^}]*))?\}");

        public string Name { get; set; }

        public string MappingName { get; set; }

        public SummaryType SummaryType { get; set; }

        public string Format { get; set; }

        /// <summary>
        /// The summary text over the given records: each aggregate in Format is replaced by its
        /// value over the numbers at MappingName (blank and non-numeric values are left out;
        /// Count counts the non-blank values).
        /// </summary>
        internal string Calculate(IEnumerable<object> records)
        {
            List<double> values = new List<double>();
            int count = 0;
            foreach (object record in records)
            {
                object value = GridColumn.ReadPath(record, MappingName);
                double number;
                if (value != null)
                    count++;
                if (value != null && double.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out number))
                    values.Add(number);
            }
            return Token.Replace(Format ?? "{Sum}", m => Aggregate(m.Groups[1].Value, values, count, m.Groups[2].Value) ?? m.Value);
        }

        private static string Aggregate(string function, List<double> values, int count, string format)
        {
            double result;
            switch (function)
            {
                case "Sum": result = values.Sum(); break;
                case "Average": result = values.Count == 0 ? 0 : values.Average(); break;
                case "Max": result = values.Count == 0 ? 0 : values.Max(); break;
                case "Min": result = values.Count == 0 ? 0 : values.Min(); break;
                case "Count": result = count; break;
                default: return null;
            }
            return result.ToString(format, CultureInfo.CurrentCulture);
        }
    }

    /// <summary>A header row above the column headers whose cells span groups of columns.</summary>
    public class StackedHeaderRow
    {
        public StackedHeaderRow()
        {
            StackedColumns = new ObservableCollection<StackedColumn>();
        }

        public ObservableCollection<StackedColumn> StackedColumns { get; }
    }

    /// <summary>A stacked header cell over the columns named (by MappingName, comma separated) in ChildColumns.</summary>
    public class StackedColumn
    {
        public string HeaderText { get; set; }

        public string ChildColumns { get; set; }
    }
}
