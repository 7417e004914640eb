using POS.Library;
using System.Windows;

namespace POS.UserInterfaces.Transaction
{
    /// <summary>
    /// Choice of one of the vehicles in stock for a voucher line; the voucher screen's view model
    /// is the DataContext, its Vehicles the list and vObj the choice.
    /// </summary>
    public partial class VehicleChooserDialog : Window
    {
        public VehicleChooserDialog()
        {
            InitializeComponent();
        }

        /// <summary>Ok or a double click closes with true once a vehicle is chosen.</summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            if ((DataContext as ucEntryPartViewModel)?.vObj != null)
                DialogResult = true;
        }
    }
}
