using POS.Library;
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
            // The field keeps the same view model that is bound, so the combo search below works
            // on exactly the bound data.
            this.DataContext = vmUserSetting = new ViewModel.UserSettingViewModel();
        }

        private void ComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Keystrokes in the combo search the tree by each node's "NodeName" property.
            LocalSettings.TreeComboSearch((sender as ComboBox), e.Key, vmUserSetting, "NodeName");
        }

        private void DefaultRights_Click(object sender, RoutedEventArgs e)
        {
            // Opens the default rights of the user types (for the admin account only).
            ViewModel.UserSettingViewModel.DefaultUserRightsSetting();
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectionStart = 0;
            (sender as TextBox).SelectionLength = (sender as TextBox).Text.Length;
        }

        private void TreeViewItem_Selected(object sender, RoutedEventArgs e)
        {
            // OriginalSource is used because the Selected event bubbles; the item that was
            // actually selected may be nested below the sender.
            TreeViewItem tvi = e.OriginalSource as TreeViewItem;

            // Focusing only when not already focused avoids a redundant focus change for the
            // selected item.
            if (tvi != null&&!tvi.IsFocused)
            {
                tvi.Focus();
            }
        }

    }
}
