using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Opening stock: the opening stock screen over its view model.</summary>
    public class OpeningStock : POS.UserInterfaces.OpeningStockBL
    {
        public OpeningStock() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public OpeningStock(string prefix)
        {
            var vm = new OpeningStockBLViewModel(VoucherTypeEnum.OpeningStockBalance);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
