using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Import purchase: the purchase invoice screen over the import purchase view model (foreign currency, no VAT).</summary>
    public class ImportPurchase : POS.UserInterfaces.LocalPurchaseInvoice
    {
        public ImportPurchase() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public ImportPurchase(string prefix)
        {
            var vm = new ImportPurchaseViewModel(VoucherTypeEnum.LocalPurchase);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
