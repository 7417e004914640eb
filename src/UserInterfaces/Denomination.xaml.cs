/*
 * Runs an on-screen keypad for denomination entry over a DenominationViewModel. The text box
 * recorded in targetTextbox receives each key's caption, and lnk_Click clears that record so later
 * keys do nothing. Focusing a text box selects all of its text.
 */
using System.Windows.Controls;
using System.Windows;
using POS.ViewModel;
using System.Windows.Input;
using ImsPosLibraryCore.Helper;
using System.Windows.Media.Animation;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for Denomination.xaml
    /// </summary>
    public partial class Denomination : UserControl
    {
        TextBox targetTextbox = null;

        public Denomination()
        {
            InitializeComponent();

            this.DataContext = new DenominationViewModel();

        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectionStart = 0;
            ((TextBox)sender).SelectionLength = ((TextBox)sender).Text.Length;
        }


        /// <summary>
        /// If the sender is not a TextBox, the target becomes null and key presses are ignored.
        /// </summary>
        private void run_MouseEnter(object sender, KeyboardEventArgs e)
        {
            targetTextbox = sender as TextBox;
        }

        private void lnk_Click(object sender, RoutedEventArgs e)
        {
            targetTextbox = null;
        }

        private void key_Click(object sender, RoutedEventArgs e)
        {
            var _Keywords = ((Button)e.OriginalSource).Content.ToString();

            if (targetTextbox == null)
                return;

            if (_Keywords == "Clear" || _Keywords == "Go Back")
            {
                targetTextbox.Text = string.Empty;
                return;
            }

            // For example, text "12" plus key "5" becomes "125".
            targetTextbox.Text += _Keywords;
        }
    }
}
