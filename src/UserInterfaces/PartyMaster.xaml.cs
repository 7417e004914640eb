/*
 * Party master screen bound to a PartyMasterViewModel, with handlers that filter keyboard input.
 * Phone and PAN boxes accept only certain characters, focused text boxes select their contents,
 * and combo-box keys drive a tree search.
 */
using ImsPosLibrary.Helpers;
using POS.Library;
using POS.Models;
using POS.ViewModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for PartyMaster.xaml
    /// </summary>
    public partial class PartyMaster : UserControl
    {
        PartyMasterViewModel vmPartyMaster;
        public PartyMaster()
        {
            InitializeComponent();
            this.DataContext = vmPartyMaster = new PartyMasterViewModel(true);
        }

        /// <summary>
        /// Selecting all text on focus lets typing replace the old value outright.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectionStart = 0;
            (sender as TextBox).SelectionLength = (sender as TextBox).Text.Length;
        }
        private void PhoneNo_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int ss;

            // Input that parses as an integer, such as 7, passes, as do a space and a hyphen; a
            // letter such as a is blocked.
            if (!int.TryParse(e.Text, out ss) && e.Text != " " && e.Text != "-")
                e.Handled = true;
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
            // Here the search field is the combo box's own DisplayMemberPath rather than a fixed
            // name.
            LocalSettings.TreeComboSearch(sender as ComboBox, e.Key, vmPartyMaster, (sender as ComboBox).DisplayMemberPath);
        }

        private void txtPan_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Blocks text that holds anything but digits, dots and hyphens, and blocks any input
            // once the box already holds 9 characters.
            if (new Regex("[^0-9.-]+").IsMatch(e.Text) || (sender as TextBox).Text.Length >= 9)
            {
                e.Handled = true;
            }
        }
    }
}
