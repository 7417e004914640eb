using ImsPosLibraryCore.Helper;
using POS.ViewModel;
using System.Windows;

namespace POS.ScreenFactory
{
    /// <summary>Credit note (account base): the income/expense voucher screen over its view model, without the Receive From name, which the note's save replaces (BILLTO).</summary>
    public class CreditNoteAccountBase : POS.UserInterfaces.IncomeVoucher
    {
        public CreditNoteAccountBase() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public CreditNoteAccountBase(string prefix)
        {
            var vm = new CreditNoteAccountBaseViewModel(VoucherTypeEnum.CreditNote);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
            dpReceiveFrom.Visibility = Visibility.Collapsed;
        }
    }
}
