using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Account opening balances: the account opening screen over its view model.</summary>
    public class AccountOpening : POS.UserInterfaces.AccountOpentingBL
    {
        public AccountOpening() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public AccountOpening(string prefix)
        {
            var vm = new AccountOpeningBLViewModel(VoucherTypeEnum.OB);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
