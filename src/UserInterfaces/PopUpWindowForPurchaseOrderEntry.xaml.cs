using System.Windows;
using POS.ViewModel;

namespace POS.UserInterfaces
{
    /// <summary>
    /// The purchase order's item chooser: the supplier's items (all, by group or by category, or
    /// its open requisition lines) with quantities to order; Ok fills the order through the view
    /// model's okCommand and closes.
    /// </summary>
    public partial class PopUpWindowForPurchaseOrderEntry : Window
    {
        public PopUpWindowForPurchaseOrderEntry(PurchaseOrderEntryViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
