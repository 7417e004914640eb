using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Debit note (item base): the debit note screen over its view model, as a purchase return.</summary>
    public class DebitNoteItemBase : POS.UserInterfaces.DebitNote_ItemBase
    {
        public DebitNoteItemBase() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public DebitNoteItemBase(string prefix)
        {
            var vm = new DebitNoteItemBaseViewModel(VoucherTypeEnum.PurchaseReturn);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
