using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ImsPosLibrary.ViewModels
{
    /// <summary>
    /// Finds the barcode entered: one match is taken at once; where several items or units share
    /// it, a list pops up to choose from; none (or a closed list) leaves SelectedBcode null.
    /// </summary>
    public class BarcodePopUpBase
    {
        public Barcode SelectedBcode { get; private set; }

        public BarcodePopUpBase(string bcode)
        {
            List<Barcode> matches;
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                matches = conn.Query<Barcode>("SELECT * FROM BARCODE WHERE BCODE = @bcode", new { bcode }).ToList();
            if (matches.Count == 0)
                MessageBox.Show("Barcode '" + bcode + "' not found.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
            else
                SelectedBcode = matches.Count == 1 ? matches[0] : Choose(matches);
        }

        private static Barcode Choose(List<Barcode> matches)
        {
            var list = new ListBox { ItemsSource = matches, DisplayMemberPath = "MCODE", SelectedIndex = 0 };
            var window = new Window { Title = "Select Item", Content = list, Width = 320, Height = 240, WindowStartupLocation = WindowStartupLocation.CenterScreen };
            list.MouseDoubleClick += (s, e) => window.DialogResult = true;
            list.KeyDown += (s, e) => { if (e.Key == System.Windows.Input.Key.Enter) window.DialogResult = true; };
            return window.ShowDialog() == true ? list.SelectedItem as Barcode : null;
        }
    }
}
