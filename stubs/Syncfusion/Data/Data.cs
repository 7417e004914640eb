// Stands in for Syncfusion.Data's summary types (SummaryType, SummaryRecordEntry) used by the
// SfDataGrid stand-in's summary rows.
using Syncfusion.UI.Xaml.Grid;

namespace Syncfusion.Data
{
    /// <summary>How summary values are aggregated: as doubles.</summary>
    public enum SummaryType
    {
        DoubleAggregate
    }

    /// <summary>The entry standing for a summary row among the grid's rows.</summary>
    public class SummaryRecordEntry
    {
        internal SummaryRecordEntry(GridSummaryRow summaryRow)
        {
            SummaryRow = summaryRow;
        }

        public GridSummaryRow SummaryRow { get; }
    }
}
