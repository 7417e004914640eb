using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Sub-ledger opening balances: the sub-ledger opening screen over its view model.</summary>
    public class SubLedgerOpening : POS.UserInterfaces.SubLedgerOpeningBL
    {
        public SubLedgerOpening() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public SubLedgerOpening(string prefix)
        {
            var vm = new SubLedgerOpeningBLViewModel(VoucherTypeEnum.SLBPM);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
