using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Expenses voucher: the income/expense voucher screen over the expenses view model.</summary>
    public class ExpensesVoucher : POS.UserInterfaces.IncomeVoucher
    {
        public ExpensesVoucher() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public ExpensesVoucher(string prefix)
        {
            var vm = new ExpensesVoucherViewModel(VoucherTypeEnum.ExpensesVoucher);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
