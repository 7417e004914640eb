/*
 * Ledger account screen bound to a LedgerAccountViewModel. Its code-behind only helps keyboard
 * use: combo-box keys go to a shared tree search, and tree items take focus as they are selected.
 */
using ImsPosLibrary.Helpers;
using POS.Library;
using POS.Models;
using POS.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for LedgerAccount.xaml
    /// </summary>
    public partial class LedgerAccount : UserControl
    {
        /// <summary>
        /// Kept so that the key handler can pass the view model to the tree search.
        /// </summary>
        LedgerAccountViewModel vmLedgerAccount;

        public LedgerAccount()
        {
            InitializeComponent();
            this.DataContext = vmLedgerAccount = new LedgerAccountViewModel(true);
        }

        private void ComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            LocalSettings.TreeComboSearch(sender as ComboBox, e.Key, vmLedgerAccount, "NodeName");
        }

        private void TreeViewItem_Selected(object sender, RoutedEventArgs e)
        {
            // Selected bubbles up, so OriginalSource is the item actually selected, not the tree
            // that handles the event.
            TreeViewItem treeViewItem = e.OriginalSource as TreeViewItem;
            if (treeViewItem != null)
            {
                if (!treeViewItem.IsFocused)
                {
                    treeViewItem.Focus();
                }
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
