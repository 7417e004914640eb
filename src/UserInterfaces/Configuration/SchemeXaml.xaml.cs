/*
 * Sets up the scheme screen and filters what can be typed into its numeric boxes. The constructor
 * binds a new SchemeViewModel and at once runs its ExecuteUndo with a null argument. The three
 * handlers each cover the combo, bulk or any-items group, and each one rewrites every box in its
 * group, whatever the sender. Amount, rate and discount boxes have each run of non-digits turned
 * into one dot, while quantity boxes lose all non-digits.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using POS.ViewModel.Configuration;
using POS.UserInterfaces.Configuration;
namespace POS.UserInterfaces.Configuration
{
    /// <summary>
    /// Interaction logic for SchemeXaml.xaml
    /// </summary>
    public partial class SchemeXaml : System.Windows.Controls.UserControl

    {
        public SchemeXaml()
        {
            InitializeComponent();
            SchemeViewModel vm = new SchemeViewModel();
            DataContext = vm;
            // The schedules, the saved schemes and the item lists are read as the screen opens.
            vm.ExecuteUndo(null);
        }


        private void cmSchemeType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void TreeViewItem_Selected(object sender, RoutedEventArgs e)
        {

        }

        private void ComboBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {

        }

        #region RegexText
        /// <summary>
        /// The signature is that of a TextChanged handler. Example: "12,5" becomes "12.5" and
        /// "1a..5" becomes "1.5". A single dot is itself a run, so "1.2.3" stays as it is, and "-5"
        /// becomes ".5". In the quantity box, "1a2" becomes "12".
        /// </summary>
        private void ComboTextBox_PreviewTextInput(object sender, TextChangedEventArgs e)
        {
            txtComboAmount.Text = Regex.Replace(txtComboAmount.Text, "[^0-9]+", ".");
            txtComboRate.Text = Regex.Replace(txtComboRate.Text, "[^0-9]+", ".");
            txtComboDisAmount.Text = Regex.Replace(txtComboDisAmount.Text, "[^0-9]+", ".");
            txtComboDisRate.Text = Regex.Replace(txtComboDisRate.Text, "[^0-9]+", ".");
            txtComboDiscount.Text = Regex.Replace(txtComboDiscount.Text, "[^0-9]+", ".");
            txtComboQuantity.Text = Regex.Replace(txtComboQuantity.Text, "[^0-9]+", "");
        }
        /// <summary>
        /// The bulk and any-items groups follow the same rules: quantity keeps digits only, and the
        /// discount rate and amount keep digits plus dots.
        /// </summary>
        private void BulkTextBox_PreviewTextInput(object sender, TextChangedEventArgs e)
        {

            txtBulkQuantity.Text = Regex.Replace(txtBulkQuantity.Text, "[^0-9]+", "");
            txtBulkDisRate.Text = Regex.Replace(txtBulkDisRate.Text, "[^0-9]+", ".");
            txtBulkDisAmount.Text = Regex.Replace(txtBulkDisAmount.Text, "[^0-9]+", ".");
        }
        private void AnyItemsTextBox_PreviewTextInput(object sender, TextChangedEventArgs e)
        {

            txtAnyItemsQuantity.Text = Regex.Replace(txtAnyItemsQuantity.Text, "[^0-9]+", "");
            txtAnyItemsDisRate.Text = Regex.Replace(txtAnyItemsDisRate.Text, "[^0-9]+", ".");
            txtAnyItemsDisAmount.Text = Regex.Replace(txtAnyItemsDisAmount.Text, "[^0-9]+", ".");
        }

        #endregion

    }
}
