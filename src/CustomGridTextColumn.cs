using Syncfusion.UI.Xaml.Grid;

namespace POS
{
    /// <summary>
    /// Text column of a report grid built from its saved column format (ReportColumnFormat).
    /// </summary>
    public class CustomGridTextColumn : GridTextColumn
    {
    }
}
