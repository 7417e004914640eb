/*
 * One-time-password dialog: Authorize shows it modally and checks the typed value with
 * UserDataAccess.OtpAuthenticate only when the user confirmed with Ok.
 */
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
    /// Interaction logic for wOTPAuthentication.xaml
    /// </summary>
    public partial class wOTPAuthentication : Window
    {
        public wOTPAuthentication()
        {
            InitializeComponent();
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Only a button whose content is Ok sets DialogResult to true; any other button, or
            // Escape, closes with no result, which ShowDialog reports as false.
            if ((sender as Button).Content.ToString() == "Ok")
            {
                this.DialogResult = true;
            }

            this.Close();
        }

        public bool Authorize()
        {
            return ((bool)this.ShowDialog()) ? UserDataAccess.OtpAuthenticate(txtPwd.Text) : false;
        }
    }
}
