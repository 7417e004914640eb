using Newtonsoft.Json;

namespace POS.Models
{
    /// <summary>
    /// One value a drill hands on to the report or voucher it opens: ParameterName is the
    /// property of the target view model, ColumnName the column of the selected row it is read
    /// from, unless Value gives it outright.
    /// </summary>
    public class ContextMenuParameter
    {
        public string ColumnName { get; set; }
        public string ParameterName { get; set; }
        /// <summary>
        /// A drill with an optional parameter still runs when the row lacks its column.
        /// </summary>
        public bool IsOptional { get; set; }
        /// <summary>
        /// A fixed value (ReportOptions, ReportCheckBox or text). Stored with its type name so
        /// that the menus read back from ReportContextMenus cast to the same types.
        /// </summary>
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public object Value { get; set; }
    }
}
