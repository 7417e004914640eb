/*
 * Hosts a requisition-entry grid in a window bound to a RequisitionEntryViewModel, and registers
 * itself on that view model as its PopUpRequisitionWindow. A key handler on the grid limits Tab
 * movement inside a row to columns 4 and 7, wrapping to the next or previous row. A row-loading
 * handler numbers the row headers. OK runs the view model's okCommand and then closes the window,
 * while Cancel only closes it.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using POS.ViewModel;
using System.Windows.Media;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for PopUpRequisition.xaml
    /// </summary>
    public partial class PopUpRequisition : Window
    {
        /// <summary>
        /// Holds the same instance as DataContext and is set only once, in the constructor.
        /// </summary>
        public RequisitionEntryViewModel _Vm { get; }

        public PopUpRequisition(RequisitionEntryViewModel vm)
        {
            InitializeComponent();
            // The view model gets a reference to this window before the window's DataContext is
            // set.
            vm.PopUpRequisitionWindow = this;
            this.DataContext = _Vm = vm;            
        }

        private void DataGrid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                DependencyObject dep = (DependencyObject)e.OriginalSource;

                // Walks up the visual tree from the element that raised the key until it reaches a
                // row or a column header. If it reaches neither, dep becomes null.
                while ((dep != null) && !(dep is DataGridRow) && !(dep is DataGridColumnHeader))
                {
                    dep = VisualTreeHelper.GetParent(dep);
                }

                if (dep == null)
                    return;
                // Only keys pressed inside a row are redirected; keys pressed on a column header
                // fall through to the grid untouched.
                if (dep is DataGridRow)
                {
                    DataGrid grid = sender as DataGrid;

                    if (e.Key == Key.Tab)
                    {
                        // Shift+Tab steps backward through the stops 7, 4, and then column 7 of
                        // the previous row.
                        if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                        {
                            // The test uses DisplayIndex but the target is chosen by index in
                            // Columns, so the two agree only while the columns keep their declared
                            // order. For example, Shift+Tab from display column 9 lands on column
                            // 7.
                            if (grid.CurrentCell.Column.DisplayIndex > 7)
                            {
                                grid.CurrentCell = new DataGridCellInfo(grid.Items[grid.SelectedIndex], grid.Columns[7]);
                                e.Handled = true;
                                return;
                            }
                            else if (grid.CurrentCell.Column.DisplayIndex > 4 && grid.CurrentCell.Column.DisplayIndex <= 7)
                            {
                                grid.CurrentCell = new DataGridCellInfo(grid.Items[grid.SelectedIndex], grid.Columns[4]);
                                e.Handled = true;
                                return;
                            }
                            else if (grid.CurrentCell.Column.DisplayIndex <= 4)
                            {
                                // On the first row, Shift+Tab from column 4 or earlier moves
                                // nothing but is still marked handled, so focus stays where it is.
                                if (grid.SelectedIndex > 0)
                                {
                                    // SelectedIndex is changed first so that
                                    // grid.Items[grid.SelectedIndex] picks the new row.
                                    grid.SelectedIndex = grid.SelectedIndex - 1;
                                    grid.CurrentCell = new DataGridCellInfo(grid.Items[grid.SelectedIndex], grid.Columns[7]);
                                }
                                e.Handled = true;
                                return;
                            }
                        }
                        else
                        {
                            // Forward Tab moves columns 0–3 to column 4, columns 4–6 to column 7,
                            // and column 7 or later to column 4 of the next row. For example, Tab
                            // from column 5 goes to column 7.
                            if (grid.CurrentCell.Column.DisplayIndex < 4)
                            {
                                grid.CurrentCell = new DataGridCellInfo(grid.Items[grid.SelectedIndex], grid.Columns[4]);
                                e.Handled = true;
                                return;
                            }
                            else if (grid.CurrentCell.Column.DisplayIndex >= 4 && grid.CurrentCell.Column.DisplayIndex < 7)
                            {
                                grid.CurrentCell = new DataGridCellInfo(grid.Items[grid.SelectedIndex], grid.Columns[7]);
                                e.Handled = true;
                                return;
                            }
                            else if (grid.CurrentCell.Column.DisplayIndex >= 7)
                            {
                                // On the last row, Tab from column 7 stays put but is consumed.
                                if (grid.SelectedIndex < grid.Items.Count - 1)
                                {
                                    grid.SelectedIndex = grid.SelectedIndex + 1;
                                    grid.CurrentCell = new DataGridCellInfo(grid.Items[grid.SelectedIndex], grid.Columns[4]);
                                }
                                e.Handled = true;
                                return;
                            }
                        }
                    }
                    else if (e.Key == Key.Return)
                    {
                        // The grid's own key-down handling has already moved the selection down
                        // one row, so Enter is only marked handled here.
                        e.Handled = true;
                    }
                }
            }
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row is labelled "1".
            e.Row.Header = (e.Row.GetIndex() + 1).ToString();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as RequisitionEntryViewModel).okCommand.Execute(null);
            // The window closes right after okCommand runs, whatever the command did.
            this.Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without running any view-model command.
            this.Close();
        }
    }
}
