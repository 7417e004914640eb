/*
 * Shows an item list whose closing is driven by a ChooseItemViewModel: once it becomes the
 * DataContext, its close event sets DialogResult to true if an item was chosen, otherwise false.
 * Arrow, Tab and Enter keys move the grid selection one row at a time.
 */
using POS.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace IMS_POS.UserInterfaces.Dialog {
    public partial class ItemChooseDialog : Window {
        public ItemChooseDialog(bool CanUserSetQuantity = true) {
            InitializeComponent();
            DataContextChanged += ItemChooseDialog_DataContextChanged;
            // Collapsed rather than Hidden, so the quantity column takes no width when the caller
            // disallows setting quantity.
            clTranQty.Visibility = CanUserSetQuantity ? Visibility.Visible : Visibility.Collapsed;
        }

        private void ItemChooseDialog_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // Only a ChooseItemViewModel is wired; any other DataContext leaves no close handler.
            if (e.NewValue is ChooseItemViewModel vm) {
                vm.CloseEvent += Vm_CloseEvent;
            }
        }

        private void MultiItemBarcodeDataGrid_PreviewKeyDown(object sender, KeyEventArgs e) {
            switch (e.Key) {
                case Key.Up:
                    // Index stays within 0 to Count-1; with no selection (-1), Down selects row 0.
                    if (ListDataGrid.SelectedIndex > 0)
                        ListDataGrid.SelectedIndex--;
                    e.Handled = true;
                    break;
                case Key.Down:
                    if (ListDataGrid.SelectedIndex < ListDataGrid.Items.Count - 1)
                        ListDataGrid.SelectedIndex++;
                    e.Handled = true;
                    break;
                case Key.Tab:
                case Key.Enter:
                    if ((Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                        && e.Key == Key.Tab && ListDataGrid.SelectedIndex > 0) {
                        ListDataGrid.SelectedIndex--;
                    } else {
                        if (ListDataGrid.SelectedIndex < ListDataGrid.Items.Count - 1)
                            ListDataGrid.SelectedIndex++;
                        else
                            return;
                    }
                    // Moves the current cell to column index 5 of the newly selected row.
                    ListDataGrid.CurrentCell = new DataGridCellInfo(ListDataGrid.Items[ListDataGrid.SelectedIndex], ListDataGrid.Columns[5]);
                    e.Handled = true;
                    break;
            }
        }

        private void Vm_CloseEvent(object sender, ChooseItemEventArgs e) {
            if (e.item != null) {
                DialogResult = true;
                Close();
            } else {
                DialogResult = false;
                Close();
            }
        }
    }
}
