using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Branch transfer in: the transfer-in screen over the branch transfer view model.</summary>
    public class BranchTransferIn : POS.UserInterfaces.BranchTransferIn
    {
        public BranchTransferIn() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public BranchTransferIn(string prefix)
        {
            var vm = new BranchTransfersViewModel(VoucherTypeEnum.BranchTransferIn);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
