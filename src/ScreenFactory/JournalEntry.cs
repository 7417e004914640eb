using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Journal entry: the income/expense voucher screen over the journal view model.</summary>
    public class JournalEntry : POS.UserInterfaces.IncomeVoucher
    {
        public JournalEntry() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public JournalEntry(string prefix)
        {
            var vm = new JournalViewModel(VoucherTypeEnum.JournalVoucher);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
