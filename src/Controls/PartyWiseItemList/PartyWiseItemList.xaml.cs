/*
 * A WPF dialog over a data grid of items. The close button and Escape end it, and the confirm
 * button ends it with a true result only when the view model in DataContext passes both of its
 * checks. The grid key handler moves Tab, Shift+Tab and Enter between visible, editable columns,
 * wrapping across rows. The two cell-search helpers compare the grid's SelectedIndex with the row
 * of CurrentCell, so the handler changes SelectedIndex before calling them.
 */
using ImsPosLibraryCore.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace POS.Controls.PartyWiseItemList
{
    /// <summary>
    /// Interaction logic for PartyWiseItemList.xaml
    /// </summary>
    public partial class PartyWiseItemList : Window
    {
        public PartyWiseItemList()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                // If DataContext is not this view model type, vm is null and the next line's
                // exception is caught below and shown as a message.
                PartyWiseItemListViewModel vm=this.DataContext as PartyWiseItemListViewModel;

                // WareHouseCheck runs only when ValidList passes. If either fails, no result is
                // set and the window stays open for correction.
                if (vm.ValidList()&&vm.WareHouseCheck())
                {
                    this.DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                // GetBaseException reports the innermost exception's message.
                MessageBox.Show(ex.GetBaseException().Message);
            }
        }

        private void DataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {

                DependencyObject dep = (DependencyObject)e.OriginalSource;
                // Walks up from the element that received the key to find its enclosing row or
                // column header.
                while ((dep != null) && !(dep is DataGridRow || dep is DataGridColumnHeader))
                {
                    dep = VisualTreeHelper.GetParent(dep);
                }

                // if not a DataGrid Row or Header, get outta here...
                if (dep == null) return;

                if (dep is DataGridRow)
                {
                    var dg = sender as DataGrid;
                    if (e.Key == Key.Tab)
                    {

                        if (Keyboard.IsKeyDown(Key.LeftShift) ||
                            Keyboard.IsKeyDown(Key.RightShift))
                        {

                            // If there is no earlier editable cell in this row and a row above
                            // exists, selection moves up. CurrentCell still belongs to the old
                            // row, so the search lands on the first editable column of that row.
                            var cell = GetPreviousEditableCell(dg);
                            if ((cell == null) && (dg.SelectedIndex > 0))
                            {
                                dg.SelectedIndex--;
                                cell = GetNextEditableCell(dg);
                            }
                            if (cell != null)
                            {
                                dg.CurrentCell = cell.Value;
                            }
                        }
                        else
                        {
                            // If the last editable column is passed, selection moves to the next
                            // row and the search starts from its first column. On the last row
                            // nothing moves, but the key is still marked handled.
                            var cell = GetNextEditableCell(dg);
                            if ((cell == null) && (dg.SelectedIndex < dg.Items.Count - 1))
                            {
                                dg.SelectedIndex++;
                                cell = GetNextEditableCell(dg);
                            }
                            if (cell != null)
                            {
                                dg.CurrentCell = cell.Value;
                            }
                        }
                        e.Handled = true;
                    }
                    else
                    {
                        // Enter moves down one row onto its first editable column. On the last row
                        // the key is left unhandled, so the grid's default Enter handling applies.
                        if (e.Key == Key.Return && dg.SelectedIndex < dg.Items.Count - 1)
                        {
                            dg.SelectedIndex++;

                            var cell = GetNextEditableCell(dg);
                            if (cell != null)
                            {
                                dg.CurrentCell = cell.Value;

                            }
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Setting DialogResult on a modal window closes it with a false result.
                DialogResult = false;
            }


        }

        private void dg_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            if (e.Row.Item is TrnProd)
            {
                var prod = e.Row.Item as TrnProd;
                // The row's check follows QUANTITY2: a quantity of 3 checks it, while 0 or a
                // negative value unchecks it.
                prod.RowChecked = prod.QUANTITY2 > 0;
            }
        }

       private DataGridCellInfo? GetNextEditableCell(DataGrid dataGrid1)
        {

            // The search continues after the current column only when the selected row still holds
            // the current cell. Otherwise i is -1 and becomes 0, so the search starts at the first
            // column.
            int i = dataGrid1.SelectedIndex == dataGrid1.Items.IndexOf(dataGrid1.CurrentCell.Item) ? dataGrid1.CurrentCell.Column.DisplayIndex : -1;
            i++; // Start the search from the next column
            for (; i < dataGrid1.Columns.Count; i++)
            {

                DataGridColumn column = dataGrid1.Columns[i];
                if (!column.IsReadOnly && column.Visibility == Visibility.Visible)
                    return new DataGridCellInfo(dataGrid1.Items[dataGrid1.SelectedIndex], column);
            }

            return null;
        }


        private DataGridCellInfo? GetPreviousEditableCell(DataGrid dataGrid1)
        {

            // This reads CurrentCell.Column, so a current cell must already be set.
            int i = dataGrid1.CurrentCell.Column.DisplayIndex - 1; // Start the search from the previous column

            for (; i >= 0; i--)
            {

                DataGridColumn column = dataGrid1.Columns[i];
                if (!column.IsReadOnly && column.Visibility == Visibility.Visible)
                    return new DataGridCellInfo(dataGrid1.Items[dataGrid1.SelectedIndex], column);
            }
            return null;
        }
    }
}
