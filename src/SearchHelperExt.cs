using Syncfusion.UI.Xaml.Grid;

namespace POS
{
    /// <summary>
    /// Find in a report grid restricted to the column whose header was chosen; "ALL" searches
    /// every column.
    /// </summary>
    public class SearchHelperExt : SearchHelper
    {
        private readonly string _columnHeader;

        public SearchHelperExt(SfDataGrid dataGrid, string columnHeader) : base(dataGrid)
        {
            _columnHeader = columnHeader;
        }

        protected override bool IsMatch(object record, GridColumn column, string text)
        {
            if (_columnHeader != "ALL" && column.HeaderText != _columnHeader)
            {
                return false;
            }
            return base.IsMatch(record, column, text);
        }
    }
}
