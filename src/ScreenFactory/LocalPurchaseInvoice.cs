using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Local purchase invoice: the purchase invoice screen over its view model.</summary>
    public class LocalPurchaseInvoice : POS.UserInterfaces.LocalPurchaseInvoice
    {
        public LocalPurchaseInvoice() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public LocalPurchaseInvoice(string prefix)
        {
            var vm = new LocalPurchaseInvoiceViewModel(VoucherTypeEnum.LocalPurchaseInvoice);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
