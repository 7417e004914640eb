/*
 * Hosts a StockIssueViewModel and limits keyboard movement in its grid to two stops per row,
 * columns 4 and 7. Tab moves forward between those columns and wraps to column 4 of the next row.
 * Shift+Tab moves backward and wraps to column 7 of the previous row. Return lands on column 7 of
 * the row that is selected once the grid has handled the key. Rows are numbered from 1 in their
 * headers. OK runs the view model's okCommand before closing, while Cancel only closes.
 */
using POS.ViewModel;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Media;

namespace POS.UserInterfaces.Transaction
{
    /// <summary>
    /// Interaction logic for LoadRequisitionWindow.xaml
    /// </summary>
    public partial class LoadRequisitionWindow : Window
    {
        /// <summary>
        /// Holds the same view model object that is set as DataContext; the handlers below read
        /// DataContext rather than this field.
        /// </summary>
        private StockIssueViewModel _vm;
        public LoadRequisitionWindow(StockIssueViewModel vm)
        {
            InitializeComponent();
            this.DataContext = _vm = vm;
        }

        /// <summary>
        /// Acts only on Return and Tab; any other key passes through untouched.
        /// </summary>
        private void DataGrid_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Tab)
            {
                DependencyObject obj = (DependencyObject)e.OriginalSource;

                // Walks up the visual tree from the element that raised the key, so keys pressed
                // inside a column header are told apart from keys pressed in a row.
                while (obj != null && !(obj is DataGridRow) && !(obj is System.Windows.Controls.Primitives.DataGridColumnHeader))
                {
                    obj = VisualTreeHelper.GetParent(obj);
                }

                // The key came from neither a row nor a header, so the grid keeps its default
                // behaviour.
                if (obj == null)
                    return;

                if (obj is DataGridRow)
                {
                    var dataGrid = sender as System.Windows.Controls.DataGrid;
                    if (e.Key == System.Windows.Input.Key.Tab)
                    {
                        // Shift held means a backward move; either Shift key counts.
                        if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftShift) || System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightShift))
                        {
                            // Code to execute when Left or right shift is pressed
                            if (dataGrid.CurrentCell.Column.DisplayIndex > 7)
                            {
                                // Backward from any column past 7, for example display index 9,
                                // goes to column 7 of the same row.
                                dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[dataGrid.SelectedIndex], dataGrid.Columns[7]);
                                e.Handled = true;
                                return;

                            }
                            else if (dataGrid.CurrentCell.Column.DisplayIndex > 4
                                && dataGrid.CurrentCell.Column.DisplayIndex <= 7)
                            {
                                // Backward from display index 5, 6 or 7 goes to column 4 of the
                                // same row.
                                dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[dataGrid.SelectedIndex], dataGrid.Columns[4]);
                                e.Handled = true;
                                return;

                            }
                            else if (dataGrid.CurrentCell.Column.DisplayIndex <= 4)
                            {
                                // On the first row there is nowhere to wrap to, but the key is
                                // still marked handled so focus does not leave the grid.
                                if (dataGrid.SelectedIndex > 0)
                                {
                                    dataGrid.SelectedIndex = dataGrid.SelectedIndex - 1;
                                    dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[dataGrid.SelectedIndex], dataGrid.Columns[7]);
                                }
                                e.Handled = true;
                                return;

                            }

                        }
                        else
                        {
                            // Forward from any column before 4, for example 2, jumps to column 4
                            // of the same row.
                            if (dataGrid.CurrentCell.Column.DisplayIndex < 4)
                            {
                                dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[dataGrid.SelectedIndex], dataGrid.Columns[4]);
                                e.Handled = true;
                                return;
                            }
                            else if (dataGrid.CurrentCell.Column.DisplayIndex >= 4
                                && dataGrid.CurrentCell.Column.DisplayIndex < 7)
                            {
                                // Forward from display index 4, 5 or 6 goes to column 7.
                                dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[dataGrid.SelectedIndex], dataGrid.Columns[7]);
                                e.Handled = true;

                                return;
                            }
                            else if (dataGrid.CurrentCell.Column.DisplayIndex >= 7)
                            {
                                // On the last row there is no wrap; the key is still handled so
                                // focus stays on the current cell.
                                if (dataGrid.SelectedIndex < dataGrid.Items.Count - 1)
                                {
                                    // Wraps forward, for example from row 2, column 7 to row 3,
                                    // column 4.
                                    dataGrid.SelectedIndex = dataGrid.SelectedIndex + 1;
                                    dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[dataGrid.SelectedIndex], dataGrid.Columns[4]);
                                }
                                e.Handled = true;
                                return;
                            }
                        }
                    }
                    else if (e.Key == System.Windows.Input.Key.Return)
                    {
                        // The grid's own key-down handling has already moved selection to the next
                        // row, so Return only places the current cell on column 7 of that row; for
                        // example, from row 2 of 5 it lands on row 3, column 7.
                        if (dataGrid.SelectedIndex >= 0)
                        {
                            dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[dataGrid.SelectedIndex], dataGrid.Columns[7]);
                        }
                        e.Handled = true;
                    }
                }
            }
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Gives each row a 1-based number, so row index 0 shows "1". The header is set each
            // time a row is loaded.
            e.Row.Header = (e.Row.GetIndex() + 1).ToString();
        }

        /// <summary>
        /// Runs okCommand with a null parameter and then closes. Close is reached only if Execute
        /// returns without throwing.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as StockIssueViewModel).okCommand.Execute(null);
            this.Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without running any view-model command.
            this.Close();
        }


    }
}
