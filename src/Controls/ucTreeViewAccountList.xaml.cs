/*
 * Hosts an account-list tree view defined in XAML; the code-behind only builds the components, and
 * its item-selected handler has an empty body.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucTreeViewAccountList.xaml
    /// </summary>
    public partial class ucTreeViewAccountList : UserControl
    {
        public ucTreeViewAccountList()
        {
            InitializeComponent();
        }

        private void TreeViewItem_Selected(object sender, RoutedEventArgs e)
        {
        }
    }
}
