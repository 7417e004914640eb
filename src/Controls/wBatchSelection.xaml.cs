/*
 * A dialog for choosing a batch from a grid whose DataContext is a ucEntryPartViewModel. The
 * button closes it only when a batch is selected; Enter in the grid and Escape close it directly.
 * Every way out sets DialogResult to true. On load the first row is selected and columns are shown
 * by global settings.
 */
using System.Data.OleDb;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using POS.Library;
using ImsPosLibraryCore.Helper;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for wBatchSelection.xaml
    /// </summary>
    public partial class wBatchSelection : Window
    {

        public wBatchSelection()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (((ucEntryPartViewModel)DataContext).batch == null)
            {
                // The dialog stays open and focus returns to the grid.
                MessageBox.Show("Batch is not selected. Please select a batch and try again", "Batch Selection", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                dbvehiclesDetail.Focus();
            }
            else
            {
                this.DialogResult = true;
            }
        }
        private void DbvehiclesDetail_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Marked handled so the grid does not also act on Enter; this path does not check
                // that a batch is selected.
                e.Handled = true;
                this.DialogResult = true;
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes with the same true result as confirming.
            if (e.Key == Key.Escape)
                this.DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            dbvehiclesDetail.Focus();
            // Selects the first row when nothing is selected, so Enter has a row to confirm.
            if (dbvehiclesDetail.SelectedItem == null)
                dbvehiclesDetail.SelectedIndex = 0;

            // Batch and date columns show only when BatchMode is 0. MRP shows for
            // OnlyWholesaleRateInBackend 0 and WMRP for 1; any other value hides both.
            clBatch.Visibility = clMFGDATE.Visibility = clEXPDATE.Visibility = GlobalSetting.BatchMode == 0 ?  Visibility.Visible : Visibility.Collapsed;
            clMRP.Visibility = GlobalSetting.OnlyWholesaleRateInBackend == 0 ? Visibility.Visible : Visibility.Collapsed;
            clWMRP.Visibility = GlobalSetting.OnlyWholesaleRateInBackend == 1 ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
