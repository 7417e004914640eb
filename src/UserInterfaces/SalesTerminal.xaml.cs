/*
 * Sales terminal setup screen bound to a SalesTerminalViewModel, which is handed the terminal id
 * box and the warehouse combo directly. The remaining handlers select text on focus, focus
 * selected tree items and route combo-box keys to the tree search.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using POS.Library;
using POS.Models;
using POS.ViewModel;
using TextBox = System.Windows.Controls.TextBox;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for SalesTerminal.xaml
    /// </summary>
    public partial class SalesTerminal : UserControl
    {
        SalesTerminalViewModel vmSalesTerminal;
        public SalesTerminal()
        {
            InitializeComponent();
            // InitializeComponent must run first so that these named controls exist. Passing them
            // by ref gives the view model the control fields themselves.
            this.DataContext = vmSalesTerminal = new SalesTerminalViewModel(ref txtTerminalId, ref cmbWarehouse);
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectionStart = 0;
            (sender as TextBox).SelectionLength = (sender as TextBox).Text.Length;
        }

        private void TreeViewItem_Selected(object sender, RoutedEventArgs e)
        {
            TreeViewItem treeViewItem = e.OriginalSource as TreeViewItem;
            if (treeViewItem != null)
            {
                if (!treeViewItem.IsFocused)
                {
                    treeViewItem.Focus();
                }
            }
        }

        private void ComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            LocalSettings.TreeComboSearch(sender as ComboBox, e.Key, vmSalesTerminal, "NodeName");
        }
    }
}
