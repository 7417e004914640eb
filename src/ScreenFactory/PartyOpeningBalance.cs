using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Party opening balance: the opening balance screen over the party opening view model.</summary>
    public class PartyOpeningBalance : POS.UserInterfaces.AccountOpentingBL
    {
        public PartyOpeningBalance() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public PartyOpeningBalance(string prefix)
        {
            var vm = new PartyOpeningBLViewModel(VoucherTypeEnum.PartyOpeningBalance);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
