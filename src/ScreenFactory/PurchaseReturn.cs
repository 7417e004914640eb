using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Purchase return: the purchase invoice screen over the purchase return view model.</summary>
    public class PurchaseReturn : POS.UserInterfaces.LocalPurchaseInvoice
    {
        public PurchaseReturn() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public PurchaseReturn(string prefix)
        {
            var vm = new PurchaseReturnViewModel(VoucherTypeEnum.PurchaseReturn);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
