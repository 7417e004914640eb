/*
 * Location screen bound to a LocationViewModel that is kept in a field so the tree combo search
 * can reach the same instance; it also filters phone keystrokes, focuses selected tree items and
 * selects text on focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using POS.ViewModel.Configuration;
using POS.Library;

namespace POS.UserInterfaces.Configuration
{
    /// <summary>
    /// Interaction logic for Location.xaml
    /// </summary>
    public partial class Location : UserControl
    {
        /// <summary>
        /// The same instance as DataContext; ComboBox_KeyDown passes it to the search helper
        /// together with the "NodeName" key.
        /// </summary>
        LocationViewModel locationobject;
        public Location()
        {
            InitializeComponent();
            locationobject = new LocationViewModel();
            DataContext = locationobject;
        }

        private void txtWarePhone_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            CheckIsNumeric(e);
        }
        private void TreeViewItem_Selected(object sender, RoutedEventArgs e)
        {
            // Selected bubbles up from nested items, so the item is taken from OriginalSource
            // rather than sender, and only an item that is not yet focused gets focus.
            var treeViewItem = e.OriginalSource as TreeViewItem;
            if (treeViewItem != null && !treeViewItem.IsFocused)
                treeViewItem.Focus();
        }
        private void CheckIsNumeric(TextCompositionEventArgs e)
        {
            int result;
            // Only a single digit or '.' passes: "7" is accepted, while "+" or "-" fail the parse
            // and are dropped.
            if (!int.TryParse(e.Text, out result))
            {
                if (e.Text != ".")
                    e.Handled = true;
            }
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Select all text in the TextBox after setting focus
            ((TextBox)sender).SelectionStart = 0;
            ((TextBox)sender).SelectionLength = ((TextBox)sender).Text.Length;
        }

        private void ComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            LocalSettings.TreeComboSearch(sender as ComboBox, e.Key, locationobject, "NodeName");
        }
    }
}
