/*
 * Code-behind for the warehouse form, bound to a WarehouseViewModel that it creates. It limits
 * phone input to digits and dots and selects a text box's whole content on focus. It also focuses
 * tree items when they are selected and forwards combo box key presses to a tree search with the
 * property name "NodeName".
 */
using POS.Library;
using POS.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for Warehouses.xaml
    /// </summary>
    public partial class Warehouses : UserControl
    {
        /// <summary>
        /// Kept as a field so the combo box search can pass the same view model that serves as the
        /// DataContext.
        /// </summary>
        private WarehouseViewModel vmWarehouse;

        public Warehouses()
        {
            InitializeComponent();
            this.DataContext = vmWarehouse = new WarehouseViewModel();
        }

        private void txtWarePhone_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            CheckIsNumeric(e);
        }

        private void TreeViewItem_Selected(object sender, RoutedEventArgs e)
        {
            TreeViewItem tvi = e.OriginalSource as TreeViewItem;

            if (tvi != null && !tvi.IsFocused)
            {
                tvi.Focus();
            }
        }

        private void CheckIsNumeric(TextCompositionEventArgs e)
        {
            int result;
            // e.Text is the newly typed text: "5" parses and "." is allowed through, while "a" or
            // "-" fails both tests. Marking the event handled stops that text from reaching the
            // box.
            if (!(int.TryParse(e.Text, out result) || e.Text == "."))
            {
                //If the check fails then, Set the Handled property of the event to True
                e.Handled = true;
            }
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectionStart = 0;
            (sender as TextBox).SelectionLength = (sender as TextBox).Text.Length;
        }

        private void ComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            // The key, this view model and "NodeName" go to the shared tree search helper, which
            // also serves the user settings form.
            LocalSettings.TreeComboSearch((sender as ComboBox), e.Key, vmWarehouse, "NodeName");
        }
    }
}
