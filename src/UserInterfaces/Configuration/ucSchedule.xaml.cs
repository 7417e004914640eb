using POS.ViewModel.Configuration;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace POS.UserInterfaces.Configuration
{
    /// <summary>
    /// Interaction logic for ucSchedule.xaml
    /// </summary>
    public partial class ucSchedule : UserControl
    {
        public string DayWise;

        public ucSchedule()
        {
            InitializeComponent();
            DataContext = new ScheduleViewModel();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void ucActionBar_Loaded(object sender, RoutedEventArgs e)
        {
        }

        #region Validation
        /// <summary>
        /// Validating text box with PreviewTextInput open only numbers
        /// </summary>      

        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // Input with any non-digit, such as a dot or minus, is rejected, so only whole
            // non-negative numbers can be typed.
            Regex regex = new Regex("[^0-9]+"); //regex that matches disallowed text
            e.Handled = regex.IsMatch(e.Text);
        }
        #endregion

    }
}
