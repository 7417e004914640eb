using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Credit note (item base): the credit note screen over its view model.</summary>
    public class CreditNoteItemBase : POS.UserInterfaces.CreditNote_ItemBase
    {
        public CreditNoteItemBase() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public CreditNoteItemBase(string prefix)
        {
            var vm = new CreditNoteItemBaseViewModel(VoucherTypeEnum.CreditNoteItemBase);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
