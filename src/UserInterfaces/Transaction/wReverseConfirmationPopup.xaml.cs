/*
 * Confirmation dialog that will not close through its confirm handler until remarks are entered,
 * then reports which button was pressed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Transaction
{
    /// <summary>
    /// Interaction logic for wReverseConfirmationPopup.xaml
    /// </summary>
    public partial class wReverseConfirmationPopup : Window
    {
        public wReverseConfirmationPopup()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Whitespace-only remarks pass this check; only null or empty text is refused.
            if (string.IsNullOrEmpty(ReverseRemarks.Text))
            {
                MessageBox.Show("Remarks cannot be empty.", "Reverse Confirmation", MessageBoxButton.OK, MessageBoxImage.Error);
                // Returning leaves DialogResult unset, so the dialog stays open for the user to
                // type remarks.
                return;
            }

            // Content "OK" gives true; any other button sharing this handler gives false, and
            // either value closes the dialog.
            this.DialogResult = (sender as Button).Content.ToString().Equals("OK");
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false.
            this.Close();
        }
    }
}
