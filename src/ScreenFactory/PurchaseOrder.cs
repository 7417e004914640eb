using ImsPosLibraryCore.Helper;
using POS.ViewModel;
using System.Windows;

namespace POS.ScreenFactory
{
    /// <summary>Purchase order: the proforma screen over the purchase order view model, with the supplier and its item popups in place of the sale's party, and Post.</summary>
    public class PurchaseOrder : POS.UserInterfaces.ProformaInvoice
    {
        public PurchaseOrder() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public PurchaseOrder(string prefix)
        {
            var vm = new PurchaseOrderEntryViewModel(VoucherTypeEnum.PurchaseOrder);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
            vHeader.SalesPartyVisible = false;
            vHeader.SupplierVisible = true;
            vHeader.PostVisible = true;
            btnShipping.Visibility = Visibility.Collapsed;
        }
    }
}
