using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ImsPosLibrary.ViewModel
{
    /// <summary>
    /// Lets the user pick one of the items that share a barcode: the items are listed in a dialog
    /// as soon as it is made; selectedItem is the one picked, or null when the list is closed.
    /// </summary>
    public class MultiItemBarcodeViewModel
    {
        /// <summary>The columns the list can show, in order: code, name, unit and rate.</summary>
        private static readonly string[][] Columns =
        {
            new[] { "Code", "MENUCODE" }, new[] { "Item", "DESCA" }, new[] { "Unit", "UNIT" }, new[] { "Rate", "RATE" }
        };

        public Item selectedItem { get; private set; }

        /// <param name="barcode">The barcode the items share.</param>
        /// <param name="columnCount">How many of the columns code, name, unit and rate the list shows.</param>
        public MultiItemBarcodeViewModel(string barcode, int columnCount)
        {
            List<Item> items;
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                items = conn.Query<Item>("SELECT M.MCODE, M.MENUCODE, M.DESCA, B.UNIT, M.RATE_A RATE FROM BARCODE B JOIN MENUITEM M ON B.MCODE = M.MCODE WHERE B.BCODE = @barcode ORDER BY M.DESCA",
                    new { barcode }).ToList();
            if (items.Count > 0)
                selectedItem = Choose(items, columnCount);
        }

        private static Item Choose(List<Item> items, int columnCount)
        {
            var view = new GridView();
            foreach (string[] column in Columns.Take(columnCount))
                view.Columns.Add(new GridViewColumn { Header = column[0], DisplayMemberBinding = new Binding(column[1]) });
            var list = new ListView { ItemsSource = items, View = view, SelectedIndex = 0 };
            var window = new Window { Title = "Select Item", Content = list, Width = 480, Height = 280, WindowStartupLocation = WindowStartupLocation.CenterScreen };
            list.MouseDoubleClick += (s, e) => window.DialogResult = true;
            list.KeyDown += (s, e) => { if (e.Key == System.Windows.Input.Key.Enter) window.DialogResult = true; };
            return window.ShowDialog() == true ? list.SelectedItem as Item : null;
        }
    }
}
