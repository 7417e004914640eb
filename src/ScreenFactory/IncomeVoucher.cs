using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Income voucher: the income/expense voucher screen over the income voucher view model.</summary>
    public class IncomeVoucher : POS.UserInterfaces.IncomeVoucher
    {
        public IncomeVoucher() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public IncomeVoucher(string prefix)
        {
            var vm = new IncomeVoucherViewModel(VoucherTypeEnum.IncomeVoucher);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
