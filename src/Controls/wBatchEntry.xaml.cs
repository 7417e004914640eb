using System.Data.SqlClient;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using ImsPosLibraryCore.DataAccessLayer;
using POS.Library;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;


namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for wBatchEntry.xaml
    /// </summary>
    public partial class wBatchEntry : Window
    {
        public wBatchEntry()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Preview fires before the focused text box handles the key, so Escape closes the window
        /// wherever focus is.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Closing this way leaves DialogResult unset, so ShowDialog returns false.
                this.Close();
            }
        }

        /// <summary>Ok: closes the dialog with true, so the caller reads txtBatchCode.</summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
