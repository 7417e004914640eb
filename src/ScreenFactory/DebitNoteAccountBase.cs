using ImsPosLibraryCore.Helper;
using POS.ViewModel;
using System.Windows;

namespace POS.ScreenFactory
{
    /// <summary>Debit note (account base): the income/expense voucher screen over its view model, without the Receive From name, which the note's save replaces (BILLTO).</summary>
    public class DebitNoteAccountBase : POS.UserInterfaces.IncomeVoucher
    {
        public DebitNoteAccountBase() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public DebitNoteAccountBase(string prefix)
        {
            var vm = new DebitNoteAccountBaseViewModel(VoucherTypeEnum.DebitNote);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
            dpReceiveFrom.Visibility = Visibility.Collapsed;
        }
    }
}
