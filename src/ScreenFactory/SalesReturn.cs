using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Sales return: the sales invoice screen over the sales return view model.</summary>
    public class SalesReturn : POS.UserInterfaces.SalesInvoice
    {
        public SalesReturn() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public SalesReturn(string prefix)
        {
            var vm = new SalesReturnViewModel(VoucherTypeEnum.SalesReturn);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
