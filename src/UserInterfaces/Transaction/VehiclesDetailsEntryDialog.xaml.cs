using System.Windows;

namespace POS.UserInterfaces.Transaction
{
    /// <summary>
    /// Entry of a vehicle's engine, chassis and registration numbers for a voucher line; the voucher
    /// screen's view model is the DataContext and its add command closes the dialog.
    /// </summary>
    public partial class VehiclesDetailsEntryDialog : Window
    {
        public VehiclesDetailsEntryDialog()
        {
            InitializeComponent();
        }
    }
}
