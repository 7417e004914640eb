/*
 * Chooses cell styles for Syncfusion grid summary rows from the application resources. Group
 * summaries and table summaries each get one style when the summary is shown in the row and a
 * different style otherwise. RowStyleSelector adds nothing to StyleSelector.
 */
using System.Windows;
using System.Windows.Controls;
using Syncfusion.Data;

namespace POS.Library.Helpers
{
    public class RowStyleSelector : StyleSelector
    {
        
    }

    public class GroupSummaryStyleSelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            // The choice rests only on the entry's SummaryRow.ShowSummaryInRow flag.
            if ((item as SummaryRecordEntry).SummaryRow.ShowSummaryInRow)
            {
                return Application.Current.Resources["groupSummaryCell"] as Style;
            }
            return Application.Current.Resources["normalgroupSummaryCell"] as Style;
        }
    }

    public class TableSummaryStyleSelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            if ((item as SummaryRecordEntry).SummaryRow.ShowSummaryInRow)
            {
                return Application.Current.Resources["tableSummaryCell"] as Style;
            }
            return Application.Current.Resources["normaltableSummaryCell"] as Style;
        }
    }
}
