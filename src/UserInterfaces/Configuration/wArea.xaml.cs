/*
 * Dialog window whose single click handler sets the dialog result. Setting DialogResult closes a
 * window opened with ShowDialog.
 */
using System.Windows;
using System.Windows.Controls;
using POS.ViewModel;
using System.Data.Odbc;
namespace POS.UserInterfaces.Configuration
{
    /// <summary>
    /// Interaction logic for wArea.xaml
    /// </summary>
    public partial class wArea : Window

    {

        public wArea()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The comparison is case-sensitive, so only a button showing exactly "Ok" gives true.
            this.DialogResult = (((sender as Button).Content.ToString() == "Ok") ? true : false);
        }

    }
}
