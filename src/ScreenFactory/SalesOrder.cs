using ImsPosLibraryCore.Helper;
using POS.ViewModel;
using System.Windows;

namespace POS.ScreenFactory
{
    /// <summary>Sales order: the proforma screen over the sales order view model, with the customer in place of the sale's party, and Post.</summary>
    public class SalesOrder : POS.UserInterfaces.ProformaInvoice
    {
        public SalesOrder() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public SalesOrder(string prefix)
        {
            var vm = new SalesOrderEntryViewModel(VoucherTypeEnum.SalesOrder);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
            vHeader.SalesPartyVisible = false;
            vHeader.CustomerVisible = true;
            vHeader.PostVisible = true;
            btnShipping.Visibility = Visibility.Collapsed;
        }
    }
}
