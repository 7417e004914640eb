/*
 * Scheme-by-total-amount control bound to a new view model; on every text change it rewrites four
 * amount boxes so each run of non-digit characters becomes a single '.'.
 */
using POS.ViewModel.Configuration;
using System;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace POS.UserInterfaces.Configuration
{
    /// <summary>
    /// Interaction logic for SchemeByTotalAmount.xaml
    /// </summary>
    public partial class SchemeByTotalAmount : UserControl
    {
        public SchemeByTotalAmount()
        {
            InitializeComponent();
            DataContext = new SchemeByTotalAmountViewModel();
        }

        private void MyTextBox_PreviewTextInput(object sender, TextChangedEventArgs e)
        {
            // For example, "12ab5" becomes "12.5" and "1.5" stays "1.5"; sender is ignored, so all
            // four boxes are rewritten whichever one changed.
            txtGreaterThan.Text = Regex.Replace(txtGreaterThan.Text, "[^0-9]+", ".");
            txtLessThan.Text = Regex.Replace(txtLessThan.Text, "[^0-9]+", ".");
            txtAmount.Text = Regex.Replace(txtAmount.Text, "[^0-9]+", ".");
            txtRate.Text = Regex.Replace(txtRate.Text, "[^0-9]+", ".");
        }
    }
}
