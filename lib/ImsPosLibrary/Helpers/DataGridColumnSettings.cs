using ImsPosLibraryCore.Helper;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace ImsPosLibrary.Helpers
{
    /// <summary>
    /// Which columns of a voucher screen's grid are shown, per voucher type: the settings file
    /// (datagridcolumns.json in the program's data folder) holds, under each voucher type's enum
    /// name, each column's header with true (shown) or false (hidden). A grid whose voucher type
    /// or column the file does not name keeps its columns as the XAML has them.
    /// </summary>
    public static class DataGridColumnSettings
    {
        public static string SettingsFile = Path.Combine(ConnectionDbInfo.AppDataPath, "datagridcolumns.json");

        /// <summary>Shows or hides the grid's columns as the settings of the voucher type say.</summary>
        public static void loadDatagridColumnVisibility(string voucherType, DataGrid grid)
        {
            Dictionary<string, bool> columns;
            if (grid == null || !ReadSettings().TryGetValue(voucherType, out columns))
                return;
            foreach (DataGridColumn column in grid.Columns)
            {
                bool visible;
                if (column.Header != null && columns.TryGetValue(column.Header.ToString(), out visible))
                    column.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private static Dictionary<string, Dictionary<string, bool>> ReadSettings()
        {
            if (!File.Exists(SettingsFile))
                return new Dictionary<string, Dictionary<string, bool>>();
            return JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, bool>>>(File.ReadAllText(SettingsFile))
                ?? new Dictionary<string, Dictionary<string, bool>>();
        }
    }
}
