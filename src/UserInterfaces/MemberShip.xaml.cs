/*
 * Member entry window that binds to a MemberViewModel built from the constructor's string, keeps
 * the mobile box to digits and dots, and selects a text box's whole content when it gains focus.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for MemberShip.xaml
    /// </summary>
    public partial class MemberShip : Window
    {
        public MemberShip(string obj)
        {
            InitializeComponent();
            // The string passed in goes straight to the view model's constructor.
            DataContext = new POS.ViewModel.MemberViewModel(obj);

        }

        private void txtmemmobile_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            CheckIsNumeric(e);
        }
        /// <summary>
        /// Checks only the newly typed text, not the whole box: "7" parses and passes, "." passes,
        /// while "a" or "-" fail to parse and are blocked.
        /// </summary>
        private void CheckIsNumeric(TextCompositionEventArgs e)
        {
            int result;
            if (!int.TryParse(e.Text, out result))
            {
                if (e.Text != ".")
                {
                    // Marking the input handled stops it from reaching the TextBox.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Selecting everything on focus lets new typing replace the old value.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Select all text in this TextBox
            (sender as TextBox).SelectionStart = 0;
            (sender as TextBox).SelectionLength = (sender as TextBox).Text.Length;
        }

        private void txtMemberId_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
    }
}
