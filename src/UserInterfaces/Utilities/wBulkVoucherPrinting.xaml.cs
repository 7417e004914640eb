/*
 * Opens a window bound to a new BulkVoucherPrintViewModel; its one handled button closes the
 * window.
 */
using System.Windows;
using POS.UserInterfaces.Transaction;
using Microsoft.Win32;
using POS.ViewModel;
using POS.ViewModel.Transaction;
using System.Windows.Controls;
using POS.ViewModel.Utilities;

namespace POS.UserInterfaces.Utilities
{
    /// <summary>
    /// Interaction logic for wBulkVoucherPrinting.xaml
    /// </summary>
    public partial class wBulkVoucherPrinting : Window

    {
     
        public wBulkVoucherPrinting()
        {
            InitializeComponent();
            this.DataContext = new BulkVoucherPrintViewModel();
        }

        /// <summary>
        /// Closes the window without calling anything on the view model.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
