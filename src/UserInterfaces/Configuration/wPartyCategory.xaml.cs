/*
 * Dialog window with one click handler that decides the result. Setting DialogResult closes the
 * window when it was opened with ShowDialog.
 */
using System.Windows;
using System.Windows.Controls;
using POS.ViewModel;
using System.Data.Odbc;
namespace POS.UserInterfaces.Configuration
{
    /// <summary>
    /// Interaction logic for wPartyCategory.xaml
    /// </summary>
    public partial class wPartyCategory : Window

    {

        public wPartyCategory()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Only content that is exactly "Ok" gives true; any other button content gives false.
            this.DialogResult = ((( sender as Button).Content.ToString() =="Ok") ?true:false);
        }

    }
}
