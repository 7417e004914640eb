/*
 * Code-behind for the user settings form. It keeps the divisions list box and the view model's
 * UserDivisions dictionary in step in both directions. A selection change in the list box rebuilds
 * the dictionary, and a UserDivisions change notification reselects the matching items. The shared
 * showingDivisions flag stops each update from echoing back into the other side. It also forwards
 * combo box key presses to a tree search and selects a text box's whole content on focus.
 */
using POS.Library;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for UserSetting.xaml
    /// </summary>
    public partial class UserSetting : UserControl
    {
        private ViewModel.UserSettingViewModel vmUserSetting;

        public UserSetting()
        {
            InitializeComponent();
            this.DataContext = vmUserSetting = new ViewModel.UserSettingViewModel();
            vmUserSetting.PropertyChanged += vmUserSetting_PropertyChanged;
        }

        /// <summary>
        /// Set while either direction of the sync runs; without it, clearing and re-adding the
        /// selection would rewrite UserDivisions, which raises PropertyChanged and starts the cycle
        /// again.
        /// </summary>
        private bool showingDivisions;

        private void Divisions_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The branches chosen are the divisions the user may log into (UserDivisions: name, initial).
            if (showingDivisions) return;
            showingDivisions = true;
            // Every selected item must be a KeyValuePair<string, string>, or the cast throws;
            // ToDictionary also throws if two selected items share a key.
            vmUserSetting.UserDivisions = lbDivisions.SelectedItems.Cast<KeyValuePair<string, string>>().ToDictionary(x => x.Key, x => x.Value);
            showingDivisions = false;
        }

        private void vmUserSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A user shown (or the form cleared) shows its branches chosen.
            if (e.PropertyName != "UserDivisions" || showingDivisions) return;
            showingDivisions = true;
            // Items are matched by key only. A null UserDivisions leaves nothing selected, because
            // the null-conditional comparison is then not true.
            lbDivisions.SelectedItems.Clear();
            foreach (KeyValuePair<string, string> d in lbDivisions.Items)
                if (vmUserSetting.UserDivisions?.ContainsKey(d.Key) == true)
                    lbDivisions.SelectedItems.Add(d);
            showingDivisions = false;
        }

        private void ComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            LocalSettings.TreeComboSearch((sender as ComboBox), e.Key, vmUserSetting, "NodeName");
        }

        private void DefaultRights_Click(object sender, RoutedEventArgs e)
        {
            // Opens the default rights of the user types (for the admin account only).
            ViewModel.UserSettingViewModel.DefaultUserRightsSetting();
        }

        /// <summary>
        /// Selecting all the text means the first keystroke replaces the old value instead of
        /// appending to it.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectionStart = 0;
            (sender as TextBox).SelectionLength = (sender as TextBox).Text.Length;
        }

        private void TreeViewItem_Selected(object sender, RoutedEventArgs e)
        {
            TreeViewItem tvi = e.OriginalSource as TreeViewItem;

            // Selecting a node that lacks focus gives it focus, so keyboard navigation continues
            // from the selected node.
            if (tvi != null&&!tvi.IsFocused)
            {
                tvi.Focus();
            }
        }

    }
}
