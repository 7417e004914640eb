/*
 * Customer entry form bound to a new CustomerViewModel that filters keystrokes in the mobile and
 * PAN boxes and selects all text on focus, so typing replaces the old value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;
using POS.ViewModel.Configuration;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace POS.UserInterfaces.Configuration
{
    /// <summary>
    /// Interaction logic for CustomerEntry.xaml
    /// </summary>
    public partial class CustomerEntry : UserControl
    {
        public CustomerEntry()
        {
            InitializeComponent();
            DataContext = new CustomerViewModel();
        }

        private void txtmemmobile_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
          CheckIsNumeric(e);
        }

        private void txtPan_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Rejects input containing any character other than a digit, '.' or '-', and any input
            // once the box already holds 9 characters; for example, with "123456789" present, a
            // tenth key is dropped.
            if (new Regex("[^0-9.-]+").IsMatch(e.Text)
                || (sender as TextBox).Text.Length >= 9)
            {
                e.Handled = true;

            }
            
        }
        private void CheckIsNumeric(TextCompositionEventArgs e)
        {
            int result;
            // Only a single digit or '.' gets through: "5" and "." pass, while "a" or "-" fail the
            // parse and are marked handled.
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
    }
}
