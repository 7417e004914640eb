using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Capital purchase: the income/expense voucher screen over the capital purchase view model.</summary>
    public class CapitalPurchase : POS.UserInterfaces.IncomeVoucher
    {
        public CapitalPurchase() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public CapitalPurchase(string prefix)
        {
            var vm = new CapitalPurchaseViewModel(VoucherTypeEnum.CapitalPurchaseInvoiceVoucher);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
